namespace Wizard.Pages
{
    /// <summary>
    /// A page of the wizard. The main window loads it with the machine's data and, on Next, saves
    /// it and moves on only when Save returns true.
    /// </summary>
    public interface IWizardPage
    {
        void Load(Data data);

        bool Save();
    }
}
