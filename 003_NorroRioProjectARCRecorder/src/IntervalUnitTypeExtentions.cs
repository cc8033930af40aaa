/*
 * Provides extension methods on the interval unit enum. They turn a unit into its localized label,
 * decide whether a licence allows the unit, and list the interval counts offered for that unit.
 * Seconds are the only unit whose list depends on the licence. Day, hour and minute units are
 * instead enabled or disabled as a whole by GetLicenseEnabled. Each method throws
 * InvalidEnumArgumentException for a value outside the four handled units.
 */
using System.Collections.Generic;
using NorroRio.ProjectARC.License;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// intervalタイプの拡張
    /// </summary>
    public static class IntervalUnitTypeExtentions
    {
        /// <summary>
        /// 列挙値に対応する文字列を取得します
        /// </summary>
        /// <param name="intervalUnitType">列挙値</param>
        /// <returns>列挙値に対応する文字列</returns>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">列挙型に存在しない値を指定した場合</exception>
        public static string GetDisplayName(this IntervalUnitType intervalUnitType)
        {
            switch (intervalUnitType)
            {
                // Date shows the Day resource, in the same way as the compare-span unit extension.
                case IntervalUnitType.Date:
                    return Properties.Resources.IntervalUnitType_Day;
                case IntervalUnitType.Hour:
                    return Properties.Resources.IntervalUnitType_Hour;
                case IntervalUnitType.Minute:
                    return Properties.Resources.IntervalUnitType_Minute;
                case IntervalUnitType.Second:
                    return Properties.Resources.IntervalUnitType_Second;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("intervalUnitType", (int)intervalUnitType, intervalUnitType.GetType());
            }
        }

        /// <summary>
        /// Seconds are offered under every licence; day, hour and minute units need the Paid
        /// licence.
        /// </summary>
        public static bool GetLicenseEnabled(this IntervalUnitType type, LicenseType license)
        {
            switch (type)
            {
                case IntervalUnitType.Date:
                case IntervalUnitType.Hour:
                case IntervalUnitType.Minute:
                    // Any licence other than Paid disables these units.
                    return license == LicenseType.Paid;
                case IntervalUnitType.Second:
                    return true;
                default:
                    // An undefined unit throws here rather than returning false, so callers cannot
                    // treat it as merely unlicensed.
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// support interval list
        /// </summary>
        public static IEnumerable<int> GetSupportInterval(this IntervalUnitType type, LicenseType license)
        {
            // This method is an iterator, so none of this body runs until the caller enumerates
            // the result. An undefined unit therefore throws on the first MoveNext, not at the
            // call.
            switch (type)
            {
                // The Date, Hour and Minute lists ignore the licence. GetLicenseEnabled decides
                // whether those units can be chosen at all, and this method only supplies their
                // counts.
                case IntervalUnitType.Date:
                    yield return 1;
                    break;
                case IntervalUnitType.Hour:
                    yield return 1;
                    yield return 4;
                    yield return 6;
                    yield return 8;
                    yield return 12;
                    break;
                case IntervalUnitType.Minute:
                    yield return 1;
                    yield return 5;
                    yield return 10;
                    yield return 30;
                    break;
                case IntervalUnitType.Second:
                    yield return 1;
                    yield return 5;
                    yield return 10;
                    // Without the Paid licence the second choices stop at 10, giving 1, 5, 10.
                    if (license == LicenseType.Paid)
                    {
                        // With the Paid licence, the second choices are 1, 5, 10 and 30.
                        yield return 30;
                    }
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
