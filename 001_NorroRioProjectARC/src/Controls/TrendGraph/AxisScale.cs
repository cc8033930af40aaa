/*
 * Describes one trend-graph axis (value range, major span, minor divisions, colours, font, number
 * format and unit) and converts values to client-area pixel positions and back. Every property
 * setter raises its own change event and then an internal PropertyChanged whose affectsLayout flag
 * tells the owner whether layout must be redone. The owner places the scale with SetBounds, and
 * padding from the orientation painter shrinks those bounds to the axis bounds that all mapping
 * uses. Geometry comes from a horizontal or vertical painter picked from the parent graph's
 * Orientation, and value mapping from a linear or logarithmic painter picked from IsLogarithmic;
 * both are chosen on every access. Draw paints the background and border, clips to the axis
 * bounds, and hands ticks, labels and unit to the orientation painter.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    using NorroRio.Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using static System.Math;

    /// <summary>
    /// Holds the settings of one scale and does its coordinate mapping. Most members reach the
    /// owning graph through Collection.Parent, because OrientationPainter reads the graph's
    /// Orientation, so the scale must sit in a collection with a parent before it is measured or
    /// drawn.
    /// </summary>
    public class AxisScale
    {
        /// <summary>
        /// Length in pixels of a major tick line, drawn from the axis baseline toward the labels.
        /// </summary>
        internal const int MajorLineWidth = 8;
        /// <summary>
        /// Length in pixels of a minor tick line. It is shorter than the major length, so minor
        /// ticks stop inside the major ones on the same baseline.
        /// </summary>
        internal const int MinorLineWidth = 5;

        #region Default Values
        /// <summary>
        /// With these defaults a linear axis runs 0 to 1000 with a major tick every 100, which
        /// gives eleven labelled major ticks.
        /// </summary>
        protected static readonly decimal DefaultMaximum = 1000;

        protected static readonly decimal DefaultMinimum = 0;

        const string DefaultName = "";

        /// <summary>
        /// The text forms repeat the decimal defaults because attribute arguments must be
        /// constants, so DefaultValue gets decimal defaults as strings. Each text must stay equal
        /// to its decimal field.
        /// </summary>
        const string DefaultMaximumText = "1000";

        const string DefaultMinimumText = "0";

        const string DefaultMajorSpanText = "100";

        private static readonly decimal DefaultMajorSpan = 100;

        const ScaleDivide DefaultDivide = ScaleDivide.Two;

        const bool DefaultIsLogarithmic = false;

        const AxisDirection DefaultDirection = AxisDirection.TopOrLeft;

        /// <summary>
        /// Colour defaults are kept as "r, g, b" text for the DefaultValue attributes and parsed by
        /// the Color converter in the DefaultXxxColor properties, so the attribute and the field
        /// initialiser agree.
        /// </summary>
        protected const string DefaultBackColorText = "255, 255, 255";

        protected const string DefaultAxisColorText = "128, 128, 128";

        protected const string DefaultForeColorText = "0, 0, 0";

        const string DefaultFormat = "";

        const bool DefaultShowLabel = true;

        const string DefaultUnit = "";

        const int DefaultMarginMaximum = 0;

        const int DefaultMarginMinimum = 0;

        const int DefaultWidth = 80;

        const bool DefaultEnabled = true;
        #endregion

        #region Local Values
        string _name = DefaultName;

        decimal _maximum = DefaultMaximum;

        /// <summary>
        /// Starts at the language default of 0, the same as DefaultMinimum.
        /// </summary>
        decimal _minimum;

        decimal _majorSpan = DefaultMajorSpan;

        ScaleDivide _divide;

        bool _isLogarithmic = DefaultIsLogarithmic;

        AxisDirection _direction;

        Color _backColor = DefaultBackColor;

        Color _axisColor = DefaultAxisColor;

        Color _foreColor = DefaultForeColor;

        Font _font;

        string _format = DefaultFormat;

        bool _showLabel = DefaultShowLabel;

        string _unit = DefaultUnit;

        /// <summary>
        /// Only ever reset, never replaced. The constructor subscribes once to its PropertyChanged,
        /// so a new instance here would lose that forwarding.
        /// </summary>
        Border _border = new Border();

        int _marginMaximum = DefaultMarginMaximum;

        int _marginMinimum = DefaultMarginMinimum;

        int _width = DefaultWidth;

        bool _enabled = DefaultEnabled;

        /// <summary>
        /// Written only by SetBounds. Until the first layout it is Empty, so geometry methods work
        /// on a zero-size rectangle.
        /// </summary>
        Rectangle _bounds = Rectangle.Empty;

        /// <summary>
        /// Comes in through SetBounds with the bounds. While false, Draw paints nothing even when
        /// the bounds are valid.
        /// </summary>
        bool _layoutVisible = true;
        #endregion

        #region Control Values
        /// <summary>
        /// One painter of each kind is built up front. OrientationPainter and TypePainter pick
        /// between them on every access, so a change to Orientation or IsLogarithmic needs no
        /// rebuild.
        /// </summary>
        private readonly HorizontalPainter _horizontalPainter;
        private readonly VerticalPainter _verticalPainter;
        private readonly NormalPainter _normalPainter;
        private readonly LogarithmicPainter _logarithmicPainter;
        #endregion

        public AxisScale()
        {
            // Each painter keeps a back reference to this scale and reads its current properties
            // whenever it is used.
            _horizontalPainter = new HorizontalPainter(this);
            _verticalPainter = new VerticalPainter(this);
            _normalPainter = new NormalPainter(this);
            _logarithmicPainter = new LogarithmicPainter(this);

            // Border changes reuse Border's own event args, so Border decides whether its change
            // affects layout.
            Border.PropertyChanged += (sender, e) => OnPropertyChanged(e);
        }

        #region Common Properties
        [Browsable(false)]
        public int Index
        {
            get
            {
                // The position in the owning collection, found by IndexOf on each read, or -1 when
                // the scale is not in a collection.
                if (Collection != null) { return Collection.IndexOf(this); }
                return -1;
            }
        }

        [Browsable(false)]
        public int Number
        {
            get
            {
                // One-based form of Index: index 0 gives 1, and a detached scale gives -1 rather
                // than 0.
                var index = Index;
                if (index == -1) { return -1; }
                return index + 1;
            }
        }

        [DefaultValue(DefaultName)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Each setter compares first, so assigning an equal value raises no event.
                if (_name != value)
                {
                    _name = value;
                    OnNameChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler NameChanged;

        protected virtual void OnNameChanged(EventArgs e)
        {
            // The specific event fires before the shared PropertyChanged. Only Direction, Width
            // and Enabled pass affectsLayout true; every other property passes false.
            if (NameChanged != null) { NameChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(typeof(decimal), DefaultMaximumText)]
        public decimal Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                // Maximum may be set below Minimum. Every consumer orders the pair with Min/Max,
                // so no check is made here.
                if (_maximum != value)
                {
                    _maximum = value;
                    OnMaximumChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MaximumChanged;

        protected virtual void OnMaximumChanged(EventArgs e)
        {
            if (MaximumChanged != null) { MaximumChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(typeof(decimal), DefaultMinimumText)]
        public decimal Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                if (_minimum != value)
                {
                    _minimum = value;
                    OnMinimumChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MinimumChanged;

        protected virtual void OnMinimumChanged(EventArgs e)
        {
            if (MinimumChanged != null) { MinimumChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(typeof(decimal), DefaultMajorSpanText)]
        public decimal MajorSpan
        {
            get
            {
                return _majorSpan;
            }
            set
            {
                // The span must be positive. NormalPainter steps from zero by this value in loops
                // that would never end with a zero step and would walk away from the target with a
                // negative one.
                if (value <= 0) { throw new ArgumentException(Properties.Resources.Shared_CanNotSetZeroFollowingValue); }
                if (_majorSpan != value)
                {
                    _majorSpan = value;
                    OnMajorSpanChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MajorSpanChanged;

        protected virtual void OnMajorSpanChanged(EventArgs e)
        {
            if (MajorSpanChanged != null) { MajorSpanChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultDivide)]
        public ScaleDivide Divide
        {
            get
            {
                return _divide;
            }
            set
            {
                // Enum.IsDefined rejects casts of undefined integers before they reach the
                // minor-tick count. The exception reports the raw integer and the enum type.
                if (!Enum.IsDefined(value.GetType(), value)) { throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType()); }
                if (_divide != value)
                {
                    _divide = value;
                    OnDivideChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler DivideChanged;

        protected virtual void OnDivideChanged(EventArgs e)
        {
            if (DivideChanged != null) { DivideChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultIsLogarithmic)]
        public bool IsLogarithmic
        {
            get
            {
                return _isLogarithmic;
            }
            set
            {
                if (_isLogarithmic != value)
                {
                    _isLogarithmic = value;
                    OnIsLogarithmicChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsLogarithmicChanged;

        protected virtual void OnIsLogarithmicChanged(EventArgs e)
        {
            if (IsLogarithmicChanged != null) { IsLogarithmicChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultDirection)]
        public AxisDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Undefined values are rejected the same way. Every value other than TopOrLeft is
                // treated as the opposite side by both painters' Draw methods.
                if (!Enum.IsDefined(value.GetType(), value)) { throw new InvalidEnumArgumentException(nameof(value), (int)value, value.GetType()); }
                if (_direction != value)
                {
                    _direction = value;
                    OnDirectionChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler DirectionChanged;

        protected virtual void OnDirectionChanged(EventArgs e)
        {
            if (DirectionChanged != null) { DirectionChanged(this, e); }
            // Direction is one of the three properties whose change is reported as affecting
            // layout.
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: true));
        }

        protected static Color DefaultBackColor
        {
            get
            {
                // The default text is parsed on every read, so each call builds a fresh Color from
                // DefaultBackColorText.
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultBackColorText);
            }
        }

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

        public event EventHandler BackColorChanged;

        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null) { BackColorChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        protected static Color DefaultAxisColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultAxisColorText);
            }
        }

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

        public event EventHandler AxisColorChanged;

        protected virtual void OnAxisColorChanged(EventArgs e)
        {
            if (AxisColorChanged != null) { AxisColorChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        protected static Color DefaultForeColor
        {
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultForeColorText);
            }
        }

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

        public event EventHandler ForeColorChanged;

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null) { ForeColorChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        public Font Font
        {
            get
            {
                // When no font has been set, the scale falls back to the owning graph's font, read
                // live on each access. A scale with no own font therefore needs Parent to be set.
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

        /// <summary>
        /// The designer finds ShouldSerializeFont and ResetFont by name. Only a font set explicitly
        /// on this scale is serialized, and an inherited one is not.
        /// </summary>
        protected internal virtual bool ShouldSerializeFont()
        {
            return !(_font == null);
        }

        protected internal virtual void ResetFont()
        {
            _font = null;
        }

        public event EventHandler FontChanged;

        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null) { FontChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultFormat)]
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

        public event EventHandler FormatChanged;

        protected virtual void OnFormatChanged(EventArgs e)
        {
            if (FormatChanged != null) { FormatChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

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

        public event EventHandler ShowLabelChanged;

        protected virtual void OnShowLabelChanged(EventArgs e)
        {
            if (ShowLabelChanged != null) { ShowLabelChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultUnit)]
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnUnitChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler UnitChanged;

        protected virtual void OnUnitChanged(EventArgs e)
        {
            if (UnitChanged != null) { UnitChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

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
            // The border is written out only when it differs from its defaults. Its contents are
            // serialized in place because the property has no setter.
            return !Border.IsDefault;
        }

        protected internal virtual void ResetBorder()
        {
            Border.Reset();
        }

        [DefaultValue(DefaultMarginMaximum)]
        public int MarginMaximum
        {
            get
            {
                return _marginMaximum;
            }
            set
            {
                if (_marginMaximum != value)
                {
                    _marginMaximum = value;
                    OnMarginMaximumChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MarginMaximumChanged;

        protected virtual void OnMarginMaximumChanged(EventArgs e)
        {
            if (MarginMaximumChanged != null) { MarginMaximumChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultMarginMinimum)]
        public int MarginMinimum
        {
            get
            {
                return _marginMinimum;
            }
            set
            {
                if (_marginMinimum != value)
                {
                    _marginMinimum = value;
                    OnMarginMinimumChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler MarginMinimumChanged;

        protected virtual void OnMarginMinimumChanged(EventArgs e)
        {
            if (MarginMinimumChanged != null) { MarginMinimumChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: false));
        }

        [DefaultValue(DefaultWidth)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Zero and negative widths are rejected with ArgumentException before any state
                // changes.
                if (value <= 0) { throw new ArgumentException(Properties.Resources.Shared_CanNotSetZeroFollowingValue); }
                if (_width != value)
                {
                    _width = value;
                    OnWidthChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler WidthChanged;

        protected virtual void OnWidthChanged(EventArgs e)
        {
            if (WidthChanged != null) { WidthChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: true));
        }

        [DefaultValue(DefaultEnabled)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnEnabledChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler EnabledChanged;

        protected virtual void OnEnabledChanged(EventArgs e)
        {
            if (EnabledChanged != null) { EnabledChanged(this, e); }
            OnPropertyChanged(new PropertyChangedEventArgs(affectsLayout: true));
        }

        [Browsable(false)]
        internal Padding Padding
        {
            get
            {
                // The padding comes from the current orientation painter: 2 pixels plus
                // MarginMinimum or MarginMaximum at the two ends of the axis, and nothing across
                // it.
                return OrientationPainter.Padding;
            }
        }

        /// <summary>
        /// Assigned by the owning collection. Parent, Index and the orientation lookup all go
        /// through it.
        /// </summary>
        internal AxisScaleCollection Collection { get; set; }

        TrendGraph Parent
        {
            get
            {
                if (Collection == null) { return null; }
                return Collection.Parent;
            }
        }

        private IOrientationPainter OrientationPainter
        {
            get
            {
                // Parent must be set because its Orientation is read here. Any orientation other
                // than Horizontal or Vertical throws NotSupportedException.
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

        private ITypePainter TypePainter
        {
            get
            {
                // Reread on each access, so toggling IsLogarithmic changes mapping for the next
                // call without further work.
                if (IsLogarithmic) { return _logarithmicPainter; }
                return _normalPainter;
            }
        }

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) { PropertyChanged(this, e); }
        }
        #endregion

        #region Painter
        public bool CanDisplay(float point)
        {
            // Tests against the axis bounds computed now. Both painters include the two edge
            // pixels.
            return CanDisplay(GetAxisBounds(), point);
        }

        private bool CanDisplay(RectangleF axisBounds, float point)
        {
            return OrientationPainter.CanDisplay(axisBounds, point);
        }

        internal void SetBounds(Rectangle bounds, bool layoutVisible)
        {
            // Stores the layout result only and raises no event.
            _bounds = bounds;
            _layoutVisible = layoutVisible;
        }

        public Rectangle GetBounds()
        {
            return _bounds;
        }

        public Rectangle GetAxisBounds()
        {
            var bounds = GetBounds();
            // Example: bounds (10, 20, 100, 200) under Horizontal orientation with both margins 0
            // give padding 2 at top and bottom, so the axis bounds are (10, 22, 100, 196).
            var top = bounds.Top + Padding.Top;
            var left = bounds.Left + Padding.Left;
            var width = bounds.Width - Padding.Horizontal;
            var height = bounds.Height - Padding.Vertical;
            return new Rectangle(left, top, width, height);
        }

        public int GetAxisLength()
        {
            return OrientationPainter.GetAxisLength(GetAxisBounds());
        }
       
        public IEnumerable<TickInfo> GetMajorTicks()
        {
            var axisBounds = GetAxisBounds();
            // The pair is ordered so a reversed Minimum and Maximum still yield ticks rising from
            // the smaller value. An equal pair has no span to scale, so two ticks at the axis
            // ends, both carrying that value, are returned instead.
            var minimum = Min(Minimum, Maximum);
            var maximum = Max(Minimum, Maximum);
            if (minimum == maximum) { return GetInvalidMajorTicks(minimum, maximum, axisBounds); }
            return TypePainter.GetMajorTicks(minimum, maximum, axisBounds);
        }

        public IEnumerable<TickInfo> GetMinorTicks(IEnumerable<TickInfo> majorTicks)
        {
            // Minor ticks are placed between consecutive majors, so the caller passes in the
            // sequence from GetMajorTicks. That sequence is lazy, and each pass over it recomputes
            // it.
            return TypePainter.GetMinorTicks(GetAxisBounds(), majorTicks);
        }

        /// <summary>
        /// Both ticks are marked Shown, so the single value is labelled at each end of the axis.
        /// </summary>
        IEnumerable<TickInfo> GetInvalidMajorTicks(decimal minimum, decimal maximum, Rectangle axisBounds)
        {
            var orientationPainter = OrientationPainter;
            yield return new TickInfo(true, orientationPainter.GetMinimumPoint(axisBounds), minimum);
            yield return new TickInfo(true, orientationPainter.GetMaximumPoint(axisBounds), maximum);
        }

        public float GetPoint(double value)
        {
            // Single expects exactly one point back, and every path in GetPoints yields one point
            // per input value.
            return GetPoints(Enumerable.Repeat(value, 1)).Single();
        }

        public IEnumerable<float> GetPoints(IEnumerable<double> values)
        {
            var bounds = GetAxisBounds();
            // When the axis has collapsed or the range is zero, every value is placed on the axis
            // minimum point and no division by a zero length or span happens.
            if (bounds.IsInvalid()) { return GetPointsOfInvalid(bounds, values); }

            var minimum = Min(Minimum, Maximum);
            var maximum = Max(Minimum, Maximum);
            if (minimum == maximum) { return GetPointsOfInvalid(bounds, values); }

            return TypePainter.GetPoints(minimum, maximum, bounds, values);
        }

        IEnumerable<float> GetPointsOfInvalid(Rectangle axisBounds, IEnumerable<double> values)
        {
            // Count enumerates the values once, only to size the repeated result.
            return Enumerable.Repeat(OrientationPainter.GetMinimumPoint(axisBounds), values.Count());
        }

        public decimal GetValueOfClient(float point)
        {
            // Takes the first item of a one-element lazy sequence, which forces its evaluation.
            return GetValueOfClient(Enumerable.Repeat(point, 1)).First();
        }

        public IEnumerable<decimal> GetValueOfClient(IEnumerable<float> points)
        {
            var axisBounds = GetAxisBounds();
            // Minimum and Maximum may be set in either order, as in GetPoints.
            var minimum = Min(Minimum, Maximum);
            var maximum = Max(Minimum, Maximum);
            foreach (var point in points)
            {
                // The iterator body runs on first enumeration, so the bounds and range used are
                // those current at that moment, not at the call.
                yield return TypePainter.GetValueOfPoint(minimum, maximum, axisBounds, point);
            }
        }

        internal void Draw(Graphics g)
        {
            var bounds = GetBounds();
            // When the scale is disabled, hidden by layout, or its bounds are reported invalid,
            // nothing is painted, not even the background.
            if (!Enabled || !_layoutVisible || bounds.IsInvalid()) { return; }
            
            using (var bb = new SolidBrush(BackColor))
            {
                // The background is filled before the axis bounds are checked. A scale whose
                // padding leaves no room for an axis still shows its back colour, but no border or
                // ticks.
                g.FillRectangle(bb, bounds);
            }

            var axisBounds = GetAxisBounds();
            if (axisBounds.IsInvalid()) { return; }

            Border.Draw(g, bounds);
            
            #region Body
            // The container saves the graphics state. The clip set for the painter is undone in
            // finally even if drawing throws, so whatever is drawn next is not clipped to this
            // axis.
            var state = g.BeginContainer();
            try
            {
                g.SetClip(axisBounds.ToClipBounds());
                OrientationPainter.Draw(g, axisBounds);
            }
            finally
            {
                g.EndContainer(state);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// One tick position. Shown is false when Point lies outside the axis bounds; such ticks
        /// are still produced so minor ticks between an off-axis major and an on-axis major can be
        /// placed.
        /// </summary>
        public class TickInfo
        {
            public bool Shown { get; private set; }

            public float Point { get; private set; }

            public decimal Value { get; private set; }

            public TickInfo(bool shown, float point, decimal value)
            {
                Shown = shown;
                Point = point;
                Value = value;
            }
        }

        #region Nested Painter Class
        /// <summary>
        /// Lays the axis along the width of the axis bounds. Offset 0 is Left and values grow to
        /// the right, while ticks and labels hang from the top or bottom edge.
        /// </summary>
        private class VerticalPainter : IOrientationPainter
        {
            readonly AxisScale _axis;

            public VerticalPainter(AxisScale axis)
            {
                _axis = axis;
            }

            public Padding Padding
            {
                get
                {
                    // The minimum end is on the left and the maximum end on the right, each with 2
                    // pixels plus its margin.
                    return new Padding(2 + _axis.MarginMinimum, 0, 2 + _axis.MarginMaximum, 0);
                }
            }

            public float GetMinimumPoint(Rectangle axisBounds)
            {
                return axisBounds.Left;
            }

            public float GetMaximumPoint(Rectangle axisBounds)
            {
                return axisBounds.Right;
            }

            public int GetAxisLength(Rectangle axisBounds)
            {
                return axisBounds.Width;
            }

            public float PointToClient(Rectangle axisBounds, float point)
            {
                // This is the inverse of PointFromClient: with Left at 10, offset 30 becomes
                // client 40, and 40 maps back to 30.
                return axisBounds.Left + point;
            }

            public float PointFromClient(Rectangle axisBounds, float point)
            {
                return point - axisBounds.Left;
            }

            public bool CanDisplay(RectangleF axisBounds, float point)
            {
                return axisBounds.Left <= point && axisBounds.Right >= point;
            }

            public void Draw(Graphics g, Rectangle axisBounds)
            {
                // TopOrLeft puts the baseline on the bottom edge, with ticks rising and labels
                // far-aligned above it. Any other direction uses the top edge, with ticks and
                // labels going down.
                var direction = _axis.Direction == AxisDirection.TopOrLeft;
                var baseY = direction ? axisBounds.Bottom : axisBounds.Top;
                var tickMinY = direction ? baseY - MinorLineWidth : baseY + MinorLineWidth;
                var tickMaxY = direction ? baseY - MajorLineWidth : baseY + MajorLineWidth;
                var labelY = direction ? baseY - 9 : baseY + 11;
                using (var fb = new SolidBrush(_axis.ForeColor))
                using (var ap = new Pen(_axis.AxisColor))
                {
                    // The sequence is lazy. It is enumerated again below by GetMinorTicks and by
                    // the end-label queries, and each pass recalculates the ticks.
                    var majorTicks = _axis.GetMajorTicks();
                    float? prevX = null;
                    float? prevSize = null;
                    foreach (var tick in majorTicks)
                    {
                        // A tick outside the axis gets neither a line nor a label.
                        if (!tick.Shown) { continue; }
                        g.DrawLine(ap, tick.Point, baseY, tick.Point, tickMaxY);

                        if (_axis.ShowLabel)
                        {
                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                // The label centre starts one pixel right of the tick and is then
                                // clamped so the whole text stays inside the axis. Example: Left
                                // 10, tick at 12 and half width 15 give 13 - 15 < 10, so the
                                // centre moves to 25.
                                float x = tick.Point + 1;
                                var text = tick.Value.ToString(_axis.Format);
                                var origin = new PointF(x, labelY);
                                var textSize = g.MeasureString(text, _axis.Font, origin, sf);
                                var halfTextWidth = textSize.Width / 2;
                                if (x - halfTextWidth < axisBounds.Left) { x = axisBounds.Left + halfTextWidth; }
                                else if (x + halfTextWidth > axisBounds.Right) { x = axisBounds.Right - halfTextWidth; }
                                
                                // A label is skipped, while its tick line stays, when its left
                                // edge would reach into the last drawn label. prevSize holds a
                                // half width, so a previous centre of 100 with half width 15 ends
                                // at 115, and a label centred at 120 with half width 15 starts at
                                // 105 and is dropped.
                                if ((prevX != null || prevSize != null)
                                    && !(prevX + prevSize <= x - halfTextWidth)) { continue; }
                                g.DrawString(text, _axis.Font, fb, x, labelY, sf);
                                prevX = x;
                                prevSize = halfTextWidth;
                            }
                        }
                    }

                    // Minor ticks are drawn after the majors, shorter and without labels, only
                    // where Shown.
                    var minorTicks = _axis.GetMinorTicks(majorTicks);
                    foreach (var tick in minorTicks)
                    {
                        if (!tick.Shown) { continue; }
                        g.DrawLine(ap, tick.Point, baseY, tick.Point, tickMinY);
                    }

                    var unitTop = 0;
                    // The unit text sits past the tick labels. With the baseline on top it goes
                    // below them; otherwise it goes two font heights plus 13 pixels above the
                    // bottom edge.
                    if (!direction) { unitTop = axisBounds.Top + 8 + 3 + (_axis.Font.Height) + 2; }
                    else { unitTop = axisBounds.Bottom - (11 + (_axis.Font.Height) * 2 + 2); }
                    using (var sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Far;
                        var unit = _axis.Unit;
                        // A non-empty unit is bracketed, so "mm" becomes "[mm]". An empty unit is
                        // still drawn but shows nothing.
                        if (!string.IsNullOrEmpty(unit))
                        {
                            unit = $"[{unit}]";
                        }

                        // Far alignment makes this x the right end of the unit text, 5 pixels
                        // inside the right edge.
                        var unitLeft = axisBounds.Right - 5;
                        g.DrawString(unit, _axis.Font, fb, unitLeft, unitTop, sf);
                    }

                    if (_axis.ShowLabel)
                    {
                        // Minimum is printed at the left edge unless it would overlap the label of
                        // the leftmost in-range major tick. The check compares its right end, Left
                        // + 3 + width, with that label's left edge.
                        var minText = _axis.Minimum.ToString(_axis.Format);
                        var minSize = g.MeasureString(minText, _axis.Font);
                        var minRight = axisBounds.Left + 3 + minSize.Width;
                        var minPrevTick = majorTicks.Where(r => r.Point.IsRanged(axisBounds.Left, axisBounds.Right)).OrderBy(r => r.Point).FirstOrDefault();
                        var minExist = minPrevTick != null;
                        if (minExist)
                        {
                            var minPrevSize = g.MeasureString(minPrevTick.Value.ToString(_axis.Format), _axis.Font);
                            var minPrevLeft = minPrevTick.Point - minPrevSize.Width / 2;
                            minExist = minRight >= minPrevLeft;
                        }
                        // minExist is true here only when an overlap was found. With no in-range
                        // tick, or no overlap, the minimum label is drawn.
                        if (!minExist)
                        {
                            using (var sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Near;
                                sf.LineAlignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                g.DrawString(minText, _axis.Font, fb, axisBounds.Left + 3, labelY, sf);
                            }
                        }

                        var maxText = _axis.Maximum.ToString(_axis.Format);
                        var maxSize = g.MeasureString(maxText, _axis.Font);
                        var maxLeft = axisBounds.Right - 3 - maxSize.Width;
                        // The rightmost in-range major tick is found the same way. The maximum
                        // label is drawn when no such tick exists or its label ends before the
                        // maximum text starts.
                        var maxNearTick = majorTicks.Where(r => r.Point.IsRanged(axisBounds.Left, axisBounds.Right)).OrderByDescending(r => r.Point).FirstOrDefault();
                        var maxNear = maxNearTick == null;
                        if (!maxNear)
                        {
                            var maxPrevSize = g.MeasureString(maxNearTick.Value.ToString(_axis.Format), _axis.Font);
                            var maxNextRight = maxNearTick.Point + maxPrevSize.Width / 2;
                            maxNear = maxNextRight < maxLeft;
                        }
                        if (maxNear)
                        {
                            // If the minimum label was drawn, the maximum label also has to start
                            // after it ends, so on a short axis the two end labels never overlap.
                            if (!minExist) { maxNear = minRight < maxLeft; }
                        }
                        if (maxNear)
                        {
                            using (var sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Far;
                                sf.LineAlignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                g.DrawString(maxText, _axis.Font, fb, axisBounds.Right - 3, labelY, sf);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps values by decade. Each power of ten between the decade exponents of Minimum and
        /// Maximum gets an equal share of the axis length.
        /// </summary>
        private class LogarithmicPainter : ITypePainter
        {
            readonly AxisScale _axis;

            public LogarithmicPainter(AxisScale axis)
            {
                _axis = axis;
            }

            private int GetMajorMin(decimal minimum, decimal maximum)
            {
                // A minimum of zero or less is treated as 1, which gives exponent 0. Otherwise the
                // exponent rounds down: 5 gives 0 and 0.05 gives -2.
                var dMin = minimum <= 0 ? 1d : Decimal.ToDouble(minimum);
                return (int)Math.Floor(Math.Log10(dMin));
            }

            private int GetMajorMax(decimal minimum, decimal maximum)
            {
                // The top exponent rounds up: 500 gives 3 and 1000 gives 3. When maximum is
                // exactly 0, ten times the minimum is used instead.
                var dMax = maximum == 0 ? (Math.Pow(10, Math.Log10(Decimal.ToDouble(minimum)) + 1)) : Decimal.ToDouble(maximum);
                return (int)Math.Ceiling(Math.Log10(dMax));
            }

            public IEnumerable<TickInfo> GetMajorTicks(decimal minimum, decimal maximum, Rectangle axisBounds)
            {
                int majorMinE = GetMajorMin(minimum, maximum);
                int majorMaxE = GetMajorMax(minimum, maximum);
                var orientationPainter = _axis.OrientationPainter;

                // Example: minimum 5 and maximum 500 give exponents 0 and 3, so axisCount is 3,
                // and a 300-pixel axis puts 1, 10, 100 and 1000 at offsets 0, 100, 200 and 300.
                int axisCount = majorMaxE - majorMinE;
                float spanLength = (float)orientationPainter.GetAxisLength(axisBounds) / axisCount;
                for (int index = 0; index <= axisCount; index++)
                {
                    float point = orientationPainter.PointToClient(axisBounds, spanLength * index);
                    var shown = _axis.CanDisplay(axisBounds, point);
                    // The tick value is ten raised to its exponent, so ticks always fall on whole
                    // decades whatever the exact Minimum and Maximum are.
                    yield return new TickInfo(shown, point, (decimal)Math.Pow(10, majorMinE + index));
                }
            }

            public IEnumerable<TickInfo> GetMinorTicks(Rectangle axisBounds, IEnumerable<TickInfo> majorTicks)
            {
                TickInfo prev = null;
                foreach (var majorTick in majorTicks)
                {
                    if (prev != null)
                    {
                        float spanLength = majorTick.Point - prev.Point;
                        int logIndex = 1;
                        // Nine ticks are made for each gap, at log10(i) of the gap for i = 1 to 9,
                        // and i = 1 lands on the lower major. Example: majors 10 and 100 that are
                        // 100 pixels apart yield 20 at about 30.1 pixels and 50 at about 69.9
                        // pixels from the lower one.
                        while (logIndex < 10)
                        {
                            float point = prev.Point + (float)Math.Log10(logIndex) * spanLength;
                            var shown = _axis.CanDisplay(axisBounds, point);
                            // Minor values are multiples of the lower major's value, so between 10
                            // and 100 they run 10, 20, up to 90.
                            decimal value = prev.Value * logIndex;
                            yield return new TickInfo(shown, point, value);

                            logIndex++;
                        }
                    }

                    prev = majorTick;
                }
            }

            public IEnumerable<float> GetPoints(decimal minimum, decimal maximum, Rectangle axisBounds, IEnumerable<double> values)
            {
                int majorMinE = GetMajorMin(minimum, maximum);
                int majorMaxE = GetMajorMax(minimum, maximum);
                var orientationPainter = _axis.OrientationPainter;
                
                // The same exponents and pixels per decade as GetMajorTicks are used, so plotted
                // points line up with the decade ticks.
                float spanLength = (float)orientationPainter.GetAxisLength(axisBounds) / (majorMaxE - majorMinE);
                foreach (var item in values)
                {
                    var value = item;
                    // Zero and negative values have no logarithm and are pinned to the axis
                    // minimum point.
                    if (value <= 0) { yield return orientationPainter.GetMinimumPoint(axisBounds); continue; }
                    double v = Math.Log10(value);
                    // Example: with exponent 0 at the bottom and 100 pixels per decade, 50 gives
                    // log10 1.699 and lands at offset 169.9.
                    yield return orientationPainter.PointToClient(axisBounds, (float)(spanLength * (v - majorMinE)));
                }
            }

            public decimal GetValueOfPoint(decimal minimum, decimal maximum, Rectangle axisBounds, float point)
            {
                var orientationPainter = _axis.OrientationPainter;
                var sCoord = orientationPainter.PointFromClient(axisBounds, point);
                int majorMinE = GetMajorMin(minimum, maximum);
                int majorMaxE = GetMajorMax(minimum, maximum);

                float spanLength = (float)orientationPainter.GetAxisLength(axisBounds) / (majorMaxE - majorMinE);
                // This inverts GetPoints: offset 169.9 at 100 pixels per decade gives exponent
                // 1.699 and a value of about 50.
                var eValue = sCoord / spanLength + majorMinE;
                return (decimal)Math.Pow(10, eValue);
            }
        }

        /// <summary>
        /// Maps values linearly between Minimum and Maximum. Major ticks fall on multiples of
        /// MajorSpan counted from zero, and minor ticks split each gap evenly.
        /// </summary>
        private class NormalPainter : ITypePainter
        {
            readonly AxisScale _axis;

            public NormalPainter(AxisScale axis)
            {
                _axis = axis;
            }

            private decimal GetMajorMin(decimal minimum, decimal scaleSpan)
            {
                decimal majorMin = 0;
                // Returns the largest multiple of the span at or below minimum, stepping from
                // zero. With span 100, 250 gives 200 and -250 gives -300.
                if (minimum < 0) { while (majorMin > minimum) { majorMin -= scaleSpan; } }
                else { while (majorMin + scaleSpan <= minimum) { majorMin += scaleSpan; } }
                return majorMin;
            }

            private decimal GetMajorMax(decimal maximum, decimal scaleSpan)
            {
                decimal majorMax = 0;
                // Returns the smallest multiple of the span at or above maximum. With span 100,
                // 950 gives 1000, -50 gives 0 and -250 gives -200.
                if (maximum > 0) { while (majorMax < maximum) { majorMax += scaleSpan; } }
                else { while (majorMax - scaleSpan >= maximum) { majorMax -= scaleSpan; } }
                return majorMax;
            }

            public IEnumerable<TickInfo> GetMajorTicks(decimal minimum, decimal maximum, Rectangle axisBounds)
            {
                var majorMin = GetMajorMin(minimum, _axis.MajorSpan);
                var majorMax = GetMajorMax(maximum, _axis.MajorSpan);
                var dMinimum = Decimal.ToSingle(minimum);
                var dMaximum = Decimal.ToSingle(maximum);

                var orientationPainter = _axis.OrientationPainter;
                // The range is compared after conversion to float. Decimals too close to differ as
                // floats yield the two end ticks, just as GetInvalidMajorTicks does.
                if (dMinimum == dMaximum)
                {
                    yield return new TickInfo(true, orientationPainter.GetMinimumPoint(axisBounds), minimum);
                    yield return new TickInfo(true, orientationPainter.GetMaximumPoint(axisBounds), maximum);
                    yield break;
                }

                // Pixels per unit. Example: minimum 250 and maximum 950 on a 700-pixel axis give
                // 1, so major 200 lands at offset -50, outside the axis and not Shown, while 300
                // lands at 50.
                var spanLength = (float)orientationPainter.GetAxisLength(axisBounds) / (dMaximum - dMinimum);
                var current = majorMin;
                while (current <= majorMax)
                {
                    // Major tick offsets are rounded to whole pixels, so tick lines fall on pixel
                    // boundaries.
                    var point = orientationPainter.PointToClient(axisBounds, (float)Math.Round(spanLength * (Decimal.ToSingle(current) - dMinimum)));
                    var shown = _axis.CanDisplay(axisBounds, point);
                    yield return new TickInfo(shown, point, current);
                    current += _axis.MajorSpan;
                }
            }

            public IEnumerable<TickInfo> GetMinorTicks(Rectangle axisBounds, IEnumerable<TickInfo> majorTicks)
            {
                TickInfo prev = null;
                foreach (var majorTick in majorTicks)
                {
                    if (prev != null)
                    {
                        // A count of n gives n - 1 minors per gap. Example: with a count of 2,
                        // majors at points 100 and 200 valued 0 and 100 give one minor at 150
                        // valued 50.
                        int divideCount = _axis.Divide.GetValue();
                        var tickSpan = (majorTick.Point - prev.Point) / divideCount;
                        int divideIndex = 1;
                        while (divideIndex < divideCount)
                        {
                            var point = (float)Math.Round(prev.Point + (tickSpan * divideIndex));
                            var shown = _axis.CanDisplay(axisBounds, point);
                            // Values are interpolated in decimal, multiplying before dividing, so
                            // the exact fraction of the major gap is kept.
                            var value = prev.Value + ((majorTick.Value - prev.Value) * divideIndex / divideCount);
                            yield return new TickInfo(shown, point, value);

                            divideIndex++;
                        }
                    }

                    prev = majorTick;
                }
            }

            public IEnumerable<float> GetPoints(decimal minimum, decimal maximum, Rectangle axisBounds, IEnumerable<double> values)
            {
                var dMinimum = Decimal.ToSingle(minimum);
                var dMaximum = Decimal.ToSingle(maximum);
                var orientationPainter = _axis.OrientationPainter;
                var spanLength = (float)orientationPainter.GetAxisLength(axisBounds) / (dMaximum - dMinimum);
                // When the two ends are within 0.001 of each other as floats, every value is
                // placed on the same point and no pixel-per-unit scale is applied.
                if (Math.Abs(dMinimum - dMaximum) < 0.001f) { return Enumerable.Repeat(orientationPainter.PointToClient(axisBounds, dMinimum), values.Count()); }
                // The result is lazy and, unlike tick points, not rounded, so a plotted value can
                // sit up to half a pixel from the tick of the same value.
                return values.Select(r => orientationPainter.PointToClient(axisBounds, (float)(spanLength * (r - dMinimum))));
            }

            public decimal GetValueOfPoint(decimal minimum, decimal maximum, Rectangle axisBounds, float point)
            {
                var orientationPainter = _axis.OrientationPainter;
                var length = orientationPainter.GetAxisLength(axisBounds);
                var sCoord = orientationPainter.PointFromClient(axisBounds, point);
                // This inverts the linear mapping: minimum 0, maximum 1000, a 500-pixel axis and
                // offset 125 give 250. A zero axis length makes the decimal division throw
                // DivideByZeroException.
                return minimum + ((decimal)sCoord * (maximum - minimum) / length);
            }
        }

        /// <summary>
        /// Lays the axis along the height of the axis bounds. Offset 0 is Bottom and values grow
        /// upward, while ticks and labels sit on the left or right edge.
        /// </summary>
        private class HorizontalPainter : IOrientationPainter
        {
            readonly AxisScale _axis;

            public HorizontalPainter(AxisScale axis)
            {
                _axis = axis;
            }

            public Padding Padding
            {
                get
                {
                    // The maximum end is at the top and the minimum end at the bottom, each with 2
                    // pixels plus its margin.
                    return new Padding(0, 2 + _axis.MarginMaximum, 0, 2 + _axis.MarginMinimum);
                }
            }

            public float GetMinimumPoint(Rectangle axisBounds)
            {
                return axisBounds.Bottom;
            }

            public float GetMaximumPoint(Rectangle axisBounds)
            {
                return axisBounds.Top;
            }

            public int GetAxisLength(Rectangle axisBounds)
            {
                return axisBounds.Height;
            }

            public float PointToClient(Rectangle axisBounds, float point)
            {
                // Both directions use Bottom minus the point because that reflection is its own
                // inverse: with Bottom at 200, offset 30 gives client 170, and 170 gives back 30.
                return axisBounds.Bottom - point;
            }

            public float PointFromClient(Rectangle axisBounds, float point)
            {
                return axisBounds.Bottom - point;
            }

            public bool CanDisplay(RectangleF axisBounds, float point)
            {
                return axisBounds.Top <= point && axisBounds.Bottom >= point;
            }

            public void Draw(Graphics g, Rectangle axisBounds)
            {
                // TopOrLeft puts the baseline on the right edge, with ticks pointing left and
                // labels right-aligned to their left. Any other direction uses the left edge, with
                // ticks pointing right.
                var direction = _axis.Direction == AxisDirection.TopOrLeft;
                var baseX = direction ? axisBounds.Right : axisBounds.Left;
                var tickMinX = direction ? baseX - MinorLineWidth : baseX + MinorLineWidth;
                var tickMaxX = direction ? baseX - MajorLineWidth : baseX + MajorLineWidth;
                var labelX = direction ? baseX - 9 : baseX + 11;
                using (var fb = new SolidBrush(_axis.ForeColor))
                using (var ap = new Pen(_axis.AxisColor))
                {
                    var majorTicks = _axis.GetMajorTicks();
                    float? prevY = null;
                    float? prevSize = null;
                    foreach (var tick in majorTicks)
                    {
                        if (!tick.Shown) { continue; }
                        g.DrawLine(ap, baseX, tick.Point, tickMaxX, tick.Point);
                        if (_axis.ShowLabel)
                        {
                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                sf.LineAlignment = StringAlignment.Center;
                                float y = tick.Point + 1;
                                var textY = y;
                                var text = tick.Value.ToString(_axis.Format);
                                var origin = new PointF(labelX, y);
                                var textSize = g.MeasureString(text, _axis.Font, origin, sf);
                                var halfTextHeight = textSize.Height / 2;
                                
                                // Ticks rise as values grow, so the last drawn label is below this
                                // one. This label is skipped unless its bottom stays at or above
                                // that label's top: a previous label at 200 with half height 7 has
                                // its top at 193, and a label at 190 with half height 7 reaches
                                // 197, so it is dropped.
                                if ((prevY != null || prevSize != null)
                                    && !(prevY - prevSize >= y + halfTextHeight)) { continue; }
                                
                                // Only the drawn position is moved inward near the ends. prevY
                                // keeps the unmoved position for the next overlap check.
                                if (textY + halfTextHeight > axisBounds.Bottom) { y = axisBounds.Bottom - halfTextHeight / 2; }
                                else if (textY - halfTextHeight < axisBounds.Top) { y = 3 + axisBounds.Top + halfTextHeight / 2; }

                                g.DrawString(text, _axis.Font, fb, labelX, y, sf);
                                prevY = textY;
                                prevSize = halfTextHeight;
                            }
                        }
                    }

                    var minorTicks = _axis.GetMinorTicks(majorTicks);
                    foreach (var tick in minorTicks)
                    {
                        if (!tick.Shown) { continue; }
                        g.DrawLine(ap, baseX, tick.Point, tickMinX, tick.Point);
                    }

                    // The unit text sits one font height below the top, on the side away from the
                    // baseline.
                    var unitTop = axisBounds.Top + (_axis.Font.Height);
                    using (var sf = new StringFormat())
                    {
                        sf.Alignment = direction ? StringAlignment.Near : StringAlignment.Far;
                        var unit = _axis.Unit;
                        if (!string.IsNullOrEmpty(unit))
                        {
                            unit = $"[{unit}]";
                        }

                        var unitLeft = direction ? axisBounds.Left + 5 : axisBounds.Right - 5;
                        g.DrawString(unit, _axis.Font, fb, unitLeft, unitTop, sf);
                    }

                    if (_axis.ShowLabel)
                    {
                        // The top-most in-range tick has the smallest Point. Maximum is printed at
                        // the top when no such tick exists or it lies more than two font heights
                        // below the top, which keeps the two labels apart.
                        var maxTick = majorTicks.Where(r => r.Point.IsRanged(axisBounds.Top, axisBounds.Bottom)).OrderBy(r => r.Point).FirstOrDefault();
                        if (maxTick == null || maxTick.Point > axisBounds.Top + _axis.Font.Height * 2)
                        {
                            using (var sf = new StringFormat())
                            {
                                sf.Alignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                sf.LineAlignment = StringAlignment.Near;
                                var maxText = _axis.Maximum.ToString(_axis.Format);
                                g.DrawString(maxText, _axis.Font, fb, labelX, axisBounds.Top + 3, sf);
                            }
                        }

                        // The bottom-most in-range tick has the largest Point. Minimum is printed
                        // at the bottom on the same two-font-height rule.
                        var minTick = majorTicks.Where(r => r.Point.IsRanged(axisBounds.Top, axisBounds.Bottom)).OrderByDescending(r => r.Point).FirstOrDefault();
                        if (minTick == null || minTick.Point < axisBounds.Bottom - _axis.Font.Height * 2)
                        {
                            // The axis must also be taller than two font heights plus 6 pixels, so
                            // the minimum label cannot run into the maximum label at the top.
                            if (axisBounds.Top + _axis.Font.Height * 2 + 6 < axisBounds.Bottom)
                            {
                                using (var sf = new StringFormat())
                                {
                                    sf.Alignment = direction ? StringAlignment.Far : StringAlignment.Near;
                                    sf.LineAlignment = StringAlignment.Far;
                                    var minText = _axis.Minimum.ToString(_axis.Format);
                                    g.DrawString(minText, _axis.Font, fb, labelX, axisBounds.Bottom - 3, sf);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides which screen direction the axis runs in. Type painters work in offsets from the
        /// axis minimum end and convert to client coordinates only through this interface.
        /// </summary>
        private interface IOrientationPainter
        {
            Padding Padding { get; }

            float GetMinimumPoint(Rectangle axisBounds);

            float GetMaximumPoint(Rectangle axisBounds);

            int GetAxisLength(Rectangle axisBounds);

            float PointToClient(Rectangle axisBounds, float point);

            float PointFromClient(Rectangle axisBounds, float point);

            bool CanDisplay(RectangleF axisBounds, float point);

            void Draw(Graphics g, Rectangle axisBounds);
        }

        /// <summary>
        /// Hides linear versus logarithmic scaling. Every member receives a range already ordered
        /// so that minimum is at most maximum.
        /// </summary>
        private interface ITypePainter
        {
            IEnumerable<TickInfo> GetMajorTicks(decimal minimum, decimal maximum, Rectangle axisBounds);

            IEnumerable<TickInfo> GetMinorTicks(Rectangle axisBounds, IEnumerable<TickInfo> majorTicks);

            IEnumerable<float> GetPoints(decimal minimum, decimal maximum, Rectangle axisBounds, IEnumerable<double> values);

            decimal GetValueOfPoint(decimal minimum, decimal maximum, Rectangle axisBounds, float point);
        }
        #endregion
    }
}
