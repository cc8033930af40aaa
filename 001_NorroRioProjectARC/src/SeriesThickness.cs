/*
 * Line thickness levels fixed as Slim 0, Normal 1, Heavy 2.
 */
namespace NorroRio.ProjectARC
{
    public enum SeriesThickness
    {
        Slim = 0,
        Normal = 1,
        Heavy = 2
    }
}
