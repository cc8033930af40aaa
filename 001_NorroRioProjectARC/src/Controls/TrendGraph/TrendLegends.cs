/*
 * Paints one legend panel for each visible series of an attached TrendGraph, placing panels left
 * to right and wrapping to a new row when the next one would pass the drawable width, with a
 * vertical scroll bar shown once the rows are taller than the control. Assigning TrendGraph
 * subscribes to change notifications from the graph's parts, and each notification, like a resize,
 * recomputes the scroll range, repositions the bar and repaints. Each display option has a setter
 * that raises its own changed event, whose raiser calls subscribers and then Invalidate. Height,
 * width and count helpers are shared by painting, scroll-range computation and GetTotalSize; the
 * count helpers read TrendGraph.Series, so they need a graph assigned.
 */
using NorroRio.Extensions;
using NorroRio.ProjectARC.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>トレンドグラフ凡例の描画を行うコントロールを表します。</summary>
    public class TrendLegends : Control
    {
        /// <summary>
        /// These constants feed both the field initializers below and the DefaultValue attributes
        /// on the matching properties, so the designer leaves a property out of generated code only
        /// while it equals its constant; changing one constant moves the runtime start value and
        /// that serialization test together.
        /// </summary>
        const LegendLayout DefaultLayout = LegendLayout.Columns;
        const int DefaultColumns = 1;
        const float DefaultLegendWidth = 250f;
        /// <summary>
        /// Kept as text because an attribute argument must be a constant; DefaultLegendBackColor
        /// parses this same string with the Color type converter, so the runtime default and the
        /// DefaultValue(typeof(Color), ...) attribute on LegendBackColor cannot drift apart.
        /// </summary>
        protected const string DefaultLegendBackColorText = "255, 255, 255";
        /// <summary>
        /// These hold resource key names, not caption text: LocalizeDefaultValue receives the key,
        /// while the _nameCaption and _alarmCaption initializers read the like-named Resources
        /// properties, so the key and the property name must stay identical.
        /// </summary>
        const string DefaultNameCaption = "TrendGraph_TrendLegends_DefaultNameCaption";
        const string DefaultAlarmCaption = "TrendGraph_TrendLegends_DefaultAlarmCaption";
        const bool DefaultShowNumber = true;
        const bool DefaultShowLegendLine = true;
        const bool DefaultShowName = true;
        const bool DefaultShowData = true;
        const bool DefaultShowUnit = true;
        const bool DefaultShowScale = false;
        const bool DefaultShowAlarm = true;

        LegendLayout _layout = DefaultLayout;
        int _columns = DefaultColumns; // Layoutがコラムの場合に使用
        float _legendWidth = DefaultLegendWidth;     // Layoutがフローティングの場合に使用
        /// <summary>
        /// Starts from DefaultLegendBackColor, a fresh parse of DefaultLegendBackColorText, so it
        /// equals the value the DefaultValue attribute on LegendBackColor describes.
        /// </summary>
        Color _legendBackColor = DefaultLegendBackColor;
        /// <summary>
        /// Read from the Resources class once, when the control is constructed; a later culture
        /// change does not refresh these captions, and a designer-set value replaces them through
        /// NameCaption and AlarmCaption.
        /// </summary>
        string _nameCaption = Resources.TrendGraph_TrendLegends_DefaultNameCaption;
        string _alarmCaption = Resources.TrendGraph_TrendLegends_DefaultAlarmCaption;
        /// <summary>
        /// Five of these flags (number, legend line, data, unit, scale) together decide whether the
        /// first legend line exists, while ShowName and ShowAlarm each add one more line; see
        /// GetLegendHeight.
        /// </summary>
        bool _showNumber = DefaultShowNumber;
        bool _showLegendLine = DefaultShowLegendLine;
        bool _showName = DefaultShowName;
        bool _showData = DefaultShowData;
        bool _showUnit = DefaultShowUnit;
        bool _showScale = DefaultShowScale;
        bool _showAlarm = DefaultShowAlarm;

        /// <summary>
        /// この凡例を表示するトレンドグラフを取得します。
        /// 既定値はnullです。
        /// </summary>
        TrendGraph _trendGraph;

        /// <summary>
        /// Assigning detaches from the previous graph, stores the new one, attaches to it and
        /// raises TrendGraphChanged, which repaints; null is accepted and leaves the control with
        /// nothing to draw, since DrawLegends and SetScrolBarParam both skip a null graph.
        /// </summary>
        public TrendGraph TrendGraph
        {
            get
            {
                return _trendGraph;
            }
            set
            {
                // Reference comparison makes reassigning the current graph a no-op; without it the
                // same handlers would be added a second time, every notification would repaint
                // twice, and one later removal would still leave a subscription behind.
                if (!object.ReferenceEquals(_trendGraph, value))
                {
                    if (_trendGraph != null)
                    {
                        // Unsubscribe before the field is replaced, while it still points at the
                        // old graph; otherwise the old graph's parts keep a reference to this
                        // control and keep triggering scroll recomputation and repaints.
                        RemoveTrendGraphEventHandler(_trendGraph);
                    }

                    _trendGraph = value;

                    if (_trendGraph != null)
                    {
                        InitializeTrendGraphEventHandler(_trendGraph);
                    }
                    // Raised after the new subscriptions are in place, so a handler that reads
                    // TrendGraph already finds this control wired to it.
                    OnTrendGraphChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// TrendGraphプロパティーをシリアル化する必要があるかどうかを取得します。
        /// </summary>
        /// <returns>TrendGraphプロパティーがnull以外の場合はtrue、それ以外はfalseを返します。</returns>
        protected internal virtual bool ShouldSerializeTrendGraph()
        {
            // The designer finds this method and ResetTrendGraph by their ShouldSerialize/Reset
            // name pattern; together they take the place of a DefaultValue attribute, so only a
            // non-null graph reference is written to generated code.
            return TrendGraph != null;
        }

        /// <summary>
        /// TrendGraphプロパティーをデフォルト値（nullの参照）に戻します。
        /// </summary>
        protected internal virtual void ResetTrendGraph()
        {
            TrendGraph = null;
        }

        /// <summary>
        /// Backing delegate for TrendGraphChanged; null while there are no subscribers, which the
        /// raiser checks before invoking.
        /// </summary>
        EventHandler _trendGraphChanged;

        /// <summary>
        /// TrendGraphプロパティーが変更（要素に対する変更は無視）されたときに発生します。
        /// </summary>
        public event EventHandler TrendGraphChanged
        {
            // Subscription without a lock: read the current delegate, build the combined list, and
            // publish it with CompareExchange only if the field still holds what was read. If
            // another thread changed the field meanwhile, CompareExchange returns that newer
            // delegate, the identity test fails and the loop retries from it, so no concurrent
            // subscription is lost. Every event in this class repeats this pattern.
            add
            {
                EventHandler handler = _trendGraphChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _trendGraphChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            // Same retry loop with Delegate.Remove: removing a handler that was never added leaves
            // the list unchanged, and removing the last one stores null.
            remove
            {
                EventHandler handler = _trendGraphChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _trendGraphChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// TrendGraphChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">TrendGraphChangedイベントのデータです。</param>
        protected virtual void OnTrendGraphChanged(EventArgs e)
        {
            // Subscribers run synchronously and before the repaint request, so they observe the
            // new TrendGraph while the old picture is still on screen.
            if (_trendGraphChanged != null)
            {
                _trendGraphChanged(this, e);
            }
            // Invalidate only queues a repaint; DrawLegends runs later from OnPaint and reads
            // whatever properties are current at that time.
            Invalidate();
        }

        void InitializeTrendGraphEventHandler(TrendGraph trendGraph)
        {
            // One handler serves all seven parts and ignores sender and arguments, so any property
            // change anywhere in the graph costs a full scroll-range recomputation and repaint.
            trendGraph.PlotArea.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.AxisScales.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.AxisTime.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Rule.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Series.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Cursors.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Messages.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);

            // Collection changes are watched on these three collections; Series matters for layout
            // because its visible-item count sets the row count and so the scroll range.
            trendGraph.AxisScales.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
            trendGraph.Series.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
            trendGraph.Messages.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
        }

        void RemoveTrendGraphEventHandler(TrendGraph trendGraph)
        {
            // Each new delegate here compares equal to the one added in
            // InitializeTrendGraphEventHandler because delegate equality is by target and method,
            // so these lines remove the earlier subscriptions; this list of parts must mirror the
            // subscribe method exactly.
            trendGraph.PlotArea.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.AxisScales.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.AxisTime.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Rule.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Series.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Cursors.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);
            trendGraph.Messages.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(TrendGraph_PropertyChanged);

            trendGraph.AxisScales.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
            trendGraph.Series.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
            trendGraph.Messages.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TrendGraph_CollectionChanged);
        }

        /// <summary>
        /// 凡例のレイアウトを取得または設定します。
        /// 既定値はLegendLayout.Columnsです。
        /// </summary>
        [DefaultValue(DefaultLayout)]
        public LegendLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                // Rejects integers cast to LegendLayout that name no member, before any field
                // changes; for example (LegendLayout)99 throws InvalidEnumArgumentException and
                // leaves _layout as it was.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException("value", (Int32)value, value.GetType());
                }

                // Layout switches GetLegendWidth between LegendWidth and ClientWidth / Columns,
                // and GetTotalSize between a row-based height and a fixed width.
                if (_layout != value)
                {
                    _layout = value;
                    OnLayoutChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _layoutChanged;

        /// <summary>
        /// Layoutプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler LayoutChanged
        {
            add
            {
                EventHandler handler = _layoutChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _layoutChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _layoutChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _layoutChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// LayoutChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">LayoutChangedイベントのデータです。</param>
        protected virtual void OnLayoutChanged(EventArgs e)
        {
            if (_layoutChanged != null)
            {
                _layoutChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// カラム数を取得または設定します。
        /// 既定値は1です。
        /// </summary>
        [DefaultValue(DefaultColumns)]
        public int Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                // Any int is stored as given; GetLegendWidth divides ClientWidth by it when Layout
                // is Columns, so 2 columns on a 283-pixel drawable width give 141.5-pixel panels.
                if (_columns != value)
                {
                    _columns = value;
                    // Like every option setter here, this only repaints; the scroll range is not
                    // recomputed here but in OnResize, OnCreateControl and the TrendGraph change
                    // handlers.
                    OnColumnsChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _columnsChanged;

        /// <summary>
        /// Columnsプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ColumnsChanged
        {
            add
            {
                EventHandler handler = _columnsChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _columnsChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _columnsChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _columnsChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ColumnsChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ColumnsChangedイベントのデータです。</param>
        protected virtual void OnColumnsChanged(EventArgs e)
        {
            if (_columnsChanged != null)
            {
                _columnsChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 凡例の幅を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultLegendWidth)]
        public float LegendWidth
        {
            get
            {
                return _legendWidth;
            }
            set
            {
                // Exact float comparison, so any differing value raises LegendWidthChanged; the
                // width is read only when Layout is Floating.
                if (_legendWidth != value)
                {
                    _legendWidth = value;
                    OnLegendWidthChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _legendWidthChanged;

        /// <summary>
        /// LegendWidthプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler LegendWidthChanged
        {
            add
            {
                EventHandler handler = _legendWidthChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _legendWidthChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _legendWidthChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _legendWidthChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// LegendWidthChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">LegendWidthChangedイベントのデータです。</param>
        protected virtual void OnLegendWidthChanged(EventArgs e)
        {
            if (_legendWidthChanged != null)
            {
                _legendWidthChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 凡例の既定の背景色を取得します。
        /// </summary>
        protected static Color DefaultLegendBackColor
        {
            get
            {
                // Parses DefaultLegendBackColorText with the Color type converter on each access,
                // so it yields the same color as the DefaultValue attribute on LegendBackColor.
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultLegendBackColorText);
            }
        }

        /// <summary>
        /// 背景色を取得または設定します。
        /// 既定値はDefaultLegendBackColorです。
        /// </summary>
        [DefaultValue(typeof(Color), DefaultLegendBackColorText)]
        public Color LegendBackColor
        {
            get
            {
                return _legendBackColor;
            }
            set
            {
                if (_legendBackColor != value)
                {
                    _legendBackColor = value;
                    OnLegendBackColorChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _legendBackColorChanged;

        /// <summary>
        /// LegendBackColorプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler LegendBackColorChanged
        {
            add
            {
                EventHandler handler = _legendBackColorChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _legendBackColorChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _legendBackColorChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _legendBackColorChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// LegendBackColorChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">LegendBackColorChangedイベントのデータです。</param>
        protected virtual void OnLegendBackColorChanged(EventArgs e)
        {
            if (_legendBackColorChanged != null)
            {
                _legendBackColorChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 系列名の名前を取得または設定します。
        /// 既定値はDefaultNameCaption(TrendGraph_TrendLegends_DefaultNameCaption)です。
        /// </summary>
        [LocalizeDefaultValue(DefaultNameCaption)]
        public string NameCaption
        {
            get
            {
                return _nameCaption;
            }
            set
            {
                // String comparison is by value, so assigning equal text raises no event;
                // NameCaption is measured by GetCaptionWidth, which sets the caption column width
                // handed to each legend panel and feeds GetAutoWidth.
                if (_nameCaption != value)
                {
                    _nameCaption = value;
                    OnNameCaptionChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _nameCaptionChanged;

        /// <summary>
        /// NameCaptionプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler NameCaptionChanged
        {
            add
            {
                EventHandler handler = _nameCaptionChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _nameCaptionChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _nameCaptionChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _nameCaptionChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// NameCaptionChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">NameCaptionChangedイベントのデータです。</param>
        protected virtual void OnNameCaptionChanged(EventArgs e)
        {
            if (_nameCaptionChanged != null)
            {
                _nameCaptionChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 警報メッセージの名前を取得または設定します。
        /// 既定値はDefaultAlarmCaption(TrendGraph_TrendLegends_DefaultAlarmCaption)です。
        /// </summary>
        [LocalizeDefaultValue(DefaultAlarmCaption)]
        public string AlarmCaption
        {
            get
            {
                return _alarmCaption;
            }
            set
            {
                // AlarmCaption is the second string GetCaptionWidth measures; the wider of the two
                // captions decides the caption column width.
                if (_alarmCaption != value)
                {
                    _alarmCaption = value;
                    OnAlarmCaptionChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _alarmCaptionChanged;

        /// <summary>
        /// AlarmCaptionプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler AlarmCaptionChanged
        {
            add
            {
                EventHandler handler = _alarmCaptionChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _alarmCaptionChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _alarmCaptionChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _alarmCaptionChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// AlarmCaptionChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">AlarmCaptionChangedイベントのデータです。</param>
        protected virtual void OnAlarmCaptionChanged(EventArgs e)
        {
            if (_alarmCaptionChanged != null)
            {
                _alarmCaptionChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 連番を表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowNumber)]
        public bool ShowNumber
        {
            get
            {
                return _showNumber;
            }
            set
            {
                // ShowNumber is one of five flags, any one of which keeps the first legend line in
                // GetLegendHeight.
                if (_showNumber != value)
                {
                    _showNumber = value;
                    OnShowNumberChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showNumberChanged;

        /// <summary>
        /// ShowNumberプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowNumberChanged
        {
            add
            {
                EventHandler handler = _showNumberChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showNumberChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showNumberChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showNumberChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowNumberChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowNumberChangedイベントのデータです。</param>
        protected virtual void OnShowNumberChanged(EventArgs e)
        {
            if (_showNumberChanged != null)
            {
                _showNumberChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 折れ線の線を表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowLegendLine)]
        public bool ShowLegendLine
        {
            get
            {
                return _showLegendLine;
            }
            set
            {
                // Turning this off alone does not shorten a panel while ShowNumber, ShowData,
                // ShowUnit or ShowScale is still on, because they share the first line.
                if (_showLegendLine != value)
                {
                    _showLegendLine = value;
                    OnShowLegendLineChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showLegendLineChanged;

        /// <summary>
        /// ShowLegendLineプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowLegendLineChanged
        {
            add
            {
                EventHandler handler = _showLegendLineChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showLegendLineChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showLegendLineChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showLegendLineChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowLegendLineChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowLegendLineChangedイベントのデータです。</param>
        protected virtual void OnShowLegendLineChanged(EventArgs e)
        {
            if (_showLegendLineChanged != null)
            {
                _showLegendLineChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 系列名を表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowName)]
        public bool ShowName
        {
            get
            {
                return _showName;
            }
            set
            {
                // ShowName adds or removes a whole line in GetLegendHeight, so toggling it changes
                // every panel's height by one GetLineHeight.
                if (_showName != value)
                {
                    _showName = value;
                    OnShowNameChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showNameChanged;

        /// <summary>
        /// ShowNameプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowNameChanged
        {
            add
            {
                EventHandler handler = _showNameChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showNameChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showNameChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showNameChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowNameChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowNameChangedイベントのデータです。</param>
        protected virtual void OnShowNameChanged(EventArgs e)
        {
            if (_showNameChanged != null)
            {
                _showNameChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 値を表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowData)]
        public bool ShowData
        {
            get
            {
                return _showData;
            }
            set
            {
                // Shares the first legend line with ShowNumber, ShowLegendLine, ShowUnit and
                // ShowScale.
                if (_showData != value)
                {
                    _showData = value;
                    OnShowDataChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showDataChanged;

        /// <summary>
        /// ShowDataプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowDataChanged
        {
            add
            {
                EventHandler handler = _showDataChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showDataChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showDataChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showDataChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowDataChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowDataChangedイベントのデータです。</param>
        protected virtual void OnShowDataChanged(EventArgs e)
        {
            if (_showDataChanged != null)
            {
                _showDataChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 単位を表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowUnit)]
        public bool ShowUnit
        {
            get
            {
                return _showUnit;
            }
            set
            {
                if (_showUnit != value)
                {
                    _showUnit = value;
                    OnShowUnitChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showUnitChanged;

        /// <summary>
        /// ShowUnitプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowUnitChanged
        {
            add
            {
                EventHandler handler = _showUnitChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showUnitChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showUnitChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showUnitChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowUnitChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowUnitChangedイベントのデータです。</param>
        protected virtual void OnShowUnitChanged(EventArgs e)
        {
            if (_showUnitChanged != null)
            {
                _showUnitChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// スケールを表示するかどうかを取得または設定します。
        /// 既定値はfalseです。
        /// </summary>
        [DefaultValue(DefaultShowScale)]
        public bool ShowScale
        {
            get
            {
                return _showScale;
            }
            set
            {
                // ShowScale starts false, unlike the other display flags; once on, it counts
                // toward the first line like the rest.
                if (_showScale != value)
                {
                    _showScale = value;
                    OnShowScaleChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showScaleChanged;

        /// <summary>
        /// ShowScaleプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowScaleChanged
        {
            add
            {
                EventHandler handler = _showScaleChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showScaleChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showScaleChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showScaleChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowScaleChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowScaleChangedイベントのデータです。</param>
        protected virtual void OnShowScaleChanged(EventArgs e)
        {
            if (_showScaleChanged != null)
            {
                _showScaleChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// 警報メッセージを表示するかどうかを取得または設定します。
        /// 既定値はtrueです。
        /// </summary>
        [DefaultValue(DefaultShowAlarm)]
        public bool ShowAlarm
        {
            get
            {
                return _showAlarm;
            }
            set
            {
                // ShowAlarm controls its own line of each panel, independent of the other flags.
                if (_showAlarm != value)
                {
                    _showAlarm = value;
                    OnShowAlarmChanged(EventArgs.Empty);
                }
            }
        }

        EventHandler _showAlarmChanged;

        /// <summary>
        /// ShowAlarmプロパティーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowAlarmChanged
        {
            add
            {
                EventHandler handler = _showAlarmChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showAlarmChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
            remove
            {
                EventHandler handler = _showAlarmChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler combined = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _showAlarmChanged, combined, assumed);
                } while ((object)handler != (object)assumed);
            }
        }

        /// <summary>
        /// ShowAlarmChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">ShowAlarmChangedイベントのデータです。</param>
        protected virtual void OnShowAlarmChanged(EventArgs e)
        {
            if (_showAlarmChanged != null)
            {
                _showAlarmChanged(this, e);
            }
            Invalidate();
        }

        /// <summary>
        /// スクロールバーが大きく変化した場合のスクロール バーの動きを測る量を取得または設定します。
        /// </summary>
        public int ScrollLargeChange
        {
            get
            {
                // Passes straight through to the scroll bar; LargeChange also sets the mouse-wheel
                // step per notch and enters the Maximum formula in SetScrolBarParam, which is not
                // rerun here, so a new value reaches the range at the next resize or graph
                // notification.
                return vScrollBar1.LargeChange;
            }
            set
            {
                vScrollBar1.LargeChange = value;
            }
        }

        /// <summary>
        /// 垂直スクロールバーを除いた、コントロールを描画できる幅を取得します。
        /// </summary>
        private int ClientWidth
        {
            get
            {
                // Drawable width for panels: the full control width, minus the scroll bar width
                // only while the bar is shown; with Width 300 and the 17-pixel bar visible this is
                // 283.
                int val = this.Width;
                if (vScrollBar1.Visible)
                    val -= vScrollBar1.Width;
                return val;
            }
        }

        /// <summary>
        /// TrendLegendsクラスのインスタンスを初期化します。
        /// </summary>
        public TrendLegends()
        {
            // Must run first because it creates vScrollBar1, which the next lines and every scroll
            // helper use.
            InitializeComponent();

            // Painting goes to an off-screen buffer first, so the frequent Invalidate calls from
            // option setters and graph notifications do not flicker.
            this.DoubleBuffered = true;
            // The scroll bar is the only child control and overlaps the right edge of the drawing
            // area, which is why ClientWidth subtracts its width while it is visible.
            this.Controls.Add(vScrollBar1);
        }

        /// <summary>
        /// 1行の高さを取得します。
        /// </summary>
        /// <returns>1行の高さを返します。</returns>
        public float GetLineHeight()
        {
            // The public overloads create and dispose their own Graphics for callers outside
            // painting; the protected overloads take a Graphics so DrawLegends can measure with
            // the paint surface.
            using (Graphics g = CreateGraphics())
            {
                return GetLineHeight(g);
            }
        }
        /// <summary>
        /// Virtual so a subclass can change line spacing; every legend height and the scroll range
        /// derive from it.
        /// </summary>
        protected virtual float GetLineHeight(Graphics g)
        {
            // Font height in the Graphics' units plus 5 of padding; a font 12 high gives 17 per
            // line.
            return this.Font.GetHeight(g) + 5;
        }


        /// <summary>
        /// 凡例の高さを取得します。
        /// </summary>
        /// <returns>凡例の高さを返します。</returns>
        public float GetLegendHeight()
        {
            using (Graphics g = CreateGraphics())
            {
                return GetLegendHeight(g);
            }
        }
        protected virtual float GetLegendHeight(Graphics g)
        {
            // Adds one line for the shared number/line/data/unit/scale row, one for the name and
            // one for the alarm, then 10 of padding. With 17-pixel lines and the default flags,
            // three lines give 3 × 17 + 10 = 61; with every flag off the result is 10.
            float h = GetLineHeight(g);
            float _legendHeight = 0f;
            if (ShowLegendLine || ShowNumber || ShowData || ShowUnit || ShowScale)
            {
                _legendHeight += h;
            }
            if (ShowName)
            {
                _legendHeight += h;
            }
            if (ShowAlarm)
            {
                _legendHeight += h;
            }
            return _legendHeight + 10f;
        }


        /// <summary>
        /// 行ヘッダーの幅を取得します。
        /// </summary>
        /// <returns>行ヘッダーの幅を返します。</returns>
        public float GetCaptionWidth()
        {
            using (Graphics g = CreateGraphics())
            {
                return GetCaptionWidth(g);
            }
        }
        protected virtual float GetCaptionWidth(Graphics g)
        {
            // Keeps the wider of NameCaption and AlarmCaption as measured with this control's
            // font, with 0 as the floor.
            float captionWidth = 0f;
            captionWidth = Math.Max(captionWidth, g.MeasureString(NameCaption, this.Font).Width);
            captionWidth = Math.Max(captionWidth, g.MeasureString(AlarmCaption, this.Font).Width);
            return captionWidth;
        }


        /// <summary>
        /// カラム数を取得します。
        /// </summary>
        /// <returns>カラム数を返します。</returns>
        protected int GetColumnCount()
        {
            // Panels that fit across: ClientWidth divided by the legend width, truncated; with
            // ClientWidth 283 and a Floating width of 100 this is 2.83, so 2. The division is
            // already float because GetLegendWidth returns float.
            int columnMax = (int)Math.Truncate((float)(this.ClientWidth / this.GetLegendWidth()));
            // Only visible series take a place in the grid.
            int seriesCount = this.TrendGraph.Series.Count(r => r.Visible);

            // At least 1, so GetRowCount never divides by zero even with no visible series or a
            // panel wider than the control, and at most the visible count: 2 fitting columns stay
            // 2 with 5 series and become 1 with a single series.
            return Math.Max(1, Math.Min(columnMax, seriesCount));
        }

        /// <summary>
        /// 行数を取得します。
        /// </summary>
        /// <returns>行数を返します。</returns>
        protected int GetRowCount()
        {
            int cols = this.GetColumnCount();
            // Visible count divided by columns, rounded up: 5 series in 2 columns gives 2.5, so 3
            // rows, and no visible series gives 0 rows. This follows how DrawLegends fills each
            // row with as many panels as fit across ClientWidth, at least one.
            return (int)Math.Ceiling(this.TrendGraph.Series.Count(r => r.Visible) / (float)cols);
        }

        /// <summary>
        /// 凡例コントロールの合計サイズを取得します。
        /// </summary>
        /// <returns>凡例コントロールの合計サイズを返します。</returns>
        public int GetTotalSize()
        {
            // Floating returns the rows' total height, rounded, so 3 rows of 61 give 183; Columns
            // returns DefaultLegendWidth, 250, whatever LegendWidth or Columns hold; any other
            // layout value gives 0.
            switch (Layout)
            {
                case LegendLayout.Floating:
                    // GetRowCount reads TrendGraph.Series, so this branch needs a graph assigned.
                    int rows = this.GetRowCount();
                    float h = this.GetLegendHeight();
                    return (int)Math.Round(rows * h);
                case LegendLayout.Columns:
                    return (int)Math.Round(DefaultLegendWidth);
                default:
                    return 0;
            }
        }


        /// <summary>
        /// 凡例の幅を取得します。
        /// </summary>
        /// <returns>凡例の幅を返します。</returns>
        public float GetLegendWidth()
        {
            return GetLegendWidth(Layout);
        }
        /// <summary>
        /// Floating panels use LegendWidth as set; Columns panels split ClientWidth evenly, so the
        /// width follows resizes and scroll bar visibility. A value naming no member throws, the
        /// same check the Layout setter makes.
        /// </summary>
        protected virtual float GetLegendWidth(LegendLayout layout)
        {
            switch (layout)
            {
                case LegendLayout.Floating:
                    return LegendWidth;
                case LegendLayout.Columns:
                    return ClientWidth / (float)Columns;
                default:
                    throw new InvalidEnumArgumentException("layout", (Int32)layout, layout.GetType());
            }
        }

        /// <summary>
        /// <para>計算を行い推奨のテキスト項目の幅を取得します。</para>
        /// <para>基本的に、凡例テキストの幅（キャプションの幅合わせ + 30文字分 + 余裕）を基にします。</para>
        /// </summary>
        /// <returns>推奨のテキスト項目の幅を返します。</returns>
        public float GetAutoWidth()
        {
            // Caption width, plus the font's point size times 30, plus 20; a 60-pixel caption with
            // a 9-point font gives 60 + 270 + 20 = 350.
            const float k = 20;
            const float midFontSize = 30;
            return this.GetCaptionWidth() + this.Font.SizeInPoints * midFontSize + k;
        }

        /// <summary>
        /// <para>計算を行い、幅プロパティに推奨の幅を設定します。</para>
        /// <para>一般に GetAutoWidth() で取得できるのでコールバック要件がなければ設定は不要。</para>
        /// </summary>
        public void AutoFloatingPanelWidth()
        {
            // Goes through the LegendWidth setter, so LegendWidthChanged fires and the control
            // repaints only when the computed width differs from the current one.
            this.LegendWidth = this.GetAutoWidth();
        }

        /// <summary>
        /// スクロールバーのオフセットを取得します。
        /// </summary>
        /// <returns>スクロールバーのオフセットを返します。</returns>
        public int GetScrollOffset()
        {
            // A hidden bar means no offset, even if its Value is left nonzero from earlier
            // scrolling.
            if (!vScrollBar1.Visible)
            {
                return 0;
            }
            // Negated so content moves up as the bar moves down: Value 40 draws everything 40
            // higher.
            return -vScrollBar1.Value;
        }

        /// <summary>
        /// スクロールバーを更新します。
        /// </summary>
        private void SetScrolBarParam()
        {
            // Without a graph nothing changes, so the bar keeps its previous range and visibility.
            if (this.TrendGraph != null)
            {
                // ClientWidth, and with it the row count, reflect the bar's visibility from before
                // this call sets Visible below.
                var rowCount = this.GetRowCount();
                vScrollBar1.Minimum = 0;
                // Maximum is the content height's overflow over the control height plus
                // LargeChange, so the largest Value the bar lets a user reach, Maximum -
                // LargeChange + 1, sits one past the overflow; 183 of content, Height 100 and
                // LargeChange 10 give Maximum 93. Shorter content clamps to 0.
                vScrollBar1.Maximum = Math.Max(0, (int)Math.Round(rowCount * this.GetLegendHeight()) - this.Height + vScrollBar1.LargeChange);
                // Shown only when content exceeds the control height: content exactly 100 tall in
                // a 100-high control gives Maximum 10, not greater than LargeChange 10, so the bar
                // stays hidden, while 105 gives 15 and shows it.
                vScrollBar1.Visible = vScrollBar1.Maximum - vScrollBar1.Minimum > vScrollBar1.LargeChange;
            }
        }

        /// <summary>
        /// スクロールバーの配置を更新します。
        /// </summary>
        private void LayoutScrollbar()
        {
            // Pins the bar to the right edge at full height, over the strip that ClientWidth
            // leaves out of the panel area.
            vScrollBar1.Top = 0;
            vScrollBar1.Left = this.Width - vScrollBar1.Width;
            vScrollBar1.Height = this.Height;
        }


        protected override void OnCreateControl()
        {
            // Base first, then the first scroll-range computation and bar placement once the
            // control exists.
            base.OnCreateControl();

            SetScrolBarParam();
            LayoutScrollbar();
        }

        protected override void OnResize(EventArgs e)
        {
            // A new width changes how many panels fit in a row and so the row count, and a new
            // height changes the overflow, so the range is recomputed on every resize.
            base.OnResize(e);

            SetScrolBarParam();
            // The bar is repositioned only while visible; a hidden bar keeps its old bounds until
            // it is shown again.
            if (vScrollBar1.Visible)
            {
                LayoutScrollbar();
            }

            // Column widths depend on ClientWidth, so the whole surface is repainted rather than
            // only the newly exposed part.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // In the designer a gray placeholder with a resource message is painted instead, so no
            // TrendGraph is accessed at design time.
            if (this.DesignMode)
            {
                pe.Graphics.Clear(Color.LightGray);
                pe.Graphics.DrawString(Resources.TrendGraph_TrendLegends_NotDisplayedInDesigner, this.Font, Brushes.Black, 10f, 10f);
                return;
            }

            DrawLegends(pe.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Taking focus on click lets wheel input, which Windows Forms delivers to the focused
            // control, arrive in OnMouseWheel.
            this.Focus();
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Control.MouseButtons is the live button state; the wheel is ignored while any mouse
            // button is held.
            if (MouseButtons != 0)
                return;

            if (vScrollBar1.Visible)
            {
                // One wheel notch is 120 units of Delta and moves one LargeChange, upward for
                // positive Delta: with Value 50 and LargeChange 10, Delta 120 gives 40 and Delta
                // -240 gives 70, and integer division turns a 60-unit partial notch into no
                // movement.
                int newVal = vScrollBar1.Value - (e.Delta / 120) * vScrollBar1.LargeChange;

                // スクロールバーのクリックと同じような状態に制限して値をセット
                //    Max = Maximum - LargeChange + 1
                vScrollBar1.Value = newVal.RoundingRange(vScrollBar1.Minimum, vScrollBar1.Maximum - vScrollBar1.LargeChange + 1);
            }
        }

        protected virtual void DrawLegends(Graphics g)
        {
            // With no graph nothing is drawn and the control shows only its background.
            if (this.TrendGraph != null)
            {
                // Sizes are computed once per paint with the paint Graphics and shared by every
                // panel, so all panels have the same width and height.
                float lwidth = this.GetLegendWidth();
                float lheight = this.GetLegendHeight(g);
                float cltheight = this.GetLineHeight(g);
                float cpwidth = this.GetCaptionWidth(g);

                PointF offset = new PointF(0, 0);

                // The container confines the scroll translation to this method; EndContainer in
                // finally restores the previous transform even if a panel's Draw throws.
                GraphicsContainer gc = g.BeginContainer();
                try
                {
                    // Shifts all drawing by the scroll offset, so panels are laid out in
                    // unscrolled coordinates.
                    g.TranslateTransform(0, GetScrollOffset());

                    foreach (var s in this.TrendGraph.Series)
                    {
                        if (s.Visible)
                        {
                            // A new LegendPanel is built for each visible series on every paint,
                            // receiving this control and the series; hidden series leave no gap.
                            var lp = new LegendPanel(this, s);
                            var layout = new RectangleF(offset.X, offset.Y, lwidth, lheight);

                            lp.Draw(g, layout, cltheight, cpwidth);

                            offset.X += lwidth;
                            // The row wraps when the next panel would pass the right edge. A panel
                            // that ends exactly at ClientWidth stays on the row; the small tolerance
                            // absorbs float rounding of widths such as ClientWidth / Columns.
                            if (offset.X + lwidth > this.ClientWidth + 0.001f)
                            {
                                offset.X = 0;
                                // The next row starts one legend height lower, the same row height
                                // SetScrolBarParam multiplies by.
                                offset.Y += lheight;
                            }
                        }
                    }
                }
                finally
                {
                    g.EndContainer(gc);
                }

            }
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // The cast relies on a ScrollBar sender; this handler is wired only to vScrollBar1 in
            // InitializeComponent.
            ScrollBar sbar = (ScrollBar)sender;
            // Value changes while the bar is hidden do not repaint, since GetScrollOffset ignores
            // the value then.
            if (sbar.Visible)
            {
                Invalidate();
            }
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // Dragging or clicking the bar returns focus to the legend control, so later wheel
            // input reaches OnMouseWheel.
            this.Focus();
        }

        private void TrendGraph_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A graph change such as a series being hidden can change the visible count and so the
            // rows, hence the full recomputation before repainting.
            SetScrolBarParam();
            if (vScrollBar1.Visible)
            {
                LayoutScrollbar();
            }
            Invalidate();
        }

        private void TrendGraph_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Same sequence as for property changes: adding or removing series or messages alters
            // what the panels show and how many rows there are.
            SetScrolBarParam();
            if (vScrollBar1.Visible)
            {
                LayoutScrollbar();
            }
            Invalidate();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when non-null; the scroll bar is a child control and is
            // disposed by base.Dispose along with the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The single child control, created in InitializeComponent and added to Controls by the
        /// constructor.
        /// </summary>
        private System.Windows.Forms.VScrollBar vScrollBar1;

        /// <summary>
        /// Creates the bar at a provisional 17 by 80 and wires its Scroll and ValueChanged events;
        /// LayoutScrollbar later sets its real bounds, and adding it to Controls is left to the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Location = new System.Drawing.Point(0, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 80);
            this.vScrollBar1.TabIndex = 0;
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
            // 
            // TrendLegends
            // 
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
