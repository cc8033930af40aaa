/*
 * Lists eight label placements around an anchor point; none is centered on it.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum TusLayoutPosition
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
