/*
 * Save and delete contract; SaveMainViewModelCmd uses Save, SaveCommand and HasChanges.
 */
namespace LormeNix.Reporting.ViewModel
{
    using System.Windows.Input;

    public interface ISave
    {
        #region Properties

        ICommand SaveCommand { get; }

        /// <summary>
        /// Cleared by the save command after a successful save.
        /// </summary>
        bool HasChanges { get; set; }

        bool CanDelete { get; }

        bool CanSave { get; }

        #endregion

        #region Public methods

        bool Delete();

        bool Save();

        #endregion
    }
}
