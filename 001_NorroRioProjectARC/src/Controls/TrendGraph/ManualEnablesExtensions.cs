/*
 * Decides whether the currently enabled manual operations let a hit element take focus.
 */
using System;
using System.Linq;
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class ManualEnablesExtensions
    {
        /// <summary>
        /// 必要な操作フラグを保持しているかチェック
        /// </summary>
        /// <param name="enables"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static Boolean CanFocus(this ManualEnables enables, HitInfo.HitElements elements)
        {
            var flags = elements.GetManualFlags();
            // This guard matters because Enum.HasFlag(None) is true for any value. Without it,
            // MarkerText, whose only flag is None, would always be focusable; instead it returns
            // false. Otherwise one matching flag is enough, so PlotArea with only Cursor enabled
            // can focus.
            if (flags != ManualEnables.None)
            {
                var results = elements.GetManualFlag();
                return results.Any(r => enables.HasFlag(r));
            }
            return false;
        }
    }
}
