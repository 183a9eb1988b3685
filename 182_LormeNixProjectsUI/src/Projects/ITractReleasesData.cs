/*
 * Grid-backed tract release data that extends the change-tracking contract. It adds a DataTable,
 * its DevExpress grid columns, the active editor, the selected row, a query change tracker, and
 * commands for editing and opening attachments. CanEdit answers per DataColumn,
 * InitializeReleaseGrid prepares the grid, and IsLoading and IsEditable expose its state.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Projects
{
    public interface ITractReleasesData : ITractProject
    {
        BaseEdit ActiveEditor { get; set; }
        QueryChangeTracker ChangeTracker { get; set; }
        IReadOnlyCollection<GridColumn> Columns { get; }
        DataTable DataTable { get; }
        ICommand EditGridCommand { get; }
        ICommand OpenAttachmentFolderCommand { get; }

        bool IsEditable { get; }
        bool IsEditingCell { get; set; }
        bool IsLoading { get; }
        IEditableQueryResultsManager ResultsManager { get; }
        DataRowView SelectedRow { get; set; }
        bool ShowIsLinkedColumn { get; }

        bool CanEdit(DataColumn column);
        void InitializeReleaseGrid();
    }
}
