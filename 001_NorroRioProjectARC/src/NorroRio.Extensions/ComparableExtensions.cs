using System;

namespace NorroRio.Extensions
{
    /// <summary>
    /// 範囲に関する拡張メソッド
    /// </summary>
    public static class ComparableExtensions
    {
        /// <summary>
        /// 値が min 以上 max 以下かを判定する（両端を含む）。
        /// </summary>
        public static bool IsRanged<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        /// <summary>
        /// 値を min から max の範囲に丸める。
        /// </summary>
        public static T RoundingRange<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0) return min;
            if (value.CompareTo(max) > 0) return max;
            return value;
        }
    }
}
