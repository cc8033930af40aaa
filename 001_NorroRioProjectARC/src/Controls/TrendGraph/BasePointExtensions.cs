/*
 * Turns a LayoutPosition, which says where a text label sits around a base point, into what is
 * needed to draw it. GetFormat gives a StringFormat whose alignment keeps the text against the
 * side nearest the point. GetBounds takes the point and a measured text size and returns the pixel
 * rectangle the label occupies. GetOffsetLinePoint takes that rectangle and returns the spot on it
 * facing the point, where a line from the label starts. All three methods cover the same eight
 * positions and throw InvalidEnumArgumentException for any other value.
 */
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// 基準点の座標変換のExtensionsを提供
    /// </summary>
    public static class BasePointExtensions
    {
        /// <summary>
        /// Alignment is horizontal and LineAlignment is vertical. Labels left of the point get Far,
        /// labels to the right get Near, and centred labels get Center. Top positions use Far
        /// vertically and Bottom positions use Near. Every call creates a new StringFormat, which
        /// is IDisposable, so the caller owns it.
        /// </summary>
        public static StringFormat GetFormat(this LayoutPosition layout)
        {
            StringFormat format = null;
            switch (layout)
            {
                // |＼|
                // | ○|
                // |__|
                case LayoutPosition.TopLeft:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                // |＼_／|
                // |   ○|
                case LayoutPosition.TopCenter:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                // |／＼|
                // |○   |
                case LayoutPosition.TopRight:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Far,
                    };
                    break;
                // |   ／|
                // |○ <|
                // |＼_|
                case LayoutPosition.MiddleLeft:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Center,
                    };
                    break;
                // |／  |
                // |> ○|
                // |＼_|
                case LayoutPosition.MiddleRight:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Center,
                    };
                    break;
                // |＼_|
                // |○ |
                // |／ |
                case LayoutPosition.BottomLeft:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                // |＼_／|
                // |  ○ |
                // |  ｜  |
                case LayoutPosition.BottomCenter:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                // |     |
                // |   ○|
                // |／  |
                case LayoutPosition.BottomRight:
                    format = new StringFormat
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Near,
                    };
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
            // This is applied after the switch so every position gets it. With this flag, trailing
            // spaces count toward measured and laid-out width instead of being ignored by GDI+.
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            return format;
        }

        /// <summary>
        /// 文字列の表示範囲を取得
        /// </summary>
        /// <param name="layout">配置</param>
        /// <param name="point">X座標とY座標</param>
        /// <param name="size">文字列のサイズ</param>
        /// <returns></returns>
        public static Rectangle GetBounds(this LayoutPosition layout, Point point, Size size)
        {
            // The rectangle is always size.Width wide and size.Height + 2 tall; only its origin
            // changes. Horizontally, left positions end one pixel right of the point (X - Width +
            // 1) and right positions start one pixel left of it (X - 1). Vertically, Top positions
            // end exactly at point.Y, Bottom positions start two pixels above it, and Middle
            // positions span roughly Height/2 either side.
            switch (layout)
            {
                //   height
                // ■________
                // <> X    | height
                // ＼____／
                // widht
                case LayoutPosition.TopLeft:
                    // Example: point (100, 50) and size (40, 12) give (61, 36, 40, 14), so Right
                    // is 101 and Bottom is exactly 50.
                    return new Rectangle(point.X - size.Width + 1, point.Y - size.Height - 2, size.Width, size.Height + 2);
                //      ＿＿
                // ＿＿／‾‾＼
                // ‾‾＼＿＿／
                //      ‾‾
                case LayoutPosition.TopCenter:
                    // Width / 2 is integer division. With point.X 100 and width 41 the label runs
                    // from 80 to 121, one pixel more on the right.
                    return new Rectangle(point.X - size.Width / 2, point.Y - size.Height - 2, size.Width, size.Height + 2);
                // ＿＿
                // ＼ ■
                // ／＿＿
                case LayoutPosition.TopRight:
                    return new Rectangle(point.X - 1, point.Y - size.Height - 2, size.Width, size.Height + 2);
                // ______
                // |    | height
                // X  ; |
                // ／￣￣
                case LayoutPosition.MiddleLeft:
                    // With Height 12 at point.Y 50 this gives Y 42 and height 14, so the box runs
                    // from 42 to 56 and its extra two pixels sit on top.
                    return new Rectangle(point.X - size.Width + 1, point.Y - size.Height / 2 - 2, size.Width, size.Height + 2);
                // ＿＿＿＿＿
                // ＼  　  ＼
                // ＿＼＿＿＿＼
                // ＿＼    ＼
                //  ＼＿＿＿＿＼
                case LayoutPosition.MiddleRight:
                    return new Rectangle(point.X - 1, point.Y - size.Height / 2 - 2, size.Width, size.Height + 2);
                // 
                //  ＿＿＿＿＿
                // |     |   |
                // |_____| ：
                // | X   ; height
                // ￣￣｜￣
                case LayoutPosition.BottomLeft:
                    // The top sits two pixels above point.Y, so with the added height the bottom
                    // lands at point.Y + Height. For example, (100, 50) with (40, 12) gives (61,
                    // 48, 40, 14).
                    return new Rectangle(point.X - size.Width + 1, point.Y - 2, size.Width, size.Height + 2);
                // 
                //     ＿＿
                // ＿＿／  ＼＿＿
                // ￣＼＿＿＿＿／￣
                //      ｜
                //      ：
                case LayoutPosition.BottomCenter:
                    return new Rectangle(point.X - size.Width / 2, point.Y - 2, size.Width, size.Height + 2);
                // 
                // ＿＿＿＿＿
                // ／ ■   ｜
                // ＼＿＿＿＿／
                //    ：
                //   width
                case LayoutPosition.BottomRight:
                    return new Rectangle(point.X - 1, point.Y - 2, size.Width, size.Height + 2);
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
        }

        /// <summary>
        /// 注釈文字列から直線を引くPointを取得
        /// </summary>
        /// <param name="layout">配置</param>
        /// <param name="bounds">X座標とY座標</param>
        /// <returns>直線を引く起点</returns>
        public static Point GetOffsetLinePoint(this LayoutPosition layout, Rectangle bounds)
        {
            // Top positions use the bottom edge, Bottom positions the top edge, left positions the
            // right side and right positions the left side. Rectangle.Right and Bottom are X +
            // Width and Y + Height, so the TopLeft box (61, 36, 40, 14) yields (101, 50).
            switch (layout)
            {
                //   ，－－注釈
                // ■_／
                // <> X
                // ＼
                //   ＼
                //    起点
                case LayoutPosition.TopLeft:
                    return new Point(bounds.Right, bounds.Bottom);
                //      ＿＿
                // ＿＿／‾‾＼
                // ‾‾＼＿＿／
                //      ‾‾
                //      |
                //      起点
                case LayoutPosition.TopCenter:
                    // The midpoint uses integer division: bounds (80, 36, 41, 14) give (100, 50).
                    return new Point(bounds.Left + bounds.Width / 2, bounds.Bottom);
                //       _／＿＿
                // ＿£／＿＿
                //  ＼
                //   起点
                case LayoutPosition.TopRight:
                    return new Point(bounds.Left, bounds.Bottom);
                // ，
                // X －注釈
                // ;_
                //   ＼
                //    起点
                case LayoutPosition.MiddleLeft:
                    // This is the vertical midpoint of the right edge. With the MiddleLeft box
                    // (61, 42, 40, 14) it is (101, 49).
                    return new Point(bounds.Right, bounds.Top + bounds.Height / 2);
                // ＿＿＿＿＿
                // ＼  　  ＼
                // ＿＼＿＿＿＼
                // ＿＼    ＼
                //  ＼＿＿＿＿＼
                case LayoutPosition.MiddleRight:
                    return new Point(bounds.Left, bounds.Top + bounds.Height / 2);
                //
                // X _＿＿＿＿＿
                // ;|     |   |
                // |_____| ＿£
                // </   ，'
                //   ＼
                //    起点
                case LayoutPosition.BottomLeft:
                    return new Point(bounds.Right, bounds.Top);
                //       
                //     ＿＿
                // ＿＿／  ＼＿＿
                // ￣＼＿＿＿＿／￣
                //      ｜
                //      注釈
                case LayoutPosition.BottomCenter:
                    return new Point(bounds.Left + bounds.Width / 2, bounds.Top);
                // 
                // ＿＿＿＿＿
                // ／ ■   ｜
                // ＼＿＿＿＿／
                //    £
                //   __
                //  /
                // 注釈
                case LayoutPosition.BottomRight:
                    return new Point(bounds.Left, bounds.Top);
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("layout", (int)layout, layout.GetType());
            }
        }
    }
}
