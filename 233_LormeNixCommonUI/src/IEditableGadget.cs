using System.Data;

namespace LormeNix.Common.UI
{
    /// <summary>
    /// A gadget whose result rows the user edits in place and saves or cancels as a whole.
    /// </summary>
    public interface IEditableGadget
    {
        /// <summary>The rows shown, with the user's pending changes.</summary>
        DataTable DataSourceView { get; }

        /// <summary>True while edits are waiting to be saved.</summary>
        bool HasChanges { get; set; }

        /// <summary>Whether the cell of the column in the row may be edited; with checkArchivedStatus the row's archived owner also refuses it.</summary>
        bool CanEditCell(DataColumn column, DataRow row, bool checkArchivedStatus = false);

        /// <summary>Whether the cell being edited holds an invalid value, telling the user where asked.</summary>
        bool FocusedEditFieldHasError(bool promptWarningMsg);

        /// <summary>Commits the cell being edited into its row.</summary>
        void EndEdit();

        /// <summary>Saves the pending changes.</summary>
        void AcceptChanges();

        /// <summary>Drops the pending changes.</summary>
        void CancelChanges();
    }
}
