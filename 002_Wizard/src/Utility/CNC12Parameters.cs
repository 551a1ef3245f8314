namespace Wizard.Utility
{
    /// <summary>
    /// The control's parameters the wizard reads, each the index of its value in Data.Parameters.
    /// </summary>
    public enum CNC12Parameters
    {
        /// <summary>
        /// The lathe's X axis orientation: 0, 1, 8 or 9.
        /// </summary>
        X_ORIENTATION_PARM
    }
}
