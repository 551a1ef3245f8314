/*
 * Edits the PWM part of the shared Data object and the global spindle-type code held in
 * MainWindow.wizardSettings. Load copies the stored values into the controls, and Save copies them
 * back, scaling the minimum by ten when the velocity-range box is clear. Clicking the PWM box or
 * one of the four spindle-type boxes acts at once, without waiting for Save: it rewrites the
 * frequency text and reassigns the PLC output definitions in data.Plc. Lost-focus handlers put
 * out-of-limit numbers back to their saved values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Wizard.Plc;
using Wizard.Plc.Function;
using Wizard.Utility;

namespace Wizard.Pages.Views
{
    public partial class PWMSetup : Page, IWizardPage
    {

        /// <summary>
        /// The Data object passed to Load. Save and the click handlers change it in place, and the
        /// focus handlers restore fields from its saved values.
        /// </summary>
        private Data data;

        public PWMSetup(Data data)
        {
            // InitializeComponent creates the named controls, so it has to run before Load writes
            // to them.
            this.InitializeComponent();
            Load(data);
        }

        public void Load(Data data)
        {
            // Kept so that Save and every event handler work on this same object later.
            this.data = data;

            // isPWMEnabled only reflects whether the last saved frequency was nonzero, because
            // Save derives it from the frequency text and not from this box.
            pwmEnableBox.IsChecked = data.PWMSetup.isPWMEnabled;
            inverseEnableBox.IsChecked = data.PWMSetup.isinverseEnabled;
            rangeEnableBox.IsChecked = data.PWMSetup.PWMVelcoity100;
            fequencyInput.Text = data.PWMSetup.PWMFrequency.ToString();
            // The stored minimum is scaled. With PWMVelcoity100 false the box shows ten times the
            // stored value, so a stored 2.5 shows as 25. With it true the stored value shows
            // unchanged. Save and MinSInput_LostFocus undo the same scaling.
            if (data.PWMSetup.PWMVelcoity100 == false)
            {
                MinSInput.Text = (data.PWMSetup.minimums*10).ToString();
            }
            else
            {
                MinSInput.Text = data.PWMSetup.minimums.ToString();
            }
            // JTechON codes: 1 is laser, 2 is BLDC, 3 is VFD. Any other value shows Default.
            if (MainWindow.wizardSettings.JTechON == 1)
            {
                jtechRadio.IsChecked = true;
            }
            else if (MainWindow.wizardSettings.JTechON == 2)
            {
                BLDCRadio.IsChecked = true;
            }
            else if (MainWindow.wizardSettings.JTechON == 3)
            {
                VFDRadio.IsChecked = true;
            }
            else
            {
                defaultRadio.IsChecked = true;
            }
        }

        public bool Save()
        {
            // PWM counts as enabled exactly when the frequency text parses to a nonzero number.
            // pwmEnableBox is not read here, so it matters only through the frequency text its
            // click handler writes.
            if (Convert.ToDouble(fequencyInput.Text) == 0)
            {
                data.PWMSetup.isPWMEnabled = false;
            }
            else
            {
                data.PWMSetup.isPWMEnabled = true;
            }
            data.PWMSetup.isinverseEnabled = inverseEnableBox.IsChecked.Value;
            data.PWMSetup.PWMVelcoity100 = rangeEnableBox.IsChecked.Value;
            data.PWMSetup.PWMFrequency = Convert.ToDouble(fequencyInput.Text);
          
            // Reverses the scaling done in Load: with the range box clear, a typed 25 is stored as
            // 2.5.
            if (rangeEnableBox.IsChecked == false)
            {
                data.PWMSetup.minimums = Convert.ToDouble(MinSInput.Text) / 10;
            }
            else
            {
                data.PWMSetup.minimums = Convert.ToDouble(MinSInput.Text);
            }
            // Default is written as 0. If no spindle-type box is checked, JTechON keeps its
            // previous value.
            if (jtechRadio.IsChecked.Value)
            {
                MainWindow.wizardSettings.JTechON = 1;
            }
            else if (BLDCRadio.IsChecked.Value)
            {
                MainWindow.wizardSettings.JTechON = 2;
            }
            else if (VFDRadio.IsChecked.Value)
            {
                MainWindow.wizardSettings.JTechON = 3;
            }
            else if (defaultRadio.IsChecked.Value)
            {
                MainWindow.wizardSettings.JTechON = 0;
            }
      
            return true;
        }

        /////////////////////////////////////////////////////////////////////////
        #region NUMERICAL INPUT VALIDATION
        /////////////////////////////////////////////////////////////////////////
        private void frequencyInput_LostFocus(object sender, RoutedEventArgs e)
        {
            // The sender is the frequency text box. Its text is checked against the limits 24000
            // and 0 by the shared validator.
            string value = ((System.Windows.Controls.TextBox)sender).Text;

            bool isValid = Wizard.Utility.Validation.Limit.CheckLimitValue(24000, 0, value);

            // A rejected entry is replaced by the last saved frequency, not by whatever the box
            // held before the edit.
            if (!isValid)
            {
                ((System.Windows.Controls.TextBox)sender).Text = (data.PWMSetup.PWMFrequency).ToString();
            }
        }
        #endregion
        /////////////////////////////////////////////////////////////////////////
        #region PWM SETUP RADIO BUTTONS
        /////////////////////////////////////////////////////////////////////////

        private void pwmEnableBox_Click(object sender, RoutedEventArgs e)
        {
            // Checking the box sets a default frequency of 1000, then assigns IO 2 to every
            // definition whose display name is OUTPUT2 and selects it. Unlike the spindle-type
            // handlers, this clears no other outputs.
            if (((System.Windows.Controls.CheckBox)sender).IsChecked.Value == true)
            {
                fequencyInput.Text = "1000";
                // Matches on DisplayName only, so every definition with that name is moved,
                // whatever its function type.
                foreach (Wizard.Plc.Definition check in this.data.Plc.Definitions.All)
                {
                    if (check.Function.DisplayName == "OUTPUT2")
                    {
                        check.IONumber = 2;
                        check.IsSelected = true;
                    }
                }
            }
            else
            {
                // Unchecking only writes 0 to the frequency, which Save then stores as PWM
                // disabled. Output assignments made when the box was checked stay in place.
                fequencyInput.Text = "0";
            }
            
        }

        /// <summary>
        /// Selects the default layout. The other three type boxes are cleared, PWM is switched on
        /// at 1000, Output definitions on IO 1 to 8 are freed, and then the loaded drive's own
        /// outputs are copied in. Nothing happens when the box is being unchecked.
        /// </summary>
        private void defaultRadio_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked.Value == true)
            {
                //OUTPUT LOGIC

                jtechRadio.IsChecked = false;
                // Unchecking the sibling boxes in code keeps one type selected. This matters
                // because Save takes the first checked box in the order laser, BLDC, VFD, default.
                VFDRadio.IsChecked = false;
                BLDCRadio.IsChecked = false;
                pwmEnableBox.IsChecked = true;
                fequencyInput.Text = "1000";

                // Only definitions whose Function is an Output are freed, and a definition on IO 0
                // or above 8 keeps its number. Clearing comes first, so no earlier layout is left
                // beside the one placed below.
                var outputsToClear = data.Plc.Definitions.All.FindAll(x => x.Function is Wizard.Plc.Function.Output);
                foreach (Wizard.Plc.Definition check in outputsToClear)
                {

                    // The eight checks run in turn on the same definition. Once one of them sets
                    // IONumber to 0, none of the later ones match, so each definition is freed at
                    // most once.
                    if (check.IONumber == 1)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 2)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 3)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 4)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 5)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 6)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 7)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 8)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }

                }
                // Every definition is compared with every output of the loaded drive by display
                // name. A match takes that output's IO number and is selected. If several drive
                // outputs share a display name, the last one in the drive's list wins.
                foreach (Wizard.Plc.Definition check in this.data.Plc.Definitions.All)
                {
                    foreach (Wizard.Plc.Definition temp in this.data.DriveType.LoadedDrive.Outputs)
                    {
                        if (check.Function.DisplayName == temp.Function.DisplayName)
                        {
                            check.IONumber = temp.IONumber;
                            check.IsSelected = true;
                        }
                        
                    }
                }
            }
           
             
        }

        /// <summary>
        /// Clears outputs in the same way as defaultRadio_Click, then places a fixed laser layout:
        /// NoFaultOut on IO 1, PWMOutput on 2, LaserEnable on 4 and LaserReset on 7. IO 3, 5, 6 and
        /// 8 are left free.
        /// </summary>
        private void jtechRadio_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked.Value == true)
            {
                //OUTPUT LOGIC
                defaultRadio.IsChecked = false;
                VFDRadio.IsChecked = false;
                BLDCRadio.IsChecked = false;
                pwmEnableBox.IsChecked = true;
                fequencyInput.Text = "1000";

                var outputsToClear= data.Plc.Definitions.All.FindAll(x=>x.Function is Wizard.Plc.Function.Output);
                foreach (Wizard.Plc.Definition check in outputsToClear)
                { 
                    
                      if(check.IONumber == 1)
                      { 
                        check.IONumber = 0;
                        check.IsSelected = false;
                      }
                    if (check.IONumber == 2)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 3)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 4)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 5)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 6)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 7)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 8)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }

                }

                foreach (Wizard.Plc.Definition check in this.data.Plc.Definitions.All)
                {  
                    
                    if (check.Function.DisplayName== "NoFaultOut")
                    { 
                        check.IONumber = 1;
                        check.IsSelected = true;
                    }
                    // PWMOutput is matched on Function.Name, while the other outputs here are
                    // matched on DisplayName.
                    if (check.Function.Name == "PWMOutput")
                    { 
                        check.IONumber = 2;
                        check.IsSelected = true;
                       
                    }
                    if (check.Function.DisplayName == "LaserEnable")
                    { 
                        check.IONumber = 4;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "LaserReset")
                    { 
                        check.IONumber = 7;
                        check.IsSelected = true;
                    }

                }

            }
        }

        /// <summary>
        /// BLDC layout: IO 1, 2, 4 and 7 as in the laser layout, plus SpinFWD on 5, SpinREV on 6
        /// and PWMSelect on 8. After clearing, only IO 3 stays free.
        /// </summary>
        private void BLDCRadio_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked.Value == true)
            {
                //OUTPUT LOGIC
                defaultRadio.IsChecked = false;
                jtechRadio.IsChecked = false;
                VFDRadio.IsChecked = false;
                pwmEnableBox.IsChecked = true;
                fequencyInput.Text = "1000";

                var outputsToClear = data.Plc.Definitions.All.FindAll(x => x.Function is Wizard.Plc.Function.Output);
                foreach (Wizard.Plc.Definition check in outputsToClear)
                {

                    if (check.IONumber == 1)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 2)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 3)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 4)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 5)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 6)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 7)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 8)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }

                }

                foreach (Wizard.Plc.Definition check in this.data.Plc.Definitions.All)
                {

                    if (check.Function.DisplayName == "NoFaultOut")
                    {
                        check.IONumber = 1;
                        check.IsSelected = true;
                    }
                    if (check.Function.Name == "PWMOutput")
                    {
                        check.IONumber = 2;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "LaserEnable")
                    {
                        check.IONumber = 4;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "SpinFWD")
                    {
                        check.IONumber = 5;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "SpinREV")
                    {
                        check.IONumber = 6;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "LaserReset")
                    {
                        check.IONumber = 7;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "PWMSelect")
                    {
                        check.IONumber = 8;
                        check.IsSelected = true;
                    }

                }

            }
        }

        /// <summary>
        /// VFD layout: IO 1, 2, 4 and 7 as in the laser layout, plus VFDEnable on 5, VFDDirection
        /// on 6 and VFDResetOut on 8. IO 3 stays free.
        /// </summary>
        private void VFDRadio_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked.Value == true)
            {
                //OUTPUT LOGIC
                defaultRadio.IsChecked = false;
                jtechRadio.IsChecked = false;
                BLDCRadio.IsChecked = false;
                pwmEnableBox.IsChecked = true;
                fequencyInput.Text = "1000";

                var outputsToClear = data.Plc.Definitions.All.FindAll(x => x.Function is Wizard.Plc.Function.Output);
                foreach (Wizard.Plc.Definition check in outputsToClear)
                {

                    if (check.IONumber == 1)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 2)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 3)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 4)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 5)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 6)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 7)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }
                    if (check.IONumber == 8)
                    {
                        check.IONumber = 0;
                        check.IsSelected = false;
                    }

                }

                foreach (Wizard.Plc.Definition check in this.data.Plc.Definitions.All)
                {

                    if (check.Function.DisplayName == "NoFaultOut")
                    {
                        check.IONumber = 1;
                        check.IsSelected = true;
                    }
                    if (check.Function.Name == "PWMOutput")
                    {
                        check.IONumber = 2;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "LaserEnable")
                    {
                        check.IONumber = 4;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "VFDEnable")
                    {
                        check.IONumber = 5;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "VFDDirection")
                    {
                        check.IONumber = 6;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "LaserReset")
                    {
                        check.IONumber = 7;
                        check.IsSelected = true;
                    }
                    if (check.Function.DisplayName == "VFDResetOut")
                    {
                        check.IONumber = 8;
                        check.IsSelected = true;
                    }
                }

            }

        }
        #endregion

        /// <summary>
        /// Checks the minimum as displayed, not as stored, against the limits 50 and 0. So with the
        /// range box clear, the limits apply to ten times the value Save stores.
        /// </summary>
        private void MinSInput_LostFocus(object sender, RoutedEventArgs e)
        {
            string value = ((System.Windows.Controls.TextBox)sender).Text;

            bool isValid = Wizard.Utility.Validation.Limit.CheckLimitValue(50, 0, value);

            if (!isValid)
            {
                // On rejection the field reverts to the saved minimum, in the scale that
                // rangeEnableBox shows now and Save reads it in.
                if (rangeEnableBox.IsChecked == false)
                {
                    ((System.Windows.Controls.TextBox)sender).Text = (data.PWMSetup.minimums * 10).ToString();
                }
                else
                {
                    ((System.Windows.Controls.TextBox)sender).Text = data.PWMSetup.minimums.ToString();
                }
            }
        }
    }
}
