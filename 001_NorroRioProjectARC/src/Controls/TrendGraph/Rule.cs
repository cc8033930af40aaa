/*
 * Draws grid lines for a trend graph at the ticks of one named value axis and at the ticks of the
 * time axis. The lines are clipped to the rectangle where the two axes overlap. Each color and
 * each interval choice is a property. Its setter raises a specific change event and then the
 * internal PropertyChanged, marked as not affecting layout. Draw resolves both axes, computes the
 * clip rectangle and draws the value-axis lines. It then shifts the graphics by the time-axis
 * offset and draws the time lines, all inside a graphics container that restores the earlier
 * state. The graph's orientation selects a painter that swaps the roles of x and y in every step.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>目盛り線を表すオブジェクトです。</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Rule
    {
        /// <summary>
        /// An empty name selects no value axis, so Draw draws nothing until AxisScaleName is set.
        /// </summary>
        private const string DefaultAxisScaleName = "";
        private const RuleInterval DefaultScaleInterval = RuleInterval.Standard;
        /// <summary>
        /// The color texts are parsed by Color's type converter for the static defaults and are
        /// also given to the DefaultValue attributes. This keeps the initial field values and the
        /// designer defaults the same.
        /// </summary>
        protected const string DefaultMajorScaleColorText = "211, 211, 211";
        protected const string DefaultMinorScaleColorText = "211, 211, 211";
        private const RuleInterval DefaultTimeInterval = RuleInterval.Standard;
        protected const string DefaultMajorTimeColorText = "211, 211, 211";
        protected const string DefaultMinorTimeColorText = "211, 211, 211";

        /// <summary>
        /// Both painters hold no state and are created once. OrientationPainter returns one of them
        /// for the current orientation.
        /// </summary>
        private readonly HorizontalPainter _horizontalPainter = new HorizontalPainter();
        private readonly VerticalPainter _verticalPainter = new VerticalPainter();

        private string _axisScaleName = DefaultAxisScaleName;
        private RuleInterval _scaleInterval = DefaultScaleInterval;

        private Color _majorScaleColor = DefaultMajorScaleColor;
        private Color _minorScaleColor = DefaultMinorScaleColor;

        private RuleInterval _timeInterval = DefaultTimeInterval;

        private Color _majorTimeColor = DefaultMajorTimeColor;
        private Color _minorTimeColor = DefaultMinorTimeColor;

        /// <summary>指定した TrendGraph を保持して、新しいインスタンスを初期化します。</summary>
        /// <param name="parent">親コントロール</param>
        public Rule(TrendGraph parent)
        {
            Parent = parent;
        }

        #region Implementations of AbstractRule

        /// <summary>
        /// The owning graph. It supplies the orientation, the time axis and the list of value axes
        /// that is searched by name.
        /// </summary>
        internal readonly TrendGraph Parent;

        /// <summary>目盛り線を描画する AxisScale の Name プロパティを取得または設定します。既定値は空文字です。</summary>
        [DefaultValue(DefaultAxisScaleName)]
        public string AxisScaleName
        {
            get { return _axisScaleName; }
            set
            {
                // Setting the same value raises no event. Any string, null included, is accepted.
                if (_axisScaleName != value)
                {
                    _axisScaleName = value;
                    OnAxisScaleNameChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>AxisScaleName プロパティの値を変更したときに発生します。</summary>
        public event EventHandler AxisScaleNameChanged;

        /// <summary>AxisScaleName プロパティの値を変更したときに発生する AxisScaleNameChanged イベント を発生させます。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnAxisScaleNameChanged(EventArgs e)
        {
            if (AxisScaleNameChanged != null) AxisScaleNameChanged(this, e);

            // Every specific change event is forwarded to the internal PropertyChanged, marked as
            // not affecting layout.
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        /// <summary>目盛り線を描画する RuleInterval 列挙型の値のビット 値を取得または設定します。　既定値は RuleInterval.Standard です。</summary>
        [DefaultValue(DefaultScaleInterval)]
        public RuleInterval ScaleInterval
        {
            get { return _scaleInterval; }
            set
            {
                // Only values equal to a declared RuleInterval member pass. Any other number, such
                // as a cast integer outside the enum, throws InvalidEnumArgumentException before
                // the field changes.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType());
                }

                if (_scaleInterval != value)
                {
                    _scaleInterval = value;
                    OnScaleIntervalChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>ScaleInterval プロパティの値を変更したときに発生する ScaleInterval イベント を発生させます。</summary>
        public event EventHandler ScaleIntervalChanged;

        /// <summary>ScaleInterval プロパティの値を変更したときに発生する ScaleInterval イベント を発生させます。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnScaleIntervalChanged(EventArgs e)
        {
            if (ScaleIntervalChanged != null) ScaleIntervalChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        #endregion

        #region Implementations of MajorColor and MinorColor

        /// <summary>
        /// Parsed from the text constant on every access, so it always matches the DefaultValue
        /// attribute on MajorScaleColor.
        /// </summary>
        protected static Color DefaultMajorScaleColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultMajorScaleColorText);
            }
        }

        /// <summary>メジャー目盛り線の色を取得または設定します。既定値は (211, 211, 211) です。</summary>
        [DefaultValue(typeof(Color), DefaultMajorScaleColorText)]
        public Color MajorScaleColor
        {
            get { return _majorScaleColor; }
            set
            {
                // Color equality also compares how a color was created, so a named color with the
                // same ARGB as the current value still counts as a change and raises the event.
                if (_majorScaleColor != value)
                {
                    _majorScaleColor = value;
                    OnMajorScaleColorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MajorScaleColorChanged;

        protected virtual void OnMajorScaleColorChanged(EventArgs e)
        {
            if (MajorScaleColorChanged != null) MajorScaleColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        protected static Color DefaultMinorScaleColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultMinorScaleColorText);
            }
        }

        /// <summary>マイナー目盛り線の色を取得または設定します。　既定値は (211, 211, 211) です。</summary>
        [DefaultValue(typeof(Color), DefaultMinorScaleColorText)]
        public Color MinorScaleColor
        {
            get { return _minorScaleColor; }
            set
            {
                if (_minorScaleColor != value)
                {
                    _minorScaleColor = value;
                    OnMinorScaleColorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MinorScaleColorChanged;

        protected virtual void OnMinorScaleColorChanged(EventArgs e)
        {
            if (MinorScaleColorChanged != null) MinorScaleColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        #endregion

        #region Implementations of AbstractTimeRule and

        /// <summary>時間軸の目盛り線を描画する RuleInterval 列挙型の値のビット 値を取得または設定します。　既定値は RuleInterval.Standard です。</summary>
        [DefaultValue(DefaultTimeInterval)]
        public RuleInterval TimeInterval
        {
            get { return _timeInterval; }
            set
            {
                // Same check as ScaleInterval: an undeclared value throws and the field keeps its
                // old value.
                if (!Enum.IsDefined(value.GetType(), value))
                {
                    throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType());
                }

                if (_timeInterval != value)
                {
                    _timeInterval = value;
                    OnTimeIntervalChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>TimeInterval プロパティの値を変更したときに発生する TimeInterval イベント を発生させます。</summary>
        public event EventHandler TimeIntervalChanged;

        /// <summary>TimeInterval プロパティの値を変更したときに発生する TimeInterval イベント を発生させます。</summary>
        /// <param name="e">添付データ</param>
        protected virtual void OnTimeIntervalChanged(EventArgs e)
        {
            if (TimeIntervalChanged != null) TimeIntervalChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        protected static Color DefaultMajorTimeColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultMajorTimeColorText);
            }
        }

        /// <summary>メジャー目盛り線の色を取得または設定します。既定値は (211, 211, 211) です。</summary>
        [DefaultValue(typeof(Color), DefaultMajorTimeColorText)]
        public Color MajorTimeColor
        {
            get { return _majorTimeColor; }
            set
            {
                if (_majorTimeColor != value)
                {
                    _majorTimeColor = value;
                    OnMajorTimeColorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MajorTimeColorChanged;

        protected virtual void OnMajorTimeColorChanged(EventArgs e)
        {
            if (MajorTimeColorChanged != null) MajorTimeColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        protected static Color DefaultMinorTimeColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultMinorTimeColorText);
            }
        }

        /// <summary>マイナー目盛り線の色を取得または設定します。　既定値は (211, 211, 211) です。</summary>
        [DefaultValue(typeof(Color), DefaultMinorTimeColorText)]
        public Color MinorTimeColor
        {
            get { return _minorTimeColor; }
            set
            {
                if (_minorTimeColor != value)
                {
                    _minorTimeColor = value;
                    OnMinorTimeColorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MinorTimeColorChanged;

        protected virtual void OnMinorTimeColorChanged(EventArgs e)
        {
            if (MinorTimeColorChanged != null) MinorTimeColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        #endregion

        #region Implementations of PropertyChangedEvent

        /// <summary>
        /// Raised after each specific change event. It is internal, so only code in this assembly
        /// can subscribe.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Returns the first value axis whose Name equals AxisScaleName, so with duplicate names
        /// the first in list order wins. Returns null when the name is null or empty, or when no
        /// axis matches.
        /// </summary>
        private AxisScale GetAxisScale()
        {
            return string.IsNullOrEmpty(AxisScaleName)
                ? null
                : Parent.AxisScales.FirstOrDefault(r => r.Name == AxisScaleName);
        }

        private AxisTime GetAxisTime()
        {
            return Parent.AxisTime;
        }

        /// <summary>
        /// Takes the extent along the time direction from the time axis and the extent along the
        /// value direction from the value axis. Both axes must be non-null, which Draw checks
        /// before calling this.
        /// </summary>
        private Rectangle GetRuleBounds()
        {
            var axis = GetAxisScale();
            var axisScaleBounds = axis.GetAxisBounds();
            var axisTime = GetAxisTime();
            var axisTimeBounds = axisTime.GetAxisBounds();

            return OrientationPainter.GetRuleBounds(axisScaleBounds, axisTimeBounds);
        }

        /// <summary>
        /// Resolved from the parent's orientation on each access. Any other orientation value
        /// throws NotSupportedException.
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
                        throw new NotSupportedException(Properties.Resources.Shared_NotSupportedOrientation);
                }
            }
        }

        #region Implementations of Draw

        /// <summary>
        /// The time axis turns offset into a shift that is applied only to the time lines. Value
        /// lines stay in place while time lines move.
        /// </summary>
        internal void Draw(Graphics g, int offset)
        {
            var axisScale = GetAxisScale();
            var axisTime = GetAxisTime();
            if (axisScale == null || axisTime == null) return;

            var bounds = GetRuleBounds();
            // A zero or negative width or height means there is no overlap area, so nothing is
            // drawn.
            if (bounds.IsInvalid()) return;

            // The container saves the clip and the transform. EndContainer in finally restores
            // them even if drawing throws, so the translation does not leak into later painting.
            var currentState = g.BeginContainer();
            try
            {
                // The clip is widened by one pixel so that lines exactly on the Right or Bottom
                // edge are not clipped away.
                g.SetClip(bounds.ToClipBounds());

                // Drawn before the translation, so value lines are not shifted by the time offset.
                DrawAxisScaleRule(g, axisScale, bounds);

                OrientationPainter.TranslateTransform(g, axisTime.GetOffset(offset));
                DrawAxisTimeRule(g, axisTime, bounds);
            }
            finally
            {
                g.EndContainer(currentState);
            }
        }

        /// <summary>
        /// The early return on the major flag also skips the minor lines. Minor ticks are derived
        /// from the major tick list, and ticks whose Shown is false are skipped.
        /// </summary>
        private void DrawAxisScaleRule(Graphics g, AxisScale axis, Rectangle bounds)
        {
            var orientationPainter = OrientationPainter;
            if (!ScaleInterval.IsDrawMajor()) return;

            var majorTicks = axis.GetMajorTicks();
            using (var majorPen = new Pen(MajorScaleColor))
            {
                foreach (var tick in majorTicks)
                {
                    if (!tick.Shown) continue;
                    orientationPainter.DrawScaleLine(g, majorPen, bounds, tick.Point);
                }
            }

            if (!ScaleInterval.IsDrawMinor()) return;

            using (var minorPen = new Pen(MinorScaleColor))
            {
                var minorTicks = axis.GetMinorTicks(majorTicks);
                foreach (var tick in minorTicks)
                {
                    if (!tick.Shown) continue;
                    orientationPainter.DrawScaleLine(g, minorPen, bounds, tick.Point);
                }
            }
        }

        /// <summary>
        /// Same steps as for the value lines, but the tick points are shifted by the translation
        /// set in Draw.
        /// </summary>
        private void DrawAxisTimeRule(Graphics g, AxisTime axis, Rectangle bounds)
        {
            var orientationPainter = OrientationPainter;
            if (!TimeInterval.IsDrawMajor()) return;

            var majorTicks = axis.GetMajorTicks();
            using (var majorPen = new Pen(MajorTimeColor))
            {
                foreach (var tick in majorTicks)
                {
                    if (!tick.Shown) continue;
                    orientationPainter.DrawTimeLine(g, majorPen, bounds, tick.Point);
                }
            }

            if (!TimeInterval.IsDrawMinor()) return;

            using (var minorPen = new Pen(MinorTimeColor))
            {
                var minorTicks = axis.GetMinorTicks(majorTicks);
                foreach (var tick in minorTicks)
                {
                    if (!tick.Shown) continue;
                    orientationPainter.DrawTimeLine(g, minorPen, bounds, tick.Point);
                }
            }
        }

        /// <summary>
        /// In horizontal layout time runs along x and values along y. VerticalPainter swaps these
        /// roles in every member.
        /// </summary>
        private interface IOrientationPainter
        {
            Rectangle GetRuleBounds(Rectangle axisScaleBounds, Rectangle axisTimeBounds);
            void TranslateTransform(Graphics g, float offset);
            void DrawScaleLine(Graphics g, Pen pen, Rectangle ruleBounds, float point);
            void DrawTimeLine(Graphics g, Pen pen, Rectangle ruleBounds, float point);
        }

        private class HorizontalPainter : IOrientationPainter
        {
            /// <summary>
            /// Example: a time axis at x 50 with width 300 and a value axis at y 10 with height 200
            /// give rule bounds (50, 10, 300, 200).
            /// </summary>
            public Rectangle GetRuleBounds(Rectangle axisScaleBounds, Rectangle axisTimeBounds)
                => new Rectangle(axisTimeBounds.Left, axisScaleBounds.Top, axisTimeBounds.Width,
                    axisScaleBounds.Height);

            /// <summary>
            /// The time shift moves along x only.
            /// </summary>
            public void TranslateTransform(Graphics g, float offset) => g.TranslateTransform(offset, 0);

            /// <summary>
            /// Value lines run across the full rule width at y = point. Time lines run down the
            /// full height at x = point.
            /// </summary>
            public void DrawScaleLine(Graphics g, Pen pen, Rectangle ruleBounds, float point)
                => g.DrawLine(pen, ruleBounds.Left, point, ruleBounds.Right, point);

            public void DrawTimeLine(Graphics g, Pen pen, Rectangle ruleBounds, float point)
                => g.DrawLine(pen, point, ruleBounds.Top, point, ruleBounds.Bottom);
        }

        private class VerticalPainter : IOrientationPainter
        {
            /// <summary>
            /// The value axis supplies x and width, and the time axis supplies y and height.
            /// </summary>
            public Rectangle GetRuleBounds(Rectangle axisScaleBounds, Rectangle axisTimeBounds)
                => new Rectangle(axisScaleBounds.Left, axisTimeBounds.Top, axisScaleBounds.Width, axisTimeBounds.Height);

            /// <summary>
            /// The time shift moves along y only.
            /// </summary>
            public void TranslateTransform(Graphics g, float offset) => g.TranslateTransform(0, offset);

            public void DrawScaleLine(Graphics g, Pen pen, Rectangle ruleBounds, float point)
                => g.DrawLine(pen, point, ruleBounds.Top, point, ruleBounds.Bottom);

            public void DrawTimeLine(Graphics g, Pen pen, Rectangle ruleBounds, float point)
                => g.DrawLine(pen, ruleBounds.Left, point, ruleBounds.Right, point);
        }

        #endregion
    }

    public static class RectangleExtensions
    {
        /// <summary>
        /// Empty or inverted sizes count as invalid. The position of an integer Rectangle is not
        /// checked.
        /// </summary>
        public static bool IsInvalid(this Rectangle rect) => rect.Width <= 0 || rect.Height <= 0;

        /// <summary>
        /// The float version also rejects NaN or infinite X and Y.
        /// </summary>
        public static bool IsInvalid(this RectangleF rect)
            => rect.Width <= 0 || rect.Height <= 0 ||
               float.IsNaN(rect.X) || float.IsInfinity(rect.X) ||
               float.IsNaN(rect.Y) || float.IsInfinity(rect.Y);

        /// <summary>
        /// Rectangle is a struct, so the caller's value stays unchanged. For example, (0, 0, 100,
        /// 50) is returned as (0, 0, 101, 51).
        /// </summary>
        public static Rectangle ToClipBounds(this Rectangle rect)
        {
            rect.Width += 1;
            rect.Height += 1;
            return rect;
        }
    }
}
