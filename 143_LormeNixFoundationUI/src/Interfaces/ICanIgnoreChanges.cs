namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Provides common behavior that a view model uses to indicate if it's OK to ignore any changes.
    /// </summary>
    public interface ICanIgnoreChanges
    {
        #region Public Stuff
        /// <summary>
        /// Gets/sets a value indicating whether to ignore changes or not.
        /// </summary>
        bool IgnoreChanges { get; set; }
        #endregion
    }
}
