/*
 * Cursor line styles whose numeric values equal the same-named DashStyle members. ToDashStyle maps
 * each one by name.
 */
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public enum CursorStyle
    {
        Solid = (int)DashStyle.Solid,
        Dash = (int)DashStyle.Dash,
        Dot = (int)DashStyle.Dot,
        DashDot = (int)DashStyle.DashDot,
        DashDotDot = (int)DashStyle.DashDotDot
    }

    public static class CursorStyleExtensions
    {
        public static DashStyle ToDashStyle(this CursorStyle style)
        {
            switch (style)
            {
                case CursorStyle.Solid:
                    return DashStyle.Solid;
                case CursorStyle.Dash:
                    return DashStyle.Dash;
                case CursorStyle.Dot:
                    return DashStyle.Dot;
                case CursorStyle.DashDot:
                    return DashStyle.DashDot;
                case CursorStyle.DashDotDot:
                    return DashStyle.DashDotDot;
                default:
                    // Any value outside the five names, such as (CursorStyle)99 cast from an int,
                    // throws here instead of becoming an undefined DashStyle.
                    throw new InvalidEnumArgumentException("style", (int)style, style.GetType());
            }
        }
    }
}
