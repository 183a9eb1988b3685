using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// View model for a simple layer grid, maintaining the dynamic properties for row and column definition.
    /// </summary>
    public class LayerGridUCViewModel : EmptyViewModel, IViewAware<ILayerGridUC>
    {
        #region Fields

        private readonly ILayerGridUC _view;
        private readonly IMouseButtonEventHandler _previewMouseDownHandler;
        private readonly Prism.Commands.DelegateCommand _newRowCommand;
        private readonly Prism.Commands.DelegateCommand _newColumnCommand;
        private readonly Prism.Commands.DelegateCommand<RowContainer> _deleteRowCommand;
        private readonly Prism.Commands.DelegateCommand<object> _deleteColumnCommand;
        private IList<RowContainer> _rowContainers = new EntityCollection<RowContainer>();
        private AxisDefinition _rowDefinition;
        private AxisDefinition _columnDefinition;
        private ConfigureMatricesViewModel _configMatrixVM;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerGridUCViewModel" /> class.
        /// </summary>
        /// <param name="view">ILayerGridUC.</param>
        public LayerGridUCViewModel(ILayerGridUC view)
        {
            // The view is wired back to this view model before the commands are built, so the view
            // holds its data context from construction on.
            _view = view;
            _view.ViewModel = this;
            // Row commands pass true and column commands false; delete commands also pass true for
            // isDelete so the limit check counts down instead of up.
            _newRowCommand = new Prism.Commands.DelegateCommand(this.OnNewRow, () => this.CanChangeLayerGridDimension(true));
            _newColumnCommand = new Prism.Commands.DelegateCommand(this.OnNewColumn, () => this.CanChangeLayerGridDimension(false));
            _deleteRowCommand = new Prism.Commands.DelegateCommand<RowContainer>(this.OnDeleteRow, (x) => this.CanChangeLayerGridDimension(true, true));
            _deleteColumnCommand = new Prism.Commands.DelegateCommand<object>(this.OnDeleteColumn, (x) => this.CanChangeLayerGridDimension(false, true));
            _previewMouseDownHandler = new PreviewMouseDownHandler(this.OnPreviewMouseDown);
        }

        #region Properties

        /// <summary>
        ///  Gets the view.
        /// </summary>
        public ILayerGridUC View
        {
            get
            {
                return _view;
            }
        }

        /// <summary>
        /// The configure matrices view model.
        /// </summary>
        internal ConfigureMatricesViewModel ConfigMatrixVM
        {
            get
            {
                return _configMatrixVM;
            }
            set
            {
                _configMatrixVM = value;
            }
        }

        /// <summary>
        /// Gets the custom unbound column data binding event step.
        /// </summary>
        /// <value>The cell values presenter.</value>
        public EventHandlerWithParameter CellValuesPresenter
        {
            get
            {
                // A new handler instance is returned on every read, so the binding gets a fresh
                // delegate each time the property is read.
                return new EventHandlerWithParameter(this.OnCustomUnboundColumnDataBinding);
            }
        }

        /// <summary>
        /// Gets or sets the row containers.
        /// </summary>
        public IList<RowContainer> RowContainers
        {
            get
            {
                return _rowContainers;
            }

            set
            {
                this.SetRowContainers(value);
            }
        }

        /// <summary>
        /// Gets or sets the row definition.
        /// </summary>
        public AxisDefinition RowDefinition
        {
            get
            {
                return _rowDefinition;
            }
            set
            {
                this.SetRowDefinition(value);
            }
        }

        /// <summary>
        /// Gets or sets the column definition.
        /// </summary>
        public AxisDefinition ColumnDefinition
        {
            get
            {
                return _columnDefinition;
            }
            set
            {
                this.SetColumnDefinition(value);
            }
        }

        /// <summary>
        /// Gets the new row command.
        /// </summary>
        public ICommand NewRowCommand
        {
            get
            {
                return _newRowCommand;
            }
        }

        /// <summary>
        /// Gets the new column command.
        /// </summary>
        public ICommand NewColumnCommand
        {
            get
            {
                return _newColumnCommand;
            }
        }

        /// <summary>
        /// Gets the delete row command.
        /// </summary>
        public ICommand DeleteRowCommand
        {
            get
            {
                return _deleteRowCommand;
            }
        }

        /// <summary>
        /// Gets the delete column command.
        /// </summary>
        public ICommand DeleteColumnCommand
        {
            get
            {
                return _deleteColumnCommand;
            }
        }

        /// <summary>
        /// Gets the on mouse button down processor.
        /// </summary>
        /// <value>The layer grid mouse eventhandler.</value>
        public IMouseButtonEventHandler PreviewMouseDownHandler
        {
            get
            {
                return _previewMouseDownHandler;
            }
        }

        #endregion

        /// <summary>
        /// Refreshes layer grid.
        /// </summary>
        /// <param name="layerContainer">LayerContainer.</param>
        internal void RefreshLayerGrid(LayerContainer layerContainer)
        {
            if (layerContainer != null)
            {
                // Columns are rebuilt from the current column definition before the rows are
                // swapped in, so the grid has its columns when the new rows bind.
                this.View.ConstructLayerGrid(this.ColumnDefinition);
                this.RowContainers = layerContainer.RowContainers;
            }
        }

        /// <summary>
        /// Sets the row containers.
        /// </summary>
        /// <param name="value">Collection of row containers.</param>
        private void SetRowContainers(IList<RowContainer> value)
        {
            // Reference comparison only: assigning the same list instance raises no change notice,
            // even if its contents changed.
            if (this._rowContainers != value)
            {
                this._rowContainers = value;
                this.OnPropertyChanged("RowContainers");
            }
        }

        /// <summary>
        /// Sets the row definition.
        /// </summary>
        /// <param name="value">The c AxisDefinition value.</param>
        private void SetRowDefinition(AxisDefinition value)
        {
            if (this._rowDefinition != value)
            {
                this._rowDefinition = value;
                this.OnPropertyChanged("RowDefinition");
            }
        }

        /// <summary>
        /// Sets the column definition.
        /// </summary>
        /// <param name="value">The c AxisDefinition value.</param>
        private void SetColumnDefinition(AxisDefinition value)
        {
            if (this._columnDefinition != value)
            {
                this._columnDefinition = value;
                this.OnPropertyChanged("ColumnDefinition");
            }
        }

        /// <summary>
        /// Custom unbound column data binding processor.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="eventArg">The e event args.</param>
        /// <param name="parameter">The parameter.</param>
        private void OnCustomUnboundColumnDataBinding(object sender, EventArgs eventArg, object parameter)
        {
            GridColumnDataEventArgs gridColumnDataEventArge = eventArg as GridColumnDataEventArgs;
            GridControl gridControl = sender as GridControl;
            if (gridColumnDataEventArge != null && gridColumnDataEventArge.Column != null && gridControl != null)
            {
                // Each unbound column carries its AxisValue as the header; that header's Id is the
                // key into the row's cell dictionary.
                AxisValue columnValue = (AxisValue)gridColumnDataEventArge.Column.Header;
                RowContainer rowContainer = gridControl.GetRowByListIndex(gridColumnDataEventArge.ListSourceRowIndex) as RowContainer;
                // Cells with no matching column header, row or stored value are left untouched in
                // both directions.
                if (columnValue != null && rowContainer != null)
                {
                    CellValue value = RowContainer.GetCellValue(rowContainer, columnValue);
                    if (value != null)
                    {
                        if (gridColumnDataEventArge.IsGetData)
                        {
                            // A missing stored value shows as "0" rather than an empty cell.
                            gridColumnDataEventArge.Value = value.Value ?? "0";
                        }
                        else
                        {
                            // A null edit is stored as the string "0", and any other edit is
                            // stored through ToString, so cell values are always kept as text.
                            value.Value = gridColumnDataEventArge.Value == null ? "0" : gridColumnDataEventArge.Value.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process new row command.
        /// </summary>
        private void OnNewRow()
        {
            if (_configMatrixVM != null)
            {
                // Marked as configuring before the service adds the value, so the matrix view
                // model knows the change comes from grid editing.
                _configMatrixVM.IsConfiguringMatrix = true;
                // The new row starts with an empty name; the service adds it to both the selected
                // matrix and the facility matrix.
                AxisValue newRow = Admin.UI.Services.MatricesService.AddAxisValueIntoMatrix(string.Empty, _configMatrixVM.SelectedMatrix, AxisType.Row, _configMatrixVM.SelectedFacilityMatrix);
                this.OnLayerGridDimensionChanged(newRow, true, NotifyCollectionChangedAction.Add);
                // Focus moves only after the row containers have been rebuilt, so the last row is
                // the one just added.
                this.View.MoveFocusToLastRow();
            }
        }

        /// <summary>
        /// Process delete row command.
        /// </summary>
        /// <param name="rowContainer">The row container.</param>
        private void OnDeleteRow(RowContainer rowContainer)
        {
            if (rowContainer != null && RowContainers.Contains(rowContainer))
            {
                // This path reads _configMatrixVM without a null check, unlike the add paths.
                Admin.UI.Services.MatricesService.RemoveAxisValueFromMatrix(rowContainer.RowValue, _configMatrixVM.SelectedMatrix, AxisType.Row, _configMatrixVM.SelectedFacilityMatrix);
                this.OnLayerGridDimensionChanged(rowContainer.RowValue, true, NotifyCollectionChangedAction.Remove);
                // The removed row is registered with the validator so its pending data is treated
                // as obsolete.
                this.View.ContainerDataContext.Validator.AddObsoleteDataItem(rowContainer, false);                
                _configMatrixVM.HasChanges = true;
            }
        }

        /// <summary>
        /// Process new column command.
        /// </summary>
        private void OnNewColumn()
        {
            if (_configMatrixVM != null)
            {
                _configMatrixVM.IsConfiguringMatrix = true;
                AxisValue newColumn = Admin.UI.Services.MatricesService.AddAxisValueIntoMatrix(string.Empty, _configMatrixVM.SelectedMatrix, AxisType.Column, _configMatrixVM.SelectedFacilityMatrix);                
                // Columns are added to the grid directly and not through
                // OnLayerGridDimensionChanged, which only rebuilds row containers.
                this.View.AddColumnToDataGrid(newColumn);
            }
        }

        /// <summary>
        /// Process delete column command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnDeleteColumn(object parameter)
        {
            // The view resolves the command parameter to the column's AxisValue; null means
            // nothing was removed and nothing else changes.
            AxisValue removedColumn = this.View.RemoveColumnFromDataGrid(parameter);
            if (removedColumn != null)
            {
                Admin.UI.Services.MatricesService.RemoveAxisValueFromMatrix(removedColumn, _configMatrixVM.SelectedMatrix, AxisType.Column, _configMatrixVM.SelectedFacilityMatrix);                
                this.View.ContainerDataContext.Validator.AddObsoleteDataItem(removedColumn);                
                _configMatrixVM.HasChanges = true;
            }
        }

        /// <summary>
        /// Process mouse down processor.
        /// </summary>
        /// <param name="sender">Object sender value.</param>
        /// <param name="e">MouseButtonEventArgs.</param>
        /// <param name="parameter">An additional parameter object.</param>
        private void OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e, object parameter)
        {
            GridControl grid = sender as GridControl;
            // Only a single right-click on a table view adds a row or column; double clicks and
            // other buttons fall through.
            if (grid != null && grid.View is TableView && e.ChangedButton == MouseButton.Right && e.ClickCount == 1)
            {
                var element = (System.Windows.FrameworkElement)grid.View.InputHitTest(e.GetPosition(grid));
                TableViewHitInfo info = ((TableView)grid.View).CalcHitInfo(element);
                // Right-clicking the data area adds a column and right-clicking the row indicator
                // adds a row, each only when its command is allowed.
                if (info.HitTest == TableViewHitTest.DataArea && _newColumnCommand.CanExecute())
                {
                    this.OnNewColumn();
                }
                else if (info.HitTest == TableViewHitTest.RowIndicator && _newRowCommand.CanExecute())
                {
                    this.OnNewRow();
                }
            }
        }

        /// <summary>
        /// Event handler when a change occurs when Layer Grid Dimensions have changed.
        /// </summary>
        /// <param name="axisValue">The axis value.</param>
        /// <param name="isRow">A value indicating whether the value is for a row (false for column).</param>
        /// <param name="action">The action.</param>
        private void OnLayerGridDimensionChanged(AxisValue axisValue, bool isRow, NotifyCollectionChangedAction action)
        {
            if (_configMatrixVM != null)
            {
                _configMatrixVM.HasChanges = true;
                int visibleRowCount = this.RowContainers.Count;
                // Every layer gets the same row change so all layers keep the same rows; only the
                // selected layer's rows are pushed to the grid.
                foreach (var layerContainer in _configMatrixVM.LayerContainers)
                {
                    // A 3D matrix keeps one cell dictionary per layer id, and a 2D matrix shares
                    // one dictionary across all layers.
                    Dictionary<Guid, Dictionary<Guid, CellValue>> cellValues = _configMatrixVM.SelectedMatrix.ThreeDCellValues != null ?
                        _configMatrixVM.SelectedMatrix.ThreeDCellValues[layerContainer.LayerValue.Id] :
                        _configMatrixVM.SelectedMatrix.TwoDCellValues;

                    if (isRow)
                    {
                        if (action == NotifyCollectionChangedAction.Remove)
                        {
                            // First throws if the layer has no row with this id, so every layer
                            // must already hold the row being removed.
                            RowContainer existingRow = layerContainer.RowContainers.First(row => row.RowValue.Id.Equals(axisValue.Id));
                            layerContainer.RowContainers.Remove(existingRow);
                        }
                        else
                        {
                            // The new row's cells must already exist in the dictionary under the
                            // row id, or the indexer throws; its order is the current count of
                            // visible rows.
                            RowContainer rowContainer = new RowContainer(axisValue, cellValues[axisValue.Id], visibleRowCount);
                            layerContainer.RowContainers.Add(rowContainer);
                        }
                    }

                    // Reassigning the same list instance raises no change notice, so this
                    // refreshes the grid only when the list reference differs.
                    if (layerContainer == this.View.SelectedLayer)
                    {
                        this.RowContainers = layerContainer.RowContainers;
                    }
                }
            }
        }

        /// <summary>
        /// Determine if we can add or delete a row or column.
        /// </summary>
        /// <param name="isRow">Indicates whether we are working with a row or column.</param>
        /// <param name="isDelete">Indicates whether the new count needs to be incremented (false) or decremented (true).</param>
        /// <returns>A value indicating whether we can change a dimension.</returns>
        private bool CanChangeLayerGridDimension(bool isRow, bool isDelete = false)
        {
            // Without a matrix view model, no add or delete is allowed.
            bool canProcess = false;
            if (_configMatrixVM != null)
            {
                AxisDefinition axisDefinition = null;
                if (isRow)
                {
                    if (_configMatrixVM.RowDefinition != null)
                    {
                        axisDefinition = _configMatrixVM.RowDefinition;
                    }
                }
                else
                {
                    if (_configMatrixVM.ColumnDefinition != null)
                    {
                        axisDefinition = _configMatrixVM.ColumnDefinition;
                    }
                }

                // With no definition for the axis, null is passed on and the matrix view model
                // decides.
                canProcess = _configMatrixVM.CanChangeAxisDimension(isDelete, axisDefinition);
            }

            return canProcess;
        }
    }
}
