/*
 * Input kinds, None first, numbered 0 to 3 by declaration order.
 */
namespace NorroRio.ProjectARC
{
    public enum RangeInputKind
    {
        None,
        DC_Voltage,
        Thermocouple,
        Temperture_Detector,
    }
}
