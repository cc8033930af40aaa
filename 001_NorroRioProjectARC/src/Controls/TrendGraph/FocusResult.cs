/*
 * Two outcomes: Complete (0) and Cancel (1).
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum FocusResult
    {
        Complete,
        Cancel
    }
}
