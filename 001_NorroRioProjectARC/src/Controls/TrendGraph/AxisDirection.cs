/*
 * Two directions: TopOrLeft 0 and BottomOrRight 1, by declaration order.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum AxisDirection
    {
        TopOrLeft,
        BottomOrRight
    }
}
