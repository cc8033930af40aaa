/*
 * Maps the three stability kinds (automatic, semi-automatic and manual) to Japanese display
 * labels, and throws for any other value.
 */
using System;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Memory {
	/// <summary>
	/// 安定性種別の拡張メソッド定義クラス
	/// </summary>
	public static class StabilityTypeExtensions {
		/// <summary>
		/// 安定性種別に対応する表示名称を取得する
		/// </summary>
		/// <param name="type">情報を取得する安定性種別</param>
		/// <returns>安定性種別に対応する表示名称</returns>
		public static string GetDisplayName(this StabilityType type) {
			switch(type) {
				case StabilityType.Type_Auto :
					return "自動";

				case StabilityType.Type_SemiAuto :
					return "半自動";

				case StabilityType.Type_Manual :
					return "手動";

				default :
					// An out-of-range integer cast to the enum throws InvalidEnumArgumentException
					// here rather than yielding a blank label.
					throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
			}
		}
	}
}
