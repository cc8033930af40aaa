/*
 * Time axis kinds: DataCount fixed at 0, with TimeSpan following as 1.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum AxisTimeType
    {
        DataCount = 0,
        TimeSpan,
    }
}
