/*
 * A dialog window hosts two DevExpress grids, one for source jobs and one for jobs to process, and
 * gets its view model through Unity property injection into its data context. ResetGridColumns
 * swaps in new column sets for both grids inside an init and data-update bracket, then attaches a
 * row-count total summary to the jobs-to-process grid. GetDataFromJobsToProcess turns that grid's
 * visible rows into tab-separated text lines, with a header line first. Cleanup detaches both
 * grids' item sources.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ArchivePurgeJobsWindow.xaml.
    /// </summary>
    public partial class ArchivePurgeJobsWindow : Window, IArchivePurgeJobsWindow
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchivePurgeJobsWindow"/> class.
        /// </summary>
        public ArchivePurgeJobsWindow()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the view model used for this dialog.
        /// </summary>
        [Dependency]
        public ArchivePurgeJobsWindowViewModel ViewModel
        {
            get { return DataContext as ArchivePurgeJobsWindowViewModel; }
            // Assigns DataContext only when the instance differs, so setting the same view model
            // again does not reassign the binding source.
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion Properties

        public void ResetGridColumns(List<GridColumn> sourceJobsGridColumns, List<GridColumn> jobsToProcessGridColumns)
        {
            // The finally block runs FinalizeColumnChange even if adding a column throws, so each
            // grid's BeginDataUpdate and BeginInit are still closed by their End calls.
            try
            {
                InitializeColumnChange(_sourceJobsGridControl, sourceJobsGridColumns);
                InitializeColumnChange(_jobsToProcessGridControl, jobsToProcessGridColumns);
            }
            finally
            {
                FinalizeColumnChange(_sourceJobsGridControl);
                FinalizeColumnChange(_jobsToProcessGridControl);

                // A Count summary counts rows, so any column's field name will do; when the grid
                // has no columns, no summary is built and the existing total summary is left as it
                // was.
                GridColumn arbitraryColumn = _jobsToProcessGridControl.Columns.FirstOrDefault();
                if (arbitraryColumn != null)
                {
                    _jobsToProcessGridControl.TotalSummary.Clear();
                    GridSummaryItem item = new GridSummaryItem();
                    item.SummaryType = SummaryItemType.Count;
                    item.FieldName = arbitraryColumn.FieldName;
                    item.DisplayFormat = "Count: {0}";
                    item.Visible = true;
                    _jobsToProcessGridControl.TotalSummary.Add(item);
                }
            }
        }

        public List<string> GetDataFromJobsToProcess()
        {
            return GetDataFromGrid(_jobsToProcessGridControl);
        }

        public void Cleanup()
        {
            // Setting both item sources to null detaches the grids from their data.
            _sourceJobsGridControl.ItemsSource = null;
            _jobsToProcessGridControl.ItemsSource = null;
        }

        #region Private Methods

        private void InitializeColumnChange(GridControl gridControl, List<GridColumn> gridColumns)
        {
            // The matching EndDataUpdate and EndInit calls are in FinalizeColumnChange, which
            // ResetGridColumns always calls afterwards.
            gridControl.BeginInit();
            gridControl.BeginDataUpdate();
            gridControl.Columns.Clear();
            foreach (GridColumn item in gridColumns)
            {
                gridControl.Columns.Add(item);
            }
        }

        private void FinalizeColumnChange(GridControl gridControl)
        {
            gridControl.EndDataUpdate();
            gridControl.EndInit();
        }

        private List<string> GetDataFromGrid(GridControl gridControl)
        {
            List<string> dataList = new List<string>();

            // Ordering by VisibleIndex makes the header and every row list columns in the same
            // on-screen order; the query is deferred and runs again for each row.
            IOrderedEnumerable<GridColumn> orderedGridColumns = gridControl.Columns.OrderBy(c => c.VisibleIndex);
            // The first line holds the header captions, for example "Name\tStatus" for two
            // columns.
            dataList.Add(string.Join("\t", orderedGridColumns.Select(c => c.HeaderCaption as string)));

            for (int i = 0; i < gridControl.VisibleRowCount; i++)
            {
                int rowHandle = gridControl.GetRowHandleByVisibleIndex(i);
                // Only handles of zero or more are written out, so negative row handles add no
                // line.
                if (rowHandle > -1)
                {
                    List<string> rowValues = new List<string>();
                    foreach (GridColumn column in orderedGridColumns)
                    {
                        string cellValue = string.Empty;
                        object displayText = gridControl.GetCellDisplayText(rowHandle, column);
                        if (displayText is DateTime)
                        {
                            DateTime dateTime = (DateTime)displayText;
                            // A DateTime with a midnight time of day is written as a short date;
                            // any other time of day is written as a short time only, without the
                            // date.
                            if (dateTime.TimeOfDay == TimeSpan.Zero)
                            {
                                cellValue = dateTime.ToShortDateString();
                            }
                            else
                            {
                                cellValue = dateTime.ToShortTimeString();
                            }
                        }
                        else if (displayText != null)
                        {
                            cellValue = displayText.ToString();
                        }
                        rowValues.Add(cellValue);
                    }
                    // Each row becomes one tab-joined line, for example "Job A\tDone", in the
                    // header's column order.
                    dataList.Add(string.Join("\t", rowValues));
                }
            }

            return dataList;
        }

        #endregion Private Methods
    }
}
