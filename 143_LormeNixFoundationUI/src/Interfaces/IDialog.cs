using System.Windows;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior that any kind of dialog will implement.
    /// </summary>
    public interface IDialog : IClosableWindow
    {
        #region Public Stuff
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <returns>A nullable boolean indicating the results.</returns>
        bool? ShowDialog();

        /// <summary>
        /// Gets/sets a value indicating the results of the dialog.
        /// </summary>
        bool? DialogResult { get; set; }

        /// <summary>
        /// Gets/sets the owning window.
        /// </summary>
        Window Owner { get; set; }
        #endregion
    }
}
