/*
 * Two transmission modes: RTU (0) and ASCII (1).
 */
namespace NorroRio.ProjectARC
{
    public enum TransmissionMode
    {
        RTU,
        ASCII
    }
}
