/*
 * A text box that limits typing to a decimal number and can round and clamp the value when focus
 * leaves. OnKeyPress builds the text as it would look after the key and rejects the key if that
 * text breaks the sign, digit-count or decimal-point rules set by the properties. SetValue writes
 * the number with DecimalPlace fixed decimals in invariant culture, and the Get methods parse it
 * back, giving 0 for anything that isn't a number. OnValidating ties these together: it parses,
 * optionally rounds, clamps to Minimum..Maximum and rewrites the text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace NorroRio.Controls
{
    /// <summary>
    /// 数値だけを入力するテキストボックス
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            // These defaults put no practical limit on range or integer digits; DecimalPlace stays
            // 0, so by default no decimal point can be typed.
            Maximum = decimal.MaxValue;
            Minimum = decimal.MinValue;
            DecimalDigits = 28;
        }

        /// <summary>
        /// 最大値
        /// </summary>
        public decimal Maximum { get; set; }

        /// <summary>
        /// 最小値
        /// </summary>
        public decimal Minimum { get; set; }

        /// <summary>
        /// 小数点以下の桁数
        /// </summary>
        [DefaultValue(0)]
        public int DecimalPlace { get; set; }

        /// <summary>
        /// 整数部の桁数
        /// </summary>
        public int DecimalDigits { get; set; }

        /// <summary>
        /// マイナスの入力を許可するか
        /// </summary>
        [DefaultValue(false)]
        public bool AllowMinus { get; set; }

        /// <summary>
        /// 入力確定時の処理
        /// </summary>
        [DefaultValue(ValidateRangeAction.None)]
        public ValidateRangeAction ValidateAction { get; set; }

        public void SetValue(int value)
        {
            SetValue((decimal)value);
        }

        public void SetValue(double value)
        {
            // Converting a double that is NaN, infinite or beyond decimal's range throws
            // OverflowException.
            SetValue((decimal)value);
        }

        public void SetValue(decimal value)
        {
            // Example: DecimalPlace 2 and value 3.5 give "3.50".
            Text = value.ToString("F" + DecimalPlace, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 入力値を取得する。数値でなければ 0。
        /// </summary>
        private decimal GetDecimalValue()
        {
            decimal value;
            return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        public int GetInt32Value()
        {
            // The cast truncates toward zero, e.g. 2.9 gives 2; a value beyond the int range
            // throws OverflowException.
            return (int)GetDecimalValue();
        }

        public double GetDoubleValue()
        {
            return (double)GetDecimalValue();
        }

        public float GetSingleValue()
        {
            return (float)GetDecimalValue();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Control characters such as Backspace pass through unchecked.
            if (char.IsControl(e.KeyChar)) return;

            // 入力後の文字列が数値の書式に合わない文字は受け付けない。
            var text = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            // Example: "-12.3" becomes "12" and "3"; the leading minus is trimmed first so it
            // doesn't count toward the integer digits.
            var parts = text.TrimStart('-').Split('.');
            // Rules: only digits, '.' and '-' may be typed; a minus needs AllowMinus and may only
            // sit at the first position; one point at most, and only if DecimalPlace is above 0;
            // the integer part holds at most DecimalDigits digits and the fraction at most
            // DecimalPlace.
            var valid = (char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == '-')
                && (AllowMinus || !text.Contains("-")) && text.LastIndexOf('-') <= 0
                && parts.Length <= (DecimalPlace > 0 ? 2 : 1)
                && parts[0].Length <= DecimalDigits && (parts.Length < 2 || parts[1].Length <= DecimalPlace);
            e.Handled = !valid;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // None skips all processing, and empty text stays empty rather than being turned into
            // 0 and clamped.
            if (ValidateAction == ValidateRangeAction.None || Text.Length == 0) return;

            var value = GetDecimalValue();
            if (ValidateAction == ValidateRangeAction.Rounding)
            {
                // Example: DecimalPlace 1 turns 2.46 into 2.5; Clamp skips this step.
                value = Math.Round(value, DecimalPlace);
            }
            // Example: 150 with Maximum 100 becomes 100; if Minimum exceeds Maximum the result is
            // Maximum. Going through SetValue also formats the text to DecimalPlace decimals.
            SetValue(Math.Min(Math.Max(value, Minimum), Maximum));
        }
    }
}
