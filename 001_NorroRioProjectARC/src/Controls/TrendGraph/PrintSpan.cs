/*
 * Print range choices with fixed values, from All 0 to Custom 3.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum PrintSpan
    {
        All = 0,
        Cursors = 1,
        Display = 2,
        Custom = 3
    }
}
