/*
 * Units numbered 0 to 4 by declaration order, with None last at 4.
 */
namespace NorroRio.ProjectARC
{
    public enum Unit
    {
        C_Unit,
        K_Unit,
        mV_Unit,
        V_Unit,
        None
    }
}
