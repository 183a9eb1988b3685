/*
 * Code-behind for the import/export structures dialog: it sizes the tree's columns once on first
 * load, passes tree selection changes and the window's closing to the view model held in
 * DataContext, and expands or collapses the focused branch from the toolbar buttons.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities;
using System;
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs.ImportExport
{
    /// <summary>
    /// Interaction logic for ImportExportStructuresDialog.xaml
    /// </summary>
    public partial class ImportExportStructuresDialog
    {
        public ImportExportStructuresDialog()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _structureTreeView.BestFitColumns();
            // Unsubscribing makes the column fitting run only on the first Loaded, so later Loaded
            // events do not refit the columns.
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// For slightly better intellisense all around.
        /// </summary>
        public ImportExportStructuresDialogViewModel ViewModel { get { return (ImportExportStructuresDialogViewModel)DataContext; }
                                                                 set { if (value != DataContext) { DataContext = value; } } }


        protected override void OnClosed(EventArgs e)
        {
            // Closing the preview first means no image window stays open after the dialog goes
            // away.
            ViewModel.ClosePreviewImageWindow();
            
            base.OnClosed(e);
        }


        #region Event Handlers
        private void ExpandAllButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            var focusedNode = _structureTreeView.FocusedNode;
            // Only the focused branch is affected; with no focused node the click does nothing.
            focusedNode?.ExpandAll();
        }

        private void CollapseAllButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            var focusedNode = _structureTreeView.FocusedNode;
            focusedNode?.CollapseAll();
        }

        private void StructureTree_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            ViewModel.HandleSelectionChanged(e.NewItem);
        }
        #endregion
    }
}
