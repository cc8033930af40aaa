/*
 * Three rule interval settings, None, Standard and HighFrequency, numbered 0 to 2.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum RuleInterval
    {
        None,
        Standard,
        HighFrequency
    }
}
