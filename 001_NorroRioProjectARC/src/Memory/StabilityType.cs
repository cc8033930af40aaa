/*
 * Declares three values, Type_Auto, Type_SemiAuto and Type_Manual, numbered 0 to 2.
 */
namespace NorroRio.ProjectARC.Memory
{
    public enum StabilityType
    {
        Type_Auto,
        Type_SemiAuto,
        Type_Manual
    }
}
