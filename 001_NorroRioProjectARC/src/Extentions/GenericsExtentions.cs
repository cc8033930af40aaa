/*
 * Wraps any single value, including null, in a one-element sequence that is produced lazily.
 */
using System.Collections.Generic;

namespace NorroRio.ProjectARC.Extentions
{
	public static class GenericsExtentions
	{
		/// <summary>指定された値を要素に持つコレクションを返します。</summary>
		public static IEnumerable<T> ToEnumerable<T>(this T value)
		{
			yield return value;
		}
	}
}
