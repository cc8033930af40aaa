/*
 * Translates a series line style into localized display text and into a GDI+ DashStyle. Both
 * switches throw InvalidEnumArgumentException for any value that is not a declared member.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class SeriesStyleExtensions
    {
        public static string GetDisplay(this SeriesStyle style)
        {
            switch (style)
            {
                // None has no display text and shows as an empty string.
                case SeriesStyle.None: return string.Empty;
                case SeriesStyle.Solid: return Resources.TrendGraph_SeriesStyle_Solid_Display;
                case SeriesStyle.Dash: return Resources.TrendGraph_SeriesStyle_Dash_Display;
                case SeriesStyle.Dot: return Resources.TrendGraph_SeriesStyle_Dot_Display;
                case SeriesStyle.DashDot: return Resources.TrendGraph_SeriesStyle_DashDot_Display;
                case SeriesStyle.DashDotDot: return Resources.TrendGraph_SeriesStyle_DashDotDot_Display;
                default: throw new InvalidEnumArgumentException("style", (int)style, style.GetType());
            }
        }
        public static DashStyle ToDashStyle(this SeriesStyle style)
        {
            switch (style)
            {
                // None maps to DashStyle.Custom; every other member maps to the DashStyle of the
                // same name.
                case SeriesStyle.None: return DashStyle.Custom;
                case SeriesStyle.Solid: return DashStyle.Solid;
                case SeriesStyle.Dash: return DashStyle.Dash;
                case SeriesStyle.Dot: return DashStyle.Dot;
                case SeriesStyle.DashDot: return DashStyle.DashDot;
                case SeriesStyle.DashDotDot: return DashStyle.DashDotDot;
                default: throw new InvalidEnumArgumentException("style", (int)style, style.GetType());
            }
        }
    }
}
