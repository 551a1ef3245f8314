using Wizard.Plc.Function;

namespace Wizard.Plc
{
    /// <summary>
    /// A PLC function and the I/O line it is on. Line 0 with IsSelected false means it is on no
    /// line.
    /// </summary>
    public class Definition
    {
        public PlcFunction Function { get; set; }
        public int IONumber { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// The definition lists show the function's display name.
        /// </summary>
        public override string ToString()
        {
            return Function.DisplayName;
        }
    }
}
