/*
 * Maps each FileSplitType value to the display text stored in the project's string resources, so
 * settings screens can show a localized name for how recording files are split. Each of the four
 * named values has its own resource entry.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// ファイル分割種別の拡張クラス
    /// </summary>
    public static class FileSplitTypeExtentions
    {
        /// <summary>
        /// 表示名取得
        /// </summary>
        /// <param name="fileSplitType">ファイル分割種別</param>
        /// <returns>表示名</returns>
        public static string GetDisplayName(this FileSplitType fileSplitType)
        {
            switch (fileSplitType)
            {
                // なし（新規ファイル作成しない）
                case FileSplitType.None:
                    return Properties.Resources.FileSplitType_None;
                // 記録開始時
                case FileSplitType.Start:
                    return Properties.Resources.FileSplitType_StartOf;
                //毎月一度
                case FileSplitType.OnceMonth:
                    return Properties.Resources.FileSplitType_Monthly;
                //毎日一つ
                case FileSplitType.EveryDay:
                    return Properties.Resources.FileSplitType_Daily;
                default:
                    // Any value outside the four named cases throws, for example an integer cast
                    // to FileSplitType. The exception carries the parameter name, the raw integer
                    // value and the enum type.
                    throw new InvalidEnumArgumentException(nameof(fileSplitType), (int)fileSplitType, fileSplitType.GetType());
            }
        }
    }
}
