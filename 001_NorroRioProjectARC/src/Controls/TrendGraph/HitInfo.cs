/*
 * Immutable hit-test result for the trend graph: the point tested, which kind of element it landed
 * on, and the object found there, all set once in the constructor.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public sealed class HitInfo
    {
        public enum HitElements
        {
            AxisScale,

            AxisTime,

            PlotArea,

            Cursor,

            Message,

            MarkerText,
        }

        public System.Drawing.Point Point { get; private set; }

        public HitElements Elements { get; private set; }

        public object Object { get; private set; }

        public HitInfo(System.Drawing.Point point, HitElements Elements, object obj)
        {
            Point = point;
            this.Elements = Elements;
            Object = obj;
        }
    }
}
