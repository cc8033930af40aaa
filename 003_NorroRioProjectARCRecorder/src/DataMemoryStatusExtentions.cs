/*
 * Maps each recording status to its display name and its image from the project resources. Both
 * methods handle the three defined states and throw InvalidEnumArgumentException for any other
 * value, such as an out-of-range number cast to the enum.
 */
using System.ComponentModel;
using System.Drawing;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// データメモリ状態の拡張クラス
    /// </summary>
    public static class DataMemoryStatusExtentions
    {
        /// <summary>
        /// 表示名取得
        /// </summary>
        /// <param name="status">データメモリ状態</param>
        /// <returns>表示名</returns>
        public static string GetDisplayName(this DataMemoryStatus status)
        {
            switch (status)
            {
                // Each status has its own resource; a new enum member needs a case here and in
                // GetImage, or both methods throw for it.
                case DataMemoryStatus.Stop:
                    return Properties.Resources.DataMemoryStatus_Stop;
                case DataMemoryStatus.Waiting:
                    return Properties.Resources.DataMemoryStatus_Waiting;
                case DataMemoryStatus.Recording:
                    return Properties.Resources.DataMemoryStatus_Recording;
                default:
                    // The exception carries the parameter name, the raw number and the enum type;
                    // e.g. (DataMemoryStatus)5 reports 5.
                    throw new InvalidEnumArgumentException(nameof(status), (int)status, status.GetType());
            }
        }

        /// <summary>
        /// 画像取得（呼び出す毎に新しい画像を返すので、呼び出し側で破棄できる）
        /// </summary>
        /// <param name="status">データメモリ状態</param>
        /// <returns>画像</returns>
        public static Image GetImage(this DataMemoryStatus status)
        {
            switch (status)
            {
                case DataMemoryStatus.Stop:
                    return Properties.Resources.DataMemoryStatus_StopImage;
                case DataMemoryStatus.Waiting:
                    return Properties.Resources.DataMemoryStatus_WaitingImage;
                case DataMemoryStatus.Recording:
                    return Properties.Resources.DataMemoryStatus_RecordingImage;
                default:
                    throw new InvalidEnumArgumentException(nameof(status), (int)status, status.GetType());
            }
        }
    }
}
