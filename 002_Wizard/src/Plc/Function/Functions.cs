using System.Xml.Serialization;

namespace Wizard.Plc.Function
{
    /// <summary>
    /// A function of the PLC that a definition puts on an I/O line. The catalogue of functions is
    /// part of the wizard's data file.
    /// </summary>
    [XmlInclude(typeof(Input))]
    [XmlInclude(typeof(Output))]
    [XmlInclude(typeof(Probe))]
    [XmlInclude(typeof(Limit))]
    [XmlInclude(typeof(Home))]
    [XmlInclude(typeof(HomeLimit))]
    public abstract class PlcFunction
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsCustom { get; set; }

        /// <summary>
        /// True for functions that guard the machine, which the safety list shows.
        /// </summary>
        public bool Safety { get; set; }

        /// <summary>
        /// The machine types the function is for; MachineType.All means every type.
        /// </summary>
        public MachineType[] Machine { get; set; }
    }

    public class Input : PlcFunction
    {
    }

    public class Output : PlcFunction
    {
    }

    public class Probe : Input
    {
    }

    /// <summary>
    /// An input that marks an end of an axis's travel.
    /// </summary>
    public abstract class Boundary : Input
    {
        /// <summary>
        /// 1-based axis number; 0 for no axis.
        /// </summary>
        public int Axis { get; set; }
        public Pages.Data.Direction Direction { get; set; }
    }

    public class Limit : Boundary
    {
    }

    public class Home : Boundary
    {
    }

    public class HomeLimit : Boundary
    {
    }
}
