/*
 * Gives MarkerSizeType two lookups: a localized display name from the project's resources and a
 * numeric size. Both switch over the same three members, Small, Normal and Large. Both throw
 * InvalidEnumArgumentException for any other value, so a new member needs a case in each method.
 */
using System;

namespace NorroRio.ProjectARC
{
    /// <summary>
    /// マーカーサイズの拡張メソッドを提供します。
    /// </summary>
    public static class MarkerSizeTypeExtension
    {
        /// <summary>
        /// 表示名を取得します。
        /// </summary>
        public static string GetDisplayName(this MarkerSizeType type)
        {
            switch (type)
            {
                case MarkerSizeType.Small:
                    return Properties.Resources.MarkerSizeType_Small;
                case MarkerSizeType.Normal:
                    return Properties.Resources.MarkerSizeType_Normal;
                case MarkerSizeType.Large:
                    return Properties.Resources.MarkerSizeType_Large;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// サイズの値を取得します。
        /// </summary>
        public static Int32 GetValue(this MarkerSizeType type)
        {
            // Sizes rise from 5 to 9 to 15; nothing here fixes a unit for them.
            switch (type)
            {
                case MarkerSizeType.Small:
                    return 5;
                case MarkerSizeType.Normal:
                    return 9;
                case MarkerSizeType.Large:
                    return 15;
                default:
                    // Unknown values, such as an integer cast to the enum, throw with the
                    // parameter name, raw integer and enum type.
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
