/*
 * Checks the composite editor made of a number box and an "invalid" check box. The tests cover
 * three things: checking invalid disables the number while its value stays, the two children do
 * not overlap once laid out, and which child key presses come out as the editor's own KeyDown.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class NumericAndInvalidityEditorUITests
    {
        [Fact]
        public void CheckingInvalidDisablesTheNumber()
        {
            using (var form = new Form())
            {
                var editor = new NumericAndInvalidityEditorUI { Maximum = 50, Minimum = -50, DecimalPlaces = 1, Value = 12.5m, InvalidCheckText = "無効" };
                form.Controls.Add(editor);
                form.Show();
                // The form is shown and messages pumped so the children have their laid-out bounds
                // before the overlap check.
                Application.DoEvents();
                var number = editor.Controls.OfType<NumericUpDownEx>().Single();
                var check = editor.Controls.OfType<CheckBox>().Single();
                Assert.True(number.Enabled);
                Assert.False(check.Bounds.IntersectsWith(number.Bounds));

                editor.IsInvalid = true;
                Assert.False(number.Enabled);
                // Marking the value invalid leaves Value at 12.5 rather than clearing it.
                Assert.Equal(12.5m, editor.Value);
            }
        }

        [Fact]
        public void PassesOnTheNumbersKeysButOnlyReturnAndEscapeFromTheCheckbox()
        {
            using (var editor = new NumericAndInvalidityEditorUI())
            {
                var keys = new System.Collections.Generic.List<Keys>();
                editor.KeyDown += (s, e) => keys.Add(e.KeyData);
                // OnKeyDown is protected, so it is invoked by reflection on each child as if the
                // key arrived there.
                var onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                var number = editor.Controls.OfType<NumericUpDownEx>().Single();
                var check = editor.Controls.OfType<CheckBox>().Single();
                onKeyDown.Invoke(number, new object[] { new KeyEventArgs(Keys.D5) });
                onKeyDown.Invoke(check, new object[] { new KeyEventArgs(Keys.Space) });
                onKeyDown.Invoke(check, new object[] { new KeyEventArgs(Keys.Escape) });
                // The digit from the number box is passed on. From the check box, Space is held
                // back while Escape is passed on, so the list holds D5 then Escape, in that order.
                Assert.Equal(new[] { Keys.D5, Keys.Escape }, keys.ToArray());
            }
        }
    }
}
