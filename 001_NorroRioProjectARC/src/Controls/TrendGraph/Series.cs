/*
 * Represents one plotted line of a trend graph: its display settings, its plot data and the code
 * that draws it. Each property setter raises its own change event and then the internal
 * PropertyChanged event, which also relays changes from Markers; PlotData changes are relayed
 * separately through PlotDataCollectionChanged. The internal Draw and DrawPreterite methods reach
 * the owning graph through Collection.Parent. From there they take the axis scale named by
 * AxisScaleName, the graph's time axis and the orientation. They select the plot data inside the
 * visible time window, break it into segments and draw lines and markers for each segment. The
 * rounding helpers snap times to an EqualInterval grid anchored on the first sample's offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.Extensions;
using NorroRio.ProjectARC.Extentions;

namespace NorroRio.ProjectARC.Controls.TrendGraph {
    public class Series {
        /// <summary>
        /// Null while the series belongs to no collection. Parent, Index, Draw and DrawPreterite
        /// all go through it, and the drawing path also reads SmoothingMode, PixelOffsetMode,
        /// IsCull and PreteriteSpan from it.
        /// </summary>
        internal SeriesCollection Collection { get; set; }

		// dependence properties ///////////////////////////////////////////////////////
        private TrendGraph Parent {
            get {
                if (Collection == null) {
                    return null;
                }
                return Collection.Parent;
            }
        }
        
        /// <summary>
        /// Each series holds one instance of each painter; they have no state, and
        /// OrientationPainter picks between them on every access.
        /// </summary>
        private readonly HorizontalPainter _horizontalPainter = new HorizontalPainter();
        private readonly VerticalPainter _verticalPainter = new VerticalPainter();

        /// <summary>
        /// Keeps the drawing code free of orientation checks: which axis supplies each extent of
        /// the plot rectangle, which direction the scroll transform moves, the sign of the offset,
        /// and the order of the point coordinates.
        /// </summary>
        private interface IOrientationPainter {
            Rectangle GetSeriesBounds(Rectangle scaleBounds, Rectangle timeBounds);
            void TranslateTransform(Graphics g, float offset);
            int GetOffset(int offset);
            PointF CreatePoint(float scalePoint, float timePoint);
        }

        /// <summary>
        /// Time runs along Y and the scale along X, so the offset is negated before it is turned
        /// into a time span.
        /// </summary>
        private class VerticalPainter : IOrientationPainter {
            public Rectangle GetSeriesBounds(Rectangle scaleBounds, Rectangle timeBounds) {
                return new Rectangle(scaleBounds.Left, timeBounds.Top, scaleBounds.Width, timeBounds.Height);
            }

            public void TranslateTransform(Graphics g, float offset) {
                g.TranslateTransform(0, offset);
            }

            public int GetOffset(int offset) {
                return -offset;
            }

            public PointF CreatePoint(float scalePoint, float timePoint) {
                return new PointF(scalePoint, timePoint);
            }
        }

        /// <summary>
        /// Time runs along X and the scale along Y, so the offset is passed through unchanged.
        /// </summary>
        private class HorizontalPainter : IOrientationPainter {
            public Rectangle GetSeriesBounds(Rectangle scaleBounds, Rectangle timeBounds) {
                return new Rectangle(timeBounds.Left, scaleBounds.Top, timeBounds.Width, scaleBounds.Height);
            }

            public void TranslateTransform(Graphics g, float offset) {
                g.TranslateTransform(offset, 0);
            }

            public int GetOffset(int offset) {
                return offset;
            }

            public PointF CreatePoint(float scalePoint, float timePoint) {
                return new PointF(timePoint, scalePoint);
            }
        }

        /// <summary>
        /// Read from Parent.Orientation on every access, so an orientation change takes effect on
        /// the next draw. Any enum value other than the two handled throws NotSupportedException.
        /// </summary>
        private IOrientationPainter OrientationPainter {
            get {
                switch (Parent.Orientation) {
                    case Orientation.Horizontal:
                        return _horizontalPainter;
                    case Orientation.Vertical:
                        return _verticalPainter;
                    default:
                        throw new NotSupportedException(Properties.Resources.Shared_NotSupportedOrientation);
                }
            }
        }

		// properties ///////////////////////////////////////////////////////
        

        [Browsable(false)]
        public int Index {
            // Returns -1 when the series is detached, so callers can test membership without a
            // null check.
            get {
                if (Collection != null) {
                    return Collection.IndexOf(this);
                }
                return -1;
            }
        }
		
		private const string DefaultName = "";
        private string _name = DefaultName;
        [DefaultValue(DefaultName)]
        public string Name {
            get {
                return _name;
            }
            set {
                if (_name != value) {
                    _name = value;
                    OnNameChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler NameChanged;
        /// <summary>
        /// Every On...Changed method in this class follows the same order: the property's own event
        /// first, then PropertyChanged, so listeners to the specific event run before the general
        /// notification.
        /// </summary>
        protected virtual void OnNameChanged(EventArgs e) {
            if (NameChanged != null) {
                NameChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private const string DefaultAxisScaleName = "";
        private string _axisScaleName = DefaultAxisScaleName;
        [DefaultValue(DefaultAxisScaleName)]
        public string AxisScaleName {
            get {
                return _axisScaleName;
            }
            set {
                if (_axisScaleName != value) {
                    _axisScaleName = value;
                    OnAxisScaleNameChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler AxisScaleNameChanged;
        protected virtual void OnAxisScaleNameChanged(EventArgs e) {
            if (AxisScaleNameChanged != null) {
                AxisScaleNameChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private const SeriesStyle DefaultStyle = SeriesStyle.Solid;
        private SeriesStyle _style = DefaultStyle;
        [DefaultValue(DefaultStyle)]
        public SeriesStyle Style {
            get {
                return _style;
            }
            set {
                // Rejects values cast from integers that match no SeriesStyle member, even if they
                // equal the current style.
                if (!Enum.IsDefined(value.GetType(), value)) {
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                }
                if (_style != value) {
                    _style = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler StyleChanged;
        protected virtual void OnStyleChanged(EventArgs e) {
            if (StyleChanged != null) {
                StyleChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        protected const string DefaultColorText = "0, 0, 255";
        /// <summary>
        /// Builds a new Color on every read by parsing the same text given to the DefaultValue
        /// attribute of Color, so the designer's default and the initial field value cannot drift
        /// apart.
        /// </summary>
        protected static Color DefaultColor {
            get {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultColorText);
            }
        }

        private Color _color = DefaultColor;
        [DefaultValue(typeof(Color), DefaultColorText)]
        public Color Color {
            get {
                return _color;
            }
            set {
                if (_color != value) {
                    _color = value;
                    OnColorChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler ColorChanged;
        protected virtual void OnColorChanged(EventArgs e) {
            if (ColorChanged != null) {
                ColorChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private const float DefaultWidth = 1.0F;
        private float _width = DefaultWidth;
        [DefaultValue(DefaultWidth)]
        public float Width {
            get {
                return _width;
            }
            set {
                // Zero and negative widths throw; assigning the current width raises no event.
                if (value <= 0) {
                    throw new ArgumentException(Properties.Resources.Shared_CanNotSetZeroFollowingValue);
                }
                if (_width != value) {
                    _width = value;
                    OnWidthChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler WidthChanged;
        protected virtual void OnWidthChanged(EventArgs e) {
            if (WidthChanged != null) {
                WidthChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private const bool DefaultVisible = true;
        private bool _visible = DefaultVisible;
        [DefaultValue(DefaultVisible)]
        public bool Visible {
            get {
                return _visible;
            }
            set {
                if (_visible != value) {
                    _visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler VisibleChanged;
        protected virtual void OnVisibleChanged(EventArgs e) {
            if (VisibleChanged != null) {
                VisibleChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        private const bool DefaultAutoDivide = true;
        private bool _autoDivide = DefaultAutoDivide;
        [DefaultValue(DefaultAutoDivide)]
        public bool AutoDivide {
            get {
                return _autoDivide;
            }
            set {
                if (_autoDivide != value) {
                    _autoDivide = value;
                    OnAutoDivideChanged(EventArgs.Empty);
                }
            }
        }
        public event EventHandler AutoDivideChanged;
        protected virtual void OnAutoDivideChanged(EventArgs e) {
            if (AutoDivideChanged != null) {
                AutoDivideChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        /// <summary>
        /// TimeSpan has no constant form, so EqualInterval uses the ShouldSerialize/Reset method
        /// pair below instead of a DefaultValue attribute.
        /// </summary>
        protected static TimeSpan DefaultEqualInterval {
            get {
                return TimeSpan.FromSeconds(1.0);
            }
        }

        private TimeSpan _equalInterval = DefaultEqualInterval;
        public TimeSpan EqualInterval {
            get {
                return _equalInterval;
            }
            set {
                if (_equalInterval != value) {
                    _equalInterval = value;
                    OnEqualIntervalChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The designer finds ShouldSerializeEqualInterval and ResetEqualInterval by name; the
        /// property is written out only when it differs from one second.
        /// </summary>
        protected internal virtual bool ShouldSerializeEqualInterval() {
            return EqualInterval != DefaultEqualInterval;
        }
        protected internal virtual void ResetEqualInterval() {
            EqualInterval = DefaultEqualInterval;
        }
        public event EventHandler EqualIntervalChanged;
        protected virtual void OnEqualIntervalChanged(EventArgs e) {
            if (EqualIntervalChanged != null) {
                EqualIntervalChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        
        
        /// <summary>
        /// Content visibility makes the designer serialize the inner properties of the existing
        /// LegendInfo and Markers objects, which fits their private setters.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LegendInfo Legend { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Markers Markers { get; private set; }

        [Browsable(false)]
        public PlotDataCollection PlotData { get; private set; }

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (PropertyChanged != null) {
                PropertyChanged(this, e);
            }
        }

        internal event NotifyCollectionChangedEventHandler AlarmMarkerCollectionChanged;
        protected virtual void OnAlarmMarkerCollectionChanged(NotifyCollectionChangedEventArgs e) {
            if (AlarmMarkerCollectionChanged != null) {
                AlarmMarkerCollectionChanged(this, e);
            }
        }

        internal event NotifyCollectionChangedEventHandler PlotDataCollectionChanged;
        protected virtual void OnPlotDataCollectionChanged(NotifyCollectionChangedEventArgs e) {
            if (PlotDataCollectionChanged != null) {
                PlotDataCollectionChanged(this, e);
            }
        }

        // initializer ///////////////////////////////////////////////////////
        public Series() {
            Legend = new LegendInfo(this);
            
            // Markers is given DefaultColor here, not the current Color. Its property changes are
            // forwarded unchanged through this series' PropertyChanged.
            Markers = new Markers(DefaultColor);
            Markers.PropertyChanged += new EventHandler<PropertyChangedEventArgs>((_, e) => {
                OnPropertyChanged(e);
            });

            // Changes to the data collection go out as PlotDataCollectionChanged rather than
            // PropertyChanged.
            PlotData = new PlotDataCollection();
            PlotData.CollectionChanged += new NotifyCollectionChangedEventHandler((_, e) => {
                OnPlotDataCollectionChanged(e);
            });
        }

        // method ///////////////////////////////////////////////////////

        public AxisScale GetAxisScale() {
            // Returns null when the name is empty or matches no axis scale. If several scales
            // share the name, FirstOrDefault returns the first one. The series must be attached to
            // a graph.
            if (!String.IsNullOrEmpty(AxisScaleName)) {
                return Parent.AxisScales.FirstOrDefault(r => r.Name == AxisScaleName);
            }
            return null;
        }
        
        /// <summary>
        /// Requires the series to be attached, because Parent is null otherwise.
        /// </summary>
        public AxisTime GetAxisTime() {
            return Parent.AxisTime;
        }

        /// <summary>
        /// Expects GetAxisScale to return a scale; Draw checks this before calling.
        /// </summary>
        private Rectangle GetSeriesBounds() {
            var scale = GetAxisScale();
            Rectangle scaleBounds = scale.GetAxisBounds();
            
            var time = GetAxisTime();
            Rectangle timeBounds = time.GetAxisBounds();

            return OrientationPainter.GetSeriesBounds(scaleBounds, timeBounds);
        }

        // ◇ Series.Draw
        internal void Draw(Graphics g, Int32 offset)
        {
            // Current data is drawn fully opaque, with no time shift.
            this.Draw(g, offset, TimeSpan.Zero, 255);
        }
        internal void DrawPreterite(Graphics g, Int32 offset)
        {
            // The earlier-period overlay is drawn at alpha 128. Its data is taken PreteriteSpan
            // earlier and shifted forward by the same span, so it lies over the current time
            // range.
            this.Draw(g, offset, Collection.PreteriteSpan, 128);
        }

        private void Draw(Graphics g, Int32 offset, TimeSpan preteriteSpan, Int32 alpha) {
            // Returns without touching the Graphics object when there is nothing to draw, when the
            // series is hidden, when no axis is found or when the plot rectangle is invalid.
            if (PlotData.Count == 0) {
                return;
            }

            if (!Visible) {
                return;
            }
            
            AxisScale scale = this.GetAxisScale();
            AxisTime time = this.GetAxisTime();
            if (scale != null && time != null) {
                Rectangle bounds = this.GetSeriesBounds();
                if (bounds.IsInvalid()) {
                    return;
                }

                // The container saves clip, transform and rendering modes; EndContainer in the
                // finally block restores them even if drawing throws, so the next series starts
                // from the caller's state.
                GraphicsContainer container = g.BeginContainer();
                try {
                    g.SetClip(bounds.ToClipBounds());
                    g.SmoothingMode = Collection.SmoothingMode;
                    g.PixelOffsetMode = Collection.PixelOffsetMode;

                    IOrientationPainter painter = OrientationPainter;
                    // Shifts the drawing by the scroll offset along the time direction; the same
                    // offset, with its sign set by the painter, moves the time window below.
                    painter.TranslateTransform(g, time.GetOffset(offset));

                    TimeSpan offsetTime = time.GetOffsetTime(painter.GetOffset(offset));
                    // The window gets one EqualInterval of margin on each side so that segments
                    // crossing the clip edges are still drawn. Example: start 10:00:00, end
                    // 10:01:00, no offset, 1 s interval and no preterite span give 09:59:59 to
                    // 10:01:01. With a 1 min preterite span the window becomes 09:58:59 to
                    // 10:00:01.
                    DateTime startTime = time.GetNormalizeStart() + offsetTime - preteriteSpan - EqualInterval;
                    DateTime displayEnd = time.GetDisplayEnd() + offsetTime - preteriteSpan + EqualInterval;

                    // Abnormal entries never end the leading skip or the take. The take stops at
                    // the first normal entry outside the window, so anything after that entry is
                    // ignored even if it lies inside the window.
                    var differencesPlotDatas = PlotData
                        .SkipWhile(r => (r.IsNormal == false) || (startTime > r.Time || r.Time > displayEnd))
                        .TakeWhile(r => (r.IsNormal == false) || (startTime <= r.Time && r.Time <= displayEnd))
                        .Differences(r => r.Time);
                    // The Split predicate marks each abnormal entry and, when AutoDivide is on,
                    // each entry whose Item2 (derived by Differences from the Time values) differs
                    // from EqualInterval. This lets irregular spacing break the line.
                    var splitPlotDatas = differencesPlotDatas.Split(r => r.Item1.IsNormal == false || (AutoDivide && EqualInterval != r.Item2));
                    // Abnormal entries are dropped inside each segment. The time coordinate adds
                    // preteriteSpan back, so overlay data lands on the current axis.
                    var tupplePlotDatas = splitPlotDatas
                        .Select(innner => innner
                            .Where(r2 => r2.Item1.IsNormal)
                            .Select(r2 => new { Data = r2.Item1, TimePoint = time.GetPointToClient(r2.Item1.Time + preteriteSpan) })
                        );

                    foreach (var innerPlotDatas in tupplePlotDatas) {
                        // A segment can be empty after abnormal entries are removed; it is
                        // skipped.
                        if (innerPlotDatas.Count() == 0) {
                            continue;
                        }
                        {
                            var dataValues = innerPlotDatas.Select(r => r.Data.Data);
                            IEnumerable<Single> scalePoints = scale.GetPoints(dataValues)
                                .Select(r => r.RoundingRange(-99999.9f, 99999.9f));

                            // Zip pairs items by position, so this relies on scale.GetPoints
                            // yielding one point per data value, in the same order.
                            var allPoints = innerPlotDatas.Zip(scalePoints, (r1, r2) => {
                                return new { Data = r1.Data, TimePoint = r1.TimePoint, Point = painter.CreatePoint(r2, r1.TimePoint) };
                            });
                            // When IsCull is set, points are thinned to one per whole pixel of the
                            // time coordinate, rounding half to even.
                            var points = (Collection.IsCull)
                                ? allPoints.Distinct(r => Math.Round(r.TimePoint, 0, MidpointRounding.ToEven))
                                : allPoints;

                            if (Style != SeriesStyle.None) {
                                Color color = Color.FromArgb(alpha, Color);
                                IEnumerable<PointF> linePoints = points.Select(r => r.Point);
                                // Graphics.DrawLines needs at least two points.
                                if (linePoints.Count() >= 2) {
                                    using (Pen pen = new Pen(color, Width)) {
                                        pen.Alignment = PenAlignment.Center;
                                        pen.DashStyle = Style.ToDashStyle();
                                        pen.MiterLimit = 1.0F;
                                        g.DrawLines(pen, linePoints.ToArray());
                                    }
                                }
                                else if (linePoints.Count() == 1) {
                                    // A segment with a single point has no line, so it is shown as
                                    // one pixel in the series colour at that position.
                                    using (Bitmap bitmap = new Bitmap(1, 1)) {
                                        using (Graphics cg = Graphics.FromImage(bitmap)) {
                                            cg.Clear(color);
                                            g.DrawImage(bitmap, linePoints.First());
                                        }
                                    }
                                }
                            }
                            // ↓マーカーを描画その1。
                            foreach (var x in points) {
                                // Markers are drawn after the line so they sit on top. They are
                                // drawn for the culled points even when Style is None.
                                this.Markers.Draw(g, x.Data, x.Point, alpha);
                            }
                        }
                    }
                }
                finally {
                    g.EndContainer(container);
                }
            }
        }	// ◇Draw

        // ◇警報表示を一括で
        public string GetAlarmDisplay(PlotData data) {
            // Labels are listed in alarm order 1 to 4 and joined with ", ". When no alarm is set
            // the result is an empty string.
            List<string> list = new List<string>();
            if (data.Alarm1) {
                list.Add(Legend.Alarm1);
            }
            if (data.Alarm2) {
                list.Add(Legend.Alarm2);
            }
            if (data.Alarm3) {
                list.Add(Legend.Alarm3);
            }
            if (data.Alarm4) {
                list.Add(Legend.Alarm4);
            }
            return String.Join(", ", list);
        }

        public DateTime ToRoundingTime(DateTime time) {
            return ToRoundingTime(time, EqualInterval, GetBaseOffset());
        }

        /// <summary>
        /// Rounds to the nearest multiple of interval counted from offset; an exact half rounds up.
        /// Example: interval 1 s, offset 0.3 s, time hh:mm:05.7 gives t = 05.4 and m = 0.4 s, which
        /// is below 0.5 s, so the result is 05.0 + 0.3 = 05.3. A time of 05.9 gives m = 0.6 s and
        /// rounds up to 06.3.
        /// </summary>
        public static DateTime ToRoundingTime(DateTime time, TimeSpan interval, TimeSpan offset) {
            DateTime t = time - offset;
            long i = interval.Ticks;
            long m = t.Ticks % i;
            if (m < i / 2) {
                return t.Subtract(TimeSpan.FromTicks(m)) + offset;
            }
            else {
                return t.Add(TimeSpan.FromTicks(i - m)) + offset;
            }
        }

        /// <summary>
        /// Anchors the rounding grid on the first non-null sample. Example: with a 1 s interval, a
        /// first sample at 10:00:00.25 gives a 0.25 s offset. With no data the grid starts at zero.
        /// </summary>
        public TimeSpan GetBaseOffset() {
            var data = PlotData.Where(r => r != null).FirstOrDefault();
            if (data != null) {
                return TimeSpan.FromTicks(data.Time.Ticks % EqualInterval.Ticks);
            }
            else {
                return TimeSpan.Zero;
            }
        }
    }
}
