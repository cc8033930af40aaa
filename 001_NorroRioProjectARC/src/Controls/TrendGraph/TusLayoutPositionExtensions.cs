/*
 * Maps each of eight marker text positions to how text is placed around an anchor point: GetFormat
 * gives the string alignment, GetBounds gives the text rectangle, and GetOffsetLinePoint gives the
 * corner or edge midpoint of a rectangle where the marker line meets the text. The position names
 * the side of the anchor the text sits on, so left positions align text Far (toward an anchor on
 * its right) and top positions align it to the bottom. All three methods switch over the same
 * eight cases and throw InvalidEnumArgumentException for any other value. GetOffsetLinePoint takes
 * a rectangle such as the one GetBounds returns.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using NorroRio.Extensions;

    public static class TusLayoutPositionExtensions
    {
        #region Methods (3)

        /// <summary>
        /// 글자레이아웃위치에 해당하는 확장 메소드입니다.
        /// </summary>
        public static StringFormat GetFormat(this TusLayoutPosition layout)
        {
            // Stays null only until a case assigns it; the default case throws, so null never
            // reaches the flag line.
            StringFormat result = null;

            switch (layout)
            {
                case TusLayoutPosition.TopLeft:
                    // Text above and to the left of the anchor: Far/Far pushes it to the
                    // bottom-right of its box, the corner nearest the anchor.
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                case TusLayoutPosition.TopCenter:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                case TusLayoutPosition.TopRight:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                case TusLayoutPosition.MiddleLeft:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Center,
                    };
                    break;
                case TusLayoutPosition.MiddleRight:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Center,
                    };
                    break;
                case TusLayoutPosition.BottomLeft:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                case TusLayoutPosition.BottomCenter:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                case TusLayoutPosition.BottomRight:
                    result = new StringFormat()
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                default:
                    throw new InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
            // Counts trailing spaces when measuring and aligning, so padding spaces keep their
            // width instead of being dropped at a Far-aligned edge.
            result.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            return result;
        }

        /// <summary>
        /// 글자영역에 대한 Rectangle를 반환합니다.
        /// </summary>
        /// <param name="layout">글자레이아웃위치</param>
        /// <param name="point">글자를 그릴 시작 좌표.</param>
        /// <param name="size">글자를 그릴 시각 크기.</param>
        /// <returns>글자영역</returns>
        public static Rectangle GetBounds(this TusLayoutPosition layout, Point point, Size size)
        {
            switch (layout)
            {
                case TusLayoutPosition.TopLeft:
                    // Example: an anchor of (100, 50) and a size of 40×12 give X 61, Y 36, width
                    // 40 and height 14. The box then ends at right 101 and bottom 50, one pixel
                    // past the anchor horizontally and exactly on it vertically. Every case adds 2
                    // to the height.
                    return new Rectangle(point.X - size.Width + 1, point.Y - size.Height - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.TopCenter:
                    // Integer halving: an odd width of 41 shifts X by 20, leaving the extra pixel
                    // on the right.
                    return new Rectangle(point.X - size.Width / 2, point.Y - size.Height - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.TopRight:
                    // Starts one pixel left of the anchor, mirroring the +1 of the left cases.
                    return new Rectangle(point.X - 1, point.Y - size.Height - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.MiddleLeft:
                    // Centred vertically, then raised by 2: with anchor Y 50 and height 12, the
                    // top is 42 and the bottom 56, so the 14-pixel box is centred at 49.
                    return new Rectangle(point.X - size.Width + 1, point.Y - size.Height / 2 - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.MiddleRight:
                    return new Rectangle(point.X - 1, point.Y - size.Height / 2 - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.BottomLeft:
                    // The top sits 2 above the anchor, so the extra height lies above the anchor
                    // line.
                    return new Rectangle(point.X - size.Width + 1, point.Y - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.BottomCenter:
                    return new Rectangle(point.X - size.Width / 2, point.Y - 2, size.Width, size.Height + 2);
                case TusLayoutPosition.BottomRight:
                    return new Rectangle(point.X - 1, point.Y - 2, size.Width, size.Height + 2);
                default:
                    throw new InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
        }

        /// <summary>
        /// 해당 글자영역에서 마커라인이 시작하는 좌표에 대한 정수 좌표를 반환합니다.
        /// </summary>
        /// <param name="layout">글자레이아웃위치</param>
        /// <param name="bounds">글자 영역</param>
        /// <returns>정수 좌표</returns>
        public static Point GetOffsetLinePoint(this TusLayoutPosition layout, Rectangle bounds)
        {
            switch (layout)
            {
                case TusLayoutPosition.TopLeft:
                    // With the TopLeft box from the GetBounds example (61, 36, 40, 14), this gives
                    // (101, 50).
                    return new Point(bounds.Right, bounds.Bottom);
                case TusLayoutPosition.TopCenter:
                    // Centre of the bottom edge, using integer halving of the width.
                    return new Point(bounds.Left + bounds.Width / 2, bounds.Bottom);
                case TusLayoutPosition.TopRight:
                    return new Point(bounds.Left, bounds.Bottom);
                case TusLayoutPosition.MiddleLeft:
                    // Middle of the right edge; for the MiddleLeft example box (top 42, height
                    // 14), Y is 49.
                    return new Point(bounds.Right, bounds.Top + bounds.Height / 2);
                case TusLayoutPosition.MiddleRight:
                    return new Point(bounds.Left, bounds.Top + bounds.Height / 2);
                case TusLayoutPosition.BottomLeft:
                    // Top-right corner: bottom positions attach the line above the text.
                    return new Point(bounds.Right, bounds.Top);
                case TusLayoutPosition.BottomCenter:
                    return new Point(bounds.Left + bounds.Width / 2, bounds.Top);
                case TusLayoutPosition.BottomRight:
                    return new Point(bounds.Left, bounds.Top);
                default:
                    throw new InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
        }

        #endregion Methods
    }
}
