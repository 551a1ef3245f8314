using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Wizard.Utility.Validation
{
    /// <summary>
    /// Number checks for the pages' text boxes.
    /// </summary>
    public static class Number
    {
        /// <summary>
        /// True when the whole text is a number in the current culture.
        /// </summary>
        public static bool IsValidNumber(string text, out double result)
        {
            return double.TryParse(text, out result);
        }

        /// <summary>
        /// Drops every character that is not a digit, keeping the caret where it was.
        /// </summary>
        public static void ValidateTextBoxInputAsInteger(ref TextBox textBox)
        {
            string digits = new string(textBox.Text.Where(char.IsDigit).ToArray());
            if (digits != textBox.Text)
            {
                int caret = textBox.CaretIndex - (textBox.Text.Length - digits.Length);
                textBox.Text = digits;
                textBox.CaretIndex = caret < 0 ? 0 : caret;
            }
        }

        public static void ValidateTextBoxInputAsInteger(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            ValidateTextBoxInputAsInteger(ref textBox);
        }

        /// <summary>
        /// Refuses typed text that can't be part of a number: digits, a sign and a decimal
        /// separator.
        /// </summary>
        public static void ValidateTextBoxInputAsDouble(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(c => char.IsDigit(c) || c == '-' || c == '.' || c == ',');
        }

        /// <summary>
        /// A text that is not a number of 0 or more becomes "0".
        /// </summary>
        public static void IsTextBoxTextPositiveDouble(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (!(IsValidNumber(textBox.Text, out double value) && value >= 0))
                textBox.Text = "0";
        }

        /// <summary>
        /// A text that is not a number of 0 or less becomes "0".
        /// </summary>
        public static void IsTextBoxTextNegativeDouble(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (!(IsValidNumber(textBox.Text, out double value) && value <= 0))
                textBox.Text = "0";
        }
    }
}
