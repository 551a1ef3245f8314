/*
 * Tests for the virtual control panel's options. One test follows the shipped option list to the
 * skin it names and then to each button's definition file. The other reads numeric options under a
 * culture whose decimal separator is a comma.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using VirtualControlPanel;
using Xunit;

namespace ControlPanel.Tests
{
    /// <summary>
    /// Options shows a message box when its file is bad, so it can't run where WPF doesn't; these
    /// read the shipped files the way it and the main window do.
    /// </summary>
    public class PanelTests
    {
        [Fact]
        public void ShippedOptionsNameASkinWhoseButtonsAllHaveDefinitions()
        {
            // Relative paths below resolve inside the copied working folder, which is put back and
            // deleted when this block ends.
            using (new WorkingFolder())
            {
                List<Options.VcpOption> options;
                using (StreamReader reader = new StreamReader(Path.Combine("resources", "vcp", "options.xml")))
                {
                    options = (List<Options.VcpOption>)new XmlSerializer(typeof(List<Options.VcpOption>)).Deserialize(reader);
                }
                // The shipped list holds ten options with the skin name first, so a reordered file
                // fails here before the skin lookup.
                Assert.Equal(10, options.Count);
                Assert.Equal(Options.Option.Skin, options[0].Name);

                XmlDocument skin = new XmlDocument();
                // The skin file is the first option's value plus ".vcp", and each of its button
                // elements names a folder and an XML file of the same name under Buttons.
                skin.Load(Path.Combine("resources", "vcp", "skins", options[0].Value + ".vcp"));
                XmlNodeList buttons = skin.DocumentElement.SelectNodes("button");
                Assert.NotEmpty(buttons);
                foreach (XmlNode button in buttons)
                {
                    XmlDocument definition = new XmlDocument();
                    definition.Load(Path.Combine("resources", "vcp", "Buttons", button.InnerText, button.InnerText + ".xml"));
                    // A button definition without a skin_event_num element fails the test.
                    Assert.NotNull(definition.DocumentElement["skin_event_num"]);
                }
            }
        }

        [Fact]
        public void OptionsReadTheirDotDecimalsInACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator, so a parse of "0.8" that depends on
                // the culture would not give 0.8.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // The constructor reaches a message box, so the options are handed in as Load
                // stores them.
                Options options = (Options)FormatterServices.GetUninitializedObject(typeof(Options));
                options.OptionCollection = new Dictionary<Options.Option, Options.VcpOption>
                {
                    { Options.Option.Transparency, new Options.VcpOption(Options.Option.Transparency, "0.8") },
                    { Options.Option.Left, new Options.VcpOption(Options.Option.Left, "100.5") }
                };

                Assert.Equal(0.8, options.Transparency);
                Assert.Equal(100.5, options.Left);
            }
            finally
            {
                // The thread's culture is restored even when an assertion throws, so later tests
                // run under the culture they started with.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
