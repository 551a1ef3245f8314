/*
 * Runs the wizard page where up to four axes each get a homing direction, a home sequence number
 * and plus and minus travel limits, along with the choice of homing file and of Home Switch or
 * simple homing. The constructor fills the direction boxes and attaches the event handlers before
 * Load copies the shared Data object into the controls and hides or disables them. Save copies the
 * controls back and reports whether it could. While axis 4 is slaved, the direction, sequence and
 * travel-limit handlers copy its partner's values into axis 4's controls. The radio-button
 * handlers keep the enabled boxes and the shown grid rows in step with the chosen homing type and
 * file.
 */
using System;
using System.Windows.Controls;
using Wizard.Utility;
using Wizard.Utility.Validation;
using Direction = Wizard.Pages.Data.Direction;

namespace Wizard.Pages.Views
{
    /// <summary>
    /// Interaction logic for AxisHoming.xaml
    /// </summary>
    public partial class AxisHoming : Page, IWizardPage
    {
        /// <summary>
        /// Index 0 is the minus direction and index 1 the plus one. Save casts SelectedIndex to
        /// Direction, and SetupHomingDirections indexes this array by (int)Direction, so the order
        /// must match Direction's numeric values. All four combo boxes use this one array as
        /// ItemsSource.
        /// </summary>
        private readonly string[] homingDirectionComboBoxItems = { "-(M91)", "+(M92)" };
        /// <summary>
        /// This is a relative path, so Process.Start resolves it against the process's current
        /// working directory.
        /// </summary>
        private const string parkMacroLocation = @".\system\park.mac";
        /// <summary>
        /// Set on each Load; Save writes back into this same object.
        /// </summary>
        private Data data;
        /// <summary>
        /// True only when the slave pairing value is zero, meaning axis 4 homes on its own. False
        /// hides axis 4's rows and disables its controls.
        /// </summary>
        private bool isFourthAxisEnabled;
        /// <summary>
        /// Read from AutomaticOrManualSquaring and used only in Load, to hide the sequence rows of
        /// axes 1 to 3. Save and the radio handlers check PairedAxes.IsAutoSquaringSelected
        /// instead.
        /// </summary>
        private bool isAutoSquaring;

        /// <summary>
        /// The axis that a slaved axis 4 follows, whatever the sign of the pairing; 0 when it is
        /// independent.
        /// </summary>
        private int fourthAxisPartner;

        /// <summary>
        /// The order matters here. The combo boxes need their items before Load selects directions.
        /// The handlers must be attached before Load so that the TextChanged copies to axis 4
        /// already run when the bindings fill the sequence boxes.
        /// </summary>
        public AxisHoming(Data data)
        {
            this.InitializeComponent();
            this.SetupComboBoxes();
            this.SetEventHandlers();
            this.Load(data);
        }

        public void Load(Data data)
        {
            // Load is public and can run again with new data, so each call hides the info text
            // first and then decides whether to show it.
            this.data = data;
            infoTextBlock.Visibility = System.Windows.Visibility.Collapsed;

            // Convert.ToBoolean treats any nonzero pairing as true, so axis 4 counts as enabled
            // only for a pairing of 0. A pairing of -2, for example, gives false here and a
            // partner of 2 on the next line.
            this.isFourthAxisEnabled = !Convert.ToBoolean(data.PairedAxes.SlaveAxisPairingValue);
            this.fourthAxisPartner = Math.Abs((int)data.PairedAxes.SlaveAxisPairingValue);
            this.isAutoSquaring = Convert.ToBoolean(data.PairedAxes.AutomaticOrManualSquaring);
            // The boxes' bindings fill them once the DataContext is set, and the sequence boxes'
            // TextChanged handlers read fourthAxisPartner, so it is set first.
            this.DataContext = data;
            // A slaved axis 4 has all its rows hidden. With auto-squaring as well, axes 1 to 3
            // lose their sequence rows and the info text shows in their place.
            if (!this.isFourthAxisEnabled)
            {
                LabelAxis4HomeDirection.Visibility = System.Windows.Visibility.Collapsed;
                ComboBoxAxis4HomeDirection.Visibility = System.Windows.Visibility.Collapsed;
                LabelAxis4HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                TextBoxAxis4HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                LabelAxis4TravelLimit.Visibility = System.Windows.Visibility.Collapsed;
                TextBoxAxis4PlusTravelLimit.Visibility = System.Windows.Visibility.Collapsed;
                TextBoxAxis4MinusTravelLimit.Visibility = System.Windows.Visibility.Collapsed;
                if(this.isAutoSquaring)
                {
                    infoTextBlock.Visibility = System.Windows.Visibility.Visible;
                    LabelAxis1HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                    TextBoxAxis1HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                    LabelAxis2HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                    TextBoxAxis2HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                    LabelAxis3HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                    TextBoxAxis3HomeSequence.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // Directions come first, then the file radios, then the homing type, which may pick
            // the file radio again when auto-squaring is selected. FigureOutDisables reads those
            // radios, so it must follow them, and the closing mirror copies the partner's newly
            // selected direction to axis 4.
            this.SetupHomingDirections();
            this.SetupHomingFile();
            this.SetupHomingType();

            this.FigureOutDisables();
            this.MirrorFourthAxisWithAxis((int)data.PairedAxes.SlaveAxisPairingValue);
        }

        /// <summary>
        /// Returns false, with a message, while a sequence box is empty.
        /// </summary>
        public bool Save()
        {
            // Index 0 and 1 map back to Direction in the order of homingDirectionComboBoxItems.
            this.data.Axis1.HomingDirection = (Direction)ComboBoxAxis1HomeDirection.SelectedIndex;
            this.data.Axis2.HomingDirection = (Direction)ComboBoxAxis2HomeDirection.SelectedIndex;
            this.data.Axis3.HomingDirection = (Direction)ComboBoxAxis3HomeDirection.SelectedIndex;
            this.data.Axis4.HomingDirection = (Direction)ComboBoxAxis4HomeDirection.SelectedIndex;

            // Convert.ToInt32 throws FormatException on empty or non-numeric text. Assignments
            // made before the failing box stay in data: with an empty axis 3 box, the directions
            // and the axis 1 and 2 priorities are already stored when false is returned.
            try
            {
                this.data.Axis1.HomePriority = Convert.ToInt32(TextBoxAxis1HomeSequence.Text);
                this.data.Axis2.HomePriority = Convert.ToInt32(TextBoxAxis2HomeSequence.Text);
                this.data.Axis3.HomePriority = Convert.ToInt32(TextBoxAxis3HomeSequence.Text);
                this.data.Axis4.HomePriority = Convert.ToInt32(TextBoxAxis4HomeSequence.Text);
            }
            catch (FormatException)
            {
                MessageUtils.ShowErrorMessage("Each home sequence box needs a number.");
                return false;
            }

            // The travel-limit boxes are read as they show after their sign checks on LostFocus,
            // axis 4's too, which its partner's LostFocus handlers fill while it is slaved.
            this.data.Axis1.PlusTravelLimit = Convert.ToDouble(TextBoxAxis1PlusTravelLimit.Text);
            this.data.Axis2.PlusTravelLimit = Convert.ToDouble(TextBoxAxis2PlusTravelLimit.Text);
            this.data.Axis3.PlusTravelLimit = Convert.ToDouble(TextBoxAxis3PlusTravelLimit.Text);
            this.data.Axis4.PlusTravelLimit = Convert.ToDouble(TextBoxAxis4PlusTravelLimit.Text);
            this.data.Axis1.MinusTravelLimit = Convert.ToDouble(TextBoxAxis1MinusTravelLimit.Text);
            this.data.Axis2.MinusTravelLimit = Convert.ToDouble(TextBoxAxis2MinusTravelLimit.Text);
            this.data.Axis3.MinusTravelLimit = Convert.ToDouble(TextBoxAxis3MinusTravelLimit.Text);
            this.data.Axis4.MinusTravelLimit = Convert.ToDouble(TextBoxAxis4MinusTravelLimit.Text);

            // Stored on every successful save, apart from the file and type choices below.
            data.AxisHoming.IsSimpleHomeActivated = RadioSimple.IsChecked == true;

            // The file type combines the chosen radio with the auto-squaring flag. Wizard gives
            // Default or PairedAxesAutoSquaring, and Create gives Custom or
            // CustomPairedAutoSquaring. With neither radio checked, the stored type is kept.
            if (RadioWizard.IsChecked == true)
            {
                if(!data.PairedAxes.IsAutoSquaringSelected)
                {
                    data.AxisHoming.HomingFileType = Data.HomeFileType.Default;
                }
                else
                {
                    data.AxisHoming.HomingFileType = Data.HomeFileType.PairedAxesAutoSquaring;
                }
            }
            else if (RadioCreate.IsChecked == true)
            {
                if (!data.PairedAxes.IsAutoSquaringSelected)
                {
                    data.AxisHoming.HomingFileType = Data.HomeFileType.Custom;
                }
                else
                {
                    data.AxisHoming.HomingFileType = Data.HomeFileType.CustomPairedAutoSquaring;
                }
            }

            // Home Switch sets Switch only without auto-squaring. With auto-squaring, or with
            // neither radio checked, the stored HomingType stays as it was.
            if (RadioAuto.IsChecked == true && !data.PairedAxes.IsAutoSquaringSelected)
            {
                data.AxisHoming.HomingType = Data.HomeType.Switch;
            }
            else if (RadioSimple.IsChecked == true)
            {
                data.AxisHoming.HomingType = Data.HomeType.Jog;
            }

            // Mirroring again after the other axes are saved keeps a slaved Axis4 in step with its
            // partner's saved direction.
            this.MirrorFourthAxisWithAxis((int)data.PairedAxes.SlaveAxisPairingValue);

            return true;
        }

        /// <summary>
        /// Mill and router home axis 3 first (sequence 1), then 2, then 1. Lathe homes 1, 2, 3 in
        /// order. When axis 4 is slaved, its partner's Text assignment also sets axis 4 through
        /// AxisHomeSequence_TextChanged.
        /// </summary>
        private void AssignDefaultHomingOrder()
        {
            // The machine type comes from the static MainWindow.mainWindow, so that window must
            // already exist when this runs.
            if (MainWindow.mainWindow.IsMill || MainWindow.mainWindow.IsRouter)
            {
                // Setting SelectedItem in code does not raise DropDownClosed. A slaved axis 4
                // whose partner is axis 1 therefore takes this direction only at the next
                // MirrorFourthAxisWithAxis call, such as the one at the end of Save.
                ComboBoxAxis1HomeDirection.SelectedItem = homingDirectionComboBoxItems[0];
                TextBoxAxis1HomeSequence.Text = "3";
                TextBoxAxis2HomeSequence.Text = "2";
                TextBoxAxis3HomeSequence.Text = "1";
                // Only an independent axis 4 gets sequence 4, after the three main axes.
                if (this.isFourthAxisEnabled)
                {
                    TextBoxAxis4HomeSequence.Text = "4";
                }
            }
            else if (MainWindow.mainWindow.IsLathe)
            {
                TextBoxAxis1HomeSequence.Text = "1";
                TextBoxAxis2HomeSequence.Text = "2";
                TextBoxAxis3HomeSequence.Text = "3";
                if (this.isFourthAxisEnabled)
                {
                    TextBoxAxis4HomeSequence.Text = "4";
                }
            }
            else
            {
                // When the machine is neither a mill, a router nor a lathe, the sequences keep
                // their values and only the direction mirror runs.
                MirrorFourthAxisWithAxis((int)data.PairedAxes.SlaveAxisPairingValue);
            }
        }

        /// <summary>
        /// While auto-squaring is selected, any state other than Home Switch checked brings a
        /// warning and checks RadioAuto again. The calls that follow in the click handlers then see
        /// Home Switch in force.
        /// </summary>
        private void CheckForAutoSquaring()
        {
            if(RadioAuto.IsChecked != true && data.PairedAxes.IsAutoSquaringSelected)
            {
                MessageUtils.ShowWarningMessage(Wizard.Resources.Strings.Messages.SimpleHomeAutoSquaringWarning);
                RadioAuto.IsChecked = true;
            }
        }

        /// <summary>
        /// Changing the file choice only changes which boxes are enabled.
        /// </summary>
        private void RadioCreate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.FigureOutDisables();
        }

        /// <summary>
        /// Same as RadioCreate_Click, because the enabled state depends on both the file radios and
        /// the type radios.
        /// </summary>
        private void RadioWizard_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.FigureOutDisables();
        }

        private void RadioAuto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.CheckForAutoSquaring();
            this.FigureOutDisables();
            // The defaults overwrite any sequence numbers already typed into the boxes.
            this.AssignDefaultHomingOrder();
            // Shows every row of both grids again at automatic height, undoing the collapse done
            // for simple homing.
            for (int i = 0; i < this.GridHomeDir.Children.Count; i++)
            {
                System.Windows.UIElement element = this.GridHomeDir.Children[i];
                GeneralUtils.UnCollapseGridRow(this.GridHomeDir, element, System.Windows.GridLength.Auto);
            }

            for (int i = 0; i < this.GridHomeSeq.Children.Count; i++)
            {
                System.Windows.UIElement element = this.GridHomeSeq.Children[i];
                GeneralUtils.UnCollapseGridRow(this.GridHomeSeq, element, System.Windows.GridLength.Auto);
            }
        }

        /// <summary>
        /// Runs the same checks and defaults as RadioAuto_Click, then collapses every row of both
        /// grids.
        /// </summary>
        private void RadioSimple_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.CheckForAutoSquaring();
            this.FigureOutDisables();
            this.AssignDefaultHomingOrder();
            // Auto-squaring may have put Home Switch back, and its rows stay shown.
            if (RadioSimple.IsChecked != true)
            {
                return;
            }
            for (int i = 0; i < this.GridHomeDir.Children.Count; i++)
            {
                System.Windows.UIElement element = this.GridHomeDir.Children[i];
                GeneralUtils.CollapseGridRow(this.GridHomeDir, element);
            }

            for (int i = 0; i < this.GridHomeSeq.Children.Count; i++)
            {
                System.Windows.UIElement element = this.GridHomeSeq.Children[i];
                GeneralUtils.CollapseGridRow(this.GridHomeSeq, element);
            }
        }

        #region Value Based UI Changers

        /// <summary>
        /// The direction and sequence controls follow value, and axis 4's controls also need an
        /// independent axis 4. Axis 4's travel limits depend only on isFourthAxisEnabled, so they
        /// stay enabled for an independent axis 4 even when value is false.
        /// </summary>
        private void EnableHomeBoxes(bool value)
        {
            this.ComboBoxAxis1HomeDirection.IsEnabled = value;
            this.ComboBoxAxis2HomeDirection.IsEnabled = value;
            this.ComboBoxAxis3HomeDirection.IsEnabled = value;
            this.ComboBoxAxis4HomeDirection.IsEnabled = (value && this.isFourthAxisEnabled);
            this.TextBoxAxis1HomeSequence.IsEnabled = value;
            this.TextBoxAxis2HomeSequence.IsEnabled = value;
            this.TextBoxAxis3HomeSequence.IsEnabled = value;
            this.TextBoxAxis4HomeSequence.IsEnabled = (value && this.isFourthAxisEnabled);
            this.TextBoxAxis4PlusTravelLimit.IsEnabled = this.isFourthAxisEnabled;
            this.TextBoxAxis4MinusTravelLimit.IsEnabled = this.isFourthAxisEnabled;
        }

        private void FigureOutDisables()
        {
            // The home boxes are editable only when Home Switch and the wizard-made file are both
            // checked. For example, Home Switch with Create gives false, and so does Simple with
            // either file choice.
            bool NormalOption = this.RadioAuto.IsChecked == true && this.RadioWizard.IsChecked == true;
            EnableHomeBoxes(NormalOption);
        }

        #endregion

        /// <summary>
        /// Any exception from Process.Start is caught, and a message box then names the system
        /// directory under MainWindow.rootPath.
        /// </summary>
        private void LaunchEditParkMacro(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(parkMacroLocation);
            }
            catch (Exception d)
            {
                System.Windows.MessageBox.Show(Wizard.Resources.Strings.Messages.FailedOpenPark + " " + MainWindow.rootPath + @"\system directory.",
                    Wizard.Resources.Strings.Messages.MessageboxTitle);
                WizardException ex = new WizardException(Wizard.Resources.Strings.Messages.ParkNotOpening, d);
            }
        }        

        /// <summary>
        /// The direction mirror uses the partner whatever the pairing's sign: 1 copies axis 1, 2
        /// copies axis 2 and 3 copies axis 3. With 0 axis 4 keeps its own direction.
        /// </summary>
        private void MirrorFourthAxisWithAxis(int axis)
        {
            // Due to this being able to go negative, have to take the absolute value.
            axis = System.Math.Abs(axis);

            // Any nonzero value other than 1 or 2 falls to the axis 3 branch. Copying SelectedItem
            // between boxes works because all four boxes share one items array.
            if (axis == 1)
            {
                this.ComboBoxAxis4HomeDirection.SelectedItem = this.ComboBoxAxis1HomeDirection.SelectedItem;
            }
            else if (axis == 2)
            {
                this.ComboBoxAxis4HomeDirection.SelectedItem = this.ComboBoxAxis2HomeDirection.SelectedItem;
            }
            else if (axis != 0)
            {
                this.ComboBoxAxis4HomeDirection.SelectedItem = this.ComboBoxAxis3HomeDirection.SelectedItem;
            }

            // The data pairing is set again on every call with a nonzero axis. Find looks up the
            // partner by AxisNumber, so 2 finds the axis whose AxisNumber is 2.
            if (axis != 0)
            {
                var dataAxis = this.data.Axes.Find(x => x.AxisNumber == axis);
                this.data.Axis4.PairWithAxis(dataAxis);
            }
        }

        /// <summary>
        /// Each sign check is added before the matching copy handler, and handlers on one element
        /// run in the order they were added, so axis 4 receives text the check has already handled.
        /// Axis 4's own boxes get only the Number handlers, because copying runs only from axes 1
        /// to 3 into axis 4.
        /// </summary>
        private void SetEventHandlers()
        {
            this.ButtonEditParkMac.Click += LaunchEditParkMacro;

            // TextBoxAxis1PlusTravelLimit
            this.TextBoxAxis1PlusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis2PlusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis3PlusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis4PlusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;

            // Plus Limit Sets
            this.TextBoxAxis1PlusTravelLimit.LostFocus += Number.IsTextBoxTextPositiveDouble;
            this.TextBoxAxis1PlusTravelLimit.LostFocus += PlusTravelLimit_LostFocus;
            this.TextBoxAxis2PlusTravelLimit.LostFocus += Number.IsTextBoxTextPositiveDouble;
            this.TextBoxAxis2PlusTravelLimit.LostFocus += PlusTravelLimit_LostFocus;
            this.TextBoxAxis3PlusTravelLimit.LostFocus += Number.IsTextBoxTextPositiveDouble;
            this.TextBoxAxis3PlusTravelLimit.LostFocus += PlusTravelLimit_LostFocus;
            this.TextBoxAxis4PlusTravelLimit.LostFocus += Number.IsTextBoxTextPositiveDouble;

            this.TextBoxAxis1MinusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis2MinusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis3MinusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;
            this.TextBoxAxis4MinusTravelLimit.PreviewTextInput += Number.ValidateTextBoxInputAsDouble;

            this.TextBoxAxis1MinusTravelLimit.LostFocus += Number.IsTextBoxTextNegativeDouble;
            this.TextBoxAxis1MinusTravelLimit.LostFocus += MinusTravelLimit_LostFocus;
            this.TextBoxAxis2MinusTravelLimit.LostFocus += Number.IsTextBoxTextNegativeDouble;
            this.TextBoxAxis2MinusTravelLimit.LostFocus += MinusTravelLimit_LostFocus;
            this.TextBoxAxis3MinusTravelLimit.LostFocus += Number.IsTextBoxTextNegativeDouble;
            this.TextBoxAxis3MinusTravelLimit.LostFocus += MinusTravelLimit_LostFocus;
            this.TextBoxAxis4MinusTravelLimit.LostFocus += Number.IsTextBoxTextNegativeDouble;

            // The integer validator is added before the copy handler, so it runs first on each
            // sequence change.
            this.TextBoxAxis1HomeSequence.TextChanged += Number.ValidateTextBoxInputAsInteger;
            this.TextBoxAxis1HomeSequence.TextChanged += this.AxisHomeSequence_TextChanged;
            this.TextBoxAxis2HomeSequence.TextChanged += Number.ValidateTextBoxInputAsInteger;
            this.TextBoxAxis2HomeSequence.TextChanged += this.AxisHomeSequence_TextChanged;
            this.TextBoxAxis3HomeSequence.TextChanged += Number.ValidateTextBoxInputAsInteger;
            this.TextBoxAxis3HomeSequence.TextChanged += this.AxisHomeSequence_TextChanged;
            this.TextBoxAxis4HomeSequence.TextChanged += Number.ValidateTextBoxInputAsInteger;

            // Axis 4's direction box gets no handler, so only choices made in its partner's
            // drop-down reach it.
            this.ComboBoxAxis1HomeDirection.DropDownClosed += this.AxisHomeDirection_DropDownClosed;
            this.ComboBoxAxis2HomeDirection.DropDownClosed += this.AxisHomeDirection_DropDownClosed;
            this.ComboBoxAxis3HomeDirection.DropDownClosed += this.AxisHomeDirection_DropDownClosed;
        }

        /// <summary>
        /// Changes are copied to axis 4 only from its partner while it is slaved. Since all axes
        /// share the same items array, the same index means the same direction.
        /// </summary>
        private void AxisHomeDirection_DropDownClosed(object sender, System.EventArgs e)
        {
            // This fires on every close of a drop-down, even without a new choice, so an unchanged
            // selection is copied again. With fourthAxisPartner at 0, no branch copies anything.
            if(sender == this.ComboBoxAxis1HomeDirection)
            {
                if(this.fourthAxisPartner == 1)
                {
                    this.ComboBoxAxis4HomeDirection.SelectedIndex = this.ComboBoxAxis1HomeDirection.SelectedIndex;
                }
            }
            else if(sender == this.ComboBoxAxis2HomeDirection)
            {
                if (this.fourthAxisPartner == 2)
                {
                    this.ComboBoxAxis4HomeDirection.SelectedIndex = this.ComboBoxAxis2HomeDirection.SelectedIndex;
                }
            }
            else if (sender == this.ComboBoxAxis3HomeDirection)
            {
                if (this.fourthAxisPartner == 3)
                {
                    this.ComboBoxAxis4HomeDirection.SelectedIndex = this.ComboBoxAxis3HomeDirection.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// This also fires for programmatic Text changes, such as the defaults in
        /// AssignDefaultHomingOrder. Only the partner of a slaved axis 4 sets its box.
        /// </summary>
        private void AxisHomeSequence_TextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // With fourthAxisPartner at 0, no branch copies, so an independent axis 4 keeps its
            // own sequence.
            if (sender == this.TextBoxAxis1HomeSequence)
            {
                if (this.fourthAxisPartner == 1)
                {
                    // Assigning axis 4's Text raises its own TextChanged, which runs only the
                    // integer validator, since axis 4 has no copy handler.
                    TextBoxAxis4HomeSequence.Text = this.TextBoxAxis1HomeSequence.Text;
                }
            }
            else if (sender == this.TextBoxAxis2HomeSequence)
            {
                if (this.fourthAxisPartner == 2)
                {
                    TextBoxAxis4HomeSequence.Text = this.TextBoxAxis2HomeSequence.Text;
                }
            }
            else if (sender == this.TextBoxAxis3HomeSequence)
            {
                if (this.fourthAxisPartner == 3)
                {
                    TextBoxAxis4HomeSequence.Text = this.TextBoxAxis3HomeSequence.Text;
                }
            }
        }

        /// <summary>
        /// Runs after the negative check on the same box and copies the partner's minus limit to
        /// axis 4. For an independent axis 4 (partner 0), nothing happens.
        /// </summary>
        private void MinusTravelLimit_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == this.TextBoxAxis1MinusTravelLimit)
            {
                if (this.fourthAxisPartner == 1)
                {
                    TextBoxAxis4MinusTravelLimit.Text = this.TextBoxAxis1MinusTravelLimit.Text;
                }
            }
            else if (sender == this.TextBoxAxis2MinusTravelLimit)
            {
                if (this.fourthAxisPartner == 2)
                {
                    TextBoxAxis4MinusTravelLimit.Text = this.TextBoxAxis2MinusTravelLimit.Text;
                }
            }
            else if (sender == this.TextBoxAxis3MinusTravelLimit)
            {
                if (this.fourthAxisPartner == 3)
                {
                    TextBoxAxis4MinusTravelLimit.Text = this.TextBoxAxis3MinusTravelLimit.Text;
                }
            }
        }

        /// <summary>
        /// Works like MinusTravelLimit_LostFocus for the plus limits. For example, with partner 3,
        /// leaving axis 3's plus box copies its text into axis 4's plus box.
        /// </summary>
        private void PlusTravelLimit_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == this.TextBoxAxis1PlusTravelLimit)
            {
                if (this.fourthAxisPartner == 1)
                {
                    TextBoxAxis4PlusTravelLimit.Text = this.TextBoxAxis1PlusTravelLimit.Text;
                }
            }
            else if (sender == this.TextBoxAxis2PlusTravelLimit)
            {
                if (this.fourthAxisPartner == 2)
                {
                    TextBoxAxis4PlusTravelLimit.Text = this.TextBoxAxis2PlusTravelLimit.Text;
                }
            }
            else if (sender == this.TextBoxAxis3PlusTravelLimit)
            {
                if (this.fourthAxisPartner == 3)
                {
                    TextBoxAxis4PlusTravelLimit.Text = this.TextBoxAxis3PlusTravelLimit.Text;
                }
            }
        }

        #region Initial Setup / Reference Filling Options

        /// <summary>
        /// Runs once from the constructor, before Load. Every direction box starts at index 0,
        /// which SetupHomingDirections later replaces from data. Mill and router share one set of
        /// texts, and for a machine that is none of these, the titles keep what the markup gives
        /// them.
        /// </summary>
        private void SetupComboBoxes()
        {
            this.ComboBoxAxis1HomeDirection.ItemsSource = this.homingDirectionComboBoxItems;
            this.ComboBoxAxis1HomeDirection.SelectedItem = this.homingDirectionComboBoxItems[0];

            this.ComboBoxAxis2HomeDirection.ItemsSource = this.homingDirectionComboBoxItems;
            this.ComboBoxAxis2HomeDirection.SelectedItem = this.homingDirectionComboBoxItems[0];

            this.ComboBoxAxis3HomeDirection.ItemsSource = this.homingDirectionComboBoxItems;
            this.ComboBoxAxis3HomeDirection.SelectedItem = this.homingDirectionComboBoxItems[0];

            this.ComboBoxAxis4HomeDirection.ItemsSource = this.homingDirectionComboBoxItems;
            this.ComboBoxAxis4HomeDirection.SelectedItem = this.homingDirectionComboBoxItems[0];

            if (MainWindow.mainWindow.IsMill || MainWindow.mainWindow.IsRouter)
            {
                this.Titlehoming.Content = Wizard.Resources.Strings.PageText.HomeProgramMill;
                this.homingInfo.Text = Wizard.Resources.Strings.PageText.HomeInfoMill;
                this.homingMoreInfo.Text = Wizard.Resources.Strings.PageText.HomingMoreInfoMill;
                this.RadioCreate.Content = Wizard.Resources.Strings.PageText.CreateOwnMill;
            }
            else if (MainWindow.mainWindow.IsLathe)
            {
                this.Titlehoming.Content = Wizard.Resources.Strings.PageText.HomeProgramLathe;
                this.homingInfo.Text = Wizard.Resources.Strings.PageText.HomeInfoLathe;
                this.homingMoreInfo.Text = Wizard.Resources.Strings.PageText.HomingMoreInfoLathe;
                this.RadioCreate.Content = Wizard.Resources.Strings.PageText.CreateOwnLathe;
            }
        }

        private void SetupHomingDirections()
        {
            // Indexes the items array by the stored Direction, so a value outside 0 and 1 throws
            // IndexOutOfRangeException.
            this.ComboBoxAxis1HomeDirection.SelectedValue = this.homingDirectionComboBoxItems[(int)this.data.Axis1.HomingDirection];
            this.ComboBoxAxis2HomeDirection.SelectedValue = this.homingDirectionComboBoxItems[(int)this.data.Axis2.HomingDirection];
            this.ComboBoxAxis3HomeDirection.SelectedValue = this.homingDirectionComboBoxItems[(int)this.data.Axis3.HomingDirection];
            this.ComboBoxAxis4HomeDirection.SelectedValue = this.homingDirectionComboBoxItems[(int)this.data.Axis4.HomingDirection];
        }

        private void SetupHomingFile()
        {
            // Default picks Wizard, while Custom and CustomPairedAutoSquaring pick Create.
            // PairedAxesAutoSquaring sets nothing here and is left to SetupHomingType, which picks
            // Wizard for it while auto-squaring is selected.
            if (this.data.AxisHoming.HomingFileType != Data.HomeFileType.PairedAxesAutoSquaring)
            {
                if (this.data.AxisHoming.HomingFileType == Data.HomeFileType.Default)
                {
                    this.RadioWizard.IsChecked = true;
                }
                else if (this.data.AxisHoming.HomingFileType == Data.HomeFileType.Custom)
                {
                    this.RadioCreate.IsChecked = true;
                }
            }
            
            if (this.data.AxisHoming.HomingFileType == Data.HomeFileType.CustomPairedAutoSquaring)
            {
                this.RadioCreate.IsChecked = true;
            }
        }

        private void SetupHomingType()
        {
            // With auto-squaring, Home Switch is forced and the file radio is chosen again from
            // the stored type: Custom or CustomPairedAutoSquaring gives Create, and anything else
            // gives Wizard. For example, a stored Default gives Home Switch with Wizard.
            if (this.data.PairedAxes.IsAutoSquaringSelected)
            {
                this.RadioAuto.IsChecked = true;
                if (this.data.AxisHoming.HomingFileType == Data.HomeFileType.CustomPairedAutoSquaring ||
                    data.AxisHoming.HomingFileType == Data.HomeFileType.Custom)
                {
                    this.RadioCreate.IsChecked = true;
                }
                else
                {
                    this.RadioWizard.IsChecked = true;
                }
            }
            else
            {
                // Without auto-squaring, the stored HomingType decides. Jog checks Simple and
                // collapses both grids' rows as RadioSimple_Click does, Switch checks Home Switch,
                // and any other value leaves the radios unchanged.
                if (this.data.AxisHoming.HomingType == Data.HomeType.Jog)
                {
                    this.RadioSimple.IsChecked = true;
                    for (int i = 0; i < this.GridHomeDir.Children.Count; i++)
                    {
                        System.Windows.UIElement element = this.GridHomeDir.Children[i];
                        GeneralUtils.CollapseGridRow(this.GridHomeDir, element);
                    }

                    for (int i = 0; i < this.GridHomeSeq.Children.Count; i++)
                    {
                        System.Windows.UIElement element = this.GridHomeSeq.Children[i];
                        GeneralUtils.CollapseGridRow(this.GridHomeSeq, element);
                    }
                }
                else if (this.data.AxisHoming.HomingType == Data.HomeType.Switch)
                {
                    this.RadioAuto.IsChecked = true;
                }
            }  
        }
        #endregion
    }
}
