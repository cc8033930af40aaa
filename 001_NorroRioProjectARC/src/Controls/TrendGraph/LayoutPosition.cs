/*
 * Eight placement slots. The middle row has only Left and Right, with no center.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum LayoutPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
