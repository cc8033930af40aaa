/*
 * Rounds a value to the text box's DecimalPlace with the given midpoint rule before setting it.
 * For example, 2.5 at 0 places becomes 2 with ToEven and 3 with AwayFromZero.
 */
using System;
using NorroRio.Controls;

namespace NorroRio.ProjectARC.Extentions
{
    public static class NumericTextBoxExtensions
    {
        public static void SetValueRounded(this NumericTextBox textBox, double value, MidpointRounding rounding)
        {
            textBox.SetValue(Math.Round(value, textBox.DecimalPlace, rounding));
        }
        public static void SetValueRounded(this NumericTextBox textBox, decimal value, MidpointRounding rounding)
        {
            textBox.SetValue(Math.Round(value, textBox.DecimalPlace, rounding));
        }
    }
}
