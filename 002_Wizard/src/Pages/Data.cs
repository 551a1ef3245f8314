using System.Collections.Generic;
using System.Xml.Serialization;
using Wizard.Plc;
using Wizard.Plc.Configuration;

namespace Wizard.Pages
{
    /// <summary>
    /// The machine's data that the pages edit. It is read from and written to FileName in the
    /// working folder as XML; the default file describes a mill with axes X, Y, Z and N.
    /// </summary>
    public class Data
    {
        public const string FileName = "WizardData.xml";

        /// <summary>
        /// The order is that of the homing page's direction items.
        /// </summary>
        public enum Direction
        {
            Negative,
            Positive
        }

        public enum HomeFileType
        {
            Default,
            Custom,
            PairedAxesAutoSquaring,
            CustomPairedAutoSquaring
        }

        public enum HomeType
        {
            Switch,
            Jog
        }

        public Unit Units { get; set; }
        public Axis Axis1 { get; set; }
        public Axis Axis2 { get; set; }
        public Axis Axis3 { get; set; }
        public Axis Axis4 { get; set; }

        /// <summary>
        /// The four axes in order, so axis n stands at index n - 1.
        /// </summary>
        [XmlIgnore]
        public List<Axis> Axes
        {
            get
            {
                return new List<Axis> { Axis1, Axis2, Axis3, Axis4 };
            }
        }

        public AxisConfigData AxisConfig { get; set; }
        public PairedAxesData PairedAxes { get; set; }
        public AxisHomingData AxisHoming { get; set; }
        public InputDevicesData InputDevices { get; set; }
        public SpindleSetupData SpindleSetup { get; set; }
        public PWMSetupData PWMSetup { get; set; }
        public SystemData System { get; set; }
        public PlcData Plc { get; set; }
        public DriveTypeData DriveType { get; set; }

        /// <summary>
        /// The input definitions page's DataContext. Nothing binds to it.
        /// </summary>
        [XmlIgnore]
        public object InputDefinitions { get; } = new object();

        /// <summary>
        /// The control's parameters, indexed by Utility.CNC12Parameters.
        /// </summary>
        public List<double> Parameters { get; set; }

        public class AxisConfigData
        {
            /// <summary>
            /// Milliseconds, shared by all axes.
            /// </summary>
            public double driveDelay;
            public double linearJogIncrement;
            public double rotaryJogIncrement;
        }

        public class PairedAxesData
        {
            /// <summary>
            /// The axis that axis 4 is slaved to, 0 for none. A negative value pairs it in the
            /// opposite direction.
            /// </summary>
            public double SlaveAxisPairingValue { get; set; }

            /// <summary>
            /// Nonzero when the paired axes square themselves automatically on homing.
            /// </summary>
            public double AutomaticOrManualSquaring { get; set; }

            public bool IsPairingEnabled
            {
                get
                {
                    return SlaveAxisPairingValue != 0;
                }
            }

            public bool IsAutoSquaringSelected
            {
                get
                {
                    return IsPairingEnabled && AutomaticOrManualSquaring != 0;
                }
            }
        }

        public class AxisHomingData
        {
            public HomeFileType HomingFileType { get; set; }
            public HomeType HomingType { get; set; }
            public bool IsSimpleHomeActivated { get; set; }
        }

        public class InputDevicesData
        {
            public bool TouchScreenEnabled { get; set; }
            public bool VirtualControlPanelEnabled { get; set; }
            public USBOperatorControl USBOperatorControlType { get; set; }
        }

        public class SpindleSetupData
        {
            public bool rigidTappingIsEnabled;
            public bool doNotWaitForIndexPulse;
            public bool allowSpindleOverride;
            public bool isSpindleEncoderEnabled;
            public double minimumRigidTappingRpm;
            public double durationforMinTappingRpm;
            public double spindleDrift;
            public double spindleDecelTime;
            public double rigidTappingAccelDistance;
            public double rigidTappingSyncDistance;
            public double mfuncToRunBottomOfG84;
            public double mfuncToRunBottomOfG74;

            /// <summary>
            /// Enabled is 1, do-not-wait is 2 and override is 4.
            /// </summary>
            public double rigidTappingEnabledBits;
        }

        public class PWMSetupData
        {
            public bool isPWMEnabled;
            public bool isinverseEnabled;
            public bool PWMVelcoity100;
            public double PWMFrequency;
            public double minimums;
        }

        public class SystemData
        {
            /// <summary>
            /// The number of 16-input expansion boards.
            /// </summary>
            public int NumEther1616 { get; set; }
        }

        public class PlcData
        {
            /// <summary>
            /// Every PLC function with the line it is on, the function catalogue included.
            /// </summary>
            public Definitions Definitions { get; set; }

            [XmlIgnore]
            public Manager Configuration
            {
                get
                {
                    return new Manager(Definitions);
                }
            }
        }

        public class DriveTypeData
        {
            public DriveData LoadedDrive { get; set; }
        }

        public class DriveData
        {
            /// <summary>
            /// The drive's own output lines, by function.
            /// </summary>
            public List<Definition> Outputs { get; set; }
        }
    }
}
