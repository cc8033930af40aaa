/*
 * Two LINQ-style helpers. One appends a single element to the end of a sequence. The other drops
 * items whose key was already seen, keeping first occurrences in source order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorroRio.Extensions
{
    /// <summary>
    /// シーケンスの拡張メソッド
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// シーケンスの末尾に要素を１つ連結する。
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T element)
        {
            return source.Concat(new[] { element });
        }

        /// <summary>
        /// キーが重複しない要素を、最初に現れたものだけ返す。
        /// </summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (var item in source)
            {
                // HashSet.Add returns false for a key already present, so later duplicates are
                // skipped; e.g. keys 1, 2, 1 yield only the first two items.
                if (keys.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
