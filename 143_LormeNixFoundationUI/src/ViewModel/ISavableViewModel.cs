using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.ViewModel
{
    /// <summary>
    /// Provides common behavior that a savable view model will use.
    /// </summary>
    public interface ISavableViewModel : IViewModel
    {
        #region Public Stuff
        /// <summary>
        /// Gets the command, which persists changes to the underlying data store, that is bound to the context menu item "Save" in the UI.
        /// </summary>
        ICommand SaveCommand { get; }
        /// <summary>
        /// Gets the command, which discards changes to the underlying data store, that is bound to the context menu item "Discard Changes" in the UI.
        /// </summary>
        ICommand CancelChangesCommand { get; }
        #endregion
    }
}
