using System.Reflection;

namespace NorroRio.ProjectARC
{
	/// <summary>
	/// アセンブリ情報を取得するクラスです。
	/// </summary>
	public static class AssemblyInfoAcquirer
	{
		/// <summary>
		/// クラスからアセンブリ名を取得します。
		/// </summary>
		/// <param name="targetClassType">アセンブリ名を取得したいクラスタイプ</param>
		/// <returns>アセンブリ名</returns>
		public static string GetAssemblyName(System.Type targetClassType)
		{
			// FullName starts with the simple name before the first comma, followed by version and
			// culture.
			return Assembly.GetAssembly(targetClassType).FullName.Split(',')[0];
		}

	}
}
