/*
 * Extension methods that overwrite every element of a one- or two-dimensional array, either with
 * one value or with the result of a factory called once per element.
 */
using System;
namespace NorroRio.ProjectARC.Extentions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// For a reference type, every slot receives the same reference.
        /// </summary>
        public static void Fill<T>(this T[] array, T value)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }
        /// <summary>
        /// The factory is called once per element in index order, so each slot can hold a distinct
        /// object.
        /// </summary>
        public static void Fill<T>(this T[] array, Func<T> func)
        {
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = func();
            }
        }
        /// <summary>
        /// Walks the array row by row, with the first dimension as the outer loop.
        /// </summary>
        public static void Fill<T>(this T[,] array, T value)
        {
            for (var i = 0; i < array.GetLength(0); i++)
            {
                for (var j = 0; j < array.GetLength(1); j++)
                {
                    array[i, j] = value;
                }
            }
        }
        public static void Fill<T>(this T[,] array, Func<T> func)
        {
            for (var i = 0; i < array.GetLength(0); i++)
            {
                for (var j = 0; j < array.GetLength(1); j++)
                {
                    array[i, j] = func();
                }
            }
        }
    }
}
