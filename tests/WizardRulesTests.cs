/*
 * Checks wizard rules that need no files: range checks on typed numbers, the bit helpers, axis
 * pairing, the paired-axis flags, and how selecting inputs puts definitions on lines and takes
 * them off. Only the last test reads the shipped data file, to check the spindle outputs.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard.Pages;
using Wizard.Plc;
using Wizard.Plc.Function;
using Wizard.Utility;
using Wizard.Utility.Validation;
using Limit = Wizard.Utility.Validation.Limit;
using Xunit;

namespace ControlPanel.Tests
{
    public class WizardRulesTests
    {
        [Fact]
        public void LimitCheckTakesNumbersFromMinToMaxOnly()
        {
            Assert.True(Limit.CheckLimitValue(5000, 250, "250"));
            Assert.True(Limit.CheckLimitValue(5000, 250, "5000"));
            Assert.True(Limit.CheckLimitValue(5, 0, "2.5"));
            // Both ends are included, since 250 and 5000 pass while 249.9 and 5001 fail; text with
            // trailing letters, or empty text, is not a number at all.
            Assert.False(Limit.CheckLimitValue(5000, 250, "249.9"));
            Assert.False(Limit.CheckLimitValue(5000, 250, "5001"));
            Assert.False(Limit.CheckLimitValue(5000, 250, "1000x"));
            Assert.False(Limit.CheckLimitValue(5000, 250, ""));
        }

        [Fact]
        public void BitsAreSetClearedAndReadByPosition()
        {
            // Setting bit 3 on zero gives 1 << 3 = 8; setting it again leaves 8, and clearing it
            // gives 0.
            int value = GeneralUtils.ModifyBit(0, 3, true);
            Assert.Equal(8, value);
            Assert.True(GeneralUtils.IsBitSet(value, 3));
            Assert.False(GeneralUtils.IsBitSet(value, 0));
            Assert.Equal(8, GeneralUtils.ModifyBit(value, 3, true));
            Assert.Equal(0, GeneralUtils.ModifyBit(value, 3, false));
        }

        [Fact]
        public void PairedAxisTakesItsPartnersMotionButKeepsItsOwnPlace()
        {
            Axis partner = new Axis { AxisNumber = 1, Label = 'X', StepsPerRev = 2000, TurnRatio = 5, MaxRate = 300, AccelRate = 0.5, HomingDirection = Data.Direction.Positive, AxisReversed = true };
            Axis slave = new Axis { AxisNumber = 4, Label = 'A', StepsPerRev = 1, HomePriority = 4 };

            // Pairing with no partner is expected to leave the axis unchanged.
            slave.PairWithAxis(null);
            Assert.Equal(1, slave.StepsPerRev);

            // After pairing, the motion values are expected to come from the partner, while the
            // axis number, label, home priority and reversal stay the axis's own.
            slave.PairWithAxis(partner);
            Assert.Equal(2000, slave.StepsPerRev);
            Assert.Equal(5, slave.TurnRatio);
            Assert.Equal(300, slave.MaxRate);
            Assert.Equal(Data.Direction.Positive, slave.HomingDirection);
            Assert.Equal(4, slave.AxisNumber);
            Assert.Equal('A', slave.Label);
            Assert.Equal(4, slave.HomePriority);
            Assert.False(slave.AxisReversed);
        }

        [Fact]
        public void PairingAndAutoSquaringFollowTheirValues()
        {
            // A non-zero pairing value such as -2 enables pairing, and auto squaring turns off
            // with pairing at 0 even though AutomaticOrManualSquaring stays 1.
            Data.PairedAxesData paired = new Data.PairedAxesData { SlaveAxisPairingValue = -2, AutomaticOrManualSquaring = 1 };
            Assert.True(paired.IsPairingEnabled);
            Assert.True(paired.IsAutoSquaringSelected);

            paired.SlaveAxisPairingValue = 0;
            Assert.False(paired.IsPairingEnabled);
            Assert.False(paired.IsAutoSquaringSelected);
        }

        [Fact]
        public void SelectedInputsLeaveTheListsAndTheOthersAreReleased()
        {
            Definition estop = new Definition { Function = new Input { DisplayName = "EStop" }, IONumber = 1, IsSelected = true };
            Definition home = new Definition { Function = new Home { DisplayName = "Axis1Home" }, IONumber = 3 };
            Definition probe = new Definition { Function = new Probe { DisplayName = "Probe" } };
            Definition output = new Definition { Function = new Output { DisplayName = "NoFaultOut" }, IONumber = 1, IsSelected = true };
            Definitions definitions = new Definitions { All = new List<Definition> { estop, home, probe, output } };

            definitions.UpdateSelectedInputs(new List<Definition> { home });

            // Available keeps All's order and leaves out both the selected home and the
            // still-selected output.
            Assert.Equal(new[] { estop, probe }, definitions.Available);
            Assert.Equal(0, estop.IONumber);
            Assert.Equal(3, home.IONumber);
            Assert.True(output.IsSelected);
            Assert.Equal(1, output.IONumber);
            // A configuration manager built from these definitions is expected to list only the
            // selected input.
            Assert.Equal(new[] { home }, new Wizard.Plc.Configuration.Manager(definitions).Inputs);
            Assert.Equal("Axis1Home", home.ToString());
        }

        [Fact]
        public void ShippedCatalogueHoldsTheSpindleOutputs()
        {
            using (new WorkingFolder())
            {
                Data data = FileOps.ReadXml<Data>(Data.FileName);
                List<string> outputs = data.Plc.Definitions.All.Where(x => x.Function is Output).Select(x => x.Function.DisplayName).ToList();
                // Each name is the display name of an output in the shipped catalogue; PWMOutput
                // is checked by Name instead.
                foreach (string name in new[] { "NoFaultOut", "OUTPUT2", "LaserEnable", "LaserReset", "SpinFWD", "SpinREV", "PWMSelect", "VFDEnable", "VFDDirection", "VFDResetOut" })
                {
                    Assert.Contains(name, outputs);
                }
                Assert.Contains(data.Plc.Definitions.All, x => x.Function is Output && x.Function.Name == "PWMOutput");
                // Every output the loaded drive uses must also be in the catalogue, matched by
                // display name.
                Assert.All(data.DriveType.LoadedDrive.Outputs, x => Assert.Contains(x.Function.DisplayName, outputs));
            }
        }
    }
}
