/*
 * Division counts from Two to Twenty. Each underlying value is the count minus two, so Ten is 8.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum ScaleDivide
    {
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven,
        Twelve,
        Thirteen,
        Fourteen,
        Fifteen,
        Sixteen,
        Seventeen,
        Eighteen,
        Nineteen,
        Twenty,
    }
}
