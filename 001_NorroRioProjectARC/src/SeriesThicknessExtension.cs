using System.ComponentModel;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
	/// <summary>
	/// <see cref="SeriesThickness"/> 列挙型の拡張メソッドを保持します。
	/// </summary>
	public static class SeriesThicknessExtension
	{
		/// <summary>
		/// 表示名称を取得します。
		/// </summary>
		/// <param name="thick">太さ種別</param>
		/// <returns>表示名称</returns>
		/// <exception cref="InvalidEnumArgumentException"><paramref name="thick"/> が認識されない <see cref="SeriesThickness"/> 列挙値である場合。</exception>
		public static string GetDisplayName(this SeriesThickness thick)
		{
			switch (thick)
			{
			case SeriesThickness.Slim:
				return Resources.SeriesThickness_Slim;
			case SeriesThickness.Normal:
				return Resources.SeriesThickness_Normal;
			case SeriesThickness.Heavy:
				return Resources.SeriesThickness_Heavy;
			default:
				// Throws rather than falling back to a default name, so an enum member added later
				// without a case here fails at once instead of showing the wrong text.
				throw new InvalidEnumArgumentException("thick", (int)thick, typeof(SeriesThickness));
			}
		}

		/// <summary>
		/// 太さ数値を取得します。
		/// </summary>
		/// <param name="thick">太さ種別</param>
		/// <returns>太さ数値</returns>
		/// <exception cref="InvalidEnumArgumentException"><paramref name="thick"/> が認識されない <see cref="SeriesThickness"/> 列挙値である場合。</exception>
		public static int GetValue(this SeriesThickness thick)
		{
			switch (thick)
			{
			case SeriesThickness.Slim:
				// These are the line widths in pixels for each thickness: Slim 1, Normal 3, Heavy
				// 5. Each step adds 2 pixels.
				return 1;
			case SeriesThickness.Normal:
				return 3;
			case SeriesThickness.Heavy:
				return 5;
			default:
				throw new InvalidEnumArgumentException("thick", (int)thick, typeof(SeriesThickness));
			}
		}
	}
}
