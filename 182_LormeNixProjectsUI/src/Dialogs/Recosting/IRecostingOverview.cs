using LormeNix.Foundation.UI.Wizards;
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Defines the members accessible by external classes for the Recosting Wizard.
    /// </summary>
    public interface IRecostingOverview : IWizardDialog
    {
        /// <summary>
        /// View model that backs the recosting wizard pages.
        /// </summary>
        RecostingViewModel ViewModel { get; set; }
        Window Owner { get; set; }
        bool? DialogResult { get; set; }

        /// <summary>
        /// Sets up the wizard pages.
        /// </summary>
        void InitializeWizard();
    }
}
