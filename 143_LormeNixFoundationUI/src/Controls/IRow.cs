namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// Provides common behavior that a row from a grid implements.
    /// </summary>
    public interface IRow
    {
        #region Public Stuff
        /// <summary>
        /// Gets/sets a value indicating whether the row is checked.
        /// </summary>
        bool IsChecked { get; set; }

        /// <summary>
        /// Gets the name of the row.
        /// </summary>
        string RowName { get; }
        #endregion
    }
}
