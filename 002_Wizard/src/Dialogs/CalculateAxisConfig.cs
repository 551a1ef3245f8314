using System.Windows;
using System.Windows.Controls;
using Wizard.Pages;
using Wizard.Utility;
using Wizard.Utility.Validation;

namespace Wizard.Dialogs
{
    /// <summary>
    /// Works out an axis's steps per revolution and turns ratio from its motor and its drive
    /// train. The axis configuration page copies the results into the chosen axis's boxes.
    /// </summary>
    public class CalculateAxisConfig : Window
    {
        /// <summary>
        /// The axis, 1 to 4, that the results are for; 0 when the dialog was closed without them.
        /// </summary>
        public int axis;
        public double stepsrev;
        public double overallturn;

        private readonly Data data;
        private readonly ComboBox axisBox = new ComboBox();
        private readonly TextBox motorStepsBox = new TextBox();
        private readonly TextBox gearRatioBox = new TextBox();
        private readonly TextBox screwBox = new TextBox();

        public CalculateAxisConfig(Data data)
        {
            this.data = data;
            Title = "Ratio Calculator";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            for (int i = 1; i <= Constants.NumAxes; i++)
                axisBox.Items.Add("Axis " + i);
            axisBox.SelectedIndex = 0;

            Button okButton = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(2) };
            okButton.Click += OkButton_Click;

            Grid grid = new Grid { Margin = new Thickness(10) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            AddRow(grid, "Axis", axisBox);
            AddRow(grid, "Motor steps per revolution", motorStepsBox);
            AddRow(grid, "Motor turns per screw turn", gearRatioBox);
            AddRow(grid, data.Units == Unit.Metric ? "Millimeters per screw turn" : "Screw turns per inch", screwBox);
            AddRow(grid, "", okButton);
            Content = grid;
        }

        private static void AddRow(Grid grid, string label, Control control)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label text = new Label { Content = label };
            Grid.SetRow(text, grid.RowDefinitions.Count - 1);
            Grid.SetRow(control, grid.RowDefinitions.Count - 1);
            Grid.SetColumn(control, 1);
            grid.Children.Add(text);
            grid.Children.Add(control);
        }

        /// <summary>
        /// The turns ratio is motor turns per inch in inch units, and millimeters per motor turn in
        /// metric units, as the axis configuration page reads it.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!Number.IsValidNumber(motorStepsBox.Text, out double motorSteps)
                || !Number.IsValidNumber(gearRatioBox.Text, out double gearRatio) || gearRatio <= 0
                || !Number.IsValidNumber(screwBox.Text, out double screw) || screw <= 0)
            {
                MessageUtils.ShowErrorMessage("Each box needs a number above 0.");
                return;
            }
            axis = axisBox.SelectedIndex + 1;
            stepsrev = motorSteps;
            overallturn = data.Units == Unit.Metric ? screw / gearRatio : gearRatio * screw;
            Close();
        }
    }
}
