using System.Windows.Controls;

namespace Wizard.Pages.Views
{
    /// <summary>
    /// Interaction logic for Saving.xaml
    /// </summary>
    public partial class Saving : Page
    {
        /// <summary>
        /// Status page with no inputs. It has no Load or Save.
        /// </summary>
        public Saving()
        {
            this.InitializeComponent();
        }
    }
}
