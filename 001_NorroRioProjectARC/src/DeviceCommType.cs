using System;

namespace NorroRio.ProjectARC
{
    /// <summary>
    /// Flags enum. Values combine bitwise, and Non is the empty set.
    /// </summary>
    [Flags]
    public enum DeviceCommType
    {
        /// <summary>
        /// なし
        /// </summary>
        Non = 0,
        /// <summary>
        /// シリアル
        /// </summary>
        Serial = 1,
        /// <summary>
        /// USB
        /// </summary>
        USB = 2,
        /// <summary>
        /// Ethernet
        /// </summary>
        Ethernet = 4
    }
}
