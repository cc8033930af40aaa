/*
 * Holds the series of one TrendGraph together with drawing settings that apply to all of them:
 * culling, smoothing and pixel offset modes, and whether past data is shown and over what span.
 * Each setter raises its own event and then the aggregate PropertyChanged, which is also raised
 * whenever a member series reports a property or plot-data change. InsertItem and SetItem give
 * each series a back reference and subscribe to its events, and RemoveItem, SetItem and ClearItems
 * undo both. Draw paints the past-data pass of every series before the normal pass. Interval and
 * GetBaseOffset give the common time grid that ToRoundingTime uses.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Reflection;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// グラフ系列の入れ物を表します。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SeriesCollection : ObservableCollection<Series>
    {
        #region Preset

        /// <summary>
        /// Cull のデフォルト値。
        /// </summary>
        private const bool DefaultIsCull = false;

        /// <summary>
        /// SmoothingMode のデフォルト値。
        /// </summary>
        private const SmoothingMode DefaultSmoothingMode = SmoothingMode.AntiAlias;

        /// <summary>
        /// PixelOffsetMode のデフォルト値。
        /// </summary>
        private const PixelOffsetMode DefaultPixelOffsetMode = PixelOffsetMode.Half;

        /// <summary>
        /// ShowPreterite のデフォルト値。
        /// </summary>
        private const bool DefaultShowPreterite = false;

        #endregion

        #region Field
        /// <summary>
        /// 親グラフ。
        /// </summary>
        internal readonly TrendGraph Parent;

        /// <summary>
        /// Each field starts at the constant its DefaultValue attribute names, so the designer does
        /// not write unchanged values.
        /// </summary>
        private bool _isCull = DefaultIsCull;

        private SmoothingMode _smoothingMode = DefaultSmoothingMode;

        private PixelOffsetMode _pixelOffsetMode = DefaultPixelOffsetMode;

        private bool _showPreterite = DefaultShowPreterite;

        /// <summary>
        /// TimeSpan cannot be a const, so this default comes from a static property. Persistence
        /// goes through ShouldSerializePreteriteSpan and ResetPreteriteSpan rather than a
        /// DefaultValue attribute.
        /// </summary>
        private TimeSpan _preteriteSpan = DefaultPreteriteSpan;

        #endregion

        #region Property
        /// <summary>
        /// 最適化するかどうかを取得または設定します。
        /// </summary>
        [DefaultValue(DefaultIsCull)]
        public bool IsCull
        {
            get
            {
                return _isCull;
            }
            set
            {
                // Assigning the current value raises no event, and every setter in this class uses
                // the same guard.
                if (_isCull != value)
                {
                    _isCull = value;

                    OnIsCullChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="IsCull"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler IsCullChanged;

        /// <summary>
        /// <see cref="IsCull"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnIsCullChanged(EventArgs e)
        {
            // The handler is copied before the null test. The specific event runs first and the
            // aggregate PropertyChanged second, and each change method in this class keeps that
            // order.
            EventHandler handler = IsCullChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 描画スプレットモードを取得または設定します。
        /// </summary>
        [DefaultValue(DefaultSmoothingMode)]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return _smoothingMode;
            }
            set
            {
                // A value with no name in SmoothingMode, such as (SmoothingMode)99, throws before
                // any comparison. SmoothingMode.Invalid is a named value and passes.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

                if (_smoothingMode != value)
                {
                    _smoothingMode = value;

                    OnSmoothingModeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="SmoothingMode"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler SmoothingModeChanged;

        /// <summary>
        /// <see cref="SmoothingMode"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnSmoothingModeChanged(EventArgs e)
        {
            EventHandler handler = SmoothingModeChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// ピクセル オフセット モード取得または設定します。
        /// </summary>
        [DefaultValue(DefaultPixelOffsetMode)]
        public PixelOffsetMode PixelOffsetMode
        {
            get
            {
                return _pixelOffsetMode;
            }
            set
            {
                // Same check as SmoothingMode: only named PixelOffsetMode values, Invalid among
                // them, are accepted.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

                if (_pixelOffsetMode != value)
                {
                    _pixelOffsetMode = value;

                    OnPixelOffsetModeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="PixelOffsetMode"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler PixelOffsetModeChanged;

        /// <summary>
        /// <see cref="PixelOffsetMode"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnPixelOffsetModeChanged(EventArgs e)
        {
            EventHandler handler = PixelOffsetModeChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 過去データを表示するかどうかを取得または設定します。
        /// </summary>
        [DefaultValue(DefaultShowPreterite)]
        public bool ShowPreterite
        {
            get
            {
                return _showPreterite;
            }
            set
            {
                if (_showPreterite != value)
                {
                    _showPreterite = value;

                    OnShowPreteriteChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="ShowPreterite"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler ShowPreteriteChanged;

        /// <summary>
        /// <see cref="ShowPreterite"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnShowPreteriteChanged(EventArgs e)
        {
            EventHandler handler = ShowPreteriteChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 過去データのデフォルト時間を取得します。
        /// </summary>
        protected static TimeSpan DefaultPreteriteSpan
        {
            get
            {
                // One day. A new TimeSpan is built on each read, and comparisons use its value.
                return TimeSpan.FromDays(1);
            }
        }

        /// <summary>
        /// 過去データの時間を取得します。
        /// </summary>
        public TimeSpan PreteriteSpan
        {
            get
            {
                return _preteriteSpan;
            }
            set
            {
                if (_preteriteSpan != value)
                {
                    _preteriteSpan = value;

                    OnPreteriteSpanChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="PreteriteSpan" /> を永続化する必要があるかどうかを判断します。
        /// </summary>
        /// <returns>
        /// <c>true</c> 場合は永続化することを意味します。 <c>false</c> を返しますと、 <see cref="PreteriteSpan" /> の値は前回のデシリアライズ値の影響を受ける可能性があるのに対し、デフォルト値が設定されます。
        /// </returns>
        protected internal virtual bool ShouldSerializePreteriteSpan()
        {
            // Only a span other than one day is persisted, so 12 hours is written and 24 hours is
            // not.
            return PreteriteSpan != DefaultPreteriteSpan;
        }

        /// <summary>
        /// <see cref="PreteriteSpan" /> を、デフォルト値に戻して入力すると供に、値が変更済みとしてマークします。
        /// </summary>
        protected internal virtual void ResetPreteriteSpan()
        {
            // Goes through the setter, so PreteriteSpanChanged and PropertyChanged fire when the
            // span was not already one day.
            PreteriteSpan = DefaultPreteriteSpan;
        }

        /// <summary>
        /// <see cref="PreteriteSpan"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler PreteriteSpanChanged;

        /// <summary>
        /// <see cref="PreteriteSpan"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnPreteriteSpanChanged(EventArgs e)
        {
            EventHandler handler = PreteriteSpanChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// すべての <see cref="Series"/> に共通のインターバルを取得します。
        /// </summary>
        [Browsable(false)]
        public TimeSpan Interval
        {
            get
            {
                // The smallest EqualInterval among the series, so intervals of 1 s and 5 s give 1
                // s. Min over an empty collection throws InvalidOperationException, so at least
                // one series is needed.
                return (from r in this
                        select r.EqualInterval
                       ).Min();
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// コレクションの何らかのプロパティが変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// コレクションの何らかのプロパティが変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            EventHandler<PropertyChangedEventArgs> handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Constractor
        /// <summary>
        /// <see cref="SeriesCollection"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="parent">親グラフ</param>
        public SeriesCollection(TrendGraph parent)
        {
            Parent = parent;
        }
        #endregion

        /// <summary>
        /// 指定時刻をすべてのグラフ系列に共通であるインターバルで丸めて返します。
        /// </summary>
        /// <param name="time">時刻</param>
        /// <returns><paramref name="time"/> をインターバルで丸めた時刻</returns>
        public DateTime ToRoundingTime(DateTime time)
        {
            // Interval is read here, so this throws on an empty collection even though
            // GetBaseOffset returns zero in that case.
            return Series.ToRoundingTime(time, Interval, GetBaseOffset());
        }

        /// <summary>
        /// 系列の中の最初の要素の基準時刻を返します。
        /// </summary>
        /// <returns>基準時刻</returns>
        public TimeSpan GetBaseOffset()
        {
            var row = this.FirstOrDefault();

            // An empty collection gives TimeSpan.Zero. Otherwise the first series alone decides
            // the offset.
            return (row != null) ? row.GetBaseOffset() : TimeSpan.Zero;
        }

        /// <summary>
        /// offsetSecconds is handed unchanged to every series in both passes.
        /// </summary>
        internal void Draw(Graphics g, int offsetSecconds)
        {
            // 過去データ
            if (ShowPreterite)
            {
                // The past data of all series is painted first, so every normal line drawn
                // afterwards lies on top of it.
                foreach (Series r in this)
                {
                    r.DrawPreterite(g, offsetSecconds);
                }
            }

            // 普段データ
            foreach (Series r in this)
            {
                r.Draw(g, offsetSecconds);
            }
        }

        protected override void InsertItem(int index, Series item)
        {
            // Debug.WriteLine writes only in builds where DEBUG is defined.
            System.Diagnostics.Debug.WriteLine("InsertItem", "SeriesCollection");

            // ObservableCollection raises CollectionChanged inside base.InsertItem, so its
            // handlers run before the series gets its back reference and before its events are
            // relayed.
            base.InsertItem(index, item);

            item.Collection = this;

            // Inserting the same series instance twice adds these handlers twice, so each of its
            // events is then relayed twice.
            item.PropertyChanged += Series_PropertyChanged;
            item.PlotDataCollectionChanged += Series_PlotDaraCollectionChanged;
        }

        protected override void RemoveItem(int index)
        {
            System.Diagnostics.Debug.WriteLine("RemoveItem", "SeriesCollection");

            // An invalid index throws here, before anything is detached or removed.
            var curRow = this[index];

            // A null entry is skipped, so only an actual series has its back reference and
            // handlers removed.
            if (curRow != null)
            {
                // The back reference and handlers are cleared here so a removed series no longer
                // raises this collection's events. ClearItems and SetItem detach in the same way.
                curRow.Collection = null;

                curRow.PropertyChanged -= Series_PropertyChanged;
                curRow.PlotDataCollectionChanged -= Series_PlotDaraCollectionChanged;
            }

            base.RemoveItem(index);
        }

        protected override void SetItem(int index, Series item)
        {
            // The outgoing series is detached before it is replaced. Setting a series at its own
            // index detaches it and then reattaches it, leaving one subscription.
            var curRow = this[index];

            if (curRow != null)
            {
                curRow.Collection = null;

                curRow.PropertyChanged -= Series_PropertyChanged;
                curRow.PlotDataCollectionChanged -= Series_PlotDaraCollectionChanged;
            }

            // As with insertion, the Replace notification fires before the new series is attached.
            base.SetItem(index, item);

            item.Collection = this;

            item.PropertyChanged += Series_PropertyChanged;
            item.PlotDataCollectionChanged += Series_PlotDaraCollectionChanged;
        }

        protected override void ClearItems()
        {
            // Detaching has to come before base.ClearItems, because the Reset notification it
            // raises carries no old items. This is the last point where the cleared series can be
            // reached.
            foreach (Series r in this)
            {
                if (r != null)
                {
                    r.Collection = null;

                    r.PropertyChanged -= Series_PropertyChanged;
                    r.PlotDataCollectionChanged -= Series_PlotDaraCollectionChanged;
                }
            }

            base.ClearItems();
        }

        /// <summary>
        /// Sender and event data are dropped, so listeners always see the collection as sender,
        /// with fresh arguments.
        /// </summary>
        void Series_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// A plot-data change in any series is reported as a collection property change as well.
        /// </summary>
        void Series_PlotDaraCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
    }
}
