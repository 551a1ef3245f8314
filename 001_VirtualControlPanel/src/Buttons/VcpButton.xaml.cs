/*
 * A WPF user control for one panel button, whose look is set through properties. Several
 * properties pass straight through to elements named in the XAML: ButtonMain, Led and the first
 * child of contentGrid. The constructor builds the visual tree, sets the hover and pressed
 * defaults, and makes the control its own DataContext so its XAML can bind to these members.
 * Setting HasLed goes through HandleLed, which both records the flag and shows or hides the LED
 * element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VirtualControlPanel.Buttons
{
    /// <summary>
    /// Interaction logic for VcpButton.xaml
    /// </summary>
    public partial class VcpButton : System.Windows.Controls.UserControl
    {
        public System.Windows.Media.Brush color_off;
        public System.Windows.Media.Brush color_on;
        public bool m_has_glow_text=false;

        public bool swap_on_click=false;
        
        public enum LedState { OFF, ON };

        private bool _hasLed;
        public bool Has_Image { get; set; }
        public bool HasLedImage { get; set; }
        public bool flipped { get; set; }


        public bool HasOffLed { get; set; }
        public bool HasOnLed { get; set; }

        private double _Hover_Opacity;
        /// <summary>
        /// Plain backing field with no change notification, so a binding sees a new value only when
        /// it is next evaluated.
        /// </summary>
        public double Hover_Opacity
        {
            get
            {
                return _Hover_Opacity;
            }
            set
            {
                _Hover_Opacity = value;
            }
        }
        private double _Pressed_Opacity;
        public double Pressed_Opacity
        {
            get
            {
                return _Pressed_Opacity;
            }
            set
            {
                _Pressed_Opacity = value;
            }
        }
        private Brush _Hover_Color;
        public Brush Hover_Color
        {
            get
            {
                return _Hover_Color;
            }
            set
            {
                _Hover_Color = value;
            }
        }
        private Brush _Pressed_Color;
        public Brush Pressed_Color
        {
            get
            {
                return _Pressed_Color;
            }
            set
            {
                _Pressed_Color = value;
            }
        }

        /// <summary>
        /// Nothing is stored on the control; reads and writes go directly to the Background of the
        /// ButtonMain element.
        /// </summary>
        public Brush ButtonBackground
        {
            get
            {
                return ButtonMain.Background;
            }
            set
            {
                ButtonMain.Background = value;
            }
        }

        /// <summary>
        /// The setter calls HandleLed rather than writing _hasLed, so the flag and the LED's
        /// visibility are always changed together.
        /// </summary>
        public bool HasLed
        {
            get
            {
                return _hasLed;
            }
            set
            {
                HandleLed(value);
            }
        }

        /// <summary>
        /// Forwards to the Fill of the Led element, so the color lives on that element alone.
        /// </summary>
        public Brush LedColor
        {
            get
            {
                return Led.Fill;
            }
            set
            {
                Led.Fill = value;
            }
        }

        public int OutputNum { get; set; }
        public int SkinEventNum { get; set; }

        public bool UsesInput { get; set; }
        public bool UsesMemory { get; set; }


        public VcpButton()
        {
            InitializeComponent();

            Pressed_Opacity = 0.75;
            Hover_Opacity = 1.0;

            Hover_Color = new SolidColorBrush(Colors.White);
            Pressed_Color = new SolidColorBrush(Colors.Black);

            // Binding paths in the XAML resolve against this control's own properties, such as the
            // opacities and colors set above.
            this.DataContext = this;
        }

        public bool HandleLed(bool showLed)
        {
            _hasLed = showLed;
            // This assumes the LED is the first child of contentGrid, so reordering that grid in
            // the XAML changes what gets toggled. Hidden keeps the element's layout space, so the
            // button does not reflow when the LED is switched off.
            if (_hasLed)
                this.contentGrid.Children[0].Visibility = Visibility.Visible;
            else
                this.contentGrid.Children[0].Visibility = Visibility.Hidden;
            return _hasLed;
        }
    }
}
