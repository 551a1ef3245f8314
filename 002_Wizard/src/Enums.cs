namespace Wizard
{
    public enum Unit
    {
        Inch,
        Metric
    }

    public enum AxisMotionType
    {
        Linear = 0,
        Rotary = 1
    }

    /// <summary>
    /// In the order of the input devices page's list.
    /// </summary>
    public enum USBOperatorControl
    {
        None,
        XKeys,
        ShuttleXpress,
        PCKeyboard
    }

    /// <summary>
    /// The machine the wizard sets up; All marks a PLC function that is for every machine.
    /// </summary>
    public enum MachineType
    {
        All,
        Mill,
        Lathe,
        Router
    }
}
