/*
 * Checks that clicking a ToolStripEx item raises ItemClicked and takes focus away from the text
 * box being edited. The click is simulated by invoking the strip's protected mouse move, down and
 * up at the button's centre, in that order.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class ToolStripExTests
    {
        [Fact]
        public void ClickingAnItemTakesFocusFromTheEditedControl()
        {
            using (var form = new Form())
            {
                var text = new TextBox { Dock = DockStyle.Bottom };
                var button = new ToolStripButton("保存");
                var strip = new ToolStripEx(button);
                var clicked = 0;
                strip.ItemClicked += (s, e) => clicked++;
                form.Controls.Add(text);
                form.Controls.Add(strip);
                form.Show();
                form.Activate();
                text.Focus();
                Application.DoEvents();
                // Confirms that focus really is in the text box before the click, so the final
                // assertion shows a change.
                Assert.True(text.Focused);

                var centre = new Point(button.Bounds.X + button.Width / 2, button.Bounds.Y + button.Height / 2);
                // The move comes first so the strip finds the item under the pointer before the
                // press and release that make one click.
                foreach (var name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                    typeof(ToolStrip).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, centre.X, centre.Y, 0) });
                Application.DoEvents();
                Assert.Equal(1, clicked);
                Assert.False(text.Focused);
            }
        }
    }
}
