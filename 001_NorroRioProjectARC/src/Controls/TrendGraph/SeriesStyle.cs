/*
 * Series line styles. None is 0, so each style sits one above its DashStyle namesake.
 */
using System.Drawing.Drawing2D;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum SeriesStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        DashDotDot = 5
    }
}
