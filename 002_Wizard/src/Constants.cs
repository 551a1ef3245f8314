namespace Wizard
{
    public static class Constants
    {
        public const int NumAxes = 4;

        /// <summary>
        /// The labels an axis may take; N means no motor.
        /// </summary>
        public static readonly string[] AvailableAxisLabels = { "X", "Y", "Z", "W", "A", "B", "C", "N" };
    }
}
