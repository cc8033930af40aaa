/*
 * Computes a page's printable rectangle by shrinking the page bounds by each margin.
 * PageSettings.Bounds already reflects landscape, so the result follows the orientation.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace NorroRio.Extensions
{
    /// <summary>
    /// 印刷の拡張メソッド
    /// </summary>
    public static class PrintExtensions
    {
        /// <summary>
        /// 用紙の向きと余白を考慮した印刷範囲を取得する（1/100 インチ単位）。
        /// </summary>
        public static Rectangle GetPrintBounds(this PageSettings settings)
        {
            var bounds = settings.Bounds;
            var margins = settings.Margins;
            // Example: an 850x1100 page with 100 on every margin gives left 100, top 100, right
            // 750, bottom 1000.
            return Rectangle.FromLTRB(bounds.Left + margins.Left, bounds.Top + margins.Top, bounds.Right - margins.Right, bounds.Bottom - margins.Bottom);
        }
    }
}
