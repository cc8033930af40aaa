/*
 * Holds the settings of a trend graph's time axis, maps between times and pixel positions along
 * that axis, and draws the axis with its ticks and labels. Setters store a value only when it
 * differs from the current one and then raise a per-property event. All of them except FocusAction
 * also raise the internal PropertyChanged, and those that move the time range also raise
 * ScrollSpanChanged. The work is split between two painters: a type painter chosen by AxisType
 * decides the start, end, visible end and tick times, and an orientation painter chosen by the
 * parent's Orientation turns those into horizontal or vertical coordinates and draws. Every
 * coordinate method derives from GetAxisBounds, which is Rectangle.Empty until SetBounds has been
 * called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 時間軸を表すコントロールです。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AxisTime
    {
        #region 初期値定義
        /// <summary>
        /// The color texts are parsed by the Color type converter in the DefaultXxxColor properties
        /// and also appear in the DefaultValue attributes of the matching properties. With the
        /// default one-minute DataInterval, DefaultDataCount of 1440 covers one day and
        /// DefaultMajorSpanCount of 360 gives a 6-hour tick step, the same as DefaultMajorInterval.
        /// </summary>
        private const AxisTimeType DefaultAxisType = AxisTimeType.DataCount;
        private const int DefaultDataCount = 1440;
        private const int DefaultMajorSpanCount = 360;
        protected const string DefaultBackColorText = "255, 255, 255";
        protected const string DefaultAxisColorText = "128, 128, 128";
        protected const string DefaultForeColorText = "0, 0, 0";
        private const bool DefaultShowLabel = true;
        private const int DefaultWidth = 55;
        private const FocusActionDrag DefaultFocusAction = FocusActionDrag.TypeA;
        #endregion

        /// <summary>
        /// All four painters are built once in the constructor and kept for the life of the axis.
        /// The OrientationPainter and TypePainter properties pick among them on every call, so
        /// changing Orientation or AxisType never needs a rebuild.
        /// </summary>
        private readonly HorizontalPainter _horizontalPainter;
        private readonly VerticalPainter _verticalPainter;
        private readonly DataCountPainter _dataCountPainter;
        private readonly TimeSpanPainter _timeSpanPainter;

        private AxisTimeType _axisType;
        /// <summary>
        /// <see cref="TrendGraph"/>が何の値を基準に時間軸を生成しているかを示す値を、取得または設定します。
        /// </summary>
        [DefaultValue(DefaultAxisType)]
        public AxisTimeType AxisType
        {
          get
          {
            return _axisType;
          }
          set
          {
            // Enum.IsDefined rejects values cast from integers outside the declared members, for
            // example (AxisTimeType)99, before anything is stored.
            if (!Enum.IsDefined(value.GetType(), value))
            {
              throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType());
            }
            if (_axisType != value)
            {
              _axisType = value;
              OnAxisTypeChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="AxisType" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler AxisTypeChanged;
        /// <summary>
        /// Switching AxisType swaps the active type painter, which changes the start, end and
        /// visible end all at once, so ScrollSpanChanged is raised here without any condition. The
        /// public event fires first, then PropertyChanged, then ScrollSpanChanged.
        /// </summary>
        protected virtual void OnAxisTypeChanged(EventArgs e)
        {
          if (AxisTypeChanged != null)
          {
            AxisTypeChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          OnScrollSpanChanged(EventArgs.Empty);
        }
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.DataCount" />であるときに、定数値DefaultStartTimeを取得します。
        /// </summary>
        protected static DateTime DefaultStartTime
        {
          get
          {
            return new DateTime(2001, 1, 1);
          }
        }

        /// <summary>
        /// StartTime is read in both modes: it is the first data time in DataCount mode and one end
        /// of the period in TimeSpan mode, where it may be later than EndTime because
        /// TimeSpanPainter orders the two.
        /// </summary>
        private DateTime _startTime = DefaultStartTime;
        /// <summary>
        /// 開始時刻を示す<see cref="DateTime"/>値を、取得または設定します。
        /// </summary>
        public DateTime StartTime
        {
          get
          {
            return _startTime;
          }
          set
          {
            if (_startTime != value)
            {
              _startTime = value;
              OnStartTimeChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// A DateTime cannot be a compile-time constant, so DefaultValue cannot be used; the
        /// designer finds this ShouldSerialize and Reset pair by name instead, and the same pattern
        /// is used for the other TimeSpan, DateTime, Font and Format properties.
        /// </summary>
        protected internal virtual bool ShouldSerializeStartTime()
        {
          return StartTime != DefaultStartTime;
        }
        protected internal virtual void ResetStartTime()
        {
          StartTime = DefaultStartTime;
        }
        /// <summary>
        /// <see cref="StartTime" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler StartTimeChanged;
        /// <summary>
        /// StartTime shapes the range under both painters, so unlike DataCount or EndTime the
        /// scroll span notification does not depend on AxisType.
        /// </summary>
        protected virtual void OnStartTimeChanged(EventArgs e)
        {
          if (StartTimeChanged != null)
          {
            StartTimeChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          OnScrollSpanChanged(EventArgs.Empty);
        }

        private int _dataCount = DefaultDataCount;
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.DataCount" />であるときに、取得または設定される、トレンドデータの数を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultDataCount)]
        public int DataCount
        {
          get
          {
            return _dataCount;
          }
          set
          {
            // Zero and negative counts are refused with an ArgumentException; DataCount is
            // multiplied by DataInterval in DataCountPainter to get the length of the data range.
            if (value <= 0)
            {
              throw new ArgumentException(Resources.Shared_CanNotSetZeroFollowingValue);
            }
            if (_dataCount != value)
            {
              _dataCount = value;
              OnDataCountChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="DataCount" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler DataCountChanged;
        /// <summary>
        /// DataCount is only read by DataCountPainter, so ScrollSpanChanged is raised only while
        /// that painter is active; in TimeSpan mode a new count leaves the range untouched.
        /// </summary>
        protected virtual void OnDataCountChanged(EventArgs e)
        {
          if (DataCountChanged != null)
          {
            DataCountChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          if (AxisType == AxisTimeType.DataCount)
          {
            OnScrollSpanChanged(EventArgs.Empty);
          }
        }

        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.DataCount" />であるときに、1分を示す<see cref="TimeSpan"/>値を取得します。
        /// </summary>
        protected static TimeSpan DefaultDataInterval
        {
          get
          {
            return TimeSpan.FromMinutes(1);
          }
        }

        /// <summary>
        /// In DataCount mode each pixel of axis length stands for one DataInterval. With a 600 px
        /// axis and the one-minute default, the visible part covers 600 minutes, which is 10 hours.
        /// </summary>
        private TimeSpan _dataInterval = DefaultDataInterval;
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.DataCount" />であるときに、取得または設定される、取得または設定される、トレンドデータの間隔時間を取得または設定します。
        /// </summary>
        public TimeSpan DataInterval
        {
          get
          {
            return _dataInterval;
          }
          set
          {
            // Zero and negative intervals are refused. With a zero interval DataCountPainter would
            // make both ends equal to StartTime, and GetPoint would place every time at the axis
            // start.
            if (value <= TimeSpan.Zero)
            {
              throw new ArgumentException(Resources.TrendGraph_AxisTime_CanNotSetTimeIntervalInZeroFollowingValue);
            }
            if (_dataInterval != value)
            {
              _dataInterval = value;
              OnDataIntervalChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeDataInterval()
        {
          return DataInterval != DefaultDataInterval;
        }
        protected internal virtual void ResetDataInterval()
        {
          DataInterval = DefaultDataInterval;
        }
        /// <summary>
        /// <see cref="DataInterval" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler DataIntervalChanged;
        protected virtual void OnDataIntervalChanged(EventArgs e)
        {
          if (DataIntervalChanged != null)
          {
            DataIntervalChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          if (AxisType == AxisTimeType.DataCount)
          {
            OnScrollSpanChanged(EventArgs.Empty);
          }
        }

        /// <summary>
        /// In DataCount mode the major tick step is DataInterval multiplied by MajorSpanCount; the
        /// defaults give 1 minute times 360, which is 6 hours.
        /// </summary>
        private int _majorSpanCount = DefaultMajorSpanCount;
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.DataCount" />であるときに、取得または設定される、主目盛りの幅トレンドデータ数を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultMajorSpanCount)]
        public int MajorSpanCount
        {
          get
          {
            return _majorSpanCount;
          }
          set
          {
            if (value <= 0)
            {
              throw new ArgumentException(Resources.Shared_CanNotSetZeroFollowingValue);
            }
            if (_majorSpanCount != value)
            {
              _majorSpanCount = value;
              OnMajorSpanCountChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="MajorSpanCount" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler MajorSpanCountChanged;
        /// <summary>
        /// Only the tick spacing changes, not the range, so no ScrollSpanChanged is raised here.
        /// </summary>
        protected virtual void OnMajorSpanCountChanged(EventArgs e)
        {
          if (MajorSpanCountChanged != null)
          {
            MajorSpanCountChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.TimeSpan" />であるときに、取得または設定される、終了時刻を取得します。
        /// </summary>
        protected static DateTime DefaultEndTime
        {
          get
          {
            return DefaultStartTime.AddDays(1);
          }
        }

        /// <summary>
        /// EndTime is read only by TimeSpanPainter, which orders it against StartTime with min and
        /// max, so either of the two may be the later one.
        /// </summary>
        private DateTime _endTime = DefaultEndTime;
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.TimeSpan" />であるときに、取得または取得される、終了時刻を示す<see cref="DateTime"/>を取得または設定します。
        /// </summary>
        public DateTime EndTime
        {
          get
          {
            return _endTime;
          }
          set
          {
            if (_endTime != value)
            {
              _endTime = value;
              OnEndTimeChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeEndTime()
        {
          return EndTime != DefaultEndTime;
        }
        protected internal virtual void ResetEndTime()
        {
          EndTime = DefaultEndTime;
        }
        /// <summary>
        /// <see cref="EndTime" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler EndTimeChanged;
        /// <summary>
        /// ScrollSpanChanged is raised only in TimeSpan mode, the only mode that reads EndTime.
        /// </summary>
        protected virtual void OnEndTimeChanged(EventArgs e)
        {
          if (EndTimeChanged != null)
          {
            EndTimeChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          if (AxisType == AxisTimeType.TimeSpan)
          {
            OnScrollSpanChanged(EventArgs.Empty);
          }
        }

        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.TimeSpan" />であるときに、取得または設定される、前面レインの長さを取得します。
        /// </summary>
        protected static TimeSpan DefaultDisplay
        {
          get
          {
            return TimeSpan.Zero;
          }
        }

        /// <summary>
        /// Display limits how much of the TimeSpan period fits the visible axis. Zero means the
        /// whole period is shown and no scrolling is needed.
        /// </summary>
        private TimeSpan _display = DefaultDisplay;
        /// <summary>
        /// <see cref="AxisType"/>プロパティが<see cref="AxisTimeType.TimeSpan" />であるときに、取得または設定される、前面レインの長さを示す<see cref="TimeSpan"/>値を、取得または設定します。
        /// </summary>
        public TimeSpan Display
        {
          get
          {
            return _display;
          }
          set
          {
            if (_display != value)
            {
              var tempValue = value;
              // Nonzero values shorter than one second, including any negative value, are raised
              // to one second; zero is kept as the marker for showing the whole period. For
              // example, 500 ms and -5 s both become 1 s.
              if (tempValue != TimeSpan.Zero && tempValue < TimeSpan.FromSeconds(1))
              {
                tempValue = TimeSpan.FromSeconds(1);
              }

              _display = tempValue;
              OnDisplayChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeDisplay()
        {
          return Display != DefaultDisplay;
        }
        protected internal virtual void ResetDisplay()
        {
          Display = DefaultDisplay;
        }
        /// <summary>
        /// <see cref="Display" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler DisplayChanged;
        /// <summary>
        /// Display only changes TimeSpanPainter.GetDisplayEnd, so the scroll span is announced only
        /// in TimeSpan mode.
        /// </summary>
        protected virtual void OnDisplayChanged(EventArgs e)
        {
          if (DisplayChanged != null)
          {
            DisplayChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
          if (AxisType == AxisTimeType.TimeSpan)
          {
            OnScrollSpanChanged(EventArgs.Empty);
          }
        }

        /// <summary>
        /// 定数値6時間を表す<see cref="TimeSpan"/>値を取得します。
        /// </summary>
        protected static TimeSpan DefaultMajorInterval
        {
          get
          {
            return TimeSpan.FromHours(6);
          }
        }

        /// <summary>
        /// MajorInterval is the tick step in TimeSpan mode. In both modes it is also the step used
        /// to walk forward from midnight to the first tick at or before the start.
        /// </summary>
        private TimeSpan _majorInterval = DefaultMajorInterval;
        /// <summary>
        /// 取得または設定される、主目盛りの表示間隔を示す<see cref="TimeSpan"/>値を取得または設定します。
        /// </summary>
        public TimeSpan MajorInterval
        {
          get
          {
            return _majorInterval;
          }
          set
          {
            // Zero and negative intervals are refused, because the tick loops advance by this
            // value and would not move forward otherwise.
            if (value <= TimeSpan.Zero)
            {
              throw new ArgumentException(Resources.TrendGraph_AxisTime_CanNotSetTimeIntervalInZeroFollowingValue);
            }
            if (_majorInterval != value)
            {
              _majorInterval = value;
              OnMajorIntervalChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeMajorInterval()
        {
          return MajorInterval != DefaultMajorInterval;
        }
        protected internal virtual void ResetMajorInterval()
        {
          MajorInterval = DefaultMajorInterval;
        }
        /// <summary>
        /// <see cref="MajorInterval" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler MajorIntervalChanged;
        protected virtual void OnMajorIntervalChanged(EventArgs e)
        {
          if (MajorIntervalChanged != null)
          {
            MajorIntervalChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 規定の背景色を取得します。
        /// </summary>
        protected static Color DefaultBackColor
        {
          get
          {
            // The converter parses the "R, G, B" text into an opaque Color; a new value is
            // produced on every access.
            var colorConverter = TypeDescriptor.GetConverter(typeof(Color));
            return (Color)colorConverter.ConvertFromString(DefaultBackColorText);
          }
        }

        private Color _backColor = DefaultBackColor;
        /// <summary>
        /// 背景色を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), DefaultBackColorText)]
        public Color BackColor
        {
          get
          {
            return _backColor;
          }
          set
          {
            if (_backColor != value)
            {
              _backColor = value;
              OnBackColorChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="BackColor" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler BackColorChanged;
        protected virtual void OnBackColorChanged(EventArgs e)
        {
          if (BackColorChanged != null)
          {
            BackColorChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 既定の軸色を取得します。
        /// </summary>
        protected static Color DefaultAxisColor
        {
          get
          {
            var colorConverter = TypeDescriptor.GetConverter(typeof(Color));
            return (Color)colorConverter.ConvertFromString(DefaultAxisColorText);
          }
        }

        private Color _axisColor = DefaultAxisColor;
        /// <summary>
        /// 軸色を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), DefaultAxisColorText)]
        public Color AxisColor
        {
          get
          {
            return _axisColor;
          }
          set
          {
            if (_axisColor != value)
            {
              _axisColor = value;
              OnAxisColorChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="AxisColor" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler AxisColorChanged;
        protected virtual void OnAxisColorChanged(EventArgs e)
        {
          if (AxisColorChanged != null)
          {
            AxisColorChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 既定の前景色を取得します。
        /// </summary>
        protected static Color DefaultForeColor
        {
          get
          {
            var colorConverter = TypeDescriptor.GetConverter(typeof(Color));
            return (Color)colorConverter.ConvertFromString(DefaultForeColorText);
          }
        }

        private Color _foreColor = DefaultForeColor;
        /// <summary>
        /// 前景色を取得または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), DefaultForeColorText)]
        public Color ForeColor
        {
          get
          {
            return _foreColor;
          }
          set
          {
            if (_foreColor != value)
            {
              _foreColor = value;
              OnForeColorChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="ForeColor" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler ForeColorChanged;
        protected virtual void OnForeColorChanged(EventArgs e)
        {
          if (ForeColorChanged != null)
          {
            ForeColorChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// A null _font means the axis inherits: the getter falls back to the parent graph's Font,
        /// ShouldSerializeFont is true only when an own font is set, and ResetFont restores
        /// inheritance by storing null.
        /// </summary>
        private Font _font;
        /// <summary>
        /// フォント情報を取得または設定します。
        /// </summary>
        public Font Font
        {
          get
          {
            return _font ?? Parent.Font;
          }
          set
          {
            if (_font != value)
            {
              _font = value;
              OnFontChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeFont()
        {
          return _font != null;
        }
        protected internal virtual void ResetFont()
        {
          Font = null;
        }
        /// <summary>
        /// <see cref="Font" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler FontChanged;
        protected virtual void OnFontChanged(EventArgs e)
        {
          if (FontChanged != null)
          {
            FontChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        protected static string DefaultFormat
        {
          get
          {
            // The default depends on the current culture: short date pattern, a line break, then
            // long time pattern, so labels show the date on one line and the time on the next.
            // Because it is read again on each access, ShouldSerializeFormat compares against the
            // default of the culture in effect at that moment.
            var dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
            return dateTimeFormat.ShortDatePattern + Environment.NewLine + dateTimeFormat.LongTimePattern;
          }
        }

        private string _format = DefaultFormat;
        /// <summary>
        /// 書式を取得または設定します。
        /// </summary>
        public string Format
        {
          get
          {
            return _format;
          }
          set
          {
            if (_format != value)
            {
              _format = value;
              OnFormatChanged(EventArgs.Empty);
            }
          }
        }
        protected internal virtual bool ShouldSerializeFormat()
        {
          return _format != DefaultFormat;
        }
        protected internal virtual void ResetFormat()
        {
          _format = DefaultFormat;
        }
        /// <summary>
        /// <see cref="Format" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler FormatChanged;
        protected virtual void OnFormatChanged(EventArgs e)
        {
          if (FormatChanged != null)
          {
            FormatChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private bool _showLabel = DefaultShowLabel;
        /// <summary>
        /// 目盛りに添えるラベルを表示するかどうかを取得または設定します。
        /// </summary>
        [DefaultValue(DefaultShowLabel)]
        public bool ShowLabel
        {
          get
          {
            return _showLabel;
          }
          set
          {
            if (_showLabel != value)
            {
              _showLabel = value;
              OnShowLabelChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="ShowLabel" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler ShowLabelChanged;
        protected virtual void OnShowLabelChanged(EventArgs e)
        {
          if (ShowLabelChanged != null)
          {
            ShowLabelChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// The Border object is owned by the axis and has no setter. Content serialization makes
        /// the designer write its properties instead of replacing the object, and its
        /// PropertyChanged is forwarded through this axis by the constructor.
        /// </summary>
        private Border _border = new Border();
        /// <summary>
        /// 境界線の設定情報を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border
        {
          get
          {
            return _border;
          }
        }
        protected internal virtual bool ShouldSerializeBorder()
        {
          return !Border.IsDefault;
        }
        protected internal virtual void ResetBorder()
        {
          Border.Reset();
        }

        private int _width = DefaultWidth;
        /// <summary>
        /// 幅を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultWidth)]
        public int Width
        {
          get
          {
            return _width;
          }
          set
          {
            // Zero and negative widths are refused with an ArgumentException.
            if (value <= 0)
            {
              throw new ArgumentException(Resources.Shared_CanNotSetZeroFollowingValue);
            }
            if (_width != value)
            {
              _width = value;
              OnWidthChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="Width" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler WidthChanged;
        /// <summary>
        /// Width is the only setter here that passes true to PropertyChangedEventArgs; the others
        /// pass false, and Border changes forward whatever Border supplies.
        /// </summary>
        protected virtual void OnWidthChanged(EventArgs e)
        {
          if (WidthChanged != null)
          {
            WidthChanged(this, e);
          }
          OnPropertyChanged(new PropertyChangedEventArgs(true));
        }

        private FocusActionDrag _focusAction = DefaultFocusAction;
        /// <summary>
        /// 基点の操作で、ラべルの表示方法を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultFocusAction)]
        public FocusActionDrag FocusAction
        {
          get
          {
            return _focusAction;
          }
          set
          {
            if (!Enum.IsDefined(value.GetType(), value))
            {
              throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType());
            }
            if (_focusAction != value)
            {
              _focusAction = value;
              OnFocusActionChanged(EventArgs.Empty);
            }
          }
        }
        /// <summary>
        /// <see cref="FocusAction" />が変更されたときに発生します。
        /// </summary>
        public event EventHandler FocusActionChanged;
        /// <summary>
        /// This raiser calls only FocusActionChanged, so listeners of the internal PropertyChanged
        /// are not notified of a FocusAction change.
        /// </summary>
        protected virtual void OnFocusActionChanged(EventArgs e)
        {
          if (FocusActionChanged != null)
          {
            FocusActionChanged(this, e);
          }
        }
        public enum FocusActionDrag
        {
            TypeA,
            TypeB,
        }

        /// <summary>
        /// スクロールバーを表示する必要があるかどうかを取得します。
        /// </summary>
        [Browsable(false)]
        public bool ShowScrollBar
        {
          get
          {
            // True when the whole range ends later than the part that fits the axis. With
            // DataCount 1440, a one-minute interval and a 600 px axis, the normalized end is start
            // plus 1440 min and the display end is start plus 600 min, so the scroll bar is
            // needed.
            return GetNormalizeEnd() > GetDisplayEnd();
          }
        }

        /// <summary>
        /// 描画範囲の内側の余白を取得します。
        /// </summary>
        [Browsable(false)]
        internal Padding Padding
        {
          get
          {
            // Supplied by the active orientation painter: 2 px at both ends along the axis and
            // none across it.
            return OrientationPainter.Padding;
          }
        }

        /// <summary>
        /// プロパティが変更されたときに発生します。
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
          if (PropertyChanged != null)
          {
            PropertyChanged(this, e);
          }
        }

        /// <summary>
        /// スクロール量が変更されたときに発生します。
        /// </summary>
        internal event EventHandler ScrollSpanChanged;
        protected virtual void OnScrollSpanChanged(EventArgs e)
        {
          if (ScrollSpanChanged != null)
          {
            ScrollSpanChanged(this, e);
          }
        }

        /// <summary>
        /// 時間範囲のドラッグが開始されたときに発生します。
        /// </summary>
        public event EventHandler BegineDragTimeSpan;
        /// <summary>
        /// Declared protected internal, so other types in the assembly can raise this event and
        /// derived classes can override the raiser.
        /// </summary>
        protected internal virtual void OnBegineDragTimeSpan(EventArgs e)
        {
          if (BegineDragTimeSpan != null)
          {
            BegineDragTimeSpan(this, e);
          }
        }

        /// <summary>
        /// 時間範囲のドラッグが終了したときに発生します。
        /// </summary>
        public event EventHandler<ResultEventArgs> EndDragTimeSpan;
        protected internal virtual void OnEndDragTimeSpan(ResultEventArgs e)
        {
          if (EndDragTimeSpan != null)
          {
            EndDragTimeSpan(this, e);
          }
        }

        /// <summary>
        /// Holds the whole area of the axis in client coordinates; it changes only through
        /// SetBounds.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;

        /// <summary>
        /// 親コントロールである<see cref="AxisTime.Parent"/>を取得します。
        /// </summary>
        private TrendGraph Parent { get; set; }

        /// <summary>
        /// Chosen on every call from Parent.Orientation, so this relies on Parent being set; any
        /// orientation other than Horizontal or Vertical throws NotSupportedException.
        /// </summary>
        private IOrientationPainter OrientationPainter
        {
            get
            {
                switch (Parent.Orientation)
                {
                    case Orientation.Horizontal:
                        return _horizontalPainter;
                    case Orientation.Vertical:
                        return _verticalPainter;
                    default:
                        throw new NotSupportedException(Resources.Shared_NotSupportedOrientation);
                }
            }
        }
        
        /// <summary>
        /// Chosen on every call from AxisType, so results change immediately after AxisType is set;
        /// the setter's enum check normally keeps the default branch unreachable.
        /// </summary>
        private ITypePainter TypePainter
        {
            get
            {
                switch (AxisType)
                {
                    case AxisTimeType.DataCount:
                        return _dataCountPainter;
                    case AxisTimeType.TimeSpan:
                        return _timeSpanPainter;
                    default:
                        throw new NotSupportedException(Resources.TrendGraph_AxisTime_NotSupportedAxisTimeType);
                }
            }
        }

        /// <summary>
        /// Parent is stored first because OrientationPainter reads it. The painter constructors
        /// only keep a back-reference, so their order does not matter.
        /// </summary>
        public AxisTime(TrendGraph parent)
        {
          Parent = parent;
          _horizontalPainter = new HorizontalPainter(this);
          _verticalPainter = new VerticalPainter(this);
          _dataCountPainter = new DataCountPainter(this);
          _timeSpanPainter = new TimeSpanPainter(this);

          // Border changes are passed on with Border's own event arguments, so listeners see them
          // as property changes of this axis.
          Border.PropertyChanged += (sender, e) => OnPropertyChanged(e);
        }

        /// <summary>
        /// <see cref="GetAxisBounds" />を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>の表示範囲内に含まれているか調べます。
        /// </summary>
        /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
        public bool CanDisplay(float point)
        {
          // Uses the unscrolled axis bounds; both edges count as inside.
          return CanDisplay(GetAxisBounds(), point);
        }
        /// <summary>
        /// 指定した<paramref name="axisBounds"/>を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>の表示範囲内に含まれているか調べます。
        /// </summary>
        /// <param name="axisBounds">座標系の範囲値を示す<see cref="Rectangle"/>値。</param>
        /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
        public bool CanDisplay(Rectangle axisBounds, float point)
        {
            return OrientationPainter.CanDisplay(axisBounds, point);
        }

        /// <summary>
        /// The time is first shifted back by the current scroll offset converted to time, then
        /// tested against the inclusive range from the normalized start to the display end. In
        /// DataCount mode with a one-minute interval and a 120 px offset, a time 3 hours after
        /// start becomes 1 hour after start and is displayable on a 600 px axis.
        /// </summary>
        public bool CanDisplayOfOffset(DateTime time)
        {
            var normalizeStart = GetNormalizeStart();
            var displayEnd = GetDisplayEnd();
            var offsetTime = time - GetOffsetTime();
            return normalizeStart <= offsetTime && offsetTime <= displayEnd;
        }

        public IEnumerable<bool> CanDisplayOfOffset(IEnumerable<DateTime> times)
        {
            // This is an iterator, so the start, display end and offset are read once, when
            // enumeration begins, and then reused for every time in the sequence.
            var startTime = GetNormalizeStart();
            var displayEnd = GetDisplayEnd();
            var offset = GetOffsetTime();
            foreach (var time in times)
            {
                var offsetTime = time - offset;
                yield return startTime <= offsetTime && offsetTime <= displayEnd;
            }
        }

        /// <summary>
        /// <see cref="GetAxisBounds" />を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>のオフセットの表示範囲内に含まれているか調べます。
        /// </summary>
        /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
        public bool CanDisplayOfOffset(float point)
        {
            return CanDisplayOfOffset(GetAxisBounds(), point);
        }
        /// <summary>
        /// 指定した<paramref name="axisBounds"/>を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>のオフセットの表示範囲内に含まれているか調べます。
        /// </summary>
        /// <param name="axisBounds">座標系の範囲値を示す<see cref="Rectangle"/>値。</param>
        /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
        public bool CanDisplayOfOffset(RectangleF axisBounds, float point)
        {
            // The orientation painter widens the bounds and corrects for the parent's scroll
            // position, so this answers whether a client point lies near the visible part of a
            // scrolled axis.
            return OrientationPainter.CanDisplayOfOffset(axisBounds, point);
        }

        internal void SetBounds(Rectangle bounds)
        {
          // Only a real change raises ScrollSpanChanged, because the axis length derived from
          // these bounds determines the display end and so the scroll span.
          if (_bounds != bounds)
          {
            _bounds = bounds;
            OnScrollSpanChanged(EventArgs.Empty);
          }
        }
        /// <summary>
        /// この<see cref="AxisTime"/>全体の描画範囲を取得します。
        /// </summary>
        /// <returns></returns>
        public Rectangle GetBounds()
        {
          return _bounds;
        }
        /// <summary>
        /// 重要度が低い<see cref="Padding" />を除いたこの<see cref="AxisTime"/>全体の描画範囲を取得します。
        /// </summary>
        public Rectangle GetAxisBounds()
        {
          // Removes the orientation padding from the stored bounds. For example, horizontal bounds
          // (0, 0, 604, 30) with 2 px left and right padding give (2, 0, 600, 30).
          var bounds = GetBounds();
          var top = bounds.Top + Padding.Top;
          var left = bounds.Left + Padding.Left;
          var width = bounds.Width - Padding.Horizontal;
          var height = bounds.Height - Padding.Vertical;
          return new Rectangle(left, top, width, height);
        }
        /// <summary>
        /// 描画範囲の開始時刻を取得します。
        /// </summary>
        public DateTime GetNormalizeStart()
        {
            return TypePainter.GetNormalizeStart();
        }
        /// <summary>
        /// この<see cref="AxisTime"/>全体の描画範囲から算出される描画範囲の終了時刻を取得します。
        /// </summary>
        public DateTime GetNormalizeEnd()
        {
            // The normalized end is the end of the whole range, while the display end is the end
            // of the part that fits the visible axis; the gap between them is what can be
            // scrolled.
            return GetNormalizeEnd(GetAxisBounds());
        }
        /// <summary>
        /// 指定した<paramref name="axisBounds"/>から計算される描画範囲の終了時刻を取得します。
        /// </summary>
        /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
        public DateTime GetNormalizeEnd(Rectangle axisBounds)
        {
            return TypePainter.GetNormalizeEnd(axisBounds);
        }
        /// <summary>
        /// この<see cref="AxisTime"/>の範囲値が延びきった際の終了時刻を取得します。
        /// </summary>
        public DateTime GetDisplayEnd()
        {
            return GetDisplayEnd(GetAxisBounds());
        }
        /// <summary>
        /// 指定した<paramref name="axisBounds"/>から計算されるこの<see cref="AxisTime"/>の範囲値が延びきった際の終了時刻を取得します。
        /// </summary>
        /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
        public DateTime GetDisplayEnd(Rectangle axisBounds)
        {
            return TypePainter.GetDisplayEnd(axisBounds);
        }

        /// <summary>
        /// この<see cref="AxisTime"/>の主目盛りの描画情報を列挙して取得します。
        /// </summary>
        public IEnumerable<TickInfo> GetMajorTicks()
        {
            return GetMajorTicks(GetAxisBounds());
        }

        /// <summary>
        /// 指定した<paramref name="axisBounds"/>から計算されるこの<see cref="AxisTime"/>の主目盛りの描画情報を列挙して取得します。
        /// </summary>
        /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
        public IEnumerable<TickInfo> GetMajorTicks(Rectangle axisBounds)
        {
            return TypePainter.GetMajorTicks(axisBounds);
        }
        /// <summary>
        /// 指定した<paramref name="majorTicks"/>から計算されるこの<see cref="AxisTime"/>の小目盛りの描画情報を列挙して取得します。
        /// </summary>
        /// <param name="majorTicks">この<see cref="AxisTime"/>の主目盛りの描画情報を示す<see cref="IEnumerable{T}"/></param>
        public IEnumerable<SubTickInfo> GetMinorTicks(IEnumerable<TickInfo> majorTicks)
        {
            // Produces one minor tick at the midpoint of each pair of neighbouring major ticks;
            // the inner loop runs only for divideIndex 1. Majors at 100 and 160 give a minor tick
            // at 130. A minor tick is shown when either neighbour is shown. Fewer than two major
            // ticks give no minor ticks.
            TickInfo prev = null;
            foreach (var majortick in majorTicks)
            {
                if (prev != null)
                {
                    var tickSpan = (majortick.Point - prev.Point) / 2;
                    for (var divideIndex = 1; divideIndex < 2; divideIndex++)
                    {
                        var point = prev.Point + tickSpan * divideIndex;
                        var shown = prev.Shown || majortick.Shown;
                        yield return new SubTickInfo(shown, point);
                    }
                }
                prev = majortick;
            }
        }

        internal int GetAxisLength()
        {
            return GetAxisLength(GetAxisBounds());
        }


        internal int GetAxisLength(Rectangle axisBounds)
        {
          return OrientationPainter.GetAxisLength(axisBounds);
        }
        
        /// <summary>
        /// この<see cref="AxisTime"/>が表す時間軸上の<paramref name="time"/>をX座標またはY座標に変換した値を取得します。
        /// 
        /// 得られる値はスクロールされていない場合のものです。
        /// スクロールされている状態の位置を得るには<see cref="GetPointToClient"/>を使用してください。
        /// </summary>
        /// <param name="time">この<see cref="AxisTime"/>が属する時刻を示す<see cref="DateTime"/>値。</param>
        public float GetPoint(DateTime time)
        {
            // Maps a time to a pixel offset from the axis start, scaled so the display end falls
            // on the far edge. With a 600 px axis covering 36000 s, a time 3600 s after start maps
            // to 600 / 36000 × 3600 = 60.
            var axisBounds = GetAxisBounds();
            var startTime = GetNormalizeStart();
            var displayEnd = GetDisplayEnd(axisBounds);
            return GetPoint(startTime, displayEnd, axisBounds, time);
        }
        private float GetPoint(DateTime startTime, DateTime displayEnd, Rectangle axisBounds, DateTime time)
        {
            // When the start equals the display end, the span is zero seconds; returning 0 here
            // avoids dividing by it and places every time at the axis start.
            if (startTime == displayEnd)
            {
                return 0;
            }
            // The ratio is computed in double; times before the start give negative values and
            // times after the display end give values beyond the axis length. The result is then
            // narrowed to float.
            return (float)(OrientationPainter.GetAxisLength(axisBounds) / (displayEnd - startTime).TotalSeconds * (time - startTime).TotalSeconds);
        }

        /// <summary>
        /// この<see cref="AxisTime"/>が表す時間軸上の<paramref name="time"/>をクライアント領域のX座標またはY座標に変換した値を取得します。
        /// </summary>
        /// <param name="time">この<see cref="AxisTime"/>が属する時刻を示す<see cref="DateTime"/>値。</param>
        public float GetPointToClient(DateTime time)
        {
            var axisBounds = GetAxisBounds();
            var startTime = GetNormalizeStart();
            var displayEnd = GetDisplayEnd(axisBounds);
            return GetPointToClient(startTime, displayEnd, axisBounds, time);
        }
        private float GetPointToClient(DateTime startTime, DateTime displayEnd, Rectangle axisBounds, DateTime time)
        {
            // Adds the axis origin: on a horizontal axis left plus the point, on a vertical axis
            // bottom minus the point, so later times move right or upward.
            return OrientationPainter.PointToClient(axisBounds, GetPoint(startTime, displayEnd, axisBounds, time));
        }

        /// <summary>
        /// 指定した<paramref name="times"/>をそれぞれクライアント領域のX座標またはY座標に変換した値を列挙して取得します。
        /// </summary>
        /// <param name="times">この<see cref="AxisTime"/>が属する時刻を示す<see cref="DateTime"/>値の配列。</param>
        public IEnumerable<float> GetPointsToClient(IEnumerable<DateTime> times)
        {
            // Bounds, start and display end are computed once when this is called; Select then
            // maps each time lazily with those values.
            var axisBounds = GetAxisBounds();
            var startTime = GetNormalizeStart();
            var displayEnd = GetDisplayEnd(axisBounds);
            return times.Select(time => GetPointToClient(startTime, displayEnd, axisBounds, time));
        }

        /// <summary>
        /// <see cref="GetPoint" />で得られた値がクライアント領域におけるX座標かY座標で、<paramref name="time"/>が表す時間軸上の値であった場合、実際の時刻を示すDateTime値を取得します。
        /// </summary>
        /// <param name="point">この<see cref="AxisTime"/>と属するクライアント領域におけるX座標かY座標を示す<see cref="Single"/>値。</param>
        public DateTime GetTimeOfClient(float point)
        {
            // The single-point overload wraps the point in a one-element sequence and takes its
            // only result.
            return GetTimeOfClient(Enumerable.Repeat(point, 1)).First();
        }
        /// <summary>
        /// <see cref="GetPoint" />で得られた値がクライアント領域におけるX座標かY座標で、<paramref name="time"/>が表す時間軸上の値であった場合、実際の時刻を示すDateTime値を取得します。
        /// </summary>
        /// <param name="points">この<see cref="AxisTime"/>と属するクライアント領域におけるX座標かY座標を示す<see cref="Single"/>値の配列。</param>
        public IEnumerable<DateTime> GetTimeOfClient(IEnumerable<float> points)
        {
            // Being an iterator, this reads the start, display end, bounds and the scroll offset
            // from CalcOffset when enumeration begins, not when the method is called.
            var startTime = GetNormalizeStart();
            var displayEnd = GetDisplayEnd();
            var axisBounds = GetAxisBounds();
            var offset = CalcOffset();
            foreach (var point in points)
            {
                yield return OrientationPainter.GetTimeOfClient(startTime, displayEnd, axisBounds, point, offset);
            }
        }

        /// <summary>
        /// この<see cref="AxisTime"/>のスクロール量を取得します。
        /// </summary>
        public int GetScrollSpan()
        {
            // The pixel distance between the whole range's end and the visible end. With DataCount
            // 1440, a one-minute interval and a 600 px axis, GetPoint gives 1440 and 600, so the
            // span is 840; the cast to int truncates.
            var axisBounds = GetAxisBounds();
            return (int)(GetPoint(GetNormalizeEnd(axisBounds)) - GetPoint(GetDisplayEnd(axisBounds)));
        }


        public int GetOffset(int offset)
        {
            // Negates the offset, so drawing is shifted in the opposite direction to the offset
            // passed in.
            return -offset;
        }

        /// <summary>
        /// 現在のスクロール位置からこの<see cref="AxisTime"/>のオフセットを計算します。
        /// </summary>
        public int CalcOffset()
        {
            // Reads the parent's current scroll minimum, maximum and position on every call.
            return CalcOffset(Parent.ScrollMinimum, Parent.ScrollMaximum, Parent.ScrollPosition);
        }
        /// <summary>
        /// 指定したスクロールに関する値からこの<see cref="AxisTime"/>のオフセットを計算します。
        /// </summary>
        /// <param name="minimum">スクロールの最小値を示す<see cref="Int32"/></param>
        /// <param name="maximum">スクロールの最大値を示す<see cref="Int32"/></param>
        /// <param name="value">現在のスクロール位置を示す<see cref="Int32"/></param>
        public int CalcOffset(int minimum, int maximum, int value)
        {
            return OrientationPainter.CalcOffset(minimum, maximum, value);
        }

        public TimeSpan GetOffsetTime()
        {
            return GetOffsetTime(CalcOffset());
        }
        /// <summary>
        /// 指定した<paramref name="offset"/>から時刻を求めて<see cref="TimeSpan"/>値を取得します。
        /// </summary>
        /// <param name="offset">オフセットを表す<see cref="Int32"/>値。</param>
        public TimeSpan GetOffsetTime(int offset)
        {
            // Converts a pixel offset into a time span with the active type painter's scale.
            return TypePainter.GetOffsetTime(offset);
        }

        internal void Draw(Graphics g, int offset)
        {
          var bounds = GetBounds();
          // Nothing is drawn at all when the whole bounds are invalid.
          if (bounds.IsInvalid())
          {
            return;
          }

          using (var brush = new SolidBrush(BackColor))
          {
            g.FillRectangle(brush, bounds);
          }
          // Background and border are drawn before the container is opened, so they are neither
          // clipped to the axis bounds nor shifted by the scroll offset.
          Border.Draw(g, bounds);

          // The container saves the clip and transform; EndContainer in the finally block restores
          // them even when the early return below is taken.
          var container = g.BeginContainer();
          try
          {
            var axisBounds = GetAxisBounds();
            if (axisBounds.IsInvalid())
            {
              return;
            }
            // Clipping to the inner axis bounds keeps ticks and labels that are shifted by the
            // scroll transform from spilling into the padding or border.
            g.SetClip(axisBounds.ToClipBounds());
            // The negated offset moves the drawing so that the scrolled part of the axis lines up
            // with the visible area.
            OrientationPainter.TranslateTransform(g, GetOffset(offset));
            OrientationPainter.Draw(g, axisBounds);
          }
          finally
          {
            g.EndContainer(container);
          }
        }

        /// <summary>
        /// One major tick: Point is its client coordinate before any scroll translation, Shown
        /// tells whether it lies near the visible part, and Time supplies the label text.
        /// </summary>
        public class TickInfo
        {
            public bool Shown { get; private set; }
            public float Point { get; private set; }
            public DateTime Time { get; private set; }

            public TickInfo(bool shown, float point, DateTime time)
            {
                Shown = shown;
                Point = point;
                Time = time;
            }
        }

        /// <summary>
        /// One minor tick; it carries no time because minor ticks have no labels.
        /// </summary>
        public class SubTickInfo
        {
            public bool Shown { get; private set; }
            public float Point { get; private set; }

            public SubTickInfo(bool shown, float point)
            {
                Shown = shown;
                Point = point;
            }
        }

        /// <summary>
        /// Time-side strategy chosen by AxisType: where the range starts and ends, how much of it
        /// fits the axis, where major ticks fall, and how many ticks of time one pixel of offset
        /// stands for.
        /// </summary>
        private interface ITypePainter
        {
            DateTime GetNormalizeStart();
            DateTime GetNormalizeEnd(Rectangle axisBounds);
            DateTime GetDisplayEnd(Rectangle axisBounds);
            IEnumerable<TickInfo> GetMajorTicks(Rectangle axisBounds);
            TimeSpan GetOffsetTime(int offset);
        }


        /// <summary>
        /// Direction-side strategy chosen by the parent's Orientation: padding, axis length, point
        /// and time conversions, visibility tests, scroll offset and drawing, with the horizontal
        /// axis running left to right and the vertical axis bottom to top.
        /// </summary>
        private interface IOrientationPainter
        {
            /// <summary>
            /// <see cref="GetAxisBounds"/>において、数字の繰上りを防ぐために使用される区切りの寸法を取得します。
            /// </summary>
            Padding Padding { get; }

            /// <summary>
            /// 指定した<paramref name="axisBounds"/>から計算される描画開始位置のX座標またはY座標を取得します。
            /// </summary>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            float GetStartPoint(Rectangle axisBounds);
            /// <summary>
            /// 指定した<paramref name="axisBounds"/>から計算される描画終了位置のX座標またはY座標を取得します。
            /// </summary>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            float GetDisplayEndPoint(Rectangle axisBounds);
            /// <summary>
            /// 指定した<paramref name="axisBounds"/>から計算される時間軸のX方向またはY方向の長さを取得します。
            /// </summary>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            int GetAxisLength(Rectangle axisBounds);
            /// <summary>
            /// この<see cref="AxisTime"/>が表す時間軸上の<paramref name="point"/>をクライアント領域のX座標またはY座標に変換した値を取得します。
            /// </summary>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            /// <param name="point">この<see cref="AxisTime"/>の時間軸上の値を表す位置のX座標かY座標を示す<see cref="Single"/>値。</param>
            float PointToClient(Rectangle axisBounds, float point);
            /// <summary>
            /// <see cref="GetPoint" />で得られた値がクライアント領域におけるX座標かY座標で、<paramref name="time"/>が表す時間軸上の値であった場合、実際の時刻を示すDateTime値を取得します。
            /// </summary>
            /// <param name="startTime">この<see cref="AxisTime"/>の描画範囲の開始時刻を示す<see cref="DateTime"/>値。</param>
            /// <param name="displayEnd">この<see cref="AxisTime"/>の範囲値が延びきった際の終了時刻を示す<see cref="DateTime"/>値。</param>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            /// <param name="point">この<see cref="AxisTime"/>と属するクライアント領域におけるX座標かY座標を示す<see cref="Single"/>値の配列。</param>
            /// <param name="offset">この<see cref="AxisTime"/>のオフセットを示す<see cref="Int32"/>値。</param>
            DateTime GetTimeOfClient(DateTime startTime, DateTime displayEnd, Rectangle axisBounds, float point, int offset);
            /// <summary>
            /// 指定した<paramref name="axisBounds"/>を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>の表示範囲内に含まれているか調べます。
            /// </summary>
            /// <param name="axisBounds">座標系の範囲値を示す<see cref="RectangleF"/>値。</param>
            /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
            bool CanDisplay(RectangleF axisBounds, float point);
            /// <summary>
            /// 指定した<paramref name="axisBounds"/>を基準に、指定した<paramref name="point"/>がこの<see cref="AxisTime"/>のオフセットの表示範囲内に含まれているか調べます。
            /// </summary>
            /// <param name="axisBounds">座標系の範囲値を示す<see cref="RectangleF"/>値。</param>
            /// <param name="point">この<see cref="AxisTime"/>が属するX座標か、Y座標を示す<see cref="Single"/>値。</param>
            bool CanDisplayOfOffset(RectangleF axisBounds, float point);
            /// <summary>
            /// 正規化された最小値、最大値、値を使用してオフセットを計算します。
            /// </summary>
            /// <param name="minimum">スクロールの最小値を示す<see cref="Int32"/></param>
            /// <param name="maximum">スクロールの最大値を示す<see cref="Int32"/></param>
            /// <param name="value">現在のスクロール位置を示す<see cref="Int32"/></param>
            int CalcOffset(int minimum, int maximum, int value);
            /// <summary>
            /// 移動する描画を行います。
            /// </summary>
            /// <param name="g"></param>
            /// <param name="offset">描画時のオフセットを示す<see cref="Single"/>値。</param>
            void TranslateTransform(Graphics g, float offset);
            /// <summary>
            /// 描画を司る関数です。
            /// </summary>
            /// <param name="g"></param>
            /// <param name="axisBounds">この<see cref="AxisTime"/>の座標系の範囲値を示す<see cref="Rectangle"/></param>
            void Draw(Graphics g, Rectangle axisBounds);
        }

        /// <summary>
        /// Horizontal形式の時間軸を制御します。
        /// </summary>
        private class HorizontalPainter : IOrientationPainter
        {
            private readonly AxisTime _axis;

            public HorizontalPainter(AxisTime axis)
            {
                _axis = axis;
            }

            public Padding Padding
            {
                get
                {
                    // Padding of 2 px on the left and right only, since the horizontal axis runs
                    // along the width.
                    return new Padding(2, 0, 2, 0);
                }
            }

            public float GetStartPoint(Rectangle axisBounds)
            {
                // The horizontal axis starts at the left edge and its display end lies on the
                // right edge.
                return axisBounds.Left;
            }

            public float GetDisplayEndPoint(Rectangle axisBounds)
            {
                return axisBounds.Right;
            }

            public int GetAxisLength(Rectangle axisBounds)
            {
                // The usable length of a horizontal axis is the width of the inner bounds.
                return axisBounds.Width;
            }

            public float PointToClient(Rectangle axisBounds, float point)
            {
                return axisBounds.Left + point;
            }

            public DateTime GetTimeOfClient(DateTime startTime, DateTime displayEnd, Rectangle axisBounds, float point, int offset)
            {
                // Inverse of PointToClient applied to GetPoint, with the scroll offset added back.
                // With left 2, width 600, a 36000 s span, point 62 and offset 0, the distance is
                // 60 px, giving 3600 s after start.
                var seconds = (displayEnd - startTime).TotalSeconds / axisBounds.Width * (point - axisBounds.Left + offset);
                return startTime + TimeSpan.FromSeconds(seconds);
            }

            public bool CanDisplay(RectangleF axisBounds, float point)
            {
                // Inclusive test against the left and right edges only; the vertical position is
                // ignored.
                return axisBounds.Left <= point && axisBounds.Right >= point;
            }

            public bool CanDisplayOfOffset(RectangleF axisBounds, float point)
            {
                // RectangleF is a struct passed by value, so Inflate widens only this local copy,
                // by 100 px on each side. For bounds from 2 to 602 with scroll position 300, point
                // 900 becomes 600 and counts as displayable.
                axisBounds.Inflate(100, 0);
                return CanDisplay(axisBounds, point - _axis.Parent.ScrollPosition);
            }

            public int CalcOffset(int minimum, int maximum, int value)
            {
                // The horizontal offset is simply the scroll position; minimum and maximum are not
                // needed.
                return value;
            }

            public void TranslateTransform(Graphics g, float offset)
            {
                g.TranslateTransform(offset, 0);
            }

            public void Draw(Graphics g, Rectangle axisBounds)
            {
                // Ticks hang down from the top edge of the axis: minor ticks are 5 px long, major
                // ticks 8 px, and labels start 11 px below the top.
                var baseY = axisBounds.Top;
                var minorTickY = baseY + 5;
                var majorTickY = baseY + 8;
                var labelY = baseY + 11;
                using (var brush = new SolidBrush(_axis.ForeColor))
                using (var pen = new Pen(_axis.AxisColor))
                {
                    /* 主目盛 */
                    var majorTicks = _axis.GetMajorTicks(axisBounds);
                    // prevLabelRight holds labelLeft of the last drawn label, which is that
                    // label's horizontal centre because of the Center alignment; both stay null
                    // until the first label is drawn.
                    float? prevLabelRight = null;
                    float? prevLabelHalfWidth = null;
                    foreach (var tick in majorTicks)
                    {
                        if (!tick.Shown)
                        {
                            continue;
                        }
                        /* 目盛り */
                        g.DrawLine(pen, tick.Point, baseY, tick.Point, majorTickY);
                        /* ラベル */
                        if (_axis.ShowLabel)
                        {
                            using (var format = new StringFormat())
                            {
                                format.Alignment = StringAlignment.Center;
                                format.LineAlignment = StringAlignment.Near;
                                // The label's anchor sits 2 px right of the tick, and with Center
                                // alignment the text is centred on that x.
                                var labelLeft = tick.Point + 2;
                                var labelText = tick.Time.ToString(_axis.Format);
                                var labelBounds = new PointF(labelLeft, labelY);
                                var labelSize = g.MeasureString(labelText, _axis.Font, labelBounds, format);
                                var labelHalfWidth = labelSize.Width / 2;
                                /* 前回のラベルと重複するか調べ重複する場合は表示しない */
                                if ((prevLabelRight != null || prevLabelHalfWidth != null) && !(prevLabelRight + prevLabelHalfWidth < labelLeft - labelHalfWidth))
                                {
                                    // Reached when the previous label's right edge (centre plus
                                    // half width) is not strictly left of this label's left edge.
                                    // With the previous centre at 100 and half width 30, a label
                                    // centred at 150 with half width 30 starts at 120, which is
                                    // before 130, so it is skipped.
                                    continue;
                                }

                                g.DrawString(labelText, _axis.Font, brush, labelLeft, labelY, format);
                                // Only labels that are actually drawn update the reference, so a
                                // skipped label never blocks the labels after it.
                                prevLabelRight = labelLeft;
                                prevLabelHalfWidth = labelHalfWidth;
                            }
                        }
                    }
                    /* 小目盛り */
                    var minorTicks = _axis.GetMinorTicks(majorTicks);
                    // majorTicks is a lazy sequence, so GetMinorTicks enumerates it again and the
                    // major ticks are recomputed for this pass; minor ticks are drawn after all
                    // major ticks and labels.
                    foreach (var tick in minorTicks)
                    {
                        if (!tick.Shown)
                        {
                            continue;
                        }
                        g.DrawLine(pen, tick.Point, baseY, tick.Point, minorTickY);
                    }
                }
            }
        }

        /// <summary>
        /// StartTime,MajorSpanをベースにTrendGraphを描画
        /// </summary>
        private class DataCountPainter : ITypePainter
        {
          /// <summary>
          /// Builds the range from StartTime, DataCount and DataInterval, with one pixel of axis
          /// length standing for one DataInterval.
          /// </summary>
          private readonly AxisTime _axis;

          public DataCountPainter(AxisTime axis)
          {
            _axis = axis;
          }

          public DateTime GetNormalizeStart()
          {
            return _axis.StartTime;
          }

          public DateTime GetNormalizeEnd(Rectangle axisBounds)
          {
            // Covers at least the data and at least the visible axis. With a one-minute interval,
            // DataCount 1440 and a 600 px axis, max(1440, 600) = 1440, so the end is StartTime
            // plus one day; with a 2000 px axis it would be 2000 minutes.
            return _axis.StartTime + TimeSpan.FromTicks(_axis.DataInterval.Ticks * Math.Max(_axis.DataCount, _axis.OrientationPainter.GetAxisLength(axisBounds)));
          }

          public DateTime GetDisplayEnd(Rectangle axisBounds)
          {
            // The part that fits the axis: with a 600 px axis and a one-minute interval this is
            // StartTime plus 600 minutes.
            return _axis.StartTime + TimeSpan.FromTicks(_axis.DataInterval.Ticks * _axis.OrientationPainter.GetAxisLength(axisBounds));
          }

          public IEnumerable<TickInfo> GetMajorTicks(Rectangle axisBounds)
          {
            /* 描画範囲が無効な場合は目盛りを２つだけ戻す */
            if (axisBounds.IsInvalid())
            {
              // Invalid bounds give exactly two ticks, one at the axis start and one at its end,
              // both marked as shown, so callers still get a pair of ticks.
              yield return new TickInfo(true, _axis.OrientationPainter.GetStartPoint(axisBounds), _axis.GetNormalizeStart());
              yield return new TickInfo(true, _axis.OrientationPainter.GetDisplayEndPoint(axisBounds), _axis.GetNormalizeEnd(axisBounds));
              yield break;
            }
            
            // Aligns the first tick to midnight of StartTime's date plus whole MajorIntervals,
            // stopping at the last step at or before StartTime. For a start at 14:30 with 6-hour
            // steps, the walk goes from 00:00 to 06:00 to 12:00 and stops, so the first tick at
            // 12:00 lies before the start and gets a negative point.
            var currentTime = _axis.StartTime.Date;
            while (currentTime + _axis.MajorInterval < _axis.StartTime)
            {
              currentTime += _axis.MajorInterval;
            }
            // endTimeTemp repeats the GetNormalizeEnd calculation. endTime then grows from the
            // first tick in steps of DataInterval × MajorSpanCount until it reaches or passes that
            // value, so the last tick covers the end of the range.
            var endTimeTemp = _axis.StartTime + TimeSpan.FromTicks(_axis.DataInterval.Ticks * Math.Max(_axis.DataCount, _axis.OrientationPainter.GetAxisLength(axisBounds)));
            var endTime = currentTime;
            while (endTime < endTimeTemp)
            {
              endTime += TimeSpan.FromTicks(_axis.DataInterval.Ticks * _axis.MajorSpanCount);
            }

            // The tick step here is DataInterval × MajorSpanCount, while the alignment above
            // walked in MajorInterval steps; with the defaults both are 6 hours.
            var majorInterval = TimeSpan.FromTicks(_axis.DataInterval.Ticks * _axis.MajorSpanCount);
            var displayEnd = GetDisplayEnd(axisBounds);
            while (currentTime <= endTime)
            {
              // Each tick is placed against StartTime and the visible end, so ticks past the
              // display end get points beyond the axis length, ready to be reached by scrolling.
              var point = _axis.OrientationPainter.PointToClient(axisBounds, _axis.GetPoint(_axis.StartTime, displayEnd, axisBounds, currentTime));
              // Visibility takes the parent's current scroll position into account, so only ticks
              // near the visible part are marked as shown.
              var shown = _axis.CanDisplayOfOffset(axisBounds, point);
              yield return new TickInfo(shown, point, currentTime);

              currentTime += majorInterval;
            }
          }

          public TimeSpan GetOffsetTime(int offset)
          {
            // One pixel of offset equals one DataInterval. With a one-minute interval, an offset
            // of 120 gives 2 hours.
            return TimeSpan.FromTicks(_axis.DataInterval.Ticks * offset);
          }
        }

        /// <summary>
        /// TimeSpanベースのTrendGraphを描画
        /// </summary>
        private class TimeSpanPainter : ITypePainter
        {
          /// <summary>
          /// Builds the range from the period between StartTime and EndTime, limited to Display for
          /// the visible part.
          /// </summary>
          private readonly AxisTime _axis;

          public TimeSpanPainter(AxisTime axis)
          {
            _axis = axis;
          }

          public DateTime GetNormalizeStart()
          {
            /* StartTimeとEndTimeを大小関係を解消して正規化 */
            return _axis.StartTime < _axis.EndTime ? _axis.StartTime : _axis.EndTime;
          }

          public DateTime GetNormalizeEnd(Rectangle axisBounds)
          {
            /* StartTimeとEndTimeを大小関係を解消して正規化 */
            return _axis.StartTime > _axis.EndTime ? _axis.StartTime : _axis.EndTime;
          }

          public DateTime GetDisplayEnd(Rectangle axisBounds)
          {
            // With Display set, the visible end is the earlier of the period's end and start plus
            // Display. A 24-hour period with Display of 6 hours ends its visible part 6 hours
            // after the start, which leaves 18 hours to scroll.
            var startTime = _axis.GetNormalizeStart();
            var endTime = _axis.GetNormalizeEnd(axisBounds);
            var displayEnd = endTime;
            /* Displayあり */
            if (_axis.Display != TimeSpan.Zero)
            {
              var d = startTime + _axis.Display;
              if (d < displayEnd)
              {
                displayEnd = d;
              }
            }
            return displayEnd;
          }

          public IEnumerable<TickInfo> GetMajorTicks(Rectangle axisBounds)
          {
            var startTime = _axis.GetNormalizeStart();
            var endTime = _axis.GetNormalizeEnd(axisBounds);
            /* 同じ時刻であった場合は目盛りを２つだけ戻す */
            if (startTime == endTime)
            {
              // Equal start and end times give exactly two shown ticks, at the axis start and at
              // its end, which keeps the tick loop below away from a zero-length period.
              yield return new TickInfo(true, _axis.OrientationPainter.GetStartPoint(axisBounds), startTime);
              yield return new TickInfo(true, _axis.OrientationPainter.GetDisplayEndPoint(axisBounds), endTime);
              yield break;
            }

            /* 開始時刻からMajorIntervalに足りない部分を補完 */
            var currentTime = startTime.Date;
            // Walks from midnight of the start date in MajorInterval steps to the last step at or
            // before the normalized start, just as DataCountPainter does.
            while (currentTime + _axis.MajorInterval < startTime)
            {
              currentTime += _axis.MajorInterval;
            }
            // endTimeReal becomes the first step at or after the normalized end, so the tick list
            // covers the whole period.
            var endTimeReal = currentTime;
            while (endTimeReal < endTime)
            {
              endTimeReal += _axis.MajorInterval;
            }

            // Ticks are placed against the visible end, so on a scrollable axis ticks past Display
            // get points beyond the visible length.
            var displayEnd = GetDisplayEnd(axisBounds);
            while (currentTime <= endTimeReal)
            {
              var point = _axis.OrientationPainter.PointToClient(axisBounds, _axis.GetPoint(startTime, displayEnd, axisBounds, currentTime));
              var shown = _axis.CanDisplayOfOffset(axisBounds, point);
              yield return new TickInfo(shown, point, currentTime);

              // Here the step is MajorInterval itself, unlike the DataCount tick step.
              currentTime += _axis.MajorInterval;
            }
          }

          /// <summary>
          /// For example, a 24-hour span on a 600 px axis is 864,000,000,000 ticks / 600 = 144 s
          /// per pixel, so an offset of 100 gives 4 hours. An axis length of zero makes the long
          /// division throw DivideByZeroException.
          /// </summary>
          public TimeSpan GetOffsetTime(int offset)
          {
            // Converts pixels to time as the span the axis shows divided by the axis length, so a
            // Display of zero (the whole period) counts the whole period. The integer division of
            // ticks happens before multiplying by the offset.
            return TimeSpan.FromTicks((_axis.GetDisplayEnd() - _axis.GetNormalizeStart()).Ticks / _axis.GetAxisLength() * offset);
          }
        }

        /// <summary>
        /// Vertical形式の時間軸を制御します。
        /// </summary>
        private class VerticalPainter : IOrientationPainter
        {
            private readonly AxisTime _axis;

            public VerticalPainter(AxisTime axis)
            {
                _axis = axis;
            }

            public Padding Padding
            {
                get
                {
                    // Padding of 2 px at the top and bottom only, since the vertical axis runs
                    // along the height.
                    return new Padding(0, 2, 0, 2);
                }
            }

            public float GetStartPoint(Rectangle axisBounds)
            {
                // Time runs upward: the axis starts at the bottom edge and its display end lies on
                // the top edge.
                return axisBounds.Bottom;
            }

            public float GetDisplayEndPoint(Rectangle axisBounds)
            {
                return axisBounds.Top;
            }

            public int GetAxisLength(Rectangle axisBounds)
            {
                // The usable length of a vertical axis is the height of the inner bounds.
                return axisBounds.Height;
            }

            public float PointToClient(Rectangle axisBounds, float point)
            {
                // Measured up from the bottom edge, so larger points are placed higher on screen.
                return axisBounds.Bottom - point;
            }

            public DateTime GetTimeOfClient(DateTime startTime, DateTime displayEnd, Rectangle axisBounds, float point, int offset)
            {
                // Distance is measured up from the bottom, minus the offset. With bottom 302,
                // height 600, a 36000 s span, point 242 and offset 0, the distance is 60 px,
                // giving 3600 s after start.
                var seconds = (displayEnd - startTime).TotalSeconds / axisBounds.Height * (axisBounds.Bottom - point - offset);
                return startTime + TimeSpan.FromSeconds(seconds);
            }

            public bool CanDisplay(RectangleF axisBounds, float point)
            {
                // Inclusive test against the top and bottom edges only; the horizontal position is
                // ignored.
                return axisBounds.Top <= point && axisBounds.Bottom >= point;
            }

            public bool CanDisplayOfOffset(RectangleF axisBounds, float point)
            {
                // The local copy is widened by its full height above and below. The point is then
                // moved by the scroll range minus the position, so at the maximum position there
                // is no shift.
                axisBounds.Inflate(0, axisBounds.Height);
                var diff = _axis.Parent.ScrollMaximum - _axis.Parent.ScrollMinimum;
                return CanDisplay(axisBounds, point + (diff - _axis.Parent.ScrollPosition));
            }

            public int CalcOffset(int minimum, int maximum, int value)
            {
                if (_axis.AxisType == AxisTimeType.DataCount)
                {
                    // In DataCount mode the offset is measured from the far end of the scroll
                    // range. With minimum 0, maximum 940 and LargeChange 100, position 840 gives 0
                    // and position 0 gives -840.
                    return value - (maximum - minimum - _axis.Parent.ScrollLargeChange);
                }
                var diff = (maximum - minimum);
                // The TimeSpan case does the same except when the scroll range is empty, where the
                // position is returned unchanged; with minimum 0, maximum 940, LargeChange 100 and
                // position 0 it also gives -840.
                return diff == 0 ? value - diff : value - (diff - _axis.Parent.ScrollLargeChange);
            }

            public void TranslateTransform(Graphics g, float offset)
            {
                // Shifts the vertical axis drawing up or down only.
                g.TranslateTransform(0, offset);
            }

            public void Draw(Graphics g, Rectangle axisBounds)
            {
                // Ticks grow leftward from the right edge: minor ticks 5 px long, major ticks 8
                // px, with label text ending about 11 px left of that edge.
                var baseX = axisBounds.Right;
                var minorTickX = baseX - 5;
                var majorTickX = baseX - 8;
                var labelX = baseX - 11;

                using (var brush = new SolidBrush(_axis.ForeColor))
                using (var pen = new Pen(_axis.AxisColor))
                {
                    /* 主目盛 */
                    var majorTicks = _axis.GetMajorTicks(axisBounds);
                    // prevLabelTop holds the vertical centre of the last drawn label, and both
                    // values stay null until the first label is drawn.
                    float? prevLabelTop = null;
                    float? prevLabelHalfHeight = null;
                    foreach (var tick in majorTicks)
                    {
                        if (!tick.Shown)
                        {
                            continue;
                        }
                        /* 目盛り */
                        g.DrawLine(pen, baseX, tick.Point, majorTickX, tick.Point);
                        /* ラベル */
                        if (_axis.ShowLabel)
                        {
                            using (var format = new StringFormat())
                            {
                                format.Alignment = StringAlignment.Center;
                                format.LineAlignment = StringAlignment.Center;
                                // With LineAlignment Center, labelTop is the vertical centre of
                                // the text, 2 px below the tick.
                                var labelTop = tick.Point + 2;
                                var labelText = tick.Time.ToString(_axis.Format);
                                var labelBounds = new PointF(labelX, labelTop);
                                var labelSize = g.MeasureString(labelText, _axis.Font, labelBounds, format);
                                var labelHalfHeight = labelSize.Height / 2;
                                /* 前回のラベルと重複するか調べ重複する場合は表示しない */
                                if ((prevLabelTop == null && prevLabelHalfHeight == null) || prevLabelTop - prevLabelHalfHeight > labelTop + labelHalfHeight)
                                {
                                    // Drawn only when the previous label's top edge lies strictly
                                    // below this label's bottom edge. With the previous label at
                                    // 300 and half height 10, its top is 290; a label at 285 with
                                    // half height 10 reaches 295, so it is skipped. The x passed
                                    // in shifts the centred text left by half its width, so the
                                    // text ends at labelX.
                                    g.DrawString(labelText, _axis.Font, brush, labelX - labelSize.Width / 2, labelTop, format);
                                    prevLabelTop = labelTop;
                                    prevLabelHalfHeight = labelHalfHeight;
                                }
                            }
                        }

                        /* 小目盛り */
                        var minorTicks = _axis.GetMinorTicks(majorTicks);
                        // Minor ticks come from GetMinorTicks over the major ticks and are drawn
                        // as horizontal strokes 5 px long, shorter than the 8 px major strokes.
                        foreach (var subTick in minorTicks)
                        {
                            if (!subTick.Shown)
                            {
                                continue;
                            }
                            g.DrawLine(pen, baseX, subTick.Point, minorTickX, subTick.Point);
                        }
                    }
                }
            }
        }
    }
}
