/*
 * Maps each of the two post-stabilization timer kinds to its Japanese display label, one for
 * elapsed time and one for remaining time, and rejects any other value instead of returning a
 * label.
 */
using System;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Memory {
    /// <summary>
    /// 安定後加熱タイマー種別の拡張メソッド定義クラス
    /// </summary>
    public static class AfterStabilizationTimerTypeExtensions {
        /// <summary>
        /// 安定後加熱タイマー種別に対応する表示名称を取得する
        /// </summary>
        /// <param name="type">情報を取得する安定後加熱タイマー種別</param>
        /// <returns>安定後加熱タイマー種別に対応する表示名称</returns>
        public static string GetDisplayName(this AfterStabilizationTimerType type) {
            switch(type) {
                case AfterStabilizationTimerType.ElapsedTime :
                    return "経過時間";

                case AfterStabilizationTimerType.RemainingTime :
                    return "残り時間";

                default :
                    // Any integer cast to the enum that matches neither member ends up here, such
                    // as a value restored by TusConditionHeader.Deserialize, which casts without a
                    // range check.
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }
    }
}
