/*
 * Legend layout choices with fixed values: Floating 0, Columns 1.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum LegendLayout
    {
        Floating = 0,
        Columns = 1
    }
}
