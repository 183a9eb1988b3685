/*
 * Code-behind for a dialog whose view model Unity injects through the ViewModel property, which
 * stores it as the DataContext; a routed-event handler expands the master row of each visible grid
 * row.
 */
using System.Windows;
using LormeNix.Foundation.UI.Interfaces;
using Unity;
using Application = System.Windows.Application;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public partial class AddMaterialsTreeViewDialog : IDialog, IClosableWindow
    {
        #region Constructors

        public AddMaterialsTreeViewDialog()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        [Dependency]
        public AddMaterialsTreeViewViewModel ViewModel
        {
            // Yields null when the DataContext is not an AddMaterialsTreeViewViewModel.
            get { return DataContext as AddMaterialsTreeViewViewModel; }
            set { DataContext = value; }
        }

        #endregion Properties

        #region Methods

        private void ExpandAllGridRows(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < _mainDevExGrid.VisibleRowCount; i++)
            {
                // Each visible index is turned into a row handle, because the handle is what
                // ExpandMasterRow takes.
                int rowHandle = _mainDevExGrid.GetRowHandleByVisibleIndex(i);
                _mainDevExGrid.ExpandMasterRow(rowHandle);
            }
        }

        #endregion Methods
    }
}
