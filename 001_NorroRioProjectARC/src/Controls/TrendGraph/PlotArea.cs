/*
 * Models the inner plotting area of a trend graph: its background colour, its Border, and the
 * rectangle the parent assigns through SetBounds. Changes to BackColor and to any Border property
 * are both reported through the single internal PropertyChanged event, so the owner can react to
 * either with one handler. Draw fills the assigned rectangle and then draws the border over it.
 * GetContaintsBounds gives the area inside the fixed padding, for the content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorroRio.ProjectARC;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 枠内部の描画領域を表します。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PlotArea
    {
        #region field...

        /// <summary>
        /// One string feeds both DefaultBackColor and the DefaultValue attribute, so the designer's
        /// default and the field's starting colour stay equal.
        /// </summary>
        protected const string DefaultBackColorText = "255, 255, 255";

        /// <summary>
        /// Starts at the default colour, so a new instance is not serialized as changed.
        /// </summary>
        private Color _backColor = DefaultBackColor;
        private Border _border = new Border();

        /// <summary>
        /// 親コントロールからの相対的な位置を表す<see cref="Rectangle"/>。
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;

        #endregion

        #region property...

        /// <summary>
        /// 描画エリア背景色の既定値を取得します。
        /// </summary>
        protected static Color DefaultBackColor
        {
            get
            {
                // The colour is parsed from the text through the Color type converter on every
                // read, so each call returns a new but equal Color.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
                return (Color)converter.ConvertFromString(DefaultBackColorText);
            }
        }

        /// <summary>
        /// <para>描画エリア背景色を取得設定します。</para>
        /// </summary>
        [DefaultValue(typeof(Color), DefaultBackColorText)]
        public Color BackColor
        {
            get { return this._backColor; }
            set
            {
                // Setting the same colour raises nothing.
                if (this._backColor != value)
                {
                    this._backColor = value;
                    this.OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 描画エリア<see cref="BackColor"/>が変化したときに発生します。
        /// </summary>
        public event EventHandler BackColorChanged;

        /// <summary>
        /// <see cref="BackColorChanged"/>を発生させます。
        /// </summary>
        /// <param name="e">発生する<see cref="EventArgs"/>。</param>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (this.BackColorChanged != null)
            {
                this.BackColorChanged(this, e);
            }
            // BackColorChanged fires first, then the general PropertyChanged that the owner
            // listens to.
            this.OnPropertyChanged(new PropertyChangedEventArgs(false));
        }

        /// <summary>
        /// 描画エリアの枠を表す<see cref="Border"/>を取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border
        {
            get { return this._border; }
        }

        /// <summary>
        /// デザイナによるコードのシリアライズで、<see cref="Border"/>をシリアライズする必要があるかどうかを示す値を返します。
        /// </summary>
        /// <remarks>Microsoft Visual Studioにより呼び出されます。</remarks>
        /// <returns>固有文字列が標準値ではない場合は true。それ以外の場合は false。</returns>
        protected internal virtual bool ShouldSerializeBorder()
        {
            // The designer writes the Border's contents only when they differ from its defaults.
            return !this.Border.IsDefault;
        }

        /// <summary>
        /// <see cref="Border"/>を初期値に戻します。
        /// </summary>
        protected internal virtual void ResetBorder()
        {
            this.Border.Reset();
        }

        /// <summary>
        /// 描画領域の余白を表す<see cref="Padding"/>を取得します。
        /// </summary>
        /// <remarks>現段階ではコードを出力しないようにしています。</remarks>
        [Browsable(false)]
        internal Padding Padding
        {
            get
            {
                // A fixed margin of 2 pixels on each side. It is not stored, so it cannot be
                // changed per instance.
                return new Padding(2);
            }
        }

        #endregion

        #region event...

        /// <summary>
        /// いづれかのプロパティに変化があったときに発生します。
        /// </summary>
        internal event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// <see cref="PropertyChanged"/>イベントを発生させます。
        /// </summary>
        /// <param name="e">発生する<see cref="PropertyChangedEventArgs"/>。</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        #endregion

        #region method...

        public PlotArea()
            : base()
        {
            // Forwards every Border change as this area's own PropertyChanged, so a listener on
            // the area also sees border edits.
            this.Border.PropertyChanged += (sender, e) => this.OnPropertyChanged(e);
        }

        /// <summary>
        /// 親コントロールの描画エリアを設定します。
        /// </summary>
        /// <param name="bounds">親コントロールの描画領域。</param>
        internal void SetBounds(Rectangle bounds)
        {
            // Only stores the rectangle; nothing is raised or redrawn.
            this._bounds = bounds;
        }

        /// <summary>
        /// 親コントロールの描画エリアを表す<see cref="Rectangle"/>を取得します。
        /// </summary>
        /// <returns>描画エリアの座標およびサイズ。</returns>
        public Rectangle GetBounds()
        {
            return this._bounds;
        }

        /// <summary>
        /// 描画エリアから境界線の幅を除き、余白を加えた表示範囲を表す<see cref="Rectangle"/>を返します。
        /// </summary>
        /// <returns>描画範囲を表す<see cref="Rectangle"/>。</returns>
        public Rectangle GetContaintsBounds()
        {
            Rectangle bounds = this.GetBounds();

            // Only Padding is removed, 2 on each side: bounds at (10, 20) sized 100 x 50 give (12,
            // 22) sized 96 x 46. Nothing is clamped, so bounds narrower than 4 give a negative
            // width.
            int top = bounds.Top +  this.Padding.Top;
            int left = bounds.Left + this.Padding.Left;
            int width = bounds.Width - this.Padding.Horizontal;
            int height = bounds.Height - this.Padding.Vertical;

            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// 描画領域を表示します。
        /// </summary>
        /// <param name="g">描画に使用する<see cref="Graphics"/>。</param>
        internal void Draw(Graphics g)
        {
            Rectangle bounds = this.GetBounds();

            // Nothing is painted while IsInvalid reports the bounds as invalid.
            if (bounds.IsInvalid()) return;

            // The brush is disposed right after the fill, since a new one is made for each draw.
            using (var backBrush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(backBrush, bounds);
            }

            // The border is drawn after the fill so the background does not cover it.
            this.Border.Draw(g, bounds);
        }

        #endregion
    }
}
