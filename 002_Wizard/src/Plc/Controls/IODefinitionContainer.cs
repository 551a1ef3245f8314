using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Wizard.Plc.Controls
{
    /// <summary>
    /// A run of numbered I/O lines, each a drop target for one definition: the controller's own
    /// lines or those of one expansion board.
    /// </summary>
    public class IODefinitionContainer : UserControl
    {
        public enum Version
        {
            Input
        }

        private readonly int firstLine;
        private readonly Definition[] lines;
        private readonly TextBlock[] lineTexts;
        private readonly Action definitionsChanged;

        /// <summary>
        /// definitionsChanged runs after each drop, so that the page can update and refresh its
        /// lists.
        /// </summary>
        public IODefinitionContainer(Version version, int firstLine, int lineCount, Action definitionsChanged)
        {
            this.firstLine = firstLine;
            this.definitionsChanged = definitionsChanged;
            lines = new Definition[lineCount];
            lineTexts = new TextBlock[lineCount];

            StackPanel panel = new StackPanel { Margin = new Thickness(2) };
            for (int i = 0; i < lineCount; i++)
            {
                lineTexts[i] = new TextBlock { Margin = new Thickness(4, 0, 4, 0) };
                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
                row.Children.Add(new TextBlock { Text = version + " " + (firstLine + i), Width = 70 });
                row.Children.Add(lineTexts[i]);
                // A background makes the whole line a drop target, not only its text.
                Border line = new Border
                {
                    Child = row,
                    Tag = i,
                    AllowDrop = true,
                    Background = Brushes.White,
                    BorderBrush = Brushes.Gray,
                    BorderThickness = new Thickness(1),
                    MinWidth = 200
                };
                line.Drop += Line_Drop;
                panel.Children.Add(line);
            }
            Content = panel;
        }

        /// <summary>
        /// Shows, on each of its lines, the definition of the list whose IONumber is that line.
        /// </summary>
        public void SetDefinitions(List<Definition> definitions)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                ShowOnLine(i, definitions.Find(x => x.IONumber == firstLine + i));
            }
        }

        /// <summary>
        /// The definitions now on its lines.
        /// </summary>
        public List<Definition> GetDefinitions()
        {
            return lines.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The dropped definition takes the line; one that was on it leaves it.
        /// </summary>
        private void Line_Drop(object sender, DragEventArgs e)
        {
            Definition definition = e.Data.GetData(typeof(Definition)) as Definition;
            if (definition == null)
                return;
            int line = (int)((Border)sender).Tag;
            definition.IONumber = firstLine + line;
            ShowOnLine(line, definition);
            definitionsChanged();
        }

        private void ShowOnLine(int line, Definition definition)
        {
            lines[line] = definition;
            lineTexts[line].Text = definition == null ? "" : definition.ToString();
        }
    }
}
