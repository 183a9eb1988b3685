using System.Windows.Input;

namespace LormeNix.Foundation.UI.ViewModel
{
    /// <summary>
    /// Provides common behavior that a deletable view model will use.
    /// </summary>
    public interface IDeletableViewModel
    {
        #region Public Stuff
        /// <summary>
        /// Gets the command that is bound to the context menu item "Delete"
        /// </summary>
        ICommand DeleteCommand { get; }
        #endregion
    }
}
