/*
 * Twelve marker shapes numbered from None at 0. Square, Rhombus, Triangle and Circle each have a
 * filled form.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum MarkerStyle
    {
        None,
        Square,
        FillSquare,
        Rhombus,
        FillRhombus,
        Triangle,
        FillTriangle,
        X,
        Asterisk,
        Circle,
        FillCircle,
        Cross
    }
}
