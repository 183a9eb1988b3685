namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior that a view model implements to indicate it has unsaved modifications.
    /// </summary>
    public interface IChangeable
    {
        #region Public Stuff
        /// <summary>
        /// Gets/sets a value indicating whether there are unsaved changes or not.
        /// </summary>
        bool HasChanges { get; set; }
        #endregion
    }
}
