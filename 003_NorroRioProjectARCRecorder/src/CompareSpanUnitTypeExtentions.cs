/*
 * Maps each compare-span unit to its localized display text from the resource table, and throws
 * for any value other than the three units handled here.
 */
namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// specify compareSpanUnitタイプの拡張
    /// </summary>
    public static class CompareSpanUnitTypeExtentions
    {
        /// <summary>
        /// 列挙値に対応する文字列を取得します
        /// </summary>
        /// <param name="compareSpanUnitType">列挙値</param>
        /// <returns>列挙値に対応する文字列</returns>
        /// <exception cref="System.ComponentModel.InvalidEnumArgumentException">列挙型に存在しない値を指定した場合</exception>
        public static string GetDisplayName(this CompareSpanUnitType compareSpanUnitType)
        {
            switch (compareSpanUnitType)
            {
                case CompareSpanUnitType.Month:
                    return Properties.Resources.CompareSpanUnitType_Month;
                case CompareSpanUnitType.Date:
                    // Date has no resource of its own and shows the resource named Day.
                    return Properties.Resources.CompareSpanUnitType_Day;
                case CompareSpanUnitType.Hour:
                    return Properties.Resources.CompareSpanUnitType_Hour;
                default:
                    // The exception carries the argument name, the numeric value and the enum
                    // type, so an undefined cast value such as 99 is reported as 99.
                    throw new System.ComponentModel.InvalidEnumArgumentException("compareSpanUnitType", (int)compareSpanUnitType, compareSpanUnitType.GetType());
            }
        }
    }
}
