/*
 * Describes how a point marker is drawn, using a style, a color and a size. Each setter ignores a
 * value equal to the current one. A real change raises that property's own event and then the
 * internal PropertyChanged, always flagged as not affecting layout. Style and size have constant
 * defaults declared through DefaultValue. The color default comes from the constructor, so
 * ShouldSerializeColor and ResetColor serve the designer instead. Drawing turns every point into a
 * Size-by-Size square centred on it and passes all squares, with the color, to the style in one
 * call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    ///////////////////////////////////////////////////////////////////////////
    // クラス
    ///////////////////////////////////////////////////////////////////////////
    
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MarkerInfo
    {
        ///////////////////////////////////////////////////////////////////////
        // プロパティ
        ///////////////////////////////////////////////////////////////////////

        #region Style

        private const MarkerStyle DefaultStyle = MarkerStyle.None;

        private MarkerStyle _style = MarkerInfo.DefaultStyle;
        [DefaultValue(MarkerInfo.DefaultStyle)]
        public MarkerStyle Style
        {
            get { return _style; }
            set
            {
                // Rejects numeric values cast into MarkerStyle that the enum does not define,
                // before anything is stored.
                if (!Enum.IsDefined(value.GetType(), value)) throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
                if (_style != value)
                {
                    _style = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler StyleChanged;
        protected virtual void OnStyleChanged(EventArgs e)
        {
            var changed = this.StyleChanged;
            if (changed != null) changed(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        #endregion Style

        #region Color

        // ReSharper disable ConvertToConstant.Global
        protected readonly Color DefaultColor;
        // ReSharper restore ConvertToConstant.Global

        private Color _color = Color.Empty;

        /// <summary>
        /// No validation: Color.Empty and colors with any alpha are stored as given.
        /// </summary>
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnColorChanged(EventArgs.Empty);
                }
            }
        }

        protected internal virtual bool ShouldSerializeColor()
        {
            // Compares against the per-instance default, so a marker built with blue as its
            // default does not serialize blue.
            return Color != DefaultColor;
        }

        protected internal virtual void ResetColor()
        {
            Color = DefaultColor;
        }

        public event EventHandler ColorChanged;
        protected virtual void OnColorChanged(EventArgs e)
        {
            var changed = this.ColorChanged;
            if (changed != null) changed(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        #endregion Color

        #region Size

        private const float DefaultSize = 9F;

        private float _size = MarkerInfo.DefaultSize;
        [DefaultValue(MarkerInfo.DefaultSize)]
        public float Size
        {
            get { return _size; }
            set
            {
                // Zero and negative sizes throw; the check runs before the equality test, so even
                // re-setting a stored value must pass it.
                if (value <= 0) throw new ArgumentException(Resources.Shared_CanNotSetZeroFollowingValue);
                if (_size != value)
                {
                    _size = value;
                    OnSizeChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler SizeChanged;
        protected virtual void OnSizeChanged(EventArgs e)
        {
            var changed = this.SizeChanged;
            if (changed != null) changed(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        #endregion Size

        [Browsable(false)]
        public virtual bool IsDefault
        {
            get
            {
                // Only these three properties are compared.
                return
                    Color == DefaultColor &&
                    Style == DefaultStyle &&
                    Size == DefaultSize;
            }
        }


        ///////////////////////////////////////////////////////////////////////
        // コンストラクタ
        ///////////////////////////////////////////////////////////////////////

        internal MarkerInfo(Color defaultColor)
        {
            // The default is stored first, and then it replaces the Color.Empty field initializer
            // as the starting color.
            DefaultColor = defaultColor;
            this._color = this.DefaultColor;
        }
        
        
        ///////////////////////////////////////////////////////////////////////
        // イベント
        ///////////////////////////////////////////////////////////////////////

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;
        /// <summary>
        /// Raised after every property-specific event, so one listener here can watch all marker
        /// changes.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var changed = this.PropertyChanged;
            if (changed != null) changed(this, e);
        }


        ///////////////////////////////////////////////////////////////////////
        // メソッド
        ///////////////////////////////////////////////////////////////////////
        
        public virtual void Reset()
        {
            // Goes through the setters, so each property that actually differs raises its own
            // event and one PropertyChanged, up to three in total.
            Color = DefaultColor;
            Style = DefaultStyle;
            Size = DefaultSize;
        }
        
        public MarkerInfo CreateOfAlpha(int alpha)
        {
            // Builds a plain MarkerInfo, so subclass data such as a priority is not carried over.
            // Only the alpha is replaced: red (255,255,0,0) with alpha 128 becomes (128,255,0,0).
            // The copy keeps this marker's default color and starts with no subscribers.
            return new MarkerInfo(this.DefaultColor) { Style = this.Style, Color = Color.FromArgb(alpha, this.Color), Size = this.Size };
        }

        private RectangleF GetMarkerBounds(PointF point)
        {
            // Centres the square on the point: size 9 at (10,20) gives a rectangle at (5.5,15.5)
            // that is 9 by 9.
            return new RectangleF(point.X - (Size / 2F), point.Y - (Size / 2F), Size, Size);
        }

        
        public void Draw(Graphics g, float x, float y)
        {
            // Both single-point overloads funnel into the enumerable overload.
            Draw(g, new PointF(x, y));
        }

        public void Draw(Graphics g, PointF point)
        {
            Draw(g, Enumerable.Repeat(point, 1));
        }

        public void Draw(Graphics g, System.Collections.Generic.IEnumerable<PointF> points)
        {
            // Materialized once so the style receives a fixed array of bounds; an empty sequence
            // yields an empty array.
            var markerBounds = points.Select(r => this.GetMarkerBounds(r)).ToArray();
            Style.Draw(g, this.Color, markerBounds);
        }
    }
}
