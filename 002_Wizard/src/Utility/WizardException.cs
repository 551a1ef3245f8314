using System;

namespace Wizard.Utility
{
    /// <summary>
    /// A failure of the wizard's own, with the error that caused it.
    /// </summary>
    public class WizardException : Exception
    {
        public WizardException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
