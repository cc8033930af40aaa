using System;

namespace NorroRio.ProjectARC.Memory
{
    /// <summary>
    /// Byte flags, one bit per alarm. Only the low four bits are used.
    /// </summary>
    [Flags]
    public enum MemoryDataAlarm : byte
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,
        /// <summary>
        /// アラーム1
        /// </summary>
        Alarm1 = 1 << 0,
        /// <summary>
        /// アラーム2
        /// </summary>
        Alarm2 = 1 << 1,
        /// <summary>
        /// アラーム3
        /// </summary>
        Alarm3 = 1 << 2,
        /// <summary>
        /// アラーム4
        /// </summary>
        Alarm4 = 1 << 3
    }
}
