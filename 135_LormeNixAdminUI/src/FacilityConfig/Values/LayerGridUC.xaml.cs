using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Infrastructure.Entity;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public partial class LayerGridUC : UserControl, ILayerGridUC, ICustomizationControlPersister
    {
        #region Fields

        private Matrix _selectedMatrix;
       
        public static readonly DependencyProperty ContainerDataContextProperty =
           DependencyProperty.Register("ContainerDataContext",
                                       typeof(ConfigureMatricesViewModel),
                                       typeof(LayerGridUC),
                                       new PropertyMetadata(OnContainerDataContextChanged));

        public static readonly DependencyProperty SelectedLayerProperty =
            DependencyProperty.Register("SelectedLayer",
                                        typeof(LayerContainer),
                                        typeof(LayerGridUC),
                                        new PropertyMetadata(OnSelectedLayerChanged));
        #endregion

        #region Constructor

        public LayerGridUC()
        {
            InitializeComponent();
            ViewModel = new LayerGridUCViewModel(this);
        }

        #endregion

        #region Properties

        public ConfigureMatricesViewModel ContainerDataContext
        {
            get { return (ConfigureMatricesViewModel)GetValue(ContainerDataContextProperty); }
            set { SetValue(ContainerDataContextProperty, value); }
        }

        public LayerContainer SelectedLayer
        {
            get { return (LayerContainer)GetValue(SelectedLayerProperty); }
            set { SetValue(SelectedLayerProperty, value); }
        }

        public LayerGridUCViewModel ViewModel
        {
            get { return (LayerGridUCViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion

        #region Methods

        private static void OnContainerDataContextChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            LayerGridUC control = target as LayerGridUC;
            if (control != null && control.ContainerDataContext != null)
            {
                // The view model is updated only when a non-null context arrives. Clearing the
                // context leaves the previous matrix and axis definitions in place.
                control.ViewModel.ConfigMatrixVM = control.ContainerDataContext;
                control.ViewModel.ColumnDefinition = control.ContainerDataContext.ColumnDefinition;
                control.ViewModel.RowDefinition = control.ContainerDataContext.RowDefinition;
            }
        }

        private static void OnSelectedLayerChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            LayerGridUC control = target as LayerGridUC;
            // Assumes the target is always a LayerGridUC. Any other type would throw here.
            control.ViewModel.RefreshLayerGrid(args.NewValue as LayerContainer);
        }

        /// <summary>
        /// Used in MatricesUC of FacilityConfigModule to load the columns of the
        /// matrix grid. Will load the grid with however many columns are specified
        /// in the columnDefintion parameter.
        /// </summary>
        /// <param name="columnDefinition"></param>
        public void ConstructLayerGrid(AxisDefinition columnDefinition)
        {
            // Count equal to 1 means only the row-header column exists. This keeps columns from
            // being added twice when the grid is already built.
            if (columnDefinition != null && _matrixGrid.Columns.Count == 1)
            {
                foreach (AxisValue axisValue in columnDefinition.AxisValues)
                {
                    AddColumnToDataGrid(axisValue);
                }
            }
        }
          /// <summary>
        /// Adds a single column to the end of the datagrid. This method uses the colValue to create a
        /// GridColumn for the DataGrid.
        /// </summary>
        /// <param name="colValue" type="AxisValue">
        ///     <para>
        ///     The AxisValue object that is to be contained in the new column.
        ///     </para>
        /// </param>
        public void AddColumnToDataGrid(AxisValue colValue)
        {
            GridColumn newCol = new GridColumn();
            // The field name joins the first six characters of the Id's string form with the item
            // order. For example, an Id beginning "3f2a91" with order 4 gives "Column3f2a914". Two
            // values that share both would produce the same field name.
            newCol.FieldName = string.Format("Column{0}{1}", colValue.Id.ToString().Substring(0, 6), colValue.ItemOrder);
            newCol.Name = newCol.FieldName;
            // The AxisValue itself is the header, so the header template edits it and
            // RemoveColumnFromDataGrid can recover it.
            newCol.Header = colValue;
            newCol.HeaderTemplate = (DataTemplate)Resources["_columnHeaderTemplate"];
            newCol.Style = (Style)Resources["_gridColumnStyle"];

            // Align text to center
            newCol.EditSettings = new TextEditSettings
            {
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Center,
                MaskUseAsDisplayFormat = true,
                MaskCulture = CultureInfo.InvariantCulture,
                AllowNullInput = true
            };

            _matrixGrid.Columns.Add(newCol);
        }

        /// <summary>
        /// Removes a column from the matrix grid.
        /// </summary>
        /// <param name="dragObject">The datagrid column that the user clicked "delete column" on.</param>
        /// <returns>The AxisValue associated with the column that was deleted. This column should also be deleted
        /// from the backing store.</returns>
        public AxisValue RemoveColumnFromDataGrid(object dragObject)
        {
            AxisValue returnValue = null;

            const int firstColumn = 0;
            GridColumn gridColumn = dragObject as GridColumn;

            // Visible index 0 is the row-header column, which can never be deleted. The Contains
            // check rejects columns from another grid.
            if (gridColumn != null && gridColumn.VisibleIndex != firstColumn && _matrixGrid.Columns.Contains(gridColumn))
            {
                // Null is returned when nothing was removed, so callers must check before deleting
                // from the store.
                returnValue = gridColumn.Header as AxisValue;
                // Remove the selected column
                _matrixGrid.Columns.Remove(gridColumn);
            }

            return returnValue;
        }

        #endregion

        #region ICustomizationControlPersister Members

        /// <summary>
        /// This method persists the settings for the grid control by the id of the selected matrix.  These settings are stored in the configurationdata table.
        /// </summary>
        public void PersistCustomizationControlsByEntity()
        {
            CustomizationControlService customizationControlService = (CustomizationControlService)GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
            // An unsaved matrix, with an empty Id, has no key to store settings under, so nothing
            // is persisted.
            if (customizationControlService != null && _selectedMatrix != null && _selectedMatrix.Id != Guid.Empty)
            {
                customizationControlService.CacheCustomizationControlSettings(_selectedMatrix.Id, _matrixGrid);
            }
        }

        /// <summary>
        /// This method restores grid control settings from the configurationdata table based on the id of the selected matrix.
        /// </summary>
        public void RestoreCustomizationControlsByEntity()
        {
            CustomizationControlService customizationControlService = (CustomizationControlService)GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
            if (ViewModel.ConfigMatrixVM != null)
            {
                // The matrix is captured at restore time. Persist uses this same captured matrix,
                // so settings are saved under the matrix that was restored.
                _selectedMatrix = ViewModel.ConfigMatrixVM.SelectedMatrix;
            }
            if (customizationControlService != null && _selectedMatrix != null && _selectedMatrix.Id != Guid.Empty)
            {
                customizationControlService.LoadCustomizationControlSettings(_selectedMatrix.Id, _matrixGrid);
            }
        }

        #endregion

        public void MoveFocusToLastRow()
        {
            _matrixGrid.View.MoveLastRow();
        }
        private void _txtBox_ColumnHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null || textBox.IsReadOnly || e.Key != Key.Tab)
            {
                return;
            }
            GridColumnHeader header = LayoutHelper.FindParentObject<GridColumnHeader>(textBox);
            if (header == null)
            {
                return;
            }
            var headerPanel = header.Parent as DevExpress.Xpf.Core.StackVisibleIndexPanel;
            if (headerPanel == null)
            {
                return;
            }

            int offset = 1;
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                offset = -1;
            }

            // Index 0 is the row-header column. Shift+Tab from the first value column returns here
            // and leaves the default tab behavior in place.
            int index = BaseGridHeader.GetGridColumn(header).VisibleIndex + offset;
            if (index < 1)
            {
                return;
            }

            // Tab past the last column header moves to the first row header. The key is not marked
            // handled.
            if (index > _tableView.VisibleColumns.Count - 1)
            {
                DispatcherHelper.RunMethodAsync(() => FocusOnRowHeader(0));
                return;
            }

            // Tab is handled only when moving to another column header, which stops the default
            // focus move.
            e.Handled = true;
            _matrixGrid.CurrentColumn = _tableView.VisibleColumns[index];

            // Deferred because the headers are rebuilt after CurrentColumn changes. The new header
            // has to be found after that layout pass.
            DispatcherHelper.RunMethodAsync(() =>
            {
                //this loop is needed because the headers are recreated every time the focus is moved
                for (int i = 0; i < headerPanel.Children.Count; i++)
                {
                    header = (GridColumnHeader)headerPanel.Children[i];
                    if (BaseGridHeader.GetGridColumn(header).Equals(_tableView.VisibleColumns[index]))
                    {
                        FocusOnColumnHeader(header);
                        break; //don't check the rest of the headers;
                    }
                }
            });
        }

        private void _txtBox_RowHeader_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null || textBox.IsReadOnly || e.Key != Key.Tab)
            {
                return;
            }

            int offset = 1;
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                offset = -1;
            }

            // Row handles are converted to visible indexes. A negative result means there is no
            // row in that direction.
            int newRowIndex = _matrixGrid.GetRowVisibleIndexByHandle(_tableView.FocusedRowHandle + offset);
            if (newRowIndex < 0)
            {
                // Tab from the last row goes to the first data cell. This is skipped when the
                // focused handle is 0, which leaves the default tab behavior.
                if (offset == 1 && _tableView.FocusedRowHandle != 0) 
                {
                    DispatcherHelper.RunMethodAsync(FocusOnCell);
                }
                else if (offset == -1)
                {
                    // Shift+Tab from the first row header goes back to the last column header.
                    FocusOnLastColumnHeader();
                }
            }
            else
            {
                e.Handled = true;
                FocusOnRowHeader(newRowIndex);
            }
        }

        private void FocusOnRowHeader(int visibleIdx)
        {
            // The row-header column has to be current before the row moves, so the row-header cell
            // gets created.
            _matrixGrid.CurrentColumn = _tableView.VisibleColumns[0];
            _tableView.MoveFocusedRow(visibleIdx);

            // Deferred so the cell element exists before the text box inside it is looked up.
            // Nothing guards against a missing cell, so a missing cell would throw.
            DispatcherHelper.RunMethodAsync(() =>
            {
                LayoutHelper.FindElementByName(_tableView
                    .GetCellElementByRowHandleAndColumn(_tableView.FocusedRowHandle, _matrixGrid.Columns[0]), "_txtBox_RowValue").Focus();
            });
        }

        private void FocusOnCell()
        {
            // Visible column 1 is the first value column after the row header. This needs at least
            // one value column to exist.
            _matrixGrid.CurrentColumn = _tableView.VisibleColumns[1];
            _tableView.MoveFocusedRow(_matrixGrid.GetRowVisibleIndexByHandle(0));
        }

        private void FocusOnLastColumnHeader()
        {
            // Last throws when there are no visible columns, but the row-header column is always
            // there.
            GridColumn lastColumn = _tableView.VisibleColumns.Last();

            _matrixGrid.CurrentColumn = lastColumn;
            DispatcherHelper.RunMethodAsync(() =>
            {
                FrameworkElement header = LayoutHelper.FindElement(_matrixGrid, uiElement =>
                {
                    return uiElement is GridColumnHeader && uiElement.DataContext == lastColumn;
                });

                FocusOnColumnHeader(header);
            });
        }

        private void FocusOnColumnHeader(FrameworkElement columnHeader)
        {
            // Clearing the selected cell keeps the grid from pulling focus back from the header
            // text box.
            _matrixGrid.SelectedItem = null; //Clears the selected cell cell
            LayoutHelper.FindElementByName(columnHeader, "_txtBox_ColumnValue").Focus();
        }

        private void _matrixGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            GridControl gc = (GridControl)sender;
            // Keyboard tab handling only runs while focus is inside the grid. This puts focus back
            // when the mouse leaves.
            gc.Focus();//the tabbing logic only works when the focus is inside the grid this makes sure that the focus remains inside the grid - this is a dx thing - they don't care that their lifted xaml doesn't work outside the grid so that tabbing and up/down arrows no longer work
        }
    }
}
