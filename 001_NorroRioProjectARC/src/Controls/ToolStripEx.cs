/*
 * A ToolStrip that moves keyboard focus to itself whenever an item is clicked, before the normal
 * ItemClicked handling runs.
 */
using System.Windows.Forms;

namespace NorroRio.ProjectARC.Controls
{
    public class ToolStripEx : ToolStrip
    {
        public ToolStripEx()
            : base()
        {
        }

        public ToolStripEx(params ToolStripItem[] items)
            : base(items)
        {
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem != null)
            {
                this.Focus();
            }

            base.OnItemClicked(e);
        }
    }
}
