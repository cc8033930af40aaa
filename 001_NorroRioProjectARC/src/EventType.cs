/*
 * Event severities with fixed values: Information 0, Warning 1, Error 2.
 */
namespace NorroRio.ProjectARC
{
    public enum EventType
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
