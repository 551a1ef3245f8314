namespace Wizard
{
    /// <summary>
    /// The wizard's own settings, read from and written to FileName in the working folder as XML.
    /// </summary>
    public class WizardSettings
    {
        public const string FileName = "WizardSettings.xml";

        public MachineType Machine { get; set; }

        /// <summary>
        /// The spindle type: 1 is laser, 2 is BLDC, 3 is VFD; any other value is the default.
        /// </summary>
        public int JTechON { get; set; }

        /// <summary>
        /// True when the machine runs a custom PLC program, which keeps the legacy panel skins.
        /// </summary>
        public bool CustomPLC { get; set; }
    }
}
