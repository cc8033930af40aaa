/*
 * Describes a text label for the program graph: the string, where to draw it, how large it is, and
 * a provisional x value. Position and Size are the stored state; Rectangle is only a view over
 * them, built on each read and split on each write. Every constructor chains to the rectangle
 * constructor, and any part not given is taken as an empty point or size.
 */
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.ProgramGraph
{
    public class StepInfoLabel
    {
        /// <summary>
        /// グラフの時刻compute時の暫定値を取得または設定します。
        /// </summary>
        public float xPos
        {
            get;
            set;
        }
        /// <summary>
        /// 表示する座標を取得または設定します。
        /// </summary>
        public PointF Position
        {
            get;
            set;
        }
        /// <summary>
        /// 表示するサイズを取得または設定します。
        /// </summary>
        public SizeF Size
        {
            get;
            set;
        }
        public RectangleF Rectangle
        {
            get { return new RectangleF(this.Position, this.Size); }
            set { Position = value.Location; Size = value.Size; }
        }
        /// <summary>
        /// 表示する文字列を取得または設定します。
        /// </summary>
        public string DrawString
        {
            get;
            set;
        }

        public StepInfoLabel() : this(string.Empty) { }
        public StepInfoLabel(string label) : this(label, RectangleF.Empty) { }
        public StepInfoLabel(string label, PointF position) : this(label, new RectangleF(position, SizeF.Empty)) { }
        public StepInfoLabel(string label, SizeF size) : this(label, new RectangleF(PointF.Empty, size)) { }
        public StepInfoLabel(string label, PointF position, SizeF size) : this(label, new RectangleF(position, size)) { }
        public StepInfoLabel(string label, RectangleF rect)
        {
            this.DrawString = label;
            this.Rectangle = rect;
            // NaN marks the x value as not yet computed. Every comparison with NaN is false, so it
            // has to be tested with float.IsNaN.
            this.xPos = float.NaN;
        }
    }
}
