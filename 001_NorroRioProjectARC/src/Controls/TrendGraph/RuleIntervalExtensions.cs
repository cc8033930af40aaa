
/*
 * Gives each RuleInterval a display name and tells which grid lines it draws. Standard draws major
 * lines only, HighFrequency draws major and minor lines, and None draws neither.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class RuleIntervalExtensions
    {
        /// <summary>
        /// ユーザーに表示する<see cref="RuleInterval"/>に関わる項目名を取得します。
        /// </summary>
        /// <param name="value">項目名を取得する<see cref="RuleInterval"/>。</param>
        /// <returns>項目名。</returns>
        public static string GetDisplayName(this RuleInterval value)
        {
            switch (value)
            {
                case RuleInterval.None:
                    return Properties.Resources.TrendGraph_RuleInterval_None_DisplayName;
                case RuleInterval.Standard:
                    return Properties.Resources.TrendGraph_RuleInterval_Standard_DisplayName;
                case RuleInterval.HighFrequency:
                    return Properties.Resources.TrendGraph_RuleInterval_HighFrequency_DisplayName;
                default:
                    // Unknown values throw here, while the two drawing checks below return false
                    // for them instead.
                    throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(RuleInterval));
            }
        }
        /// <summary>
        /// True for Standard and HighFrequency; None and any other value give false.
        /// </summary>
        public static bool IsDrawMajor(this RuleInterval value)
        {
            switch (value)
            {
                case RuleInterval.Standard:
                case RuleInterval.HighFrequency:
                    return true;
                case RuleInterval.None:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Only HighFrequency draws minor lines, so among the defined values a minor line never
        /// appears without major lines.
        /// </summary>
        public static bool IsDrawMinor(this RuleInterval value)
        {
            switch (value)
            {
                case RuleInterval.Standard:
                case RuleInterval.None:
                    return false;
                case RuleInterval.HighFrequency:
                    return true;
                default:
                    return false;
            }
        }
    }
}
