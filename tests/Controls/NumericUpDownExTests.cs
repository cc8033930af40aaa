/*
 * Checks how the number box turns typed text into Value when it loses focus. The protected
 * OnLostFocus is invoked by reflection instead of really moving focus. Extra decimals are cut
 * rather than rounded, and text that begins with the decimal separator becomes zero.
 */
using System.Reflection;
using System.Windows.Forms;
using NorroRio.ProjectARC.Controls;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Controls
{
    public class NumericUpDownExTests
    {
        private static void LoseFocus(Control control)
        {
            typeof(Control).GetMethod("OnLostFocus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { System.EventArgs.Empty });
        }

        [Fact]
        public void CommitsTypedTextOnLostFocusCuttingExtraDecimals()
        {
            using (var form = new Form())
            {
                var number = new NumericUpDownEx { DecimalPlaces = 2, Maximum = 100 };
                form.Controls.Add(number);
                form.Show();
                number.Text = "1.239";
                LoseFocus(number);
                // With two decimal places, 1.239 becomes 1.23 and not 1.24: the third decimal is
                // dropped.
                Assert.Equal(1.23m, number.Value);

                // A scaled value past the int range is cut the same way.
                number.Maximum = 100000000000m;
                // Scaled by 100 this is 1234567890123, far past int's 2147483647, yet it still
                // gives 12345678901.23.
                number.Text = "12345678901.239";
                LoseFocus(number);
                Assert.Equal(12345678901.23m, number.Value);
            }
        }

        [Fact]
        public void TextStartingWithTheSeparatorBecomesZero()
        {
            using (var form = new Form())
            {
                var number = new NumericUpDownEx { DecimalPlaces = 1, Maximum = 10, Value = 5 };
                form.Controls.Add(number);
                form.Show();
                // Uses the current culture's separator, so the text is that separator followed by
                // 5. The expected result is 0, not 0.5 and not the earlier 5.
                number.Text = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "5";
                LoseFocus(number);
                Assert.Equal(0m, number.Value);
            }
        }
    }
}
