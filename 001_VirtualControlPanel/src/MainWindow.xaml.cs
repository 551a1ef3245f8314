/*
 * Builds a control panel window from saved options and a skin XML file. Each button element of the
 * skin becomes a grid-placed VcpButton, whose look and behaviour come from that button's own XML
 * definition. Clicking a button sends its skin event number to the control. Buttons with an LED
 * are collected in ledButtons, which a 100 ms timer polls to colour each LED by a bit that the
 * control reports. On closing, the timer stops and the window's position and size are written back
 * to the options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Cnc;
using VirtualControlPanel.Buttons;

namespace VirtualControlPanel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Relative paths, so they resolve against the process's current directory, as the options
        /// file does.
        /// </summary>
        const string _skinFolder = @"resources\vcp\skins\";
        const string _buttonFolder = @"resources\vcp\Buttons\";

        private readonly Options options;
        private readonly List<VcpButton> ledButtons = new List<VcpButton>();
        private readonly DispatcherTimer ledTimer;

        public MainWindow()
        {
            InitializeComponent();
            // Options must be read first, because every window property set below and the skin
            // file name come from it.
            options = new Options();

            Topmost = options.KeepOnTop;
            if (options.AdjustTransparency)
            {
                // A window can only be see-through without its border.
                WindowStyle = WindowStyle.None;
                AllowsTransparency = true;
                Opacity = options.Transparency;
            }
            if (options.AutoSize)
            {
                SizeToContent = SizeToContent.WidthAndHeight;
            }
            else
            {
                Width = options.Width;
                Height = options.Height;
            }
            Left = options.Left;
            Top = options.Top;

            // The skin fills ledButtons here, before the timer starts, so the first tick already
            // sees every LED button.
            LoadSkin(_skinFolder + options.SkinFile + ".vcp");

            ledTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            ledTimer.Tick += LedTimer_Tick;
            ledTimer.Start();
        }

        /// <summary>
        /// Places one button per &lt;button&gt; of the skin. Rows and columns count from 1, and a
        /// missing row, column or span counts as 1, as the wizard reads them.
        /// </summary>
        private void LoadSkin(string skinPath)
        {
            XmlDocument skin = new XmlDocument();
            skin.Load(skinPath);
            foreach (XmlNode node in skin.DocumentElement.ChildNodes)
            {
                if (node.Name != "button")
                    continue;

                // Skin rows and columns are 1-based, and the grid's are 0-based. For example,
                // row="3" column="2" with no spans gives row 2, column 1 and spans of 1, and the
                // grid grows to at least 3 rows and 2 columns.
                int row = ReadInt(node, "row") - 1;
                int column = ReadInt(node, "column") - 1;
                int rowSpan = ReadInt(node, "row_span");
                int columnSpan = ReadInt(node, "column_span");
                // The grid only grows, to cover the button's last row and column, so the skin may
                // list buttons in any order.
                while (ButtonGrid.RowDefinitions.Count < row + rowSpan)
                    ButtonGrid.RowDefinitions.Add(new RowDefinition());
                while (ButtonGrid.ColumnDefinitions.Count < column + columnSpan)
                    ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());

                // The trimmed inner text names both the button's folder and its definition file.
                VcpButton button = CreateButton(node.InnerText.Trim());
                // Each look attribute is optional, and an absent one leaves the button's own
                // value. Opacities are parsed with the invariant culture, so "0.5" reads the same
                // in every locale.
                if (node.Attributes["hover_opacity"] != null)
                    button.Hover_Opacity = Convert.ToDouble(node.Attributes["hover_opacity"].Value, CultureInfo.InvariantCulture);
                if (node.Attributes["hover_color"] != null)
                    button.Hover_Color = ToBrush(node.Attributes["hover_color"].Value);
                if (node.Attributes["click_opacity"] != null)
                    button.Pressed_Opacity = Convert.ToDouble(node.Attributes["click_opacity"].Value, CultureInfo.InvariantCulture);
                if (node.Attributes["click_color"] != null)
                    button.Pressed_Color = ToBrush(node.Attributes["click_color"].Value);

                Grid.SetRow(button, row);
                Grid.SetColumn(button, column);
                Grid.SetRowSpan(button, rowSpan);
                Grid.SetColumnSpan(button, columnSpan);
                ButtonGrid.Children.Add(button);
            }
        }

        /// <summary>
        /// Builds a button from its definition, resources\vcp\Buttons\&lt;name&gt;\&lt;name&gt;.xml.
        /// </summary>
        private VcpButton CreateButton(string name)
        {
            XmlDocument definition = new XmlDocument();
            definition.Load(_buttonFolder + name + "\\" + name + ".xml");
            XmlElement root = definition.DocumentElement;

            VcpButton button = new VcpButton();
            // The button shows its name as wrapped text.
            button.contentGrid.Children.Add(new TextBlock { Text = name, Margin = new Thickness(4), TextWrapping = TextWrapping.Wrap });
            // skin_event_num must be present, while a missing has_led means the button has no LED.
            button.SkinEventNum = Convert.ToInt32(root["skin_event_num"].InnerText);
            button.HasLed = root["has_led"] != null && Convert.ToBoolean(root["has_led"].InnerText);
            if (button.HasLed)
            {
                // These elements are read only for LED buttons, and then output_num, color_on and
                // color_off must be present.
                button.OutputNum = Convert.ToInt32(root["output_num"].InnerText);
                button.UsesInput = root["uses_input"] != null && Convert.ToBoolean(root["uses_input"].InnerText);
                button.UsesMemory = root["uses_memory"] != null && Convert.ToBoolean(root["uses_memory"].InnerText);
                button.color_on = ToBrush(root["color_on"].InnerText);
                button.color_off = ToBrush(root["color_off"].InnerText);
                // Each LED starts in its off colour until the first tick sets it.
                button.LedColor = button.color_off;
                ledButtons.Add(button);
            }
            // The lambda captures this button, so each click sends that button's own event number.
            button.ButtonMain.Click += (sender, e) => CncControl.SendSkinEvent(button.SkinEventNum);
            return button;
        }

        private static int ReadInt(XmlNode node, string attribute)
        {
            XmlAttribute value = node.Attributes[attribute];
            // A missing attribute gives 1, which is both the first 1-based row or column and a
            // one-cell span.
            return value == null ? 1 : Convert.ToInt32(value.Value);
        }

        private static Brush ToBrush(string color)
        {
            return (Brush)new BrushConverter().ConvertFromString(color);
        }

        /// <summary>
        /// Each LED shows its bit as the control reports it now: an input, a memory bit or, by
        /// default, an output.
        /// </summary>
        private void LedTimer_Tick(object sender, EventArgs e)
        {
            foreach (VcpButton button in ledButtons)
            {
                // If a definition sets both uses_input and uses_memory, the input bit wins.
                BitType type = button.UsesInput ? BitType.Input : button.UsesMemory ? BitType.Memory : BitType.Output;
                button.LedColor = CncControl.GetBit(type, button.OutputNum) ? button.color_on : button.color_off;
            }
        }

        /// <summary>
        /// The window's place and size are kept for the next start, with a dot as Options reads them.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The timer stops first, so no tick runs while the window closes.
            ledTimer.Stop();
            options.OptionCollection[Options.Option.Left].Value = Left.ToString(CultureInfo.InvariantCulture);
            options.OptionCollection[Options.Option.Top].Value = Top.ToString(CultureInfo.InvariantCulture);
            // ActualWidth and ActualHeight give the size as laid out, which still holds when
            // AutoSize left Width and Height unset.
            options.OptionCollection[Options.Option.Width].Value = ActualWidth.ToString(CultureInfo.InvariantCulture);
            options.OptionCollection[Options.Option.Height].Value = ActualHeight.ToString(CultureInfo.InvariantCulture);
            options.Save();
        }
    }
}
