/*
 * Three span units with fixed values: Month 0, Date 1, Hour 2.
 */
namespace NorroRio.ProjectARC
{
    public enum CompareSpanUnitType
    {
        Month = 0,
        Date = 1,
        Hour = 2
    }
}
