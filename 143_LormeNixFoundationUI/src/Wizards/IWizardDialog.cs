/*
 * A wizard dialog that exposes its page NavigationService and a Start method.
 */
using System.Windows.Navigation;

namespace LormeNix.Foundation.UI.Wizards
{
    public interface IWizardDialog
    {
        #region Methods & Properties

        NavigationService NavigationService { get; }
        void Start();
        #endregion
    }
}
