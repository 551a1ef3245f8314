/*
 * Settings page that moves three input-device options between its controls and data.InputDevices.
 * Load copies the stored values into a checkbox pair and the USB combo box, and Save writes the
 * control states back.
 */
using System.Windows.Controls;

namespace Wizard.Pages.Views
{
    /// <summary>
    /// Interaction logic for InputDevicesSetup.xaml
    /// </summary>
    public partial class InputDevicesSetup : Page, IWizardPage
    {
        /// <summary>
        /// Save casts the selected index straight to the USBOperatorControl enum, so these entries
        /// must follow that enum's numeric order.
        /// </summary>
        readonly string[] USBOperatorControl = { "None", "XKeys or Similar", "ShuttleXpress", "PC Keyboard"};
        private Data data;

        public InputDevicesSetup(Data data)
        {
            InitializeComponent();
            ComboBoxUSBOperatorControl.ItemsSource = USBOperatorControl;
            Load(data);
        }


        public void Load(Data data)
        {
            this.data = data;
            CheckBoxTouchScreen.IsChecked = data.InputDevices.TouchScreenEnabled;
            // The enum's numeric value becomes the list index; for example, a value of 2 selects
            // "ShuttleXpress".
            ComboBoxUSBOperatorControl.SelectedIndex = (int)data.InputDevices.USBOperatorControlType;
            CheckBoxVirtualControlPanel.IsChecked = data.InputDevices.VirtualControlPanelEnabled;
        }


        public bool Save()
        {
            // Convert.ToBoolean turns a null IsChecked, the indeterminate state, into false.
            data.InputDevices.TouchScreenEnabled =  System.Convert.ToBoolean(CheckBoxTouchScreen.IsChecked);
            data.InputDevices.USBOperatorControlType = (USBOperatorControl)ComboBoxUSBOperatorControl.SelectedIndex;
            data.InputDevices.VirtualControlPanelEnabled = System.Convert.ToBoolean(CheckBoxVirtualControlPanel.IsChecked);
            return true;
        }
    }
}
