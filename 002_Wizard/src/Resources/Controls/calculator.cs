using System.Windows.Controls;

namespace Wizard.Resources.Controls
{
    /// <summary>
    /// The place of the ratio calculator on the axis configuration page, which keeps it hidden and
    /// opens the calculator as a dialog instead.
    /// </summary>
    public class calculator : UserControl
    {
    }
}
