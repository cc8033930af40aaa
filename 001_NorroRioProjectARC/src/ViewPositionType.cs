/*
 * View positions: None is 0, then Top, Bottom, Left and Right as 1 to 4.
 */
namespace NorroRio.ProjectARC
{
    public enum ViewPositionType
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }
}
