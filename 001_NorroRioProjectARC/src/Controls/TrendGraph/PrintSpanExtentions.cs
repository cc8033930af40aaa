/*
 * Maps each PrintSpan value to its localized display text from the resources, so the choice can be
 * shown to users.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// <see cref="PrintSpan"/>に関する拡張メソッドを提供します。
    /// </summary>
    public static class PrintSpanExtentions
    {
        /// <summary>
        /// ユーザーに表示する<see cref="PrintSpan"/>に関わる項目名を取得します。
        /// </summary>
        /// <param name="printSpan">項目名を取得する<see cref="PrintSpan"/>。</param>
        /// <returns>項目名。</returns>
        public static string GetDisplayName(this PrintSpan printSpan)
        {
            switch (printSpan)
            {
                case PrintSpan.All:
                    return Properties.Resources.TrendGraph_PrintSpan_All;
                case PrintSpan.Cursors:
                    return Properties.Resources.TrendGraph_PrintSpan_Cursors;
                case PrintSpan.Display:
                    return Properties.Resources.TrendGraph_PrintSpan_Display;
                case PrintSpan.Custom:
                    return Properties.Resources.TrendGraph_PrintSpan_Custom;
                // Values other than All, Cursors, Display and Custom throw
                // InvalidEnumArgumentException naming the argument. A new enum member therefore
                // needs a case here before it can be shown.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("printSpan", (int)printSpan, typeof(PrintSpan));
            }
        }
    }
}
