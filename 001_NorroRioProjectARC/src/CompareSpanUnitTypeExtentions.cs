/*
 * Maps each CompareSpanUnitType value to its display text from the project's resources, so the
 * user interface can show a localized name for a comparison span unit.
 */
namespace NorroRio.ProjectARC
{
    /// <summary>
    /// 比較期間単位の拡張メソッドを提供します。
    /// </summary>
    public static class CompareSpanUnitTypeExtentions
    {
        /// <summary>
        /// 表示名を取得します。
        /// </summary>
        public static string GetDisplayName(this CompareSpanUnitType compareSpanUnitType)
        {
            switch (compareSpanUnitType)
            {
                case CompareSpanUnitType.Month:
                    return Properties.Resources.CompareSpanUnitType_Month;
                // The Date member reads the resource entry named with Day.
                case CompareSpanUnitType.Date:
                    return Properties.Resources.CompareSpanUnitType_Day;
                case CompareSpanUnitType.Hour:
                    return Properties.Resources.CompareSpanUnitType_Hour;
                default:
                    // Any value outside the three handled members, such as an integer cast to the
                    // enum, throws InvalidEnumArgumentException with the parameter name, the raw
                    // integer and the enum type.
                    throw new System.ComponentModel.InvalidEnumArgumentException("compareSpanUnitType", (int)compareSpanUnitType, compareSpanUnitType.GetType());
            }
        }
    }
}
