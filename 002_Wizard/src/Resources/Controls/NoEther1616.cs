using System.Windows.Controls;

namespace Wizard.Resources.Controls
{
    /// <summary>
    /// Stands where the expansion boards' inputs would be when the machine has none.
    /// </summary>
    public class NoEther1616 : UserControl
    {
        public NoEther1616()
        {
            Content = new TextBlock { Text = "No expansion boards are installed." };
        }
    }
}
