/*
 * Moves the rigid-tapping spindle settings between data.SpindleSetup and this page's controls. On
 * Save it also packs three of the check-box flags into a numeric bit field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Wizard.Plc;
using Wizard.Plc.Function;
using Wizard.Utility;

namespace Wizard.Pages.Views
{
    public partial class RigidTapping : Page, IWizardPage
    {

        private Data data;

        public RigidTapping(Data data)
        {
            // InitializeComponent creates the named controls that Load fills, so it must run
            // first.
            this.InitializeComponent();
            Load(data);
        }

        /// <summary>
        /// The M-function fields are shown with an "M" prefix. Save strips it again, and takes the
        /// number without it too.
        /// </summary>
        public void Load(Data data)
        {
            // Kept so that Save writes into this same object.
            this.data = data;

            rigidTappingEnableCheckBox.IsChecked = data.SpindleSetup.rigidTappingIsEnabled;
            rigidTappingDoNotWaitForIndexPulseCheckBox.IsChecked = data.SpindleSetup.doNotWaitForIndexPulse;
            rigidTappingAllowSpindleOverrideCheckBox.IsChecked = data.SpindleSetup.allowSpindleOverride;
            rigidTappingSpindleEncoderEnabledCheckBox.IsChecked =  data.SpindleSetup.isSpindleEncoderEnabled;
            rigidTappingMinRigidTappingSpinSpeedTextBox.Text = data.SpindleSetup.minimumRigidTappingRpm.ToString();
            rigidTappingDurationOfMinSpinSpeedTextBox.Text = data.SpindleSetup.durationforMinTappingRpm.ToString();
            rigidTappingSpindleDriftTextBox.Text =data.SpindleSetup.spindleDrift.ToString();
            rigidTappingSpindleAccelTextBox.Text = data.SpindleSetup.spindleDecelTime.ToString();
            rigidTappingAccelDistTextBox.Text = data.SpindleSetup.rigidTappingAccelDistance.ToString();
            rigidTappingZSyncDistTextBox.Text = data.SpindleSetup.rigidTappingSyncDistance.ToString();
            rigidTappingMFuncBottomOfHole84TextBox.Text = "M" + data.SpindleSetup.mfuncToRunBottomOfG84.ToString();
            rigidTappingMFuncBottomOfHole74TextBox.Text = "M" + data.SpindleSetup.mfuncToRunBottomOfG74.ToString();
        }

        /// <summary>
        /// Writes the controls back into data.SpindleSetup. Returns false, and so keeps the page
        /// open, when any numeric box fails to parse.
        /// </summary>
        public bool Save()
        {
            if (rigidTappingEnableCheckBox.IsChecked.Value)
            {
                data.SpindleSetup.rigidTappingIsEnabled = true;
            }
            else
            {
                data.SpindleSetup.rigidTappingIsEnabled = false;
            }
            // An empty box, or one that is not a number, keeps the page open with a message.
            try
            {
                // Fields are parsed and stored one at a time. If a later box fails,
                // rigidTappingIsEnabled and the fields before it are already written, while the
                // two flags and the bit field below keep their old values.
                data.SpindleSetup.minimumRigidTappingRpm = Convert.ToDouble(rigidTappingMinRigidTappingSpinSpeedTextBox.Text);
                data.SpindleSetup.durationforMinTappingRpm = Convert.ToDouble(rigidTappingDurationOfMinSpinSpeedTextBox.Text);
                data.SpindleSetup.spindleDrift = Convert.ToDouble(rigidTappingSpindleDriftTextBox.Text);
                data.SpindleSetup.spindleDecelTime = Convert.ToDouble(rigidTappingSpindleAccelTextBox.Text);
                data.SpindleSetup.rigidTappingAccelDistance = Convert.ToDouble(rigidTappingAccelDistTextBox.Text);
                data.SpindleSetup.rigidTappingSyncDistance = Convert.ToDouble(rigidTappingZSyncDistTextBox.Text);
                // TrimStart drops the leading "M", so "M5" and "5" are both stored as 5.
                data.SpindleSetup.mfuncToRunBottomOfG84 = Convert.ToDouble(rigidTappingMFuncBottomOfHole84TextBox.Text.TrimStart('M', 'm'));
                data.SpindleSetup.mfuncToRunBottomOfG74 = Convert.ToDouble(rigidTappingMFuncBottomOfHole74TextBox.Text.TrimStart('M', 'm'));
            }
            catch (FormatException)
            {
                MessageUtils.ShowErrorMessage("Each box needs a number.");
                return false;
            }
            data.SpindleSetup.doNotWaitForIndexPulse = (bool)rigidTappingDoNotWaitForIndexPulseCheckBox.IsChecked;
            data.SpindleSetup.allowSpindleOverride = (bool)rigidTappingAllowSpindleOverrideCheckBox.IsChecked;
            // The bit field is rebuilt from zero on each save, so repeated saves do not add up.
            // Enabled adds 1, do-not-wait adds 2 and override adds 4, so enabled with override
            // gives 5.
            data.SpindleSetup.rigidTappingEnabledBits = 0.0;

            if (data.SpindleSetup.rigidTappingIsEnabled)
            {
                data.SpindleSetup.rigidTappingEnabledBits += 1.0;
            }
            if (data.SpindleSetup.doNotWaitForIndexPulse)
            {
                data.SpindleSetup.rigidTappingEnabledBits += 2.0;
            }
            if (data.SpindleSetup.allowSpindleOverride)
            {
                data.SpindleSetup.rigidTappingEnabledBits += 4.0;
            }

            return true;
        }
    }
}
