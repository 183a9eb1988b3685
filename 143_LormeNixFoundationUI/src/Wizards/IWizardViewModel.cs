using System.Windows;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Wizards
{
    /// <summary>
    /// Drives the buttons of a wizard page. Launcher controls which pages are shown, and each
    /// visibility value tells the page whether its Back, Next or Finish button appears. The Next,
    /// Back, Finish and Cancel commands carry out the matching steps and usually work together with
    /// the launcher.
    /// </summary>
    public interface IWizardViewModel
    {
        #region Methods & Properties


        /// <summary>
        /// Gets or sets the launcher that will control the pages
        /// </summary>
        /// <value>The launcher.</value>
        WizardLauncher Launcher { get; set; }

        /// <summary>
        /// Go to the Next page
        /// </summary>
        ICommand NextCommand { get; }

        /// <summary>
        /// Go to the Back page
        /// </summary>
        ICommand BackCommand { get; }

        /// <summary>
        /// Finish the Wizard
        /// </summary>
        ICommand FinishCommand { get; }

        /// <summary>
        /// Cancel the wizard
        /// </summary>
        ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the back button visibility.
        /// </summary>
        /// <value>The back button visibility.</value>
        Visibility BackButtonVisibility { get; }

        /// <summary>
        /// Gets the next button visibility.
        /// </summary>
        /// <value>The next button visibility.</value>
        Visibility NextButtonVisibility { get; }

        /// <summary>
        /// Gets the finish button visibility.
        /// </summary>
        /// <value>The finish button visibility.</value>
        Visibility FinishButtonVisibility { get; }
        #endregion
    }
}
