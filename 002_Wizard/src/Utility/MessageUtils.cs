/*
 * Shows modal message boxes under the shared title from the string resources, as errors or as
 * warnings; FileOps reports unreadable files through the error one.
 */
using System.Windows;
using Wizard.Resources.Strings;

namespace Wizard.Utility
{
    public static class MessageUtils
    {
        public static void ShowErrorMessage(string message)
        {
            MessageBox.Show(message, Messages.MessageboxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, Messages.MessageboxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
