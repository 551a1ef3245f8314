/*
 * Wizard page where the user picks PLC input definitions, offered in lists filtered by function
 * type, safety flag, machine type and custom status. The constructor fills the filter combo box,
 * preselects a filter from the machine flags on MainWindow.mainWindow, then calls Load. Load binds
 * the page to data.InputDefinitions, sets up the integrated and Ether1616 containers, rebuilds the
 * lists and pushes the configured inputs into every container. Save collects the containers'
 * selections into the PLC definitions, then copies each axis's homing direction onto the homing
 * inputs assigned to that axis.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using Wizard.Plc;
using Wizard.Plc.Function;

namespace Wizard.Pages.Views
{
    /// <summary>
    /// Interaction logic for InputDefinitions.xaml
    /// </summary>
    public partial class InputDefinitions : IODefinitionPage, IWizardPage
    {
        /// <summary>
        /// Only the constructor sets this field, while Load sets the inherited Data property;
        /// AssignAxisHomingDirections reads axes from this field.
        /// </summary>
        private Data data;
        /// <summary>
        /// The constructor preselects items by exact string, so "Mill", "Lathe" and "Router" must
        /// stay spelled as they are here.
        /// </summary>
        readonly string[] InputDefinitionsTypes = {
             "All", "Limit", "Home", "HomeLimit", "Probe", "Safety", "Mill", "Lathe", "Router", "Custom"
        };

        public InputDefinitions(Data data)
        {
            InitializeComponent();
            this.data = data;
            ComboBoxInputDefinitions.ItemsSource = InputDefinitionsTypes;
            controlVersion = Plc.Controls.IODefinitionContainer.Version.Input;
            // Mill is tested first, so it wins if several flags are true; with none set, no filter
            // is preselected.
            if (MainWindow.mainWindow.IsMill)
                ComboBoxInputDefinitions.SelectedItem = "Mill";
            else if (MainWindow.mainWindow.IsLathe)
                ComboBoxInputDefinitions.SelectedItem = "Lathe";
            else if (MainWindow.mainWindow.IsRouter)
                ComboBoxInputDefinitions.SelectedItem = "Router";

            Load(this.data);
        }

        public void Load(Data data)
        {
            // Bindings in the view resolve against the input-definition settings rather than the
            // whole Data object.
            DataContext = data.InputDefinitions;

            Data = data;
            SetupIntegratedContainer(GridIntegratedIO);
            RefreshDefinitionListboxes();

            // hide the NoEther1616 control
            if (data.System.NumEther1616 != 0)
            {
                // Only a nonzero board count swaps the placeholder for the Ether1616 panel; at
                // zero the view keeps its XAML visibility.
                this.NoEther1616Control.Visibility = Visibility.Collapsed;
                StackPanelEther1616.Visibility = Visibility.Visible;
                SetupEther1616s(StackPanelEther1616);
            }

            // Runs after both setup calls, so every container in ioDefinitionContainers at that
            // point receives the configured inputs.
            LoadConfiguration(data.Plc.Configuration);

            // dont justify stackpanel if fewer than 3 items
            if (data.System.NumEther1616 < 3)
                StackPanelEther1616.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
        }


        /// <summary>
        /// Each list filters its own ToList snapshot of Available, and GetType equality matches
        /// exact types only, so a subclass of these functions is left out. For example, a
        /// non-custom Limit flagged Safety with Machine {Mill} shows in Regular, Limits, Safety and
        /// Mill, but not in Lathe, Router or Custom.
        /// </summary>
        public override void RefreshDefinitionListboxes()
        {
            ListViewRegular.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && !x.Function.IsCustom
                    );
            ListViewLimits.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => x.Function.GetType() == typeof(Limit) && !x.Function.IsCustom
                );
            ListViewHomeLimits.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => x.Function.GetType() == typeof(HomeLimit) && !x.Function.IsCustom
                );
            ListViewHomes.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => x.Function.GetType() == typeof(Home) && !x.Function.IsCustom
                );
            ListViewProbe.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => x.Function.GetType() == typeof(Probe) && !x.Function.IsCustom
                );
            // Unlike the other lists this one ignores IsCustom, so custom definitions flagged
            // Safety appear here too.
            ListViewSafety.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && x.Function.Safety
                    );
            // A definition tagged MachineType.All appears in each of the Mill, Lathe and Router
            // lists.
            ListViewMill.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && !x.Function.IsCustom
                        && (x.Function.Machine.ToList().Contains(MachineType.Mill) || x.Function.Machine.ToList().Contains(MachineType.All))
                    );
            
            ListViewLathe.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && !x.Function.IsCustom
                        && (x.Function.Machine.ToList().Contains(MachineType.Lathe) || x.Function.Machine.ToList().Contains(MachineType.All))
                    );

            ListViewRouter.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && !x.Function.IsCustom
                        && (x.Function.Machine.ToList().Contains(MachineType.Router) || x.Function.Machine.ToList().Contains(MachineType.All))
                    );

            ListViewCustom.ItemsSource = Data.Plc.Definitions.Available.ToList().FindAll(
                    x => (x.Function.GetType() == typeof(Probe)
                        || x.Function.GetType() == typeof(Home)
                        || x.Function.GetType() == typeof(HomeLimit)
                        || x.Function.GetType() == typeof(Limit)
                        || x.Function.GetType() == typeof(Input))
                        && x.Function.IsCustom
                    );
        }


        /// <summary>
        /// Selections are stored before homing directions are assigned; it returns true on every
        /// call.
        /// </summary>
        public bool Save()
        {
            UpdateSelectedDefinitions();
            AssignAxisHomingDirections();
            return true;
        }


        /// <summary>
        /// ToList is called once per container, so each container gets its own list of the
        /// configured inputs.
        /// </summary>
        protected override void LoadConfiguration(Plc.Configuration.Manager configuration)
        {
            foreach (Plc.Controls.IODefinitionContainer container in ioDefinitionContainers)
            {
                container.SetDefinitions(configuration.Inputs.ToList());
            }
        }


        /// <summary>
        /// Definitions are gathered in container order, and this loop removes no duplicates before
        /// the update.
        /// </summary>
        protected override void UpdateSelectedDefinitions()
        {
            List<Definition> definitions = new List<Definition>();
            foreach (Plc.Controls.IODefinitionContainer container in ioDefinitionContainers)
            {
                definitions.AddRange(container.GetDefinitions());
            }
            Data.Plc.Definitions.UpdateSelectedInputs(definitions);
        }


        /// <summary>
        /// Reads the homing inputs from Data.Plc.Configuration.Inputs, which is a separate
        /// collection from the one UpdateSelectedInputs received.
        /// </summary>
        private void AssignAxisHomingDirections()
        {       
            var homingAxisDefinitions = Data.Plc.Configuration.Inputs.Where(x => x.Function is Home || x.Function is HomeLimit);
            foreach (Definition d in homingAxisDefinitions)
            {
                Boundary fn = d.Function as Boundary;
                // Axis is one-based and zero means no axis, so Axis 2 takes its direction from
                // data.Axes[1].
                if (fn.Axis > 0)
                {
                    fn.Direction = data.Axes[fn.Axis-1].HomingDirection;
                }
            }
        }
    }
}
