/*
 * A NumericUpDown variant that selects all text on focus, commits typed text when focus is lost,
 * refills blank text from Value, and cleans typed text before the base validation. Text that
 * begins with the decimal separator is replaced by 0. Fraction digits beyond DecimalPlaces are cut
 * off rather than rounded.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace NorroRio.ProjectARC.Controls
{
    /// <summary>
    /// 改良版NumericUpDownです。
    /// フォーカスを取ったときと失った時に特殊な動きをします。
    /// </summary>
    public class NumericUpDownEx : NumericUpDown
    {

        /// <summary>
        /// フォーカスを受け取ったときの動き
        /// </summary>
        /// <param name="e">基本クラスの引数とおなじ</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Selecting everything first means typing replaces the whole number.
            this.Select(0, this.Text.Length);
            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカスを失った時の動き
        /// </summary>
        /// <param name="e">基本クラスの引数と同じ</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Commits text that was typed but not yet validated, so Value matches what is shown
            // after leaving the control.
            this.ValidateEditText();
            base.OnLostFocus(e);
        }

        protected override void UpdateEditText()
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                // Blank text is refilled from Value so the base formatting has something to parse.
                this.Text = this.Value.ToString();
            }
            base.UpdateEditText();
        }

        protected override void ValidateEditText()
        {
            decimal d = 0.0M;
            // Text that does not parse skips the cleanup and goes straight to base validation.
            if (decimal.TryParse(this.Text, out d))
            {
                decimal pow = (decimal)Math.Pow(10, this.DecimalPlaces);
                string point = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                if (this.Text.StartsWith(point))
                {
                    // For example, ".5" parses as 0.5 but is reset to 0 here.
                    d = 0;
                    this.Text = d.ToString();
                }
                else if ((d * pow % pow) != 0)
                {
                    // This truncates toward zero rather than rounding, e.g. 1.239 with 2 places
                    // gives 123 and then 1.23.
                    d = Math.Truncate(d * pow) / pow;

                    // The test above holds for any value with a fractional part. The text is
                    // rewritten only when truncation changed it, so 1.23 with 2 places is left
                    // alone.
                    if (this.Text != d.ToString())
                    {
                        this.Text = d.ToString();
                    }
                }
            }
            base.ValidateEditText();
        }
    }
}
