/*
 * Holds the per-series legend settings of a trend graph: a data number, a display name, a value
 * format, a time format string, a unit and four alarm label strings. Each setter stores the new
 * value and raises that property's own change event only when it differs from the stored one. The
 * event is raised through a protected virtual On…Changed method that a subclass can override.
 * Number is the only setting that falls back to its owning Series, so the Series reference must be
 * usable before Number is read. The ExpandableObjectConverter lets a property grid show an
 * instance as a nested, expandable set of properties.
 */
using System;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// レジェンドに表示する情報を設定するクラスです。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LegendInfo
    {
        /// <summary>
        /// Default values shared by the field initializers and the DefaultValue attributes below,
        /// so designer tooling treats a property equal to its constant as not modified.
        /// </summary>
        private const string DefaultText = null;
        private const DataFormat DefaultFormat = DataFormat.DecimalPoint1;
        private const string DefaultTimeFormat = "yyyy/MM/dd HH:mm:ss";
        private const string DefaultUnit = "";
        /// <summary>
        /// These four strings are names, not alarm texts: each matches the resource property that
        /// initializes the corresponding _alarm field, and each is passed to the
        /// LocalizeDefaultValue attribute on Alarm1 to Alarm4.
        /// </summary>
        private const string DefaultAlarm1 = "TrendGraph_Series_LegendInfo_DefaultAlarm1";
        private const string DefaultAlarm2 = "TrendGraph_Series_LegendInfo_DefaultAlarm2";
        private const string DefaultAlarm3 = "TrendGraph_Series_LegendInfo_DefaultAlarm3";
        private const string DefaultAlarm4 = "TrendGraph_Series_LegendInfo_DefaultAlarm4";

        /// <summary>
        /// Null means no explicit number has been set; the Number getter then substitutes
        /// Series.Index.
        /// </summary>
        private int? _number = DefaultNumber;
        private string _text = DefaultText;
        private DataFormat _format = DefaultFormat;
        private string _timeFormat = DefaultTimeFormat;
        private string _unit = DefaultUnit;
        /// <summary>
        /// The alarm fields start from the resource strings, read when the instance is constructed,
        /// so a new instance shows the texts of the resource set in effect at that moment.
        /// </summary>
        private string _alarm1 = Properties.Resources.TrendGraph_Series_LegendInfo_DefaultAlarm1;
        private string _alarm2 = Properties.Resources.TrendGraph_Series_LegendInfo_DefaultAlarm2;
        private string _alarm3 = Properties.Resources.TrendGraph_Series_LegendInfo_DefaultAlarm3;
        private string _alarm4 = Properties.Resources.TrendGraph_Series_LegendInfo_DefaultAlarm4;

        /// <summary>
        /// このレジェンド情報の親となる <see cref="Series"/> オブジェクトを取得します。
        /// </summary>
        protected internal readonly Series Series;

        /// <summary>
        /// 指定した <see cref="Series"/> オブジェクトを親に持つ <see cref="LegendInfo"/> の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="series">この <see cref="LegendInfo"/> の親となる <see cref="Series"/>。</param>
        public LegendInfo(Series series)
        {
            // The reference is stored without a null check, and Number dereferences it whenever
            // _number is null.
            this.Series = series;
        }

        /// <summary>
        /// 表示するデータ番号を取得または設定します。
        /// </summary>
        public int Number
        {
            get
            {
                // Falls back to the owning series' position. Example: with no number set and
                // Series.Index 3, Number returns 3; after Number = 7 it returns 7 regardless of
                // the index.
                return _number ?? Series.Index;
            }
            set
            {
                // The int value is compared with the nullable field, so while nothing is set any
                // assignment counts as a change, even one equal to Series.Index. Assigning 3 in
                // the example above stores an explicit 3, raises NumberChanged and makes
                // ShouldSerializeNumber return true.
                if (_number != value)
                {
                    // The field is assigned before the event is raised, so handlers that read
                    // Number already see the new value; every setter in this class keeps the same
                    // order.
                    _number = value;
                    OnNumberChanged(EventArgs.Empty);
                }
            }
        }

        #region Number の既定値およびシリアル化

        /// <summary>
        /// Declared static readonly rather than const because a nullable type cannot be a constant.
        /// Static initialization completes before any instance field initializer reads it.
        /// </summary>
        private static readonly int? DefaultNumber = null;

        /// <summary>
        /// <see cref="Number"/> を直列化するかどうかを示す値を返します。
        /// </summary>
        /// <returns>値が既定値と等しくない場合は <see langword="true"/>。それ以外の場合は <see langword="false"/>。</returns>
        protected internal virtual bool ShouldSerializeNumber()
        {
            // Nullable equality treats two nulls as equal, so only an explicitly stored number,
            // whatever its value, is serialized.
            return !_number.Equals(DefaultNumber);
        }

        /// <summary>
        /// <see cref="Number"/> を既定値にリセットします。
        /// </summary>
        public virtual void ResetNumber()
        {
            // Clears the explicit number without raising NumberChanged; afterwards Number follows
            // Series.Index again.
            _number = DefaultNumber;
        }

        #endregion

        /// <summary>
        /// <see cref="Number"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnNumberChanged(EventArgs e)
        {
            // Nothing is raised when no handler is attached; every On…Changed method in this class
            // follows this pattern.
            if (NumberChanged != null)
            {
                NumberChanged(this, e);
            }
        }

        ///<summary>
        /// <see cref="Number"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler NumberChanged;

        /// <summary>
        /// <see cref="Series"/> の名称を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultText)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string, or null over
                // the null default, raises no TextChanged.
                if (_text != value)
                {
                    _text = value;
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Text"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        ///<summary>
        /// <see cref="Text"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// データ値の <see cref="string"/> 表現に使用する書式を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultFormat)]
        public DataFormat Format
        {
            get
            {
                return _format;
            }
            set
            {
                // Validation runs before the change check. A value cast from an integer that names
                // no DataFormat member throws InvalidEnumArgumentException and leaves the stored
                // format as it was.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }

                if (_format != value)
                {
                    _format = value;
                    OnFormatChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Format"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnFormatChanged(EventArgs e)
        {
            if (FormatChanged != null)
            {
                FormatChanged(this, e);
            }
        }

        ///<summary>
        /// <see cref="Format"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler FormatChanged;

        /// <summary>
        /// 時刻値の <see cref="string"/> 表現に使用する書式を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultTimeFormat)]
        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
            set
            {
                // Any string, including null or empty, is accepted; only a change in content
                // raises TimeFormatChanged.
                if (_timeFormat != value)
                {
                    _timeFormat = value;
                    OnTimeFormatChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="TimeFormat"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnTimeFormatChanged(EventArgs e)
        {
            if (TimeFormatChanged != null)
            {
                TimeFormatChanged(this, e);
            }
        }

        ///<summary>
        /// <see cref="TimeFormat"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler TimeFormatChanged;

        /// <summary>
        /// データ値の単位を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultUnit)]
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                // An empty string is the default unit; setting it back to empty after another unit
                // raises UnitChanged like any other change.
                if (_unit != value)
                {
                    _unit = value;
                    OnUnitChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Unit"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnUnitChanged(EventArgs e)
        {
            if (UnitChanged != null)
            {
                UnitChanged(this, e);
            }
        }

        ///<summary>
        /// <see cref="Unit"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler UnitChanged;

        /// <summary>
        /// 警報1の文字列を取得または設定します。
        /// </summary>
        [LocalizeDefaultValue(DefaultAlarm1)]
        public string Alarm1
        {

            get
            {
                return _alarm1;
            }
            set
            {
                // The same change-only rule as the other string properties applies. Each alarm
                // raises its own event, so a listener must subscribe to all four to track every
                // alarm label.
                if (_alarm1 != value)
                {
                    _alarm1 = value;
                    OnAlarm1Changed(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Alarm1"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnAlarm1Changed(EventArgs e)
        {
            if (Alarm1Changed != null)
            {
                Alarm1Changed(this, e);
            }
        }

        ///<summary>
        /// <see cref="Alarm1"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler Alarm1Changed;

        /// <summary>
        /// 警報2の文字列を取得または設定します。
        /// </summary>
        [LocalizeDefaultValue(DefaultAlarm2)]
        public string Alarm2
        {
            get
            {
                return _alarm2;
            }
            set
            {
                if (_alarm2 != value)
                {
                    _alarm2 = value;
                    OnAlarm2Changed(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Alarm2"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnAlarm2Changed(EventArgs e)
        {
            if (Alarm2Changed != null)
            {
                Alarm2Changed(this, e);
            }
        }

        ///<summary>
        /// <see cref="Alarm2"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler Alarm2Changed;

        /// <summary>
        /// 警報3の文字列を取得または設定します。
        /// </summary>
        [LocalizeDefaultValue(DefaultAlarm3)]
        public string Alarm3
        {
            get
            {
                return _alarm3;
            }
            set
            {
                if (_alarm3 != value)
                {
                    _alarm3 = value;
                    OnAlarm3Changed(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Alarm3"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnAlarm3Changed(EventArgs e)
        {
            if (Alarm3Changed != null)
            {
                Alarm3Changed(this, e);
            }
        }

        ///<summary>
        /// <see cref="Alarm3"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler Alarm3Changed;

        /// <summary>
        /// 警報4の文字列を取得または設定します。
        /// </summary>
        [LocalizeDefaultValue(DefaultAlarm4)]
        public string Alarm4
        {

            get
            {
                return _alarm4;
            }
            set
            {
                if (_alarm4 != value)
                {
                    _alarm4 = value;
                    OnAlarm4Changed(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Alarm4"/> プロパティが変更されたを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納している <see cref="System.EventArgs"/>。</param>
        protected virtual void OnAlarm4Changed(EventArgs e)
        {
            if (Alarm4Changed != null)
            {
                Alarm4Changed(this, e);
            }
        }

        ///<summary>
        /// <see cref="Alarm4"/> プロパティが変更されると発生します。
        /// </summary>
        public event EventHandler Alarm4Changed;
    }
}
