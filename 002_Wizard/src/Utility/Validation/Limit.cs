namespace Wizard.Utility.Validation
{
    public static class Limit
    {
        /// <summary>
        /// A range of doubles, both ends included.
        /// </summary>
        public class LimitCheckDouble
        {
            public double lowRange;
            public double highRange;
        }

        /// <summary>
        /// True when the text is a number from min to max, both included.
        /// </summary>
        public static bool CheckLimitValue(double max, double min, string text)
        {
            return Number.IsValidNumber(text, out double value) && value >= min && value <= max;
        }
    }
}
