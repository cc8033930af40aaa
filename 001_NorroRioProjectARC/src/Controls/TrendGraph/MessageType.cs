/*
 * Four message kinds, Series through Percent, numbered 0 to 3.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum MessageType
    {
        Series,
        Scale,
        Point,
        Percent
    }
}
