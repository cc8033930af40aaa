/*
 * Combinable bit flags. All equals 15, the four single bits together.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    [Flags]
    public enum ManualEnables
    {
        None = 0,
        AxisScale = 1,
        AxisTime = 2,
        Message = 4,
        Cursor = 8,

        All = AxisScale | AxisTime | Message | Cursor
    }
}
