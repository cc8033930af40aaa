using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorroRio.ProjectARC.Extentions
{
    public static class EnumExtentions
    {
        /// <summary>
        /// enum値から名前を取得します。
        /// </summary>
        /// <param name="e">enum値</param>
        /// <returns>enum値の名前</returns>
        public static string GetName(this Enum e)
        {
            // A value that is not a named member, such as a combined flag value, throws instead of
            // returning null.
            var enumType = e.GetType();

            if (!Enum.IsDefined(enumType, e))
            {
                throw new ArgumentOutOfRangeException("value");
            }

            return Enum.GetName(enumType, e);
        }

        /// <summary>
        /// <paramref name="converter"/> を使用して、<typeparamref name="T"/>のデータメンバを返します。
        /// </summary>
        /// <typeparam name="T">取得する値の型</typeparam>
        /// <param name="converter">変換メソッド</param>
        /// <returns>取得値と説明文のタプルコレクション</returns>
        /// <remarks>例：<code>var items = GetEnumMenber((v)=>v.GetName())</code></remarks>
        public static List<Tuple<T, string>> GetEnumMenber<T>(Func<T, string> converter)
        {
            var items = new List<Tuple<T, string>>();

            // The order and any duplicates follow Enum.GetValues. T must be an enum type or the
            // call throws ArgumentException.
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                items.Add(Tuple.Create(item, converter(item)));
            }

            return items;
        }

        /// <summary>
        /// <paramref name="converter"/> を使用して、<typeparamref name="T"/>のデータメンバを返します。
        /// </summary>
        /// <typeparam name="T">取得する値の型</typeparam>
        /// <param name="converter">変換メソッド</param>
        /// <param name="isExclusion">当メソッドが true の場合は除外対象（false は取得対象</param>
        /// <returns>取得値</returns>
        /// <remarks>例：<code>var items = GetEnumMenber(v=&gt;v.GetName(), v=&gt;v.Any())</code></remarks>
        public static List<Tuple<T, string>> GetEnumMenber<T>(Func<T, string> converter, Func<T, bool> isExclusion)
        {
            var items = new List<Tuple<T, string>>();

            foreach (T item in Enum.GetValues(typeof(T)))
            {
                if (isExclusion(item) == false)
                {
                    items.Add(Tuple.Create(item, converter(item)));
                }
            }

            return items;
        }

        /// <summary>
        /// 機器Noから、機器タイプを判別するためのヘルパーメソッドです。
        /// </summary>
        /// <typeparam name="TEnum">enum型</typeparam>
        /// <typeparam name="T">一致判定に使用する値型</typeparam>
        /// <param name="targetItem">対象値</param>
        /// <param name="converter">enumからT型に変換するオブジェクト</param>
        /// <returns>引数の targetItem　に一致する値</returns>
        public static TEnum GetEnumItem<TEnum, T>(this T targetItem, Func<TEnum, T> converter) where T : IComparable
        {
            foreach (TEnum item in Enum.GetValues(typeof(TEnum)))
            {
                // The first member whose converted value compares equal is returned. If none
                // match, ArgumentOutOfRangeException is thrown.
                if (converter(item).CompareTo(targetItem) == 0)
                {
                    return item;
                }
            }

            throw new ArgumentOutOfRangeException("targetCode");
        }

        /// <summary>
        /// <paramref name="converter"/> を使用して、
        /// <typeparamref name="T"/> 型のデータメンバのマップを返します。
        /// </summary>
        /// <typeparam name="T">取得する値の型</typeparam>
        /// <param name="converter">変換メソッド</param>
        /// <returns>取得値</returns>
        public static Dictionary<T, string> GetEnumDataMap<T>(Func<T, string> converter)
        {
            // ToDictionary throws if two members have the same underlying value, because each
            // value becomes a key.
            return GetEnumMenber(converter).ToDictionary(item => item.Item1, item => item.Item2);
        }

        /// <summary>
        /// <paramref name="converter"/> を使用して、
        /// <typeparamref name="T"/> 型のデータメンバのマップを返します。
        /// </summary>
        /// <typeparam name="T">取得する値の型</typeparam>
        /// <param name="converter">変換メソッド</param>
        /// <returns>取得値</returns>
        public static Dictionary<T, string> GetFlagsDataMap<T>(Func<T, string> converter)
        {
            var items = new Dictionary<T, string>();

            // generice handling of enums: you can cast it to object, and then to any numeric type (int, long) and do comparisons and flag-tests that way.
            object maxValue = default(T);
            foreach (object item in Enum.GetValues(typeof(T)))
            {
                // ORs together every member to get the highest flag combination, for example 1, 2
                // and 4 give 7. This unboxing needs an underlying type of int.
                maxValue = (int)maxValue | (int)item;
            };

            var converterer = TypeDescriptor.GetConverter(typeof(T));
            // Adds an entry for every integer from 0 to the combined value, including combinations
            // with no named member, so the 1, 2, 4 case gives 8 entries.
            for (int i = 0; i <= (int)maxValue; i++)
            {
                var item = (T)(object)i;

                items.Add(item, converter(item));
            };

            return items;
        }
    }
}
