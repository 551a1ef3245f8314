using System.Windows;
using System.Windows.Controls;

namespace Wizard.Utility
{
    public static class GeneralUtils
    {
        /// <summary>
        /// Hides the grid row that holds the element by giving it no height.
        /// </summary>
        public static void CollapseGridRow(Grid grid, UIElement element)
        {
            grid.RowDefinitions[Grid.GetRow(element)].Height = new GridLength(0);
        }

        /// <summary>
        /// Gives the grid row that holds the element its height back.
        /// </summary>
        public static void UnCollapseGridRow(Grid grid, UIElement element, GridLength height)
        {
            grid.RowDefinitions[Grid.GetRow(element)].Height = height;
        }

        public static double GetParameterValue(CNC12Parameters parameter)
        {
            return MainWindow.data.Parameters[(int)parameter];
        }

        /// <summary>
        /// Bit 0 is the lowest.
        /// </summary>
        public static bool IsBitSet(int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }

        /// <summary>
        /// Returns value with the bit set or cleared.
        /// </summary>
        public static int ModifyBit(int value, int bit, bool set)
        {
            return set ? value | (1 << bit) : value & ~(1 << bit);
        }
    }
}
