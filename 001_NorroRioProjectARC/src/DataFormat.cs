/*
 * Number display formats: IntegerNumber 0, DecimalPoint1–4 as 1–4, Exponential and Exponential1–3
 * as 5–8.
 */
namespace NorroRio.ProjectARC
{
    public enum DataFormat
    {
        IntegerNumber = 0,
        DecimalPoint1 = 1,
        DecimalPoint2 = 2,
        DecimalPoint3 = 3,
        DecimalPoint4 = 4,
        Exponential = 5,
        Exponential1 = 6,
        Exponential2 = 7,
        Exponential3 = 8
    }
}
