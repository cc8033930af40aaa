/*
 * Draws a time-stamped text label on a trend graph and hit-tests it. Subclasses supply the
 * scale-axis coordinate, and the message's Time supplies the time-axis coordinate. An orientation
 * painter maps these two coordinates to X and Y: a horizontal graph runs time along X, a vertical
 * graph runs it along Y. The label is placed by adding the Position offsets to that anchor, and a
 * gray leader line is drawn from it. Font, ForeColor and BackColor fall back to the owning
 * Collection when the message has no value of its own. Changes to Text, Time, Font, colors,
 * Visible, Position and Border all surface through the internal PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// Lets XmlSerializer write and read the derived TusSeriesMessageInfo wherever a TusMessageInfo
    /// is declared.
    /// </summary>
    [XmlInclude(typeof (TusSeriesMessageInfo))]
    public abstract class TusMessageInfo
    {
        #region Fields

        /// <summary>
        /// Both painters are built once, in the constructor, and OrientationPainter picks one on
        /// every access, so a change of Parent.Orientation needs no rebuild.
        /// </summary>
        private readonly TusHorizontalPainter _horizontalPainter;
        private readonly TusVerticalPainter _verticalPainter;
        /// <summary>
        /// While true, Draw skips this message entirely; the setter raises no change event.
        /// </summary>
        private bool _isEditing;

        #endregion

        #region Properties

        /// <summary>
        /// TusMessageTypeExtensions.Create maps this value back to a new instance of the matching
        /// subclass.
        /// </summary>
        public abstract TusMessageType Type { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a new message bound to the given parent, with this message's settings copied
        /// onto it.
        /// </summary>
        public abstract TusMessageInfo CreateClone(TrendGraph parent);

        /// <summary>
        /// Returns the client coordinate of the anchor along the scale axis; Draw and GetBounds
        /// pair it with the time coordinate through OrientationPainter.CreatePoint.
        /// </summary>
        protected abstract float GetPointOfScale();

        #endregion

        #region Constructors

        /// <summary>
        /// Parent is assigned first because both painters read the canvas through it. Position and
        /// Border already exist here from their field initializers, so their change events can be
        /// re-raised as this message's PropertyChanged.
        /// </summary>
        protected TusMessageInfo(TrendGraph parent)
        {
            Parent = parent;

            _horizontalPainter = new TusHorizontalPainter(this);
            _verticalPainter = new TusVerticalPainter(this);

            Position.PropertyChanged +=
                (sender, e) => OnPropertyChanged(e);
            Border.PropertyChanged +=
                (sender, e) => OnPropertyChanged(e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigned from outside. Draw reads Collection.Visible unconditionally, and the style
        /// getters read it when no own value is set, so it must be assigned before those are used.
        /// </summary>
        internal TusMessageCollection Collection { get; set; }

        internal TrendGraph Parent { get; private set; }

        protected AxisTime AxisTime { get { return Parent.AxisTime; } }

        protected PlotArea PlotArea { get { return Parent.PlotArea; } }

        /// <summary>
        /// Any orientation other than Horizontal or Vertical throws NotSupportedException.
        /// </summary>
        protected internal ITusOrientationPainter OrientationPainter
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

        [Browsable(false)]
        public bool IsEditing
        {
            get { return _isEditing; }
            protected internal set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the Source* values rather than the resolved ones, so a clone keeps inheriting any
        /// style the original inherited from its collection. Position and Border are read-only
        /// references, so their members are copied one by one.
        /// </summary>
        protected virtual void ApplyProperty(TusMessageInfo messageInfo)
        {
            messageInfo.Text = Text;
            messageInfo.Time = Time;
            messageInfo.SourceBackColor = SourceBackColor;
            messageInfo.SourceForeColor = SourceForeColor;
            messageInfo.Visible = Visible;
            messageInfo.Position.OffsetScale = Position.OffsetScale;
            messageInfo.Position.OffsetTime = Position.OffsetTime;
            messageInfo.Position.Layout = Position.Layout;
            messageInfo.Border.Color = Border.Color;
            messageInfo.Border.Style = Border.Style;
            messageInfo.Border.Width = Border.Width;
            messageInfo.SourceFont = SourceFont;
        }

        /// <summary>
        /// Both painters measure the scale axis against this rectangle, and Draw clips to it.
        /// </summary>
        protected Rectangle GetCanvasBounds()
        {
            return PlotArea.GetContaintsBounds();
        }

        protected internal virtual bool CanDraw()
        {
            return true;
        }

        /// <summary>
        /// Maps the message's scale and time coordinates to a client point through the current
        /// painter.
        /// </summary>
        private PointF GetDrawPoint()
        {
            float scalePoint = GetPointOfScale();
            float timePoint = AxisTime.GetPointToClient(Time);

            return OrientationPainter.CreatePoint(scalePoint, timePoint);
        }

        /// <summary>
        /// Adds the position offsets, mapped to X/Y by the painter, to the anchor and rounds the
        /// result. Example: on a horizontal graph, point (100, 50) with OffsetScale 10 and
        /// OffsetTime 4 gives CreatePoint = (4, 10), so the base is (104, 60). A non-finite X is
        /// replaced by 5 px inside the right edge; otherwise a non-finite Y is replaced by 5 px
        /// below the top.
        /// </summary>
        private Point GetBasePoint(PointF point)
        {
            TusMessagePosition position = GetPosition(point);

            PointF pointf = OrientationPainter.CreatePoint(position.OffsetScale, position.OffsetTime);
            Point baseLocation = Point.Round(new PointF(point.X + pointf.X, point.Y + pointf.Y));
            Rectangle bounds = GetCanvasBounds();

            if (float.IsNaN(point.X) || float.IsInfinity(point.X))
                baseLocation.X = bounds.Right - 5;
            else if (float.IsNaN(point.Y) || float.IsInfinity(point.Y))
                baseLocation.Y = bounds.Top + 5;

            return baseLocation;
        }

        /// <summary>
        /// For a finite point this returns the live Position object, not a copy. Any edit a caller
        /// makes to it therefore changes the message's own Position and raises its change events.
        /// </summary>
        private TusMessagePosition GetPosition(PointF point)
        {
            if (float.IsNaN(point.X) || float.IsInfinity(point.X))
                return new TusMessagePosition(0f, 0f, TusLayoutPosition.MiddleLeft);
            if (float.IsNaN(point.Y) || float.IsInfinity(point.Y))
                return new TusMessagePosition(0f, 0f, TusLayoutPosition.BottomCenter);

            return Position;
        }

        /// <summary>
        /// Builds the hit-test rectangle. The time coordinate has AxisTime.CalcOffset() subtracted
        /// here, whereas Draw applies AxisTime.GetOffset(offset) as a graphics translation instead.
        /// </summary>
        public Rectangle GetBounds()
        {
            float timeOffset = AxisTime.GetPointToClient(Time) - AxisTime.CalcOffset();
            float scaleOffset = GetPointOfScale();

            PointF drawPoint = OrientationPainter.CreatePoint(scaleOffset, timeOffset);
            // A Graphics is created from the parent control only to measure text, and the using
            // block disposes it.
            using (Graphics g = Parent.CreateGraphics())
            {
                return GetBounds(g, drawPoint);
            }
        }

        private Rectangle GetBounds(Graphics g, PointF point)
        {
            TusMessagePosition tmp = GetPosition(point);
            TusLayoutPosition layoutTmp = tmp.Layout;
            float timeTmp = tmp.OffsetTime;
            float scaleTmp = tmp.OffsetScale;

            // Temporarily nudges the layout and offsets by orientation. A vertical TopLeft is
            // measured as BottomRight with OffsetTime +3. A vertical TopRight is measured as
            // TopLeft with OffsetScale −3. A horizontal TopLeft shifts OffsetTime by −8, and a
            // horizontal TopRight by +2. Because tmp may be the live Position, each edit raises
            // its change events.
            if (OrientationPainter is TusVerticalPainter
                && tmp.Layout == TusLayoutPosition.TopLeft)
            {
                tmp.Layout = TusLayoutPosition.BottomRight;
                tmp.OffsetTime += 3;
            }
            else if (OrientationPainter is TusVerticalPainter
                     && tmp.Layout == TusLayoutPosition.TopRight)
            {
                tmp.Layout = TusLayoutPosition.TopLeft;
                tmp.OffsetScale -= 3;
            }
            else if (OrientationPainter is TusHorizontalPainter
                     && tmp.Layout == TusLayoutPosition.TopLeft)
            {
                tmp.OffsetTime -= 8;
            }
            else if (OrientationPainter is TusHorizontalPainter
                     && tmp.Layout == TusLayoutPosition.TopRight)
            {
                tmp.OffsetTime += 2;
            }

            PointF offsetPoint = OrientationPainter.CreatePoint(tmp.OffsetScale, tmp.OffsetTime);
            // GetBasePoint fetches the position again; for a finite point that is the same
            // Position object, so the nudged offsets take effect in the base point.
            Point basePoint = GetBasePoint(point);

            using (StringFormat format = tmp.Layout.GetFormat())
            {
                string text = string.Format("[{0:HH:mm:ss}] {1}", Time, Text);
                Size sizetext = Size.Round(g.MeasureString(text, Font, basePoint, format));
                Rectangle textBounds = tmp.Layout.GetBounds(basePoint, sizetext);

                // Puts the original values back on the shared Position; each setter that sees a
                // change raises its events again.
                tmp.Layout = layoutTmp;
                tmp.OffsetTime = timeTmp;
                tmp.OffsetScale = scaleTmp;

                return textBounds;
            }
        }
        /// <summary>
        /// Recomputes the bounds, including creating a Graphics, on every call. A hidden message
        /// never reports a hit.
        /// </summary>
        public bool Contans(Point point)
        {
            Rectangle bounds = GetBounds();

            return Visible && bounds.Contains(point);
        }

        /// <summary>
        /// Only the time-axis part of the location is used; the scale coordinate is fixed by the
        /// subclass, so it cannot be moved along the scale axis.
        /// </summary>
        public virtual void SetLocation(Point location)
        {
            int clientX = Parent.GetTimePoint(location);

            Time = Parent.AxisTime.GetTimeOfClient(clientX);
        }

        /// <summary>
        /// Exits early, in order, when the collection is hidden, the message is hidden, it is being
        /// edited, CanDraw refuses, or the canvas is invalid.
        /// </summary>
        public void Draw(Graphics g, int offset)
        {
            if (!Collection.Visible
                || !Visible
                || IsEditing)
                return;

            if (!CanDraw())
                return;

            Rectangle canvasBounds = GetCanvasBounds();
            if (canvasBounds.IsInvalid())
                return;

            // The container confines the clip and transform set below to this message, and the
            // finally block restores them even on the early return inside the try.
            GraphicsContainer container = g.BeginContainer();
            try
            {
                // Clipping to the plot area cuts the text and the long leader line at its edges.
                g.SetClip((RectangleF) canvasBounds.ToClipBounds());

                // Shifts the drawing along the time axis: along X for horizontal graphs, along Y
                // for vertical ones.
                OrientationPainter.TranslateTransform(g, AxisTime.GetOffset(offset));

                float clientTime = AxisTime.GetPointToClient(Time);
                // Messages whose time falls outside the displayable range after the offset are not
                // drawn.
                if (!AxisTime.CanDisplayOfOffset(clientTime))
                    return;

                float scalePoint = GetPointOfScale();
                PointF drawPoint = OrientationPainter.CreatePoint(scalePoint, clientTime);
                Draw(g, drawPoint);
            }
            finally
            {
                g.EndContainer(container);
            }
        }

        /// <summary>
        /// Measures the text with the layout's format and lets the layout place a rectangle of that
        /// size relative to the base point. It draws the text near-aligned from that rectangle's
        /// corner, then a leader line from the base point.
        /// </summary>
        protected virtual void Draw(Graphics g, PointF point)
        {
            TusMessagePosition tmp = GetPosition(point);
            TusLayoutPosition layoutTmp = tmp.Layout;
            float timeTmp = tmp.OffsetTime;
            float scaleTmp = tmp.OffsetScale;

            Point basePoint = GetBasePoint(point);

            using (SolidBrush foreBrush = new SolidBrush(ForeColor))
            using (StringFormat format = tmp.Layout.GetFormat())
            {
                string text = string.Format("{0} : [{1:HH:mm:ss}]", Text, Time);
                Size sizetext = Size.Round(g.MeasureString(text, Font, basePoint, format));
                Rectangle textBounds = tmp.Layout.GetBounds(basePoint, sizetext);

                using (var textFormat = new StringFormat())
                using (Pen pen = new Pen(Color.DarkGray))
                {
                    textFormat.Alignment = StringAlignment.Near;
                    textFormat.LineAlignment = StringAlignment.Near;

                    Point offsetBasePoint = textBounds.Location;
                    // Moves the text 3 px left and 2 px down from the rectangle's corner.
                    offsetBasePoint.Offset(-3, 2);
                    g.DrawString(text, Font, foreBrush, offsetBasePoint, textFormat);

                    // On vertical graphs the line runs 2000 px to the left; otherwise it runs 1000
                    // px down, e.g. from (104, 60) to (104, 1060). The clip trims it to the
                    // canvas.
                    if (OrientationPainter is TusVerticalPainter)
                        g.DrawLine(pen, basePoint, new Point(basePoint.X - 2000, basePoint.Y));
                    else
                        g.DrawLine(pen, basePoint, new Point(basePoint.X, basePoint.Y + 1000));
                }
            }

            tmp.Layout = layoutTmp;
            tmp.OffsetTime = timeTmp;
            tmp.OffsetScale = scaleTmp;
        }

        #endregion

        #region NestedClasses
        /// <summary>
        /// Horizontal mapping: time runs along X, and the scale is measured upward from the canvas
        /// bottom.
        /// </summary>
        private class TusHorizontalPainter : ITusOrientationPainter
        {
            #region Fields

            private readonly TusMessageInfo _messageInfo;

            #endregion

            #region Constructors

            public TusHorizontalPainter(TusMessageInfo messageInfo)
            {
                _messageInfo = messageInfo;
            }

            #endregion

            #region Methods

            public void TranslateTransform(Graphics g, float offset)
            {
                g.TranslateTransform(offset, 0);
            }

            /// <summary>
            /// Swaps the arguments so that time becomes X and scale becomes Y.
            /// </summary>
            public PointF CreatePoint(float scalePoint, float timePoint)
            {
                return new PointF(timePoint, scalePoint);
            }

            /// <summary>
            /// Screen Y grows downward, so the scale coordinate is counted up from the bottom edge;
            /// with Bottom 400, a point of 190 becomes 210.
            /// </summary>
            public int GetAbsoluteScalePoint(int point)
            {
                return _messageInfo.GetCanvasBounds().Bottom - point;
            }

            public int GetScaleLength()
            {
                return _messageInfo.GetCanvasBounds().Height;
            }

            #endregion
        }

        /// <summary>
        /// Vertical mapping: time runs along Y, and the scale is measured rightward from the canvas
        /// left edge.
        /// </summary>
        private class TusVerticalPainter : ITusOrientationPainter
        {
            #region Fields

            private readonly TusMessageInfo _messageInfo;

            #endregion

            #region Constructors

            public TusVerticalPainter(TusMessageInfo messageInfo)
            {
                _messageInfo = messageInfo;
            }

            #endregion

            #region Methods

            public void TranslateTransform(Graphics g, float offset)
            {
                g.TranslateTransform(0, offset);
            }

            public PointF CreatePoint(float scalePoint, float timePoint)
            {
                return new PointF(scalePoint, timePoint);
            }

            public int GetAbsoluteScalePoint(int point)
            {
                // With Left 10, a point of 285 becomes 295.
                return _messageInfo.GetCanvasBounds().Left + point;
            }

            public int GetScaleLength()
            {
                return _messageInfo.GetCanvasBounds().Width;
            }

            #endregion
        }
        #endregion

        #region ITusOrientationPainter
        /// <summary>
        /// Lets the message code work in scale/time terms without branching on orientation for each
        /// coordinate.
        /// </summary>
        protected internal interface ITusOrientationPainter
        {
            void TranslateTransform(Graphics g, float offset);

            PointF CreatePoint(float scalePoint, float timePoint);

            int GetAbsoluteScalePoint(int point);

            int GetScaleLength();
        }
        #endregion

        #region Text

        private string _text = DefaultText;

        /// <summary>
        /// The DefaultValue attribute below lets the designer skip serializing Text while it still
        /// equals this value.
        /// </summary>
        private const string DefaultText = "";

        [DefaultValue(DefaultText)]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler TextChanged;
        protected virtual void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);

            // Each specific change event fires before the general PropertyChanged, and the same
            // pattern holds for every property below.
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region Time

        private DateTime _time = DefaultTime;

        /// <summary>
        /// Returns a new value on every call; ShouldSerializeTime and ResetTime both compare
        /// against it.
        /// </summary>
        private static DateTime DefaultTime { get { return new DateTime(2001, 1, 1); } }

        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                    OnTimeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// ShouldSerializeX/ResetX pairs follow the designer's naming convention for deciding what
        /// to persist and how to restore a property.
        /// </summary>
        protected internal virtual bool ShouldSerializeTime()
        {
            return Time != DefaultTime;
        }

        protected internal virtual void ResetTime()
        {
            Time = DefaultTime;
        }

        public event EventHandler TimeChanged;
        protected virtual void OnTimeChanged(EventArgs e)
        {
            if (TimeChanged != null)
                TimeChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region Position

        /// <summary>
        /// The reference is read-only; the Content visibility makes the designer serialize its
        /// members instead.
        /// </summary>
        private TusMessagePosition _position = new TusMessagePosition();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TusMessagePosition Position
        {
            get { return _position; }
        }

        protected internal virtual bool ShouldSerializePosition()
        {
            return !Position.IsDefault;
        }

        protected internal virtual void ResetPosition()
        {
            Position.Reset();
        }
        #endregion

        #region Border

        /// <summary>
        /// The reference is read-only like Position, and its changes are forwarded by the
        /// constructor.
        /// </summary>
        private Border _border = new Border();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border
        {
            get { return _border; }
        }

        protected internal virtual bool ShouldSerializeBorder()
        {
            return !Border.IsDefault;
        }

        protected internal virtual void ResetBorder()
        {
            Border.Reset();
        }
        #endregion

        #region Font
        /// <summary>
        /// A null value means the message inherits Collection.Font; ResetFont sets it back to null
        /// through the Font setter.
        /// </summary>
        public Font SourceFont { get; private set; }

        public Font Font
        {
            get { return SourceFont ?? Collection.Font; }
            set
            {
                if (SourceFont != value)
                {
                    SourceFont = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        protected internal virtual bool ShouldSerializeFont()
        {
            return SourceFont != null;
        }

        protected internal virtual void ResetFont()
        {
            Font = null;
        }

        public event EventHandler FontChanged;
        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region BackColor

        /// <summary>
        /// A null value means the message inherits Collection.BackColor. Only ResetBackColor sets
        /// it back to null, and that method raises BackColorChanged even if the value was already
        /// null.
        /// </summary>
        public Color? SourceBackColor { get; private set; }

        public Color BackColor
        {
            get { return SourceBackColor ?? Collection.BackColor; }
            set
            {
                if (SourceBackColor != value)
                {
                    SourceBackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        protected internal virtual bool ShouldSerializeBackColor()
        {
            return SourceBackColor != null;
        }

        public virtual void ResetBackColor()
        {
            SourceBackColor = null;
            OnBackColorChanged(EventArgs.Empty);
        }

        public event EventHandler BackColorChanged;
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
                BackColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion
        #region ForeColor
        /// <summary>
        /// A null value means the message inherits Collection.ForeColor. Draw uses the resolved
        /// value for the text brush.
        /// </summary>
        public Color? SourceForeColor { get; private set; }

        public Color ForeColor
        {
            get { return SourceForeColor ?? Collection.ForeColor; }
            set
            {
                if (SourceForeColor != value)
                {
                    SourceForeColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        protected internal virtual bool ShouldSerializeForeColor()
        {
            return SourceForeColor != null;
        }

        /// <summary>
        /// Raises ForeColorChanged unconditionally, even when no override was set.
        /// </summary>
        public virtual void ResetForeColor()
        {
            SourceForeColor = null;
            OnForeColorChanged(EventArgs.Empty);
        }

        public event EventHandler ForeColorChanged;
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
                ForeColorChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region IsVisible

        private bool _visible = DefaultVisible;
        private const bool DefaultVisible = true;

        [DefaultValue(DefaultVisible)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler VisibleChanged;
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);

            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        #region IPropertyChanged

        /// <summary>
        /// The single aggregate notification for every property of this message, including its
        /// Position and Border.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion
    }
}
