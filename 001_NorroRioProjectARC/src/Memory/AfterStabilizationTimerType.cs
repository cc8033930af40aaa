/*
 * Declares two values, ElapsedTime and RemainingTime, and nothing else.
 */
namespace NorroRio.ProjectARC.Memory
{
    public enum AfterStabilizationTimerType
    {
        ElapsedTime,
        RemainingTime
    }
}
