using System.Collections.Generic;
using System.IO;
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
            using (new WorkingFolder())
            {
                List<Options.VcpOption> options;
                using (StreamReader reader = new StreamReader(Path.Combine("resources", "vcp", "options.xml")))
                {
                    options = (List<Options.VcpOption>)new XmlSerializer(typeof(List<Options.VcpOption>)).Deserialize(reader);
                }
                Assert.Equal(10, options.Count);
                Assert.Equal(Options.Option.Skin, options[0].Name);

                XmlDocument skin = new XmlDocument();
                skin.Load(Path.Combine("resources", "vcp", "skins", options[0].Value + ".vcp"));
                XmlNodeList buttons = skin.DocumentElement.SelectNodes("button");
                Assert.NotEmpty(buttons);
                foreach (XmlNode button in buttons)
                {
                    XmlDocument definition = new XmlDocument();
                    definition.Load(Path.Combine("resources", "vcp", "Buttons", button.InnerText, button.InnerText + ".xml"));
                    Assert.NotNull(definition.DocumentElement["skin_event_num"]);
                }
            }
        }
    }
}
