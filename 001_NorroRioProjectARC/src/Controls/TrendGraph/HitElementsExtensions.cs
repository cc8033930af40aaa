/*
 * Gives each HitInfo.HitElements value a focus rank and the ManualEnables flags that govern it.
 * GetManualFlag yields the flags one by one, GetManualFlags ORs them together, and
 * ManualEnablesExtensions.CanFocus uses both.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public static class HitElementsExtensions
    {
        /// <summary>
        /// Higher numbers outrank lower ones: Cursor 6, Message 5, MarkerText 4, PlotArea 3,
        /// AxisScale 2, AxisTime 1. All six ranks are distinct, so there are no ties.
        /// </summary>
        public static int GetFocusPriority(this HitInfo.HitElements elements)
        {
            switch (elements)
            {
                case HitInfo.HitElements.Cursor:
                    return 6;
                case HitInfo.HitElements.Message:
                    return 5;
                case HitInfo.HitElements.MarkerText:
                    return 4;
                case HitInfo.HitElements.PlotArea:
                    return 3;
                case HitInfo.HitElements.AxisScale:
                    return 2;
                case HitInfo.HitElements.AxisTime:
                    return 1;
                default:
                    throw new InvalidEnumArgumentException("elements", (int)elements, elements.GetType());
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration; an unknown value throws
        /// InvalidEnumArgumentException on the first MoveNext, not at the call. PlotArea is the
        /// only element with two flags, Message then Cursor. MarkerText yields None.
        /// </summary>
        public static IEnumerable<ManualEnables> GetManualFlag(this HitInfo.HitElements elements)
        {
            switch (elements)
            {
                case HitInfo.HitElements.AxisScale:
                    yield return ManualEnables.AxisScale;
                    break;
                case HitInfo.HitElements.AxisTime:
                    yield return ManualEnables.AxisTime;
                    break;
                case HitInfo.HitElements.PlotArea:
                    yield return ManualEnables.Message;
                    yield return ManualEnables.Cursor;
                    break;
                case HitInfo.HitElements.Cursor:
                    yield return ManualEnables.Cursor;
                    break;
                case HitInfo.HitElements.Message:
                    yield return ManualEnables.Message;
                    break;
                case HitInfo.HitElements.MarkerText:
                    yield return ManualEnables.None;
                    break;
                default:
                    throw new InvalidEnumArgumentException("elements", (int)elements, elements.GetType());
            }
        }

        /// <summary>
        /// Every listed case yields at least one item, so Aggregate never sees an empty sequence.
        /// PlotArea gives Message | Cursor, and single-flag elements return their flag unchanged.
        /// </summary>
        public static ManualEnables GetManualFlags(this HitInfo.HitElements elements)
        {
            return elements.GetManualFlag().Aggregate((r1, r2) => r1 | r2);
        }
    }
}
