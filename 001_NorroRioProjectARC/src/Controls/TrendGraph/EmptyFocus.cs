/*
 * A FocusItem subclass with only a constructor that passes the parent graph on.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class EmptyFocus : FocusItem
    {
        public EmptyFocus(TrendGraph parent)
            : base(parent)
        {

        }
    }
}
