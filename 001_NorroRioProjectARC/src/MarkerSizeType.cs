/*
 * Marker sizes with fixed values: Small 0, Normal 1, Large 2.
 */
namespace NorroRio.ProjectARC
{
    public enum MarkerSizeType
    {
        Small = 0,
        Normal = 1,
        Large = 2
    }
}
