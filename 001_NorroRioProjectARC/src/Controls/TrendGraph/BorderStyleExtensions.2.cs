/*
 * Maps each BorderStyle to the DashStyle a GDI+ Pen uses for a border. The dashed and dotted
 * styles map to their matching DashStyle. None, Solid, Double and any undefined value all map to
 * Solid, so Double draws as one solid line.
 */
using System.Drawing.Drawing2D;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// <see cref="BorderStyle" /> の値に対して拡張メソッドを提供するクラスです.
    /// </summary>
    public static class BorderStyleExtensions
    {
        /// <summary>
        /// 指定した <see cref="BorderStyle"/> の描画に使用する <see cref="DashStyle"/> を返します.
        /// </summary>
        /// <param name="style"><see cref="BorderStyle"/> 列挙型の値のいずれか</param>
        /// <returns>描画に使用する <see cref="DashStyle"/> 列挙型の値のいずれか</returns>
        public static DashStyle GetDashStyle(this BorderStyle style)
        {
            switch (style)
            {
                // None yields Solid as well, so every input gives a usable pen style.
                case BorderStyle.None:
                    return DashStyle.Solid;
                case BorderStyle.Solid:
                    return DashStyle.Solid;
                case BorderStyle.Dash:
                    return DashStyle.Dash;
                case BorderStyle.DashDot:
                    return DashStyle.DashDot;
                case BorderStyle.DashDotDot:
                    return DashStyle.DashDotDot;
                case BorderStyle.Dot:
                    return DashStyle.Dot;
                case BorderStyle.Double:
                    return DashStyle.Solid;
                default:
                    return DashStyle.Solid;
            }
        }
    }
}
