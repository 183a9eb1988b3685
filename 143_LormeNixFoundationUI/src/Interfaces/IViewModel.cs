using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior that view models will use
    /// </summary>
    public interface IViewModel
    {
        #region Public Stuff
        /// <summary>
        /// Gets/sets the current view model mode
        /// </summary>
        Mode Mode { get; set; }

        /// <summary>
        /// Gets/sets whether the view is visible or not
        /// </summary>
        bool IsVisible { get; set; }
        #endregion
    }
}
