using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Wizard.Pages;
using Wizard.Pages.Views;
using Wizard.Resources.Strings;
using Wizard.Utility;

namespace Wizard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static Data data;
        public static MainWindow mainWindow;
        public static WizardSettings wizardSettings;

        /// <summary>
        /// The working folder, which holds the wizard's files and the panel's.
        /// </summary>
        public static string rootPath;

        /// <summary>
        /// The pages in order. Each is made when Next first reaches it, so it loads what the pages
        /// before it saved.
        /// </summary>
        private readonly Func<Data, Page>[] pageFactories =
        {
            d => new InputDevicesSetup(d),
            d => new AxisConfig(d),
            d => new AxisHoming(d),
            d => new InputDefinitions(d),
            d => new PWMSetup(d),
            d => new RigidTapping(d)
        };
        private readonly List<Page> pages = new List<Page>();
        private int pageIndex;

        public bool IsMill
        {
            get
            {
                return wizardSettings.Machine == MachineType.Mill;
            }
        }

        public bool IsLathe
        {
            get
            {
                return wizardSettings.Machine == MachineType.Lathe;
            }
        }

        public bool IsRouter
        {
            get
            {
                return wizardSettings.Machine == MachineType.Router;
            }
        }

        public MainWindow()
        {
            InitializeComponent();
            mainWindow = this;
            rootPath = Directory.GetCurrentDirectory();
            wizardSettings = FileOps.ReadXml<WizardSettings>(WizardSettings.FileName);
            data = FileOps.ReadXml<Data>(Data.FileName);
            Vcp.Vcp.Load();
            ShowPage(0);
        }

        /// <summary>
        /// Warns that an axis's jog rate was above its max rate.
        /// </summary>
        public static void MaxRateLTFastJogMsg(int axis, string jogType)
        {
            MessageUtils.ShowWarningMessage(string.Format(Messages.MaxRateLTFastJog, axis, jogType));
        }

        private void ShowPage(int index)
        {
            if (index == pages.Count)
                pages.Add(pageFactories[index](data));
            pageIndex = index;
            PageFrame.Navigate(pages[index]);
            BackButton.IsEnabled = index > 0;
        }

        /// <summary>
        /// Only the Back and Next buttons change the page shown, so the frame's own journal, which
        /// Backspace, Alt+Left and a mouse's back button browse, is refused.
        /// </summary>
        private void PageFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.NavigationMode == NavigationMode.Back || e.NavigationMode == NavigationMode.Forward)
                e.Cancel = true;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(pageIndex - 1);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            if (!((IWizardPage)pages[pageIndex]).Save())
                return;
            if (pageIndex + 1 < pageFactories.Length)
            {
                ShowPage(pageIndex + 1);
            }
            else
            {
                BackButton.IsEnabled = false;
                NextButton.IsEnabled = false;
                PageFrame.Navigate(new Saving());
                // Saving runs once the Saving page is drawn.
                Dispatcher.BeginInvoke(new Action(SaveAll), DispatcherPriority.ApplicationIdle);
            }
        }

        /// <summary>
        /// Writes the data and the settings, rewrites the panel's files for the machine, and
        /// closes the wizard.
        /// </summary>
        private void SaveAll()
        {
            FileOps.WriteXml(Data.FileName, data);
            FileOps.WriteXml(WizardSettings.FileName, wizardSettings);
            Vcp.Vcp.Save();
            Close();
        }
    }
}
