/*
 * Checks the wizard's data against the shipped files in a fresh working folder. The tests cover
 * the macro list built at start, the shipped machine and its axes, and an XML round trip of data
 * and settings through FileOps.
 */
using System.IO;
using System.Linq;
using Wizard;
using Wizard.Pages;
using Wizard.Plc.Function;
using Wizard.Utility;
using Xunit;

namespace ControlPanel.Tests
{
    public class WizardDataTests
    {
        [Fact]
        public void StartListsTheMacrosInTheWorkingFolder()
        {
            using (new WorkingFolder())
            {
                File.WriteAllText("mfunc3.mac", "M3");
                File.WriteAllText("mfunc100.mac", "M100");
                // The combo box items are static, so they are cleared first to keep items from an
                // earlier load out of the comparison.
                Wizard.Vcp.Vcp.MFuncComboBoxItems.Clear();

                Wizard.Vcp.Vcp.Load();

                // "None" leads, and the order is not plain text order, in which mfunc100.mac would
                // sort before mfunc3.mac.
                Assert.Equal(new[] { "None", "mfunc3.mac", "mfunc100.mac" }, Wizard.Vcp.Vcp.MFuncComboBoxItems);
            }
        }

        [Fact]
        public void ShippedDataIsAMillWithAxesXYZAndN()
        {
            using (new WorkingFolder())
            {
                Data data = FileOps.ReadXml<Data>(Data.FileName);

                Assert.Equal(MachineType.Mill, FileOps.ReadXml<WizardSettings>(WizardSettings.FileName).Machine);
                Assert.Equal("XYZN", new string(data.Axes.Select(x => x.Label).ToArray()));
                // Axes are numbered from 1 in file order, and axis 1 is expected to have a
                // home-limit input among the definitions.
                Assert.Equal(new[] { 1, 2, 3, 4 }, data.Axes.Select(x => x.AxisNumber));
                Assert.Contains(data.Plc.Definitions.All, x => x.Function is HomeLimit && ((Boundary)x.Function).Axis == 1);
            }
        }

        [Fact]
        public void SavedDataAndSettingsReadBackAsTheyWere()
        {
            using (new WorkingFolder())
            {
                Data data = FileOps.ReadXml<Data>(Data.FileName);
                data.Axis4.Label = 'A';
                data.Plc.Definitions.All[0].IONumber = 5;
                data.Plc.Definitions.All[0].IsSelected = true;
                FileOps.WriteXml("first.xml", data);
                // Writing back what was read must give the same text, so any property the
                // serializer drops or changes shows up as a difference.
                FileOps.WriteXml("second.xml", FileOps.ReadXml<Data>("first.xml"));

                Assert.Equal(File.ReadAllText("first.xml"), File.ReadAllText("second.xml"));
                Data copy = FileOps.ReadXml<Data>("second.xml");
                Assert.Equal('A', copy.Axis4.Label);
                Assert.Equal(data.Plc.Definitions.All.Count, copy.Plc.Definitions.All.Count);
                Assert.Equal(5, copy.Plc.Configuration.Inputs.First().IONumber);

                WizardSettings settings = FileOps.ReadXml<WizardSettings>(WizardSettings.FileName);
                settings.JTechON = 2;
                settings.CustomPLC = true;
                // This overwrites the settings file in the working folder, which is a copy and is
                // deleted with the folder.
                FileOps.WriteXml(WizardSettings.FileName, settings);
                WizardSettings reread = FileOps.ReadXml<WizardSettings>(WizardSettings.FileName);
                Assert.Equal(2, reread.JTechON);
                Assert.True(reread.CustomPLC);
            }
        }
    }
}
