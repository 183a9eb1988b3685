using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls.Commands
{
    /// <summary>
    /// Provides common behavior that a column header uses.
    /// </summary>
    public interface IColumnHeader
    {
        #region Public Stuff
        /// <summary>
        /// Gets/sets the column of the column header.
        /// </summary>
        GridViewColumn ColumnHeader { get; set; }
        #endregion
    }
}
