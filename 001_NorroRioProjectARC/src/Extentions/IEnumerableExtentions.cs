/*
 * Extension methods over sequences: pair each element with its difference to the next one, cut a
 * sequence into groups by a predicate or by a fixed size, take a slice by index, and find an
 * item's neighbour by reference identity. Split with a Predicate and Divide both go through the
 * index-aware Split. CsBitConverter uses RangeOfCount to cut out the bytes it converts. Every
 * method except Divide is an iterator, so its body runs only when the result is enumerated.
 */
using NorroRio.ProjectARC.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorroRio.ProjectARC.Extentions
{
    /// <summary>
    /// IEnumerable
    /// </summary>
    public static class IEnumerableExtentions
    {
        /// <summary>
        /// 数値型の差分をプロット用データに投影する
        /// </summary>
        /// <param name="seq">投影するシーケンス</param>
        /// <returns>Differences</returns>
        public static IEnumerable<Tuple<int, int>> Differences(this IEnumerable<int> seq)
        {
            return seq.Differences(r => r);
        }

        /// <summary>
        /// 数値型の差分をプロット用データに投影する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="seq">投影するシーケンス</param>
        /// <param name="funcGetInt">値の型を int に変換するメソッド</param>
        /// <returns>Differences</returns>
        public static IEnumerable<Tuple<T, int>> Differences<T>(this IEnumerable<T> seq, Func<T, int> funcGetInt)
        {
            // The source is enumerated twice, once here and once by Skip, so it must give the same
            // items each time. Example: [3, 5, 9] yields (3, 2), (5, 4), (9, 0), because the last
            // element has no successor and gets 0.
            var first = seq.FirstOrDefault();
            if (first != null)
            {
                foreach (var item in seq.Skip(1))
                {
                    yield return Tuple.Create(first, funcGetInt(item) - funcGetInt(first));
                    // Moving first forward makes each difference measure from the previous
                    // element, not from the head of the sequence.
                    first = item;
                }
                yield return Tuple.Create(first, 0);
            }
        }

        /// <summary>
        /// 時刻の差分をプロット用データに投影する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="seq">投影するシーケンス</param>
        /// <param name="funcGetTime">値の型を DateTime に変換するメソッド</param>
        /// <returns>Differences</returns>
        public static IEnumerable<Tuple<T, TimeSpan>> Differences<T>(this IEnumerable<T> seq, Func<T, DateTime> funcGetTime)
        {
        	var first = seq.FirstOrDefault();
            if (first != null)
            {
                foreach (var item in seq.Skip(1))
                {
                    yield return Tuple.Create(first, funcGetTime(item) - funcGetTime(first));
                    first = item;
                }
                // Same pairing as the int version, with TimeSpan.Zero for the last element; times
                // 10:00 and 10:05 give (a, 5 min), (b, 0).
                yield return Tuple.Create(first, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// 条件に会致した時に分割する。条件にあたった場合、
        /// 条件に会致した時の値は次の配列の先頭に置かれる
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="seq">分割するシーケンス</param>
        /// <param name="splitCondition">分割条件</param>
        /// <returns>分割された各結果</returns>
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> seq, Predicate<T> splitCondition)
        {
            // The index is not used here.
            return seq.Split((val, index) => splitCondition(val));
        }

        /// <summary>
        /// 条件に会致した時に分割する。条件にあたった場合、
        /// 条件に会致した時の値は次の配列の先頭に置かれる
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="seq">分割するシーケンス</param>
        /// <param name="splitCondition">分割条件</param>
        /// <returns>分割された各結果</returns>
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> seq, Func<T, int, bool> splitCondition)
        {
            // The element that matches ends the current group as its last item. Example: [1, 2, 3,
            // 4, 5] split on 2 gives [1, 2] and [3, 4, 5].
            var group = new List<T>();
            int index = 0;
            foreach (var item in seq)
            {
                group.Add(item);
                if (splitCondition(item, index))
                {
                    // ToArray copies the group, so the Clear that follows does not empty the array
                    // already handed to the caller.
                    yield return group.ToArray();
                    group.Clear();
                }
                index++;
            }
            // Leftover items after the last match form a final group; an empty source yields no
            // groups.
            if (0 < group.Count)
            {
                yield return group.ToArray();
            }
        }

        /// <summary>
        /// count 件のアイテムて分割する
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="seq">分割するシーケンス</param>
        /// <param name="count">分割数</param>
        /// <returns>分割された各結果</returns>
        public static IEnumerable<IEnumerable<T>> Divide<T>(this IEnumerable<T> seq, int count)
        {
            if (0 < count)
            {
                // Every count-th element (index count-1, 2·count-1, …) closes a group. Example:
                // count 3 over seven items gives groups of 3, 3 and 1.
                return seq.Split((r, index) => index % count == count - 1);
            }
            else
            {
                // Divide is not an iterator, so a count of zero or below throws at the call, not
                // later when the result is enumerated.
                throw new ArgumentOutOfRangeException("count", count, Resources.Extentions_IEnumerableExtentions_CanNotSplitBelowZero);
            }
        }

        /// <summary>
        /// IEnumerable から指定範囲の要素を取得する
        /// </summary>
        /// <typeparam name="T">IEnumerable の形</typeparam>
        /// <param name="startIndex">取得開始位置</param>
        /// <param name="count">取得件数</param>
        /// <returns>取得結果</returns>
        public static IEnumerable<T> RangeOfCount<T>(this IEnumerable<T> sources, int startIndex, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // ElementAt walks to the position for each item, and throws during enumeration
                // when startIndex + i is past the end; a count of zero or below yields nothing.
                yield return sources.ElementAt(startIndex + i);
            }
        }

        /// <summary>
        /// Find the next T, or null
        /// </summary>
        /// <param name="sources">IEnumerable</param>
        /// <param name="record">Next top record</param>
        public static T NextOrDefault<T>(this IEnumerable<T> sources, T record)
        {
            // Items are matched by reference, so an equal but distinct object is not found and the
            // method returns default.
            if (sources.Any(r => object.ReferenceEquals(r, record)))
            {
                var enable = false;
                foreach (var item in sources)
                {
                    if (enable)
                        return item;

                    if (object.ReferenceEquals(item, record))
                        enable = true;
                }
            }
            // Also returned when the record is the last item.
            return default(T);
        }

        /// <summary>
        /// Find the prev T, or null
        /// </summary>
        /// <param name="sources">IEnumerable</param>
        /// <param name="record">Next top record</param>
        public static T PrevOrDefault<T>(this IEnumerable<T> sources, T record)
        {
            if (sources.Any(r => object.ReferenceEquals(r, record)))
            {
                var enable = false;
                // Reverse buffers the whole source. Scanning backwards returns the item just
                // before the last occurrence of the record.
                foreach (var item in sources.Reverse())
                {
                    if (enable)
                        return item;

                    if (object.ReferenceEquals(item, record))
                        enable = true;
                }
            }
            return default(T);
        }
    }
}
