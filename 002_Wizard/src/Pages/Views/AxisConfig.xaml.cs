/*
 * Provides the axis setup page of the wizard, where four motor axes each get steps per revolution,
 * turn ratio, backlash compensation, jog and maximum rates, acceleration, a label, linear or
 * rotary motion and reversal. Load copies the shared Data object into the controls, and Save
 * parses the controls back into it. LostFocus handlers check each field against a range with
 * Limit.CheckLimitValue and replace rejected text with "0" or with the stored value. The combo
 * boxes must be filled before Load runs, because Load selects entries from them. The ratio
 * calculator dialog writes steps per revolution and turn ratio into one axis row, and the page
 * reloads from Data once the dialog has closed.
 */
using System;
using System.Windows.Controls;
using Wizard.Dialogs;
using Wizard.Resources.Strings;
using Wizard.Utility;
using Wizard.Utility.Validation;

namespace Wizard.Pages.Views
{
    /// <summary>
    ///     Interaction logic for AxisConfig.xaml
    /// </summary>
    public partial class AxisConfig : Page, IWizardPage
    {
        /// <summary>
        /// Shared configuration object set by Load. Save writes into it, and the fast-jog and
        /// max-rate handlers read stored values from it.
        /// </summary>
        Data data;
        /// <summary>
        /// Calculator dialog. The constructor creates it so that Page_GotFocus can read IsActive
        /// before the button is ever clicked, and each click replaces it.
        /// </summary>
        CalculateAxisConfig calulateWindow;
        /// <summary>
        /// Two items per axis, index 0 "Linear" and index 1 "Rotary". Load indexes them with
        /// (int)LinearOrRotary, so that enum's values must be 0 or 1 or the lookup throws
        /// IndexOutOfRangeException.
        /// </summary>
        ComboBoxItem[] axis1LinearRotaryBoxContents;
        ComboBoxItem[] axis2LinearRotaryBoxContents;
        ComboBoxItem[] axis3LinearRotaryBoxContents;
        ComboBoxItem[] axis4LinearRotaryBoxContents;
        /// <summary>
        /// Two items per axis, index 0 "N" and index 1 "Y". These map to AxisReversed false and
        /// true through SelectedIndex in Load and Save.
        /// </summary>
        ComboBoxItem[] axis1ReversalBoxContents;
        ComboBoxItem[] axis2ReversalBoxContents;
        ComboBoxItem[] axis3ReversalBoxContents;
        ComboBoxItem[] axis4ReversalBoxContents;
        /// <summary>
        /// Set after the calculator dialog closes and cleared by Page_GotFocus, so the reload it
        /// triggers happens only once per dialog.
        /// </summary>
        private bool calc_opened = false;
        /// <summary>
        ///     axisconfig
        /// </summary>
        public AxisConfig(Data data)
        {
            // Must run first because every named control used below is created from the markup
            // here.
            InitializeComponent();
            // Fills the combo boxes and the ComboBoxItem arrays before Load, which selects label
            // strings and indexes those arrays.
            LoadComboBoxContents();
            UpdateUnitLabels();
            SetTextBoxToolTips();
            // Load also assigns the data field, so every method that reads data depends on this
            // call.
            Load(data);
            // The calculator gets the same Data instance as the page.
            calulateWindow = new CalculateAxisConfig(data);
            // The calculator area and its button start hidden, so ratiocalcButton_Click runs only
            // once something makes the button visible.
            Calculator.Visibility = System.Windows.Visibility.Hidden;
            ratiocalcButton.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Public so the wizard can refresh the page from another Data instance. Page_GotFocus also
        /// calls it after the calculator closes. It only sets values and selections, so repeated
        /// calls add no combo items.
        /// </summary>
        public void Load(Data data)
        {
            this.data = data;

            // Position 0 to 3 maps to Axis1 to Axis4. The loop bound Constants.NumAxes must not
            // exceed these four entries.
            Axis[] axisArray = { data.Axis1, data.Axis2, data.Axis3, data.Axis4 };

            for (int axisNum = 0; axisNum < Constants.NumAxes; axisNum++)
            {
                // check to see what we need
                int index = axisNum + 1;
                // Control names are built from the axis number. For index 2 this gives
                // "axis2StepsPerRevInput". If a name is missing, FindName returns null and the
                // Text assignment below throws NullReferenceException.
                var stepsPerRevInput = (TextBox)FindName("axis" + index + "StepsPerRevInput");
                var turnRatioInput = (TextBox)FindName("axis" + index + "TurnRatioInput");
                var lashCompInput = (TextBox)FindName("axis" + index + "LashCompInput");
                var fastJogRateInput = (TextBox)FindName("axis" + index + "FastJogRateInput");
                var slowJogRateInput = (TextBox)FindName("axis" + index + "SlowJogRateInput");
                var maxRateInput = (TextBox)FindName("axis" + index + "MaxRateInput");
                var accelRateInput = (TextBox)FindName("axis" + index + "AccelRateInput");
                var labelBox = (ComboBox)FindName("axis" + index + "LabelBox");

                stepsPerRevInput.Text = axisArray[axisNum].StepsPerRev.ToString();
                turnRatioInput.Text = axisArray[axisNum].TurnRatio.ToString();
                lashCompInput.Text = axisArray[axisNum].LashComp.ToString();
                fastJogRateInput.Text = axisArray[axisNum].FastJogRate.ToString();
                slowJogRateInput.Text = axisArray[axisNum].SlowJogRate.ToString();
                maxRateInput.Text = axisArray[axisNum].MaxRate.ToString();
                accelRateInput.Text = axisArray[axisNum].AccelRate.ToString();
                // The stored label character is turned into a one-letter string so that it can
                // match the string items added in LoadComboBoxContents, such as 'Z' to "Z".
                labelBox.SelectedItem = axisArray[axisNum].Label.ToString();
            }

            // For example, LinearOrRotary with value 1 selects the "Rotary" ComboBoxItem object of
            // that axis.
            axis1LinearRotaryBox.SelectedValue = axis1LinearRotaryBoxContents[(int)data.Axis1.LinearOrRotary];
            axis2LinearRotaryBox.SelectedValue = axis2LinearRotaryBoxContents[(int)data.Axis2.LinearOrRotary];
            axis3LinearRotaryBox.SelectedValue = axis3LinearRotaryBoxContents[(int)data.Axis3.LinearOrRotary];
            axis4LinearRotaryBox.SelectedValue = axis4LinearRotaryBoxContents[(int)data.Axis4.LinearOrRotary];
            // A reversed axis selects index 1, which is the "Y" item.
            axis1ReversalBox.SelectedIndex = data.Axis1.AxisReversed ? 1 : 0;
            axis2ReversalBox.SelectedIndex = data.Axis2.AxisReversed ? 1 : 0;
            axis3ReversalBox.SelectedIndex = data.Axis3.AxisReversed ? 1 : 0;
            axis4ReversalBox.SelectedIndex = data.Axis4.AxisReversed ? 1 : 0;

            // All axes share a single drive delay in AxisConfig, and axis 1's box is the editable
            // one.
            axis1DriveEnableDelayInput.Text = data.AxisConfig.driveDelay.ToString();

            // The three extra boxes are enabled only while their text is written, then disabled
            // again below, so they show the shared value without accepting edits.
            axis2DriveEnableDelayInput.IsEnabled = true;
            axis3DriveEnableDelayInput.IsEnabled = true;
            axis4DriveEnableDelayInput.IsEnabled = true;
            axis2DriveEnableDelayInput.Text = data.AxisConfig.driveDelay.ToString();
            axis3DriveEnableDelayInput.Text = data.AxisConfig.driveDelay.ToString();
            axis4DriveEnableDelayInput.Text = data.AxisConfig.driveDelay.ToString();
            // Disable additional fields which will be synced to axis 1 drive delay value
            axis2DriveEnableDelayInput.IsEnabled = false;
            axis3DriveEnableDelayInput.IsEnabled = false;
            axis4DriveEnableDelayInput.IsEnabled = false;

            // The linear and rotary jog increments are page-wide values, not per-axis values.
            basicJogIncrementInput.Text = data.AxisConfig.linearJogIncrement.ToString();
            rotaryJogIncrementInput.Text = data.AxisConfig.rotaryJogIncrement.ToString();
        }

        public bool Save()
        {
            // Steps per revolution for all four axes come first, followed by turn ratio, jog
            // rates, max rate, motion type, label, reversal, acceleration, delays and lash
            // compensation.
            data.Axis1.StepsPerRev = Convert.ToDouble(axis1StepsPerRevInput.Text);
            data.Axis2.StepsPerRev = Convert.ToDouble(axis2StepsPerRevInput.Text);
            data.Axis3.StepsPerRev = Convert.ToDouble(axis3StepsPerRevInput.Text);
            data.Axis4.StepsPerRev = Convert.ToDouble(axis4StepsPerRevInput.Text);

            data.Axis1.TurnRatio = Convert.ToDouble(axis1TurnRatioInput.Text);
            data.Axis2.TurnRatio = Convert.ToDouble(axis2TurnRatioInput.Text);
            data.Axis3.TurnRatio = Convert.ToDouble(axis3TurnRatioInput.Text);
            data.Axis4.TurnRatio = Convert.ToDouble(axis4TurnRatioInput.Text);

            data.Axis1.FastJogRate = Convert.ToDouble(axis1FastJogRateInput.Text);
            data.Axis2.FastJogRate = Convert.ToDouble(axis2FastJogRateInput.Text);
            data.Axis3.FastJogRate = Convert.ToDouble(axis3FastJogRateInput.Text);
            data.Axis4.FastJogRate = Convert.ToDouble(axis4FastJogRateInput.Text);

            data.Axis1.SlowJogRate = Convert.ToDouble(axis1SlowJogRateInput.Text);
            data.Axis2.SlowJogRate = Convert.ToDouble(axis2SlowJogRateInput.Text);
            data.Axis3.SlowJogRate = Convert.ToDouble(axis3SlowJogRateInput.Text);
            data.Axis4.SlowJogRate = Convert.ToDouble(axis4SlowJogRateInput.Text);

            // The 'N' test reads the label already stored in Data, because labels are copied from
            // the combo boxes only further down. An axis stored as 'N' keeps its previous MaxRate.
            if (data.Axis1.Label != 'N')
            {
                // HandleMaxRate stores the max-rate box text only when it is a valid number.
                HandleMaxRate(axis1MaxRateInput, data.Axis1, axis1FastJogRateInput, axis1SlowJogRateInput);
            }

            if (data.Axis2.Label != 'N')
            {
                HandleMaxRate(axis2MaxRateInput, data.Axis2, axis2FastJogRateInput, axis2SlowJogRateInput);
            }

            if (data.Axis3.Label != 'N')
            {
                HandleMaxRate(axis3MaxRateInput, data.Axis3, axis3FastJogRateInput, axis3SlowJogRateInput);
            }

            if (data.Axis4.Label != 'N')
            {
                HandleMaxRate(axis4MaxRateInput, data.Axis4, axis4FastJogRateInput, axis4SlowJogRateInput);
            }

            // The item order in LoadComboBoxContents makes index 0 Linear and index 1 Rotary.
            data.Axis1.LinearOrRotary = (AxisMotionType)axis1LinearRotaryBox.SelectedIndex;
            data.Axis2.LinearOrRotary = (AxisMotionType)axis2LinearRotaryBox.SelectedIndex;
            data.Axis3.LinearOrRotary = (AxisMotionType)axis3LinearRotaryBox.SelectedIndex;
            data.Axis4.LinearOrRotary = (AxisMotionType)axis4LinearRotaryBox.SelectedIndex;

            // Takes the first character of the selected label string, so "Z" becomes 'Z'. With no
            // selection, SelectedItem is null and indexing it throws.
            data.Axis1.Label = ((string)axis1LabelBox.SelectedItem)[0];
            data.Axis2.Label = ((string)axis2LabelBox.SelectedItem)[0];
            data.Axis3.Label = ((string)axis3LabelBox.SelectedItem)[0];
            data.Axis4.Label = ((string)axis4LabelBox.SelectedItem)[0];

            // Index 1 is the "Y" item, which means reversed.
            data.Axis1.AxisReversed = axis1ReversalBox.SelectedIndex == 1 ? true : false;
            data.Axis2.AxisReversed = axis2ReversalBox.SelectedIndex == 1 ? true : false;
            data.Axis3.AxisReversed = axis3ReversalBox.SelectedIndex == 1 ? true : false;
            data.Axis4.AxisReversed = axis4ReversalBox.SelectedIndex == 1 ? true : false;

            data.Axis1.AccelRate = Convert.ToDouble(axis1AccelRateInput.Text);
            data.Axis2.AccelRate = Convert.ToDouble(axis2AccelRateInput.Text);
            data.Axis3.AccelRate = Convert.ToDouble(axis3AccelRateInput.Text);
            data.Axis4.AccelRate = Convert.ToDouble(axis4AccelRateInput.Text);

            // Only axis 1's box is read, because the boxes for axes 2 to 4 are disabled copies of
            // the same value.
            data.AxisConfig.driveDelay = Convert.ToDouble(axis1DriveEnableDelayInput.Text);

            data.AxisConfig.rotaryJogIncrement = Convert.ToDouble(rotaryJogIncrementInput.Text);
            data.AxisConfig.linearJogIncrement = Convert.ToDouble(basicJogIncrementInput.Text);

            data.Axis1.LashComp = Convert.ToDouble(axis1LashCompInput.Text);
            data.Axis2.LashComp = Convert.ToDouble(axis2LashCompInput.Text);
            data.Axis3.LashComp = Convert.ToDouble(axis3LashCompInput.Text);
            data.Axis4.LashComp = Convert.ToDouble(axis4LashCompInput.Text);

            return true;
        }

        /// <summary>
        /// Call this once, before Load. It appends to Items without clearing them, so a second call
        /// would duplicate every entry.
        /// </summary>
        public void LoadComboBoxContents()
        {
            ComboBox[] axisLabelBox = new ComboBox[Constants.NumAxes];
            axisLabelBox[0] = axis1LabelBox;
            axisLabelBox[1] = axis2LabelBox;
            axisLabelBox[2] = axis3LabelBox;
            axisLabelBox[3] = axis4LabelBox;

            // Lathe layout: axis 1 offers Z or N and axis 2 offers X or N. Axes 3 and 4 start with
            // Y, followed by the full label list.
            if (MainWindow.mainWindow.IsLathe)
            {
                axisLabelBox[0].Items.Add("Z");
                axisLabelBox[0].Items.Add("N");

                axisLabelBox[1].Items.Add("X");
                axisLabelBox[1].Items.Add("N");

                axisLabelBox[2].Items.Add("Y");

                axisLabelBox[3].Items.Add("Y");

                // Only the lathe's axis 3 gets the full list here. Axis 4 gets it in the shared
                // loop below.
                for (int i = 0; i < Constants.AvailableAxisLabels.Length; i++)
                {
                    axisLabelBox[2].Items.Add(Constants.AvailableAxisLabels[i]);
                }
            }

            // Mill layout: axes 1 to 3 offer X, Y and Z respectively, each with N. Axis 4 offers
            // only the full label list.
            if (!MainWindow.mainWindow.IsLathe)
            {
                axisLabelBox[0].Items.Add("X");
                axisLabelBox[0].Items.Add("N");

                axisLabelBox[1].Items.Add("Y");
                axisLabelBox[1].Items.Add("N");

                axisLabelBox[2].Items.Add("Z");
                axisLabelBox[2].Items.Add("N");
            }

            // Runs in both modes, so axis 4 always ends with every entry of
            // Constants.AvailableAxisLabels.
            for (int i = 0; i < Constants.AvailableAxisLabels.Length; i++)
            {
                axisLabelBox[3].Items.Add(Constants.AvailableAxisLabels[i]);
            }

            // Each array holds two items, and their order fixes the index meaning used by Load and
            // Save.
            axis1LinearRotaryBoxContents = new ComboBoxItem[2];
            axis2LinearRotaryBoxContents = new ComboBoxItem[2];
            axis3LinearRotaryBoxContents = new ComboBoxItem[2];
            axis4LinearRotaryBoxContents = new ComboBoxItem[2];
            axis1ReversalBoxContents = new ComboBoxItem[2];
            axis2ReversalBoxContents = new ComboBoxItem[2];
            axis3ReversalBoxContents = new ComboBoxItem[2];
            axis4ReversalBoxContents = new ComboBoxItem[2];

            // Each item object is kept in the array as well as added to the box, so that Load can
            // select it by reference. Content is set after the loop because the items only need to
            // exist first.
            for (int i = 0; i < axis1LinearRotaryBoxContents.GetLength(0); i++)
            {
                axis1LinearRotaryBoxContents[i] = new ComboBoxItem();
                axis1LinearRotaryBox.Items.Add(axis1LinearRotaryBoxContents[i]);
            }

            axis1LinearRotaryBoxContents[0].Content = "Linear";
            axis1LinearRotaryBoxContents[1].Content = "Rotary";

            for (int i = 0; i < axis1ReversalBoxContents.GetLength(0); i++)
            {
                axis1ReversalBoxContents[i] = new ComboBoxItem();
                axis1ReversalBox.Items.Add(axis1ReversalBoxContents[i]);
            }

            axis1ReversalBoxContents[0].Content = "N";
            axis1ReversalBoxContents[1].Content = "Y";

            for (int i = 0; i < axis2LinearRotaryBoxContents.GetLength(0); i++)
            {
                axis2LinearRotaryBoxContents[i] = new ComboBoxItem();
                axis2LinearRotaryBox.Items.Add(axis2LinearRotaryBoxContents[i]);
            }

            axis2LinearRotaryBoxContents[0].Content = "Linear";
            axis2LinearRotaryBoxContents[1].Content = "Rotary";

            for (int i = 0; i < axis2ReversalBoxContents.GetLength(0); i++)
            {
                axis2ReversalBoxContents[i] = new ComboBoxItem();
                axis2ReversalBox.Items.Add(axis2ReversalBoxContents[i]);
            }

            axis2ReversalBoxContents[0].Content = "N";
            axis2ReversalBoxContents[1].Content = "Y";

            for (int i = 0; i < axis3LinearRotaryBoxContents.GetLength(0); i++)
            {
                axis3LinearRotaryBoxContents[i] = new ComboBoxItem();
                axis3LinearRotaryBox.Items.Add(axis3LinearRotaryBoxContents[i]);
            }

            axis3LinearRotaryBoxContents[0].Content = "Linear";
            axis3LinearRotaryBoxContents[1].Content = "Rotary";

            for (int i = 0; i < axis3ReversalBoxContents.GetLength(0); i++)
            {
                axis3ReversalBoxContents[i] = new ComboBoxItem();
                axis3ReversalBox.Items.Add(axis3ReversalBoxContents[i]);
            }

            axis3ReversalBoxContents[0].Content = "N";
            axis3ReversalBoxContents[1].Content = "Y";

            for (int i = 0; i < axis4LinearRotaryBoxContents.GetLength(0); i++)
            {
                axis4LinearRotaryBoxContents[i] = new ComboBoxItem();
                axis4LinearRotaryBox.Items.Add(axis4LinearRotaryBoxContents[i]);
            }

            axis4LinearRotaryBoxContents[0].Content = "Linear";
            axis4LinearRotaryBoxContents[1].Content = "Rotary";

            for (int i = 0; i < axis4ReversalBoxContents.GetLength(0); i++)
            {
                axis4ReversalBoxContents[i] = new ComboBoxItem();
                axis4ReversalBox.Items.Add(axis4ReversalBoxContents[i]);
            }

            axis4ReversalBoxContents[0].Content = "N";
            axis4ReversalBoxContents[1].Content = "Y";
        }

        /// <summary>
        /// Accepts 0 to 1,000,000 steps per revolution. Note that CheckLimitValue takes the maximum
        /// first, then the minimum, then the text. Rejected text becomes "0". Axes 2 to 4 use
        /// identical handlers.
        /// </summary>
        private void Axis1StepsPerRevInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            bool WithinLimits = Limit.CheckLimitValue(1000000, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        private void Axis2StepsPerRevInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            bool WithinLimits = Limit.CheckLimitValue(1000000, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        private void Axis3StepsPerRevInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            bool WithinLimits = Limit.CheckLimitValue(1000000, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        private void Axis4StepsPerRevInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            bool WithinLimits = Limit.CheckLimitValue(1000000, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// The turn ratio bounds depend on the unit setting held by MainWindow.data rather than
        /// this page's data field. Metric accepts 0.02541 to 253999.997 and imperial accepts 0.0001
        /// to 999.999. Rejected text becomes "0".
        /// </summary>
        private void Axis1TurnRatioInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double min = 0;
            double max = 0;
            //Metric Limits
            if (MainWindow.data.Units == Unit.Metric)
            {
                min = 0.02541;
                max = 253999.997;
            }
            else
            {
                min = 0.0001;
                max = 999.999;
            }

            var turnRatio = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(max, min, turnRatio);

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same unit-dependent turn ratio check as axis 1, applied to axis 2.
        /// </summary>
        private void Axis2TurnRatioInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double min = 0;
            double max = 0;
            //Metric Limits
            if (MainWindow.data.Units == Unit.Metric)
            {
                min = 0.02541;
                max = 253999.997;
            }
            else
            {
                min = 0.0001;
                max = 999.999;
            }

            string turnRatio = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(max, min, turnRatio);

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same unit-dependent turn ratio check as axis 1, applied to axis 3.
        /// </summary>
        private void Axis3TurnRatioInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double min = 0;
            double max = 0;
            //Metric Limits
            if (MainWindow.data.Units == Unit.Metric)
            {
                min = 0.02541;
                max = 253999.997;
            }
            else
            {
                min = 0.0001;
                max = 999.999;
            }

            string turnRatio = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(max, min, turnRatio);

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same unit-dependent turn ratio check as axis 1, applied to axis 4.
        /// </summary>
        private void Axis4TurnRatioInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double min = 0;
            double max = 0;
            //Metric Limits
            if (MainWindow.data.Units == Unit.Metric)
            {
                min = 0.02541;
                max = 253999.997;
            }
            else
            {
                min = 0.0001;
                max = 999.999;
            }

            string turnRatio = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(max, min, turnRatio);

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// The ceiling is the max-rate box's current text, and the floor is 0. A box showing
        /// exactly "0" skips the check and counts as out of range. Rejected text goes back to the
        /// fast jog rate stored in Data, not to "0". Example: max "500" and typed "600" reverts the
        /// box and then shows the message.
        /// </summary>
        private void Axis1FastJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            // The "0" guard compares text, so "0.0" still takes the CheckLimitValue path with a
            // ceiling of 0.
            var WithinLimits = axis1MaxRateInput.Text != "0"
                ? Limit.CheckLimitValue(Convert.ToDouble(axis1MaxRateInput.Text), 0d, txt)
                    : false;

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = data.Axis1.FastJogRate.ToString();
            }

            // txt was read before any revert, so a typed rate above the max rate triggers the
            // message.
            if (Convert.ToDouble(txt) > Convert.ToDouble(axis1MaxRateInput.Text))
                MainWindow.MaxRateLTFastJogMsg(1, "Fast");
        }

        /// <summary>
        /// Same as axis 1: the ceiling comes from axis 2's max-rate box, and a rejected value
        /// reverts to data.Axis2.FastJogRate.
        /// </summary>
        private void Axis2FastJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = axis2MaxRateInput.Text != "0"
                ? Limit.CheckLimitValue(Convert.ToDouble(axis2MaxRateInput.Text), 0d, txt)
                    : false;

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = data.Axis2.FastJogRate.ToString();
            }

            // Uses the typed text, so non-numeric input throws FormatException here.
            if (Convert.ToDouble(txt) > Convert.ToDouble(axis2MaxRateInput.Text))
                MainWindow.MaxRateLTFastJogMsg(2, "Fast");
        }

        /// <summary>
        /// Same as axis 1, using axis 3's max-rate box and stored fast jog rate.
        /// </summary>
        private void Axis3FastJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = axis3MaxRateInput.Text != "0"
                ? Limit.CheckLimitValue(Convert.ToDouble(axis3MaxRateInput.Text), 0d, txt)
                    : false;

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = data.Axis3.FastJogRate.ToString();
            }

            if (Convert.ToDouble(txt) > Convert.ToDouble(axis3MaxRateInput.Text))
                MainWindow.MaxRateLTFastJogMsg(3, "Fast");
        }

        /// <summary>
        /// Same as axis 1, using axis 4's max-rate box and stored fast jog rate.
        /// </summary>
        private void Axis4FastJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = axis4MaxRateInput.Text != "0"
                ? Limit.CheckLimitValue(Convert.ToDouble(axis4MaxRateInput.Text), 0d, txt)
                    : false;

            if (!WithinLimits)
            {
                ((TextBox)sender).Text = data.Axis4.FastJogRate.ToString();
            }

            if (Convert.ToDouble(txt) > Convert.ToDouble(axis4MaxRateInput.Text))
                MainWindow.MaxRateLTFastJogMsg(4, "Fast");
        }

        /// <summary>
        /// The slow jog rate must lie between 0 and the fast jog box's current text. Example: fast
        /// "200" with slow "250" sets slow to "0". Non-numeric fast jog text throws
        /// FormatException.
        /// </summary>
        private void Axis1SlowJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(Convert.ToDouble(axis1FastJogRateInput.Text), 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same as axis 1, bounded by axis 2's fast jog box.
        /// </summary>
        private void Axis2SlowJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(Convert.ToDouble(axis2FastJogRateInput.Text), 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same as axis 1, bounded by axis 3's fast jog box.
        /// </summary>
        private void Axis3SlowJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(Convert.ToDouble(axis3FastJogRateInput.Text), 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same as axis 1, bounded by axis 4's fast jog box.
        /// </summary>
        private void Axis4SlowJogRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(Convert.ToDouble(axis4FastJogRateInput.Text), 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Writes MaxRate only when Number.IsValidNumber accepts the text. Otherwise the axis keeps
        /// its previous value and no message appears.
        /// </summary>
        private void HandleMaxRate(TextBox textBox, Axis axis, TextBox axisFastJogRateTextBox, TextBox axisSlowJogRateTextBox)
        {
            if (Number.IsValidNumber(textBox.Text, out double result))
            {
                axis.MaxRate = Convert.ToDouble(textBox.Text);
            }
        }

        /// <summary>
        /// Checks a max rate against the range from 1 to a ceiling of 60 × Axis.StepFrequency
        /// divided by the axis's steps per unit of travel. On failure it shows an error and returns
        /// false without changing the axis. On success it stores the value.
        /// </summary>
        private bool IsMaxRateBetweenValidLimits(Axis axis, double value)
        {
            Limit.LimitCheckDouble minMaxRateRange = new Limit.LimitCheckDouble { lowRange = 1 };

            // Metric divides by StepsPerRev / TurnRatio (ratio in mm per turn), and imperial
            // divides by StepsPerRev × TurnRatio (ratio in turns per inch). Example with
            // StepFrequency F, 200 steps per revolution and ratio 5: metric ceiling = 60F / 40 =
            // 1.5F and imperial ceiling = 60F / 1000 = 0.06F.
            double lowUpperRange = (60 * Axis.StepFrequency) / (axis.StepsPerRev * (1 / axis.TurnRatio));
            double highUpperRange = (60 * Axis.StepFrequency) / (axis.StepsPerRev * axis.TurnRatio);
            // With StepsPerRev 0, the double division gives an infinite ceiling for a positive
            // StepFrequency, so only the lower bound of 1 applies.
            minMaxRateRange.highRange = MainWindow.data.Units == Unit.Metric ? lowUpperRange : highUpperRange;

            if ((value < minMaxRateRange.lowRange) || (value > minMaxRateRange.highRange))
            {
                var axisNumber = axis.AxisNumber.ToString();
                var minRateString = minMaxRateRange.lowRange.ToString();
                var maxRateString = minMaxRateRange.highRange.ToString();
                // Messages.MaxRateCheck receives the axis number, the lower bound and the ceiling,
                // in that order.
                var message = string.Format(Messages.MaxRateCheck, axisNumber, minRateString, maxRateString);
                MessageUtils.ShowErrorMessage(message);
                return false;
            }
            else
            {
                axis.MaxRate = value;
                return true;
            }
        }

        /// <summary>
        /// Acceleration is limited to 0 through 5 for every axis, and rejected text becomes "0".
        /// </summary>
        private void Axis1AccelRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(5, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 5 acceleration check for axis 2.
        /// </summary>
        private void Axis2AccelRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(5, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 5 acceleration check for axis 3.
        /// </summary>
        private void Axis3AccelRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(5, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 5 acceleration check for axis 4.
        /// </summary>
        private void Axis4AccelRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(5, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Only axis 1 has a delay handler because the other delay boxes are disabled. The accepted
        /// range is 250 to 5000, and rejected text becomes "0".
        /// </summary>
        private void Axis1DriveEnableDelayInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(5000, 250, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// The rotary jog increment uses the same bounds in both unit systems.
        /// </summary>
        private void RotaryJogIncrementInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            double min = 0.0001;
            double max = 9999999;

            var WithinLimits = Limit.CheckLimitValue(max, min, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Metric accepts 0.001 to 0.02 and imperial accepts 0.0001 to 0.001. The unit setting
        /// comes from MainWindow.data.
        /// </summary>
        private void BasicJogIncrementInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            double min = MainWindow.data.Units == Unit.Metric ? 0.001 : 0.0001;
            double max = MainWindow.data.Units == Unit.Metric ? 0.02 : 0.001;

            var WithinLimits = Limit.CheckLimitValue(max, min, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// These tooltips follow LoadComboBoxContents. The axis 3 tooltip is set only on a lathe,
        /// where axis 3 lists every label, and axis 4 always lists every label.
        /// </summary>
        public void SetTextBoxToolTips()
        {
            if (MainWindow.mainWindow.IsLathe)
            {
                axis3LabelTooltipTextBox.Text = "Example: X = X-axis motor, N = No Motor\nAvailable Labels: X, Y, Z, W, A, B, C";
            }
            axis4LabelTooltipTextBox.Text = "Example: X = X-axis motor, N = No Motor\nAvailable Labels: X, Y, Z, W, A, B, C";
        }

        /// <summary>
        /// Backlash compensation accepts 0 to 100 in either unit system, and rejected text becomes
        /// "0".
        /// </summary>
        private void Axis1LashCompInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(100, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 100 check for axis 2.
        /// </summary>
        private void Axis2LashCompInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(100, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 100 check for axis 3.
        /// </summary>
        private void Axis3LashCompInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(100, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Same 0 to 100 check for axis 4.
        /// </summary>
        private void Axis4LashCompInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            string txt = ((TextBox)sender).Text;
            var WithinLimits = Limit.CheckLimitValue(100, 0, txt);
            if (!WithinLimits)
                ((TextBox)sender).Text = "0";
        }

        /// <summary>
        /// Runs on every text change of the boxes the markup wires to it. It passes the box by
        /// reference to Number.ValidateTextBoxInputAsInteger.
        /// </summary>
        private void RateValidation(object sender, TextChangedEventArgs e)
        {
            var tb = (System.Windows.Controls.TextBox)sender;
            Number.ValidateTextBoxInputAsInteger(ref tb);
        }

        /// <summary>
        /// Runs once from the constructor. A later unit change shows new labels only if this public
        /// method is called again.
        /// </summary>
        public void UpdateUnitLabels()
        {
            if (MainWindow.data.Units == Unit.Metric)
            {
                turnRatioUnitTextBlock.Text = "mm/turn or deg/rev";
                slowJogUnitTextBlock.Text = "mm/min or deg/min";
                fastJogUnitTextBlock.Text = "mm/min or deg/min";
                maxRateUnitTextBlock.Text = "mm/min or deg/min";
                lashCompUnitTextBlock.Text = "millimeters";
                basicJogIncrementSubLabel.Text = "millimeters";
            }
            else
            {
                turnRatioUnitTextBlock.Text = "turns/in. or rev/deg";
                slowJogUnitTextBlock.Text = "in./min or deg/min";
                fastJogUnitTextBlock.Text = "in./min or deg/min";
                maxRateUnitTextBlock.Text = "in./min or deg/min";
                lashCompUnitTextBlock.Text = "inches";
                basicJogIncrementSubLabel.Text = "inches";
            }
        }

        /// <summary>
        /// Save runs first so the calculator sees the current box values. Bad text throws from Save
        /// before the dialog opens.
        /// </summary>
        private void ratiocalcButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Save();
            // A new window is made on each click because a closed WPF Window cannot be shown
            // again.
            calulateWindow = new CalculateAxisConfig(data);
            // ShowDialog blocks until the dialog closes, so the results below are read only
            // afterward.
            calulateWindow.ShowDialog();
            calc_opened = true;
            // The dialog's axis value picks which row receives stepsrev and overallturn. Any value
            // other than 1 to 4 changes no box.
            if (calulateWindow.axis == 1)
            {
                axis1StepsPerRevInput.Text = calulateWindow.stepsrev.ToString();
                axis1TurnRatioInput.Text = calulateWindow.overallturn.ToString();
            }
            else if (calulateWindow.axis == 2)
            {
                axis2StepsPerRevInput.Text = calulateWindow.stepsrev.ToString();
                axis2TurnRatioInput.Text = calulateWindow.overallturn.ToString();
            }
            else if (calulateWindow.axis == 3)
            {
                axis3StepsPerRevInput.Text = calulateWindow.stepsrev.ToString();
                axis3TurnRatioInput.Text = calulateWindow.overallturn.ToString();
            }
            else if (calulateWindow.axis == 4)
            {
                axis4StepsPerRevInput.Text = calulateWindow.stepsrev.ToString();
                axis4TurnRatioInput.Text = calulateWindow.overallturn.ToString();
            }
        }

        /// <summary>
        /// GotFocus bubbles up from child controls, so this runs on many focus changes. The
        /// calc_opened flag limits the reload to the first one after the calculator has closed.
        /// </summary>
        private void Page_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!calulateWindow.IsActive && calc_opened)
            {
                calc_opened = false;
                // Load rewrites every box from data, including the steps-per-rev and turn-ratio
                // boxes just filled from the calculator.
                Load(data);
            }
        }

        /// <summary>
        /// Bounds the axis 1 max rate between 1 and the same ceiling as
        /// IsMaxRateBetweenValidLimits. The ceiling uses the StepsPerRev and TurnRatio stored in
        /// Data, not the current box text. Non-numeric text throws FormatException, and an
        /// out-of-range value shows an error and becomes "0".
        /// </summary>
        private void axis1MaxRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double result = Convert.ToDouble(((TextBox)sender).Text);
            Limit.LimitCheckDouble minMaxRateRange = new Limit.LimitCheckDouble { lowRange = 1 };

            double lowUpperRange = (60 * Axis.StepFrequency) / (data.Axis1.StepsPerRev * (1 / data.Axis1.TurnRatio));
            double highUpperRange = (60 * Axis.StepFrequency) / (data.Axis1.StepsPerRev * data.Axis1.TurnRatio);
            minMaxRateRange.highRange = MainWindow.data.Units == Unit.Metric ? lowUpperRange : highUpperRange;

            if ((result < minMaxRateRange.lowRange) || (result > minMaxRateRange.highRange))
            {
                string[] msgContents = {
                    data.Axis1.AxisNumber.ToString(),
                    minMaxRateRange.lowRange.ToString(),
                    minMaxRateRange.highRange.ToString()
                };
                // The string[] is accepted as the params object[] argument list, so its three
                // entries fill the message's placeholders in order.
                var message = string.Format(Messages.MaxRateCheck, msgContents);
                MessageUtils.ShowErrorMessage(message);
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same max-rate check as axis 1, with the ceiling from data.Axis2's stored steps and turn
        /// ratio.
        /// </summary>
        private void axis2MaxRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double result = Convert.ToDouble(((TextBox)sender).Text);
            Limit.LimitCheckDouble minMaxRateRange = new Limit.LimitCheckDouble { lowRange = 1 };

            double lowUpperRange = (60 * Axis.StepFrequency) / (data.Axis2.StepsPerRev * (1 / data.Axis2.TurnRatio));
            double highUpperRange = (60 * Axis.StepFrequency) / (data.Axis2.StepsPerRev * data.Axis2.TurnRatio);
            minMaxRateRange.highRange = MainWindow.data.Units == Unit.Metric ? lowUpperRange : highUpperRange;

            if ((result < minMaxRateRange.lowRange) || (result > minMaxRateRange.highRange))
            {
                string[] msgContents = {
                    data.Axis2.AxisNumber.ToString(),
                    minMaxRateRange.lowRange.ToString(),
                    minMaxRateRange.highRange.ToString()
                };
                var message = string.Format(Messages.MaxRateCheck, msgContents);
                MessageUtils.ShowErrorMessage(message);
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same max-rate check as axis 1, with the ceiling from data.Axis3's stored steps and turn
        /// ratio.
        /// </summary>
        private void axis3MaxRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double result = Convert.ToDouble(((TextBox)sender).Text);
            Limit.LimitCheckDouble minMaxRateRange = new Limit.LimitCheckDouble { lowRange = 1 };

            double lowUpperRange = (60 * Axis.StepFrequency) / (data.Axis3.StepsPerRev * (1 / data.Axis3.TurnRatio));
            double highUpperRange = (60 * Axis.StepFrequency) / (data.Axis3.StepsPerRev * data.Axis3.TurnRatio);
            minMaxRateRange.highRange = MainWindow.data.Units == Unit.Metric ? lowUpperRange : highUpperRange;

            if ((result < minMaxRateRange.lowRange) || (result > minMaxRateRange.highRange))
            {
                string[] msgContents = {
                    data.Axis3.AxisNumber.ToString(),
                    minMaxRateRange.lowRange.ToString(),
                    minMaxRateRange.highRange.ToString()
                };
                var message = string.Format(Messages.MaxRateCheck, msgContents);
                MessageUtils.ShowErrorMessage(message);
                ((TextBox)sender).Text = "0";
            }
        }

        /// <summary>
        /// Same max-rate check as axis 1, with the ceiling from data.Axis4's stored steps and turn
        /// ratio.
        /// </summary>
        private void axis4MaxRateInput_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            double result = Convert.ToDouble(((TextBox)sender).Text);
            Limit.LimitCheckDouble minMaxRateRange = new Limit.LimitCheckDouble { lowRange = 1 };

            double lowUpperRange = (60 * Axis.StepFrequency) / (data.Axis4.StepsPerRev * (1 / data.Axis4.TurnRatio));
            double highUpperRange = (60 * Axis.StepFrequency) / (data.Axis4.StepsPerRev * data.Axis4.TurnRatio);
            minMaxRateRange.highRange = MainWindow.data.Units == Unit.Metric ? lowUpperRange : highUpperRange;

            if ((result < minMaxRateRange.lowRange) || (result > minMaxRateRange.highRange))
            {
                string[] msgContents = {
                    data.Axis4.AxisNumber.ToString(),
                    minMaxRateRange.lowRange.ToString(),
                    minMaxRateRange.highRange.ToString()
                };
                var message = string.Format(Messages.MaxRateCheck, msgContents);
                MessageUtils.ShowErrorMessage(message);
                ((TextBox)sender).Text = "0";
            }
        }
    }

}
