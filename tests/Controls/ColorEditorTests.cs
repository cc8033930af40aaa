/*
 * Drives the colour controls through their real child controls. Pick finds the only tab control
 * inside the editor panel, switches to its second tab, selects the colour in that tab's list box,
 * then raises the protected mouse-up on the list through reflection. Both tests make their choice
 * this way. The first test checks that the dialog raises its change event once. The second opens
 * the drop-down's dialog by calling the protected OnDropDown, and reads the dialog from the
 * private _dialog field.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class ColorEditorTests
    {
        /// <summary>Picks a colour in the hosted editor's "Web" list as a click on it would.</summary>
        private static void Pick(ColorEditDialog dialog, Color color)
        {
            var tabs = dialog.Controls.OfType<ColorEditorPanel>().Single().Controls.OfType<TabControl>().Single();
            // Index 1 is the second tab. Its list box holds Color values, so IndexOf on them gives
            // the row to select.
            tabs.SelectedIndex = 1;
            var list = tabs.TabPages[1].Controls.OfType<ListBox>().Single();
            list.SelectedIndex = list.Items.Cast<Color>().ToList().IndexOf(color);
            // Selecting the row is completed into a pick by a mouse-up on the list. OnMouseUp is
            // protected, so it is invoked by reflection with a left click at (5, 5).
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        [Fact]
        public void DialogReportsTheColourPicked()
        {
            using (var dialog = new ColorEditDialog())
            {
                var changes = 0;
                dialog.SelectedColorChanged += (s, e) => changes++;
                dialog.Show();
                // Pumps pending window messages so the shown dialog finishes appearing before Pick
                // searches its controls.
                Application.DoEvents();
                Pick(dialog, Color.Orange);
                Assert.Equal(1, changes);
                Assert.Equal(Color.Orange, dialog.SelectedColor);
            }
        }

        [Fact]
        public void DropDownOpensTheDialogUnderItselfAndTakesThePick()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), ClientSize = new Size(400, 300) })
            {
                var combo = new ColorEditorDropDown { Location = new Point(200, 20), Width = 150 };
                form.Controls.Add(combo);
                form.Show();
                var changes = 0;
                combo.SelectedColorChanged += (s, e) => changes++;
                typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
                Application.DoEvents();
                var dialog = (ColorEditDialog)typeof(ColorEditorDropDown).GetField("_dialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(combo);
                Assert.True(dialog.Visible);
                // Screen point of the combo's bottom-right corner. The dialog's right edge is
                // expected to line up with it, and its top with the combo's bottom.
                var under = combo.PointToScreen(new Point(combo.Width, combo.Height));
                Assert.Equal(new Point(under.X - dialog.Width, under.Y), dialog.Location);

                Pick(dialog, Color.Teal);
                Assert.Equal(Color.Teal, combo.SelectedColor);
                // Taking a pick closes the dialog and raises exactly one change on the combo.
                Assert.False(dialog.Visible);
                Assert.Equal(1, changes);
            }
        }
    }
}
