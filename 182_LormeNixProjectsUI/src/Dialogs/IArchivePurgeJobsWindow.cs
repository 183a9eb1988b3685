using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Public interface to the Archive/Purge/Restore Jobs Window
    /// Defines the members used to by other classes within the application
    /// to interact with the Archive/Purge/Restore Jobs Window.
    /// </summary>
    public interface IArchivePurgeJobsWindow
    {
        Window Owner { get; set; }
        bool? ShowDialog();
        bool? DialogResult { get; set; }
        ArchivePurgeJobsWindowViewModel ViewModel { get; set; }
        /// <summary>
        /// Both column lists are applied together, one to the source jobs grid and one to the
        /// jobs-to-process grid.
        /// </summary>
        void ResetGridColumns(List<GridColumn> sourceJobsGridColumns, List<GridColumn> jobsToProcessGridColumns);
        List<string> GetDataFromJobsToProcess();
        void Cleanup();
    }
}
