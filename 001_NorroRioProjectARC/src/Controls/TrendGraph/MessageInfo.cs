/*
 * Abstract base for a text label pinned to a trend graph, placed by a time on the time axis and a
 * scale coordinate that each subclass supplies through GetPointOfScale. The message must sit in a
 * MessageCollection whose Parent graph supplies the time axis, plot area, orientation and default
 * font and colors. Before drawing or measuring, Parent must be non-null. One of two orientation
 * painters maps the (scale, time) pair to screen X/Y. Drawing and hit testing share one path:
 * GetPosition, then GetBasePoint, then text measurement, then Layout.GetBounds. Every property
 * change, including edits inside Position and Border, ends in the internal PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using NorroRio.ProjectARC.Properties;
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// XmlSerializer only handles a value whose declared type is MessageInfo if the concrete
    /// subclasses are listed here.
    /// </summary>
    [XmlInclude(typeof(SeriesMessageInfo))]
    [XmlInclude(typeof(PointMessageInfo))]
    [XmlInclude(typeof(PercentMessageInfo))]
    [XmlInclude(typeof(ScaleMessageInfo))]
    public abstract class MessageInfo
    {
        /// <summary>
        /// These are constants so that the DefaultValue attributes on Text and Visible can use
        /// them, because attribute arguments must be compile-time constants.
        /// </summary>
        private const string DefaultText = "";
        private const bool DefaultVisible = true;
        /// <summary>
        /// Both painters are built once per instance. OrientationPainter chooses between them on
        /// each access, so a change in the parent's orientation takes effect on the next draw.
        /// </summary>
        private readonly HorizontalPainter _horizontalPainter;
        private readonly VerticalPainter _verticalPainter;
        private bool _isEditing;
        private string _text = DefaultText;
        private DateTime _time = DefaultTime;
        /// <summary>
        /// Position and Border are owned instances that are only exposed through getters. The
        /// constructor subscribes to their change events once, so they must never be replaced.
        /// </summary>
        private MessagePosition _position = new MessagePosition();
        private Border _border = new Border();
        private bool _visible = DefaultVisible;
        protected MessageInfo()
        {
            _horizontalPainter = new HorizontalPainter(this);
            _verticalPainter = new VerticalPainter(this);
            // Forwards nested edits such as a new offset or border width to PropertyChanged, so
            // listeners do not need to subscribe to Position and Border themselves.
            Position.PropertyChanged += (sender, e) => OnPropertyChanged(e);
            Border.PropertyChanged += (sender, e) => OnPropertyChanged(e);
        }
        /// <summary>
        /// Copies every base-class setting onto messageInfo. The three Source values are assigned
        /// directly, so an unset font or color stays null and keeps following the target's
        /// collection. Those three copies raise no change events. Text, Time and Visible go through
        /// their setters and raise events only when the value differs.
        /// </summary>
        protected virtual void ApplyProperty(MessageInfo messageInfo)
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
        protected Rectangle GetCanvasBounds()
        {
            return PlotArea.GetContaintsBounds();
        }
        /// <summary>
        /// Subclasses override this to suppress drawing. Draw checks it after the visibility checks
        /// and before any Graphics state is touched.
        /// </summary>
        protected internal virtual bool CanDraw()
        {
            return true;
        }
        /// <summary>
        /// Builds the message's client point without the scroll offset. The scale coordinate comes
        /// from the subclass and the time is converted by the axis.
        /// </summary>
        private PointF GetDrawPoint()
        {
            var scale = GetPointOfScale();
            var time = AxisTime.GetPointToClient(Time);
            return OrientationPainter.CreatePoint(scale, time);
        }
        /// <summary>
        /// Adds the layout offset to the anchor point. For example, point (100, 200) with offset
        /// (10, -20) in horizontal orientation becomes (110, 180). A coordinate that is NaN or
        /// infinite is then pinned 5 pixels inside the canvas: X near the right edge, or else Y
        /// near the top edge. X is checked first, so only one axis is ever pinned.
        /// </summary>
        private Point GetBasePoint(PointF point)
        {
            var position = GetPosition(point);
            var offset = OrientationPainter.CreatePoint(position.OffsetScale, position.OffsetTime);
            var basePoint = Point.Round(new PointF(point.X + offset.X, point.Y + offset.Y));
            var bounds = GetCanvasBounds();
            if (float.IsNaN(point.X) || float.IsInfinity(point.X))
            {
                basePoint.X = bounds.Right - 5;
            }
            else if (float.IsNaN(point.Y) || float.IsInfinity(point.Y))
            {
                basePoint.Y = bounds.Top + 5;
            }
            return basePoint;
        }
        /// <summary>
        /// Chooses the layout for the anchor point. A non-finite X gives MiddleLeft and a
        /// non-finite Y gives BottomCenter, both with zero offset, matching the pinning in
        /// GetBasePoint. Otherwise the shared Position instance itself is returned, not a copy.
        /// </summary>
        private MessagePosition GetPosition(PointF point)
        {
            if (float.IsNaN(point.X) || float.IsInfinity(point.X))
            {
                return new MessagePosition(
                    0f,
                    0f,
                    LayoutPosition.MiddleLeft);
            }
            else if (float.IsNaN(point.Y) || float.IsInfinity(point.Y))
            {
                return new MessagePosition(
                    0f,
                    0f,
                    LayoutPosition.BottomCenter);
            }
            else
            {
                return Position;
            }
        }
        /// <summary>
        /// Works in client coordinates without a Graphics transform. It subtracts
        /// AxisTime.CalcOffset from the time coordinate instead of translating, so the rectangle
        /// lines up with the scrolled drawing. A temporary Graphics from Parent is used only to
        /// measure the text and is disposed afterwards.
        /// </summary>
        public Rectangle GetBounds()
        {
            var time = AxisTime.GetPointToClient(Time) - AxisTime.CalcOffset();
            var scale = GetPointOfScale();
            var canvasPoint = OrientationPainter.CreatePoint(scale, time);
            using (var g = Parent.CreateGraphics())
            {
                return GetBounds(g, canvasPoint);
            }
        }
        /// <summary>
        /// Mirrors the measuring steps of the protected Draw, so the hit-test rectangle matches the
        /// painted box.
        /// </summary>
        private Rectangle GetBounds(Graphics g, PointF point)
        {
            var offsetPoint = GetPosition(point);
            var offset = OrientationPainter.CreatePoint(offsetPoint.OffsetScale, offsetPoint.OffsetTime);
            var basePoint = GetBasePoint(point);
            using (var format = offsetPoint.Layout.GetFormat())
            {
                // The size is measured with the layout's StringFormat at the base point.
                // Layout.GetBounds then places the rectangle relative to that anchor.
                var size = Size.Round(g.MeasureString(Text, Font, basePoint, format));
                return offsetPoint.Layout.GetBounds(basePoint, size);
            }
        }
        /// <summary>
        /// A hidden message never hits, even though its bounds are still computed and need a
        /// Parent.
        /// </summary>
        public bool Contans(Point point)
        {
            var bounds = GetBounds();
            return Visible && bounds.Contains(point);
        }
        /// <summary>
        /// Only Time moves. The client location is turned into a time through the parent, and the
        /// scale coordinate is left to subclasses that override this.
        /// </summary>
        public virtual void SetLocation(Point location)
        {
            var timePoint = Parent.GetTimePoint(location);
            Time = Parent.AxisTime.GetTimeOfClient(timePoint);

        }
        /// <summary>
        /// Skips drawing when the collection or the message is hidden, while it is being edited,
        /// when CanDraw refuses, or when the canvas rectangle is invalid. BeginContainer saves the
        /// clip and transform, and the finally block restores them for the caller even if drawing
        /// throws.
        /// </summary>
        public void Draw(Graphics g, int offset)
        {
            if (!Collection.Visible || !Visible || IsEditing)
            {
                return;
            }
            if (!CanDraw())
            {
                return;
            }
            var bounds = GetCanvasBounds();
            if (bounds.IsInvalid())
            {
                return;
            }
            var prevState = g.BeginContainer();
            try
            {
                g.SetClip(bounds.ToClipBounds());
                // Shifts the whole drawing along the time axis by the scroll offset. After this,
                // times are converted without subtracting it, unlike in GetBounds.
                OrientationPainter.TranslateTransform(g, AxisTime.GetOffset(offset));
                var time = AxisTime.GetPointToClient(Time);
                // Messages whose time falls outside the displayable range at this offset are not
                // drawn at all.
                if (AxisTime.CanDisplayOfOffset(time))
                {
                    var scale = GetPointOfScale();
                    var point = OrientationPainter.CreatePoint(scale, time);
                    Draw(g, point);
                }
            }
            finally
            {
                g.EndContainer(prevState);
            }
        }
        /// <summary>
        /// Paints in this order: background fill, text, border, and then a leader line. The leader
        /// line runs from the data point to the layout's offset-line point and is only drawn when
        /// the position has an offset. The box is sized with the layout's format, but the text is
        /// drawn with its own near-aligned format.
        /// </summary>
        protected virtual void Draw(Graphics g, PointF point)
        {
            var offsetPoint = GetPosition(point);
            var basePoint = GetBasePoint(point);
            using (var foreBrush = new SolidBrush(ForeColor))
            using (var format = offsetPoint.Layout.GetFormat())
            {
                var size = Size.Round(g.MeasureString(Text, Font, basePoint, format));
                var bounds = offsetPoint.Layout.GetBounds(basePoint, size);
                using (var backBrush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(backBrush, bounds);
                }
                using (var textFormat = new StringFormat())
                {
                    textFormat.Alignment = StringAlignment.Near;
                    textFormat.LineAlignment = StringAlignment.Near;
                    var textPoint = bounds.Location;
                    // Insets the text 2 pixels from the box's top-left corner.
                    textPoint.Offset(2, 2);
                    g.DrawString(Text, Font, foreBrush, textPoint, textFormat);
                }
                Border.Draw(g, bounds);
                if (offsetPoint.HasOffset)
                {
                    using (var pen = new Pen(Border.Color))
                    {
                        g.DrawLine(pen, Point.Round(point), offsetPoint.Layout.GetOffsetLinePoint(bounds));
                    }
                }
            }
        }
        /// <summary>
        /// Hides which screen axis carries time and which carries the scale. The scale helpers
        /// convert between canvas-relative and client pixel positions.
        /// </summary>
        protected internal interface IOrientationPainter
        {
            void TranslateTransform(Graphics g, float offset);
            PointF CreatePoint(float scalePoint, float timePoint);
            int GetAbsoluteScalePoint(int point);
            int GetRelativeScalePoint(int point);
            int GetScaleLength();
        }
        /// <summary>
        /// Used for vertical orientation: time runs along Y, and the scale runs along X measured
        /// from the canvas's left edge.
        /// </summary>
        private class VerticalPainter : IOrientationPainter
        {
            private readonly MessageInfo _messageInfo;
            public VerticalPainter(MessageInfo messageInfo)
            {
                _messageInfo = messageInfo;
            }
            public void TranslateTransform(Graphics g, float offset)
            {
                g.TranslateTransform(0, offset);
            }
            public PointF CreatePoint(float scalePoint, float timePoint)
            {
                return new PointF(scalePoint, timePoint);
            }
            /// <summary>
            /// Vertical charts measure scale from the left, so the point is offset by the left
            /// edge of the canvas.
            /// </summary>
            public int GetAbsoluteScalePoint(int point)
            {
                var bounds = _messageInfo.GetCanvasBounds();
                return bounds.Left + point;
            }
            /// <summary>
            /// Inverse of GetAbsoluteScalePoint. For example, with the left edge at 40, absolute 90
            /// maps back to relative 50.
            /// </summary>
            public int GetRelativeScalePoint(int point)
            {
                var bounds = _messageInfo.GetCanvasBounds();
                return point - bounds.Left;
            }
            public int GetScaleLength()
            {
                var bounds = _messageInfo.GetCanvasBounds();
                return bounds.Width;
            }
        }
        /// <summary>
        /// Used for horizontal orientation: time runs along X, and the scale runs along Y measured
        /// upward from the canvas's bottom edge.
        /// </summary>
        private class HorizontalPainter : IOrientationPainter
        {
            private readonly MessageInfo _messageInfo;
            public HorizontalPainter(MessageInfo messageInfo)
            {
                _messageInfo = messageInfo;
            }
            public void TranslateTransform(Graphics g, float offset)
            {
                g.TranslateTransform(offset, 0);
            }
            public PointF CreatePoint(float scalePoint, float timePoint)
            {
                return new PointF(timePoint, scalePoint);
            }
            public int GetAbsoluteScalePoint(int point)
            {
                var bounds = _messageInfo.GetCanvasBounds();
                // Y grows downward, so a scale point is subtracted from the bottom edge. For
                // example, bottom 300 and point 50 give 250.
                return bounds.Bottom - point;
            }
            /// <summary>
            /// Flipping against the bottom edge is its own inverse.
            /// </summary>
            public int GetRelativeScalePoint(int point)
            {
                return GetAbsoluteScalePoint(point);
            }
            public int GetScaleLength()
            {
                var bounds = _messageInfo.GetCanvasBounds();
                return bounds.Height;
            }
        }
        protected AxisTime AxisTime
        {
            get
            {
                return Parent.AxisTime;
            }
        }
        protected PlotArea PlotArea
        {
            get
            {
                return Parent.PlotArea;
            }
        }
        /// <summary>
        /// Throws NotSupportedException for any orientation value other than Horizontal or
        /// Vertical.
        /// </summary>
        protected internal IOrientationPainter OrientationPainter
        {
            get
            {
                switch (Parent.Orientation)
                {
                    case System.Windows.Forms.Orientation.Horizontal:
                        return _horizontalPainter;
                    case System.Windows.Forms.Orientation.Vertical:
                        return _verticalPainter;
                    default:
                        {
                            throw new NotSupportedException(Resources.Shared_NotSupportedOrientation);
                        }
                }
            }
        }
        /// <summary>
        /// Null while the message is not in a collection. Most drawing and measuring members
        /// dereference Parent without checking it.
        /// </summary>
        internal TrendGraph Parent
        {
            get
            {
                if (Collection == null)
                {
                    return null;
                }
                return Collection.Parent;
            }
        }
        internal MessageCollection Collection
        {
            get;
            set;
        }
        /// <summary>
        /// While true, Draw skips this message. The setter raises no change event.
        /// </summary>
        [Browsable(false)]
        public bool IsEditing
        {
            get { return _isEditing; }
            protected internal set
            {
                if (_isEditing == value)
                {
                    return;
                }
                _isEditing = value;
            }
        }
        [DefaultValue(DefaultText)]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                {
                    return;
                }
                _text = value;
                OnTextChanged(EventArgs.Empty);
            }
        }
        public event EventHandler TextChanged;
        /// <summary>
        /// Raises the specific event first and then the general PropertyChanged. The other
        /// On*Changed methods follow the same pattern.
        /// </summary>
        protected virtual void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        /// <summary>
        /// A new value is built on each read. ShouldSerializeTime and ResetTime compare against and
        /// restore this same value.
        /// </summary>
        private static DateTime DefaultTime
        {
            get
            {
                return new DateTime(2001, 1, 1);
            }
        }
        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                if (_time == value)
                {
                    return;
                }
                _time = value;
                OnTimeChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// The ShouldSerialize and Reset method pairs let the WinForms designer and PropertyGrid
        /// skip or restore values that are still at their defaults.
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
            {
                TimeChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public MessagePosition Position
        {
            get
            {
                return _position;
            }
        }
        protected internal virtual bool ShouldSerializePosition()
        {
            return !Position.IsDefault;
        }
        protected internal virtual void ResetPosition()
        {
            Position.Reset();
        }
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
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
        /// <summary>
        /// A null value means "inherit": Font then reads Collection.Font, which requires Collection
        /// to be set.
        /// </summary>
        public Font SourceFont { get; private set; }
        public Font Font
        {
            get
            {
                return SourceFont ?? Collection.Font;
            }
            set
            {
                if (SourceFont == value)
                {
                    return;
                }
                SourceFont = value;
                OnFontChanged(EventArgs.Empty);
            }
        }
        protected internal virtual bool ShouldSerializeFont()
        {
            return SourceFont != null;
        }
        /// <summary>
        /// Clears the override by assigning null through the setter, so FontChanged fires only if a
        /// font was actually set.
        /// </summary>
        protected internal virtual void ResetFont()
        {
            Font = null;
        }
        public event EventHandler FontChanged;
        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
            {
                FontChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        /// <summary>
        /// The nullable color separates "inherit from the collection" (null) from an explicit
        /// color. BackColor's getter falls back in the same way as Font.
        /// </summary>
        public Color? SourceBackColor { get; private set; }
        public Color BackColor
        {
            get
            {
                return SourceBackColor ?? Collection.BackColor;
            }
            set
            {
                if (SourceBackColor == value)
                {
                    return;
                }
                SourceBackColor = value;
                OnBackColorChanged(EventArgs.Empty);
            }
        }
        protected internal virtual bool ShouldSerializeBackColor()
        {
            return SourceBackColor != null;
        }
        /// <summary>
        /// Unlike ResetFont, this raises BackColorChanged even when the color was already null.
        /// ResetForeColor behaves the same way.
        /// </summary>
        public virtual void ResetBackColor()
        {
            SourceBackColor = null;
            OnBackColorChanged(EventArgs.Empty);
        }
        public event EventHandler BackColorChanged;
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
            {
                BackColorChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        public Color? SourceForeColor { get; private set; }
        public Color ForeColor
        {
            get
            {
                return SourceForeColor ?? Collection.ForeColor;
            }
            set
            {
                if (SourceForeColor == value)
                {
                    return;
                }
                SourceForeColor = value;
                OnForeColorChanged(EventArgs.Empty);
            }
        }
        protected internal virtual bool ShouldSerializeForeColor()
        {
            return SourceForeColor != null;
        }
        public virtual void ResetForeColor()
        {
            SourceForeColor = null;
            OnForeColorChanged(EventArgs.Empty);
        }
        public event EventHandler ForeColorChanged;
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
            {
                ForeColorChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        [DefaultValue(DefaultVisible)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible == value)
                {
                    return;
                }
                _visible = value;
                OnVisibleChanged(EventArgs.Empty);
            }
        }
        public event EventHandler VisibleChanged;
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, e);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        public abstract MessageType Type { get; }
        public abstract MessageInfo CreateClone();
        /// <summary>
        /// Supplies the scale-axis coordinate that OrientationPainter.CreatePoint pairs with the
        /// converted time.
        /// </summary>
        protected abstract float GetPointOfScale();
        /// <summary>
        /// The single funnel for every change, including edits made inside Position and Border.
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}
