/*
 * Holds the color, line style and width of a rectangular frame, edits as an expandable object in a
 * property grid, and draws the frame. Each setter ignores an unchanged value; otherwise it raises
 * that property's own event and then the internal PropertyChanged event, so an owner can listen
 * once for any change. IsDefault compares against the default values and Reset restores them. Both
 * Draw overloads draw nothing for None.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 枠線の各種設定を表すし、値を保持するクラス
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Border
    {
        #region 定数定義

        /// <summary>デフォルトの色のテキスト表現を表します。</summary>
        protected const string DefaultColorText = @"ActiveBorder";
        /// <summary>デフォルトの線種を表します。</summary>
        protected const BorderStyle DefaultStyle = BorderStyle.Solid;
        /// <summary>デフォルトの線幅を示す値を表します。</summary>
        protected const int DefaultWidth = 1;

        #endregion

        #region プロパティ - 公開 - 見た目

        /// <summary>
        /// デフォルトの枠線のカラーを取得します。
        /// </summary>
        protected static Color DefaultColor
        {
            // DefaultColorText also feeds the DefaultValue attribute on Color, so the designer
            // default and the runtime default come from one string; the conversion runs on every
            // read.
            get
            {
                var converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultColorText);
            }
        }

        /// <summary>
        /// 枠線のカラーを取得、または設定します。
        /// </summary>
        [DefaultValue(typeof(Color), DefaultColorText)]
        public Color Color
        {
            get { return this._color; }
            set
            {
                // Color equality compares the name and known-color state as well as ARGB, so
                // replacing a named color with an ARGB-only color of the same value still counts
                // as a change.
                if (_color == value)
                    return;

                _color = value;
                this.OnColorChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Starts at DefaultColor, so a new Border matches IsDefault without raising any event.
        /// </summary>
        private Color _color = DefaultColor;

        /// <summary>
        /// 枠線のカラーが変更されたときに発生します。
        /// </summary>
        public event EventHandler ColorChanged;

        /// <summary>
        /// 枠線のカラー変更時に呼び出されます。
        /// </summary>
        /// <param name="e">空のイベントデータを含む <see cref="EventArgs"/></param>
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (this.ColorChanged != null)
                this.ColorChanged(this, e);
            // PropertyChanged is raised after ColorChanged, so handlers of the specific event run
            // first; the style and width handlers follow the same order.
            this.OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 枠線の線種を取得、または設定します。
        /// </summary>
        [DefaultValue(DefaultStyle)]
        public BorderStyle Style
        {
            get { return _style; }
            set
            {
                // Numbers outside the declared members, such as a cast from an out-of-range int,
                // throw InvalidEnumArgumentException instead of being stored.
                if (!Enum.IsDefined(value.GetType(), value))
                    throw new InvalidEnumArgumentException("value", (int)value, value.GetType());

                if (this._style == value)
                    return;

                this._style = value;
                this.OnStyleChanged(EventArgs.Empty);
            }
        }
        private BorderStyle _style = DefaultStyle;

        /// <summary>
        /// 枠線の線種が変更されたときに発生します。
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>
        /// 枠線の線種変更時に呼び出されます。
        /// </summary>
        /// <param name="e">空のイベントデータを含む <see cref="EventArgs"/></param>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            if (this.StyleChanged != null)
                this.StyleChanged(this, e);
            this.OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 枠線の線幅を取得、または設定します。
        /// </summary>
        [DefaultValue(DefaultWidth)]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;

                _width = value;
                this.OnWidthChanged(EventArgs.Empty);
            }
        }
        private int _width = DefaultWidth;

        /// <summary>
        /// 枠線の線幅が変更されたときに発生します。
        /// </summary>
        public event EventHandler WidthChanged;

        /// <summary>
        /// 枠線の線幅変更時に呼び出されます。
        /// </summary>
        /// <param name="e">空のイベントデータを含む <see cref="EventArgs"/></param>
        protected virtual void OnWidthChanged(EventArgs e)
        {
            if (this.WidthChanged != null)
                this.WidthChanged(this, e);
            this.OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        #endregion

        #region プロパティ - 公開 - 既定値

        /// <summary>
        /// この枠線の設定が既定値かどうかを示す値を取得します。
        /// </summary>
        [Browsable(false)]
        internal virtual bool IsDefault
        {
            // Only the values are compared, so a Border built from the three default values
            // through the three-argument constructor also counts as default.
            get { return this.Color == DefaultColor && this.Style == DefaultStyle && this.Width == DefaultWidth; }
        }

        #endregion

        #region プロパティ変更通知イベント

        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// プロパティ値の変更時に呼び出されます。
        /// </summary>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/> </param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 枠線の設定を表す新しいインスタンスを作成します。
        /// </summary>
        public Border()
        {
        }

        /// <summary>
        /// 指定された色と線種に対してカスタマイズされた枠線の設定を表す新しいインスタンスを作成します。
        /// </summary>
        /// <param name="color">枠線のカラー値</param>
        /// <param name="style">枠線の線種</param>
        /// <param name="width">枠線の線幅</param>
        public Border(Color color, BorderStyle style, int width)
            : this()
        {
            // The setters validate Style and raise the change events. Those events have no
            // subscribers yet during construction, but overrides of the On methods in a subclass
            // still run.
            this.Color = color;
            this.Style = style;
            this.Width = width;
        }

        #endregion

        #region メソッド - internal

        /// <summary>
        /// Goes through the setters, so only the values that actually differ raise events.
        /// </summary>
        internal virtual void Reset()
        {
            this.Color = DefaultColor;
            this.Style = DefaultStyle;
            this.Width = DefaultWidth;
        }

        internal void Draw(Graphics g, Rectangle bounds)
        {
            // Returning here means the Solid that GetDashStyle gives for None is never drawn.
            if (this.Style == BorderStyle.None)
                return;

            using (var pen = new Pen(this.Color, this.Width))
            {
                // Inset alignment keeps the whole stroke inside bounds, so a wider border grows
                // inward instead of spilling past the rectangle.
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;       // 内包
                pen.DashStyle = this.Style.GetDashStyle();                         // 線のスタイル
                g.DrawRectangle(pen, bounds);
            }
        }
        internal void Draw(Graphics g, RectangleF bounds)
        {
            if (this.Style == BorderStyle.None)
                return;

            using (var pen = new Pen(this.Color, this.Width))
            {
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;       // 内包
                pen.DashStyle = this.Style.GetDashStyle();                         // 線のスタイル
                // DrawRectangles takes RectangleF values, so the float bounds are drawn through a
                // one-element array.
                g.DrawRectangles(pen, new RectangleF[] { bounds });
            }
        }

        #endregion
    }

}
