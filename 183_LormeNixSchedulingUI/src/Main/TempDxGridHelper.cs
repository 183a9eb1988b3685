/*
 * Static helpers that connect WPF and DevExpress grid controls. They move keyboard focus into a
 * particular cell, map between row handles and bound row objects, and reorder a list data source
 * to match the grid's displayed order. They also supply handlers for unbound-column values and
 * custom column sorting. The unbound-column handler loads a column's cell or display template once
 * and caches the instance on the column through an attached property, then reads the binding off
 * its main control and re-evaluates that binding against the row object at the requested source
 * index. Both focus helpers post their final step through the grid's dispatcher, so it runs after
 * the grid has built its cell editors.
 */
namespace LormeNix.Scheduling.UI.Main
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Threading;
    using ActiproSoftware.Windows.Media;
    using System.ComponentModel;
    
    using DevExpress.Data;
    using DevExpress.Xpf.Data;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Helpers;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.LookUp;
    using LormeNix.Foundation.UI;
    using LormeNix.Foundation.UI.Behaviors;
    using DevExpress.Xpf.Grid.TreeList;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.Helpers;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Comparers;

    /// <summary>
    /// This class is a CONSTANT source of trouble and crying when upgrading 
    /// DexExpress. 
    /// </summary>
    public static class TempDxGridHelper // overkill but we are changing DevExpress versions soon.
    {
        #region Methods

        #region Grid/Column/DependencyObject Methods 

        /// <summary>
        /// Attached property used as a per-column cache for the control loaded from the column's
        /// template by the unbound-column handler. It is registered as object, but the accessors
        /// below cast it to DependencyObject, and its null default is read as not yet loaded.
        /// </summary>
        public static readonly DependencyProperty GridColumnDependencyObjectProperty =
            DependencyProperty.RegisterAttached(
                                                "GridColumnDependencyObject",
                                                typeof(object),
                                                typeof(TempDxGridHelper),
                                                new PropertyMetadata(null));

        public static void SetGridColumnDependencyObject(GridColumn column, DependencyObject value)
        {
            column.SetValue(GridColumnDependencyObjectProperty, value);
        }

        public static DependencyObject GetGridColumnDependencyObject(GridColumn column)
        {
            return (DependencyObject)column.GetValue(GridColumnDependencyObjectProperty);
        }

        #endregion

        #region CELL EDITOR Methods 

        /// <summary>
        /// Set focus on particular cell of the grid control with particular row.
        /// </summary>
        /// <param name="gridControl">The grid to which needs to set the focus and it also includes the row to focus.</param>
        /// <param name="rowDataToSelect"> The row to select and set its particular row to focus.</param>
        /// <param name="columnName">Name of the column which needs to focus in DxGrid.</param>
        /// <param name="sortOrder">The sort order of grid control to focus on particular row and column.</param>
        /// <param name="cellChildControlTypeToFocus"> The type of object which is expected to be created inside the current cell when it becomes visible on UI</param>
        public static void SetFocusOnCell(GridControl gridControl, object rowDataToSelect, string columnName, ColumnSortOrder sortOrder, Type cellChildControlTypeToFocus = null )
        {
            // This returns null when no column has this name, and then nothing is sorted, selected
            // or focused.
            var currentColumn = gridControl.Columns[columnName];
            if (currentColumn != null)
            {
                if (sortOrder != ColumnSortOrder.None)
                {
                    // Clearing first makes the named column the only sort column, so the selected
                    // row's position follows from this one order.
                    gridControl.ClearSorting();
                    gridControl.SortBy(currentColumn, sortOrder);
                }

                gridControl.CurrentColumn = currentColumn;
                gridControl.SelectedItem = rowDataToSelect;
                // Each CellEditor in the view's visual tree gets Focus() in turn until one reports
                // that it is the grid's focused cell, so the editors before it are focused and
                // then passed over.
                var cellEditorList = gridControl.View.GetAllDescendants(typeof(CellEditor));
                if (cellEditorList != null)
                {
                    foreach (var eachCellEditor in cellEditorList)
                    {
                        var cellEditor = eachCellEditor as CellEditor;
                        if (cellEditor != null)
                        {
                            cellEditor.Focus();
                            if (DataViewBase.GetIsFocusedCell(cellEditor))
                            {
                                // The final focus is posted rather than done here, so that it runs
                                // after the grid has processed the current-column and selection
                                // changes. The loop stops at the first focused cell.
                                gridControl.Dispatcher.BeginInvoke(new Action<CellEditor, Type>(DoSetFocus), DispatcherPriority.Input, cellEditor, cellChildControlTypeToFocus);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // NOTE: cannot use DispatcherPriority lower than Input as focus issue still happens (last tried with background, it just did nothing vs setting focus)
        private static void DoSetFocus(CellEditor cellEditor, Type cellChildControlTypeToFocus)
        {
            // With no child type given, the cell editor itself receives focus. Otherwise the first
            // descendant of that type is focused, and nothing happens if the editor has none yet.
            if (cellChildControlTypeToFocus == null)
            {
                cellEditor.Focus();
            }
            else
            {
                var child = cellEditor.GetAllDescendants(cellChildControlTypeToFocus);
                if (child != null && child.Any())
                {
                    ((UIElement)child.First()).Focus();
                }
            }
        }

        #endregion

        #region ROW Methods 

        /// <summary>
        /// Gets the source entity bound to a cell.
        /// </summary>
        /// <param name="cellData">Contains the edit grid cell data.</param>
        /// <param name="gridView">Normally from EditGridCellData.OwnerCell.OwnerRow.ScrollInfo.OwnerGrid</param>
        /// <returns>The data row this cell lives on.</returns>
        public static object GetCellDataSourceEntity(EditGridCellData cellData, GridViewBase gridView)
        {
            // A null cell or view gives null. Otherwise the row handle comes from the cell data's
            // Data, read as a RowTypeDescriptor, and the lookup is handed to GetRowSourceEntity.
            GridDataBase gridData = cellData;
            if (gridData == null || gridView == null)
            {
                return null;
            }
            return GetRowSourceEntity((gridData.Data as RowTypeDescriptor).RowHandle, gridView);
        }

        /// <summary>
        /// Retrives the source entity bound to a row.
        /// </summary>
        /// <param name="rowHandle">Identifies the datarow</param>
        /// <param name="view">Normally from EditGridCellData.OwnerCell.OwnerRow.ScrollInfo.OwnerGrid</param>
        /// <returns>The data row</returns>
        public static object GetRowSourceEntity(RowHandle rowHandle, GridViewBase view)
        {
            if (rowHandle != null && view != null)
            {
                // The handle's Value goes to the grid's GetRow, so it must be a grid row handle
                // and not a data-source index.
                return view.Grid.GetRow(rowHandle.Value);
            }
            return null;
        }

        /// <summary>
        /// Retrives the source entity bound to a row.
        /// </summary>
        /// <param name="rowHandle">Identifies the datarow</param>
        /// <param name="view">Normally from EditGridCellData.OwnerCell.OwnerRow.ScrollInfo.OwnerGrid</param>
        /// <returns>The data row</returns>
        public static object GetRowSourceEntity(RowHandle rowHandle, DataViewBase view)
        {
            // A view that is not a GridViewBase becomes null here, so the call then returns null.
            return GetRowSourceEntity(rowHandle, view as GridViewBase);
        }

        /// <summary>
        /// Retrieves the RowHandle value from row object (e.g. given a Panel row (visible) entity, returns its row index# (rowHandle) in grid.)
        /// </summary>
        /// <param name="grid">grid control</param>
        /// <param name="rowObject">row object</param>
        /// <returns>The RowHandle value</returns>
        public static int GetRowHandleFromRowObject(GridControl grid, object rowObject)
        {
            // Only an IList source is searched. Any other source, or a row that is not found,
            // gives -1.
            var itemsSource = grid.ItemsSource as IList;
            if (itemsSource != null)
            {
                for (var i = 0; i < itemsSource.Count; ++i)
                {
                    // Each index from 0 to Count-1 is tried as a row handle and compared by
                    // reference, so an equal but distinct object is not found. For example, with
                    // three rows shown as C, A, B, looking up A returns 1.
                    if (rowObject == grid.GetRow(i))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Synchronizes the data on the grid with what the datasource currently has
        /// </summary>
        /// <param name="grid">Grid that needs synchronizing.</param>
        public static void SynchronizeDxGridDataWithDataSource(GridControl grid)
        {
            var localSortCollection = new List<object>();
            if (grid == null || grid.ItemsSource == null)
            {
                return;
            }

            var dataSource = grid.ItemsSource as IList;
            if (dataSource == null)
            {
                return;
            }

            // First pass: collect the row objects in the grid's current display order by reading
            // handles 0 to Count-1. Null rows are skipped, so this list can be shorter than the
            // source.
            for (int i = 0; i < dataSource.Count; i++)
            {
                var currentObject = grid.GetRow(i);
                if (currentObject != null)
                {
                    localSortCollection.Add(currentObject);
                }
            }

            // Second pass: for each position i, find the element the grid shows at i further down
            // the source and swap it into place. Example: source [A, B, C] is shown as [C, A, B].
            // At i=0, positions 0 and 2 swap to give [C, B, A]. At i=1, positions 1 and 2 swap to
            // give [C, A, B]. At i=2 there is nothing after it. An element already at i is never
            // moved, because the search starts at i+1.
            for (var i = 0; i < localSortCollection.Count; ++i)
            {
                for (var j = i + 1; j < dataSource.Count; ++j)
                {
                    // Swap sources if elemnt is the same.
                    if (localSortCollection[i] == dataSource[j])
                    {
                        var temp = dataSource[i];
                        dataSource[i] = dataSource[j];
                        dataSource[j] = temp;
                        break;
                    }
                }
            }

            // RefreshData makes the grid re-read the source after the in-place swaps.
            grid.RefreshData();
        }

        public static void ResetAllGridColumnsToVisible(GridControl grid)
        {
            // The invisible columns are copied into a list first, so changing Visible does not
            // alter the sequence being iterated.
            var invisibleColumns = grid.Columns.ToList().Where(c => c.Visible == false).ToList();
            foreach (var eachColumn in invisibleColumns)
            {
                eachColumn.Visible = true;
            }
        }

        #endregion

        #region COLUMN Methods 

        /// <summary>
        /// Delegate defining method handler for DataGrid column event for  unbound column.
        /// </summary>
        public static EventHandlerWithParameter OnCustomUnboundColumnData
        {
            // Each read returns a new delegate to GridCellContentDisplayer, the handler that fills
            // unbound-column values.
            get
            {
                return GridCellContentDisplayer;
            }
        }

        private static void GridCellContentDisplayer(object sender, EventArgs eventArg, object parameter)
        {
            var argument = eventArg as GridColumnDataEventArgs;
            var grid = sender as GridControl;
            // Only get-data requests are served, and only for columns that have a cell or display
            // template. Set requests and template-less columns leave the value untouched.
            if (argument == null || !argument.IsGetData || argument.Column == null || grid == null || (argument.Column.CellTemplate == null && argument.Column.DisplayTemplate == null))
            {
                return;
            }
            // The template is loaded once per column, preferring CellTemplate, and the instance is
            // kept on the column. Every row reuses it only to read its bindings, and values are
            // resolved per row by GetValue.
            var dependencyObject = GetGridColumnDependencyObject(argument.Column);
            if (dependencyObject == null)
            {
                dependencyObject = argument.Column.CellTemplate != null ? argument.Column.CellTemplate.LoadContent() : argument.Column.DisplayTemplate.LoadContent();
                SetGridColumnDependencyObject(argument.Column, dependencyObject);
            }

            // A Grid root is treated as a layout wrapper, and only its first visual child is
            // examined.
            if (dependencyObject is Grid && VisualTreeHelper.GetChildrenCount(dependencyObject) > 0)
            {
                dependencyObject = VisualTreeHelper.GetChild(dependencyObject, 0);
            }

            BindingBase binding = null;
            TextBox tb = dependencyObject as TextBox;
            TextBlock tbl = dependencyObject as TextBlock;
            CheckBox cb = dependencyObject as CheckBox;
            CheckEdit chequeEdit = dependencyObject as CheckEdit;
            CustomLookUpEdit customLookupEdit = dependencyObject as CustomLookUpEdit;
            ComboBox combobox = dependencyObject as ComboBox;
            ComboBoxEdit comboBoxEdit = dependencyObject as ComboBoxEdit;
            DatePicker datePicker = dependencyObject as DatePicker;
            DateEdit dateEdit = dependencyObject as DateEdit;
            TextEdit textEdit = dependencyObject as TextEdit;

            // Combo boxes and custom look-up editors are resolved by dedicated helpers that also
            // apply a display path or field chain. They return before the generic binding lookup.
            if (combobox != null)
            {
                argument.Value = GetDisplayValueFromComboBox(combobox, grid, argument.ListSourceRowIndex);
                return;
            }

            if (customLookupEdit != null)
            {
                argument.Value = GetFieldNameValueFromCustomLookUpEdit(customLookupEdit, grid, argument.ListSourceRowIndex, argument.Column.FieldName);
                return;
            }

            // For the remaining control kinds, the first matching cast in this order decides which
            // property's binding is read. That is Text for text controls, IsChecked for check
            // controls, SelectedItem for ComboBoxEdit, Text for DatePicker and EditValue for
            // DateEdit.
            if (tb != null)
            {
                binding = BindingOperations.GetBinding(tb, TextBox.TextProperty);
            }
            else if (tbl != null)
            {
                binding = BindingOperations.GetBinding(tbl, TextBlock.TextProperty);
            }
            else if (cb != null)
            {
                binding = BindingOperations.GetBinding(cb, ToggleButton.IsCheckedProperty);
            }
            else if (chequeEdit != null)
            {
                binding = BindingOperations.GetBinding(chequeEdit, CheckEdit.IsCheckedProperty);
            }
            else if (comboBoxEdit != null)
            {
                binding = BindingOperations.GetBinding(comboBoxEdit, LookUpEditBase.SelectedItemProperty);
            }
            else if (datePicker != null)
            {
                binding = BindingOperations.GetBinding(datePicker, DatePicker.TextProperty);
            }
            else if (dateEdit != null)
            {
                binding = BindingOperations.GetBinding(dateEdit, BaseEdit.EditValueProperty);
            }
            else if (textEdit != null)
            {
                binding = BindingOperations.GetBinding(textEdit, TextEditBase.TextProperty);
            }

            // When the chosen property has no plain Binding, the same property is tried for a
            // MultiBinding.
            if (binding == null)
            {
                if (tb != null)
                {
                    binding = BindingOperations.GetMultiBinding(tb, TextBox.TextProperty);
                }
                else if (tbl != null)
                {
                    binding = BindingOperations.GetMultiBinding(tbl, TextBlock.TextProperty);
                }
                else if (cb != null)
                {
                    binding = BindingOperations.GetMultiBinding(cb, ToggleButton.IsCheckedProperty);
                }
                else if (chequeEdit != null)
                {
                    binding = BindingOperations.GetMultiBinding(chequeEdit, CheckEdit.IsCheckedProperty);
                }
                else if (comboBoxEdit != null)
                {
                    binding = BindingOperations.GetMultiBinding(comboBoxEdit, LookUpEditBase.SelectedItemProperty);
                }
                else if (datePicker != null)
                {
                    binding = BindingOperations.GetMultiBinding(datePicker, DatePicker.TextProperty);
                }
                else if (dateEdit != null)
                {
                    binding = BindingOperations.GetMultiBinding(dateEdit, BaseEdit.EditValueProperty);
                }
                else if (textEdit != null)
                {
                    binding = BindingOperations.GetMultiBinding(textEdit, TextEditBase.TextProperty);
                }
            }

            // An unrecognised control or an unbound property yields a null cell value.
            if (binding == null)
            {
                argument.Value = null;
                return;
            }

            // The binding is evaluated against the row at the list-source index, not the visible
            // row handle.
            argument.Value = GetValue(grid, binding, argument.ListSourceRowIndex);
        }

        private static object GetFieldNameValueFromCustomLookUpEdit(CustomLookUpEdit customLookUpEdit, GridControl grid, int sourceRowIndex, string fieldName)
        {
            BindingBase binding = null;
            var dependencyList = new List<DependencyProperty>();
            dependencyList.Add(LookUpEditBase.SelectedItemProperty);
            dependencyList.Add(LookUpEditBase.SelectedItemValueProperty);
            dependencyList.Add(BaseEdit.EditValueProperty);

            // The first of SelectedItem, SelectedItemValue and EditValue that carries a binding
            // wins. For each property a plain Binding is preferred over a MultiBinding.
            foreach (var eachDependency in dependencyList)
            {
                binding = BindingOperations.GetBinding(customLookUpEdit, eachDependency);
                if (binding != null)
                {
                    break;
                }
                binding = BindingOperations.GetMultiBinding(customLookUpEdit, eachDependency);
                if (binding != null)
                {
                    break;
                }
            }

            if (binding == null)
            {
                return null;
            }

            var returnObject = GetValue(grid, binding, sourceRowIndex);

            // The column's FieldName is followed as a dotted property chain from the bound value,
            // stopping at a null or at the first missing property. Example: FieldName
            // Customer.Name returns the value's Customer.Name. If the value has no Customer
            // property, the value itself is returned.
            var fieldNameChain = fieldName.Split('.');
            foreach (var x in fieldNameChain)
            {
                if (returnObject == null || !LormeNix.Foundation.Utilities.ReflectionHelper.HasProperty(returnObject, x))
                {
                    break;
                }
                returnObject = LormeNix.Foundation.Utilities.ReflectionHelper.GetPropertyValue(returnObject, x);
            }

            return returnObject;
        }

        private static object GetDisplayValueFromComboBox(ComboBox comboBox, GridControl grid, int sourceRowIndex)
        {
            BindingBase binding = null;

            var dependencyList = new List<DependencyProperty>();
            dependencyList.Add(Selector.SelectedItemProperty);
            dependencyList.Add(Selector.SelectedValueProperty);

            // SelectedItem is tried before SelectedValue, each first as a Binding and then as a
            // MultiBinding.
            foreach (var eachDependency in dependencyList)
            {
                binding = BindingOperations.GetBinding(comboBox, eachDependency);
                if (binding != null)
                {
                    break;
                }
                binding = BindingOperations.GetMultiBinding(comboBox, eachDependency);
                if (binding != null)
                {
                    break;
                }
            }

            if (binding == null)
            {
                return null;
            }

            var returnObject = GetValue(grid, binding, sourceRowIndex);
            // With a DisplayMemberPath set, the display property is read from the bound value, so
            // the cell shows the same text as the combo box.
            if (returnObject != null && !string.IsNullOrWhiteSpace(comboBox.DisplayMemberPath))
            {
                returnObject = LormeNix.Foundation.Utilities.ReflectionHelper.GetPropertyValue(returnObject, comboBox.DisplayMemberPath);
            }

            return returnObject;
        }

        private static object GetValue(GridControl grid, BindingBase bindingBase, int rowIndex)
        {
            // A single Binding is evaluated by resolving its source object from the path prefix,
            // then passing the stripped path, converter and parameter to BindingHelper.
            var binding = bindingBase as Binding;
            object returnObject = null;
            if (binding != null)
            {
                var propertyPath = binding.Path.Path;
                returnObject = BindingHelper.GetValue(GetObject(grid, rowIndex, ref propertyPath), propertyPath, binding.Converter, binding.ConverterParameter);
            }
            else
            {
                var multiBinding = bindingBase as MultiBinding;
                if (multiBinding != null)
                {
                    var propertyPathList = new List<string>();
                    var objectList = new List<object>();

                    // Each child binding is resolved separately, and the cast expects every child
                    // to be a plain Binding.
                    foreach (var eachBinding in multiBinding.Bindings)
                    {
                        var propertyPath = (eachBinding as Binding).Path.Path;
                        var objectChild = GetObject(grid, rowIndex, ref propertyPath);
                        propertyPathList.Add(propertyPath);
                        objectList.Add(objectChild);
                    }
                    // A MultiBinding on exactly RowHandle and View is handled separately. Its
                    // converter is called once with the first resolved object that is not a
                    // GridControl. The value stays null if there is no converter or every object
                    // is the grid.
                    if (propertyPathList.Count == 2 && propertyPathList.Contains("RowHandle") && propertyPathList.Contains("View"))
                    {
                        // We need this for conditional formatting
                        foreach (var eachObject in objectList)
                        {
                            if (!(eachObject is GridControl))
                            {
                                var converter = multiBinding.Converter as IValueConverter;
                                if (converter == null)
                                {
                                    break;
                                }
                                returnObject = converter.Convert(eachObject, null, multiBinding.ConverterParameter, multiBinding.ConverterCulture);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise all source objects and paths go to BindingHelper together with
                        // the multi-binding's converter and parameter.
                        returnObject = BindingHelper.GetValue(objectList, propertyPathList, multiBinding.Converter, multiBinding.ConverterParameter);
                    }
                }
            }

            if (!string.IsNullOrEmpty(bindingBase.StringFormat))
            {
                // A StringFormat without braces is wrapped as a composite format, so N2 becomes
                // {0:N2}. One that already contains braces, such as {0} days, is used as is. The
                // formatted result replaces the value, so the cell then holds a string.
                var format = bindingBase.StringFormat.IndexOf('{') < 0 ? "{0:" + bindingBase.StringFormat + "}" : bindingBase.StringFormat;
                returnObject = string.Format(format, returnObject);
            }

            return returnObject;
        }

        private static object GetObject(GridControl grid, int rowIndex, ref string propertyPath)
        {
            object datasourceObject = null;
            var useRowSourceObject = false;
            // The path prefix chooses the source: RowData.Row or Data. means the row object, and
            // anything else means the grid itself. RowData.Row is tested first because such a path
            // also contains Data., which would otherwise remove the wrong five characters.
            var index = propertyPath.IndexOf("RowData.Row", 0);

            if (index != -1)
            {
                useRowSourceObject = true;
                // Twelve characters cover RowData.Row plus the following dot, so RowData.Row.Name
                // becomes Name. A path no longer than twelve characters, such as RowData.Row
                // alone, becomes an empty path.
                propertyPath = propertyPath.Length > 12 ? propertyPath.Remove(index, 12) : string.Empty;
            }
            else
            {
                index = propertyPath.IndexOf("Data.");

                useRowSourceObject = index >= 0;
                // Five characters remove Data., so Data.Quantity becomes Quantity.
                propertyPath = useRowSourceObject ? propertyPath.Remove(index, 5) : propertyPath;
            }

            if (useRowSourceObject)
            {
                // The row is taken by list-source index from the ItemsSource enumeration, not by
                // grid row handle.
                datasourceObject = GetObjectFromDataSource(grid.ItemsSource as IEnumerable, rowIndex);
            }
            else
            {
                datasourceObject = grid;
            }

            return datasourceObject;
        }

        private static object GetObjectFromDataSource(IEnumerable dataSource, int index)
        {
            // A null source or negative index gives null, as does an index past the end. The
            // source is walked item by item up to the index.
            if (dataSource == null || index < 0)
            {
                return null;
            }

            int i = 0;
            foreach (var eachItem in dataSource)
            {
                if (i == index)
                {
                    return eachItem;
                }

                i++;
            }

            return null;
        }

        #region Sorting Methods

        /// <summary>
        /// Delegate defining method handler for DataGrid column even for sorting.
        /// </summary>
        public static EventHandlerWithParameter OnCustomColumnSort
        {
            get
            {
                // Returns a new delegate to SortData, which serves DevExpress grid and tree-list
                // custom sort events as well as WPF DataGrid sorting.
                return SortData;
            }
        }

        public static IComparer SortComparerForDateTimeType
        {
            // Each read returns the same static comparer instance.
            get { return _dateTimeComparer; }
        }

        /// <summary>
        /// Handles the CustomColumnSort for the DataGrid. Sets the built in Sort Operation to false in order to use custom Sorting for the grid.
        /// </summary>
        /// <param name="sender">The object raising this event.</param>
        /// <param name="eventArg">Grid's Column's Custom Sorting event args.</param>
        private static void SortData(object sender, EventArgs eventArg, object parameter)
        {
            if (eventArg is CustomColumnSortEventArgs)
            {
                var args = (CustomColumnSortEventArgs)eventArg;
                // The comparer comes from the column's attached sort comparer, or from a string
                // comparer when none is set. Setting Handled tells the grid to use this result.
                args.Result = DoCompare(args.Column, args.Value1, args.Value2);
                args.Handled = true;
            }
            else if (eventArg is TreeListCustomColumnSortEventArgs)
            {
                var args = (TreeListCustomColumnSortEventArgs)eventArg;
                args.Result = DoCompare(args.Column, args.Value1, args.Value2);
                args.Handled = true;
            }
            else if (eventArg is DataGridSortingEventArgs)
            {
                // For a WPF DataGrid, the default collection view's CustomSort is replaced by a
                // column sorter.
                var e = (DataGridSortingEventArgs)eventArg;
                var grid = sender as DataGrid;

                if (sender != null)
                {
                    ListCollectionView view = CollectionViewSource.GetDefaultView(grid.ItemsSource) as ListCollectionView;
                    DataGridColumn newSortColumn = e.Column;

                    if (view != null && newSortColumn != null)
                    {
                        DataGridColumnSorter sorter = new DataGridColumnSorter(newSortColumn);
                        // Direction toggles from the column's current one: Ascending becomes
                        // Descending, and Descending or none becomes Ascending, so the first click
                        // sorts ascending. The column's SortDirection is updated too, so its
                        // header shows the new direction and the next click toggles again.
                        sorter.SortDirection = (newSortColumn.SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
                        newSortColumn.SortDirection = sorter.SortDirection;
                        sorter.InnerComparer = GetComparer(newSortColumn);
                        // Assigning CustomSort makes the view re-sort, and Handled stops the
                        // DataGrid's own sort.
                        view.CustomSort = sorter;
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Compares two row items by the value at the column's SortMemberPath, applying the inner
        /// comparer and then the direction. A new sorter, with an empty cache, is created on every
        /// sort click.
        /// </summary>
        private class DataGridColumnSorter : IComparer
        {
            #region Fields (4)

            /// <summary>
            /// Caches each item's resolved sort value, so the reflection walk runs once per item
            /// per sort.
            /// </summary>
            private readonly Dictionary<object, object> _cachedComparisonValues = new Dictionary<object, object>();
            private readonly string[] _propertyList;
            IComparer _comparer;
            ListSortDirection _sortDirection;

            #endregion Fields

            #region Constructors (1)

            public DataGridColumnSorter(DataGridColumn column)
            {
                if (column == null)
                {
                    throw new ArgumentNullException("column");
                }
                // A null SortMemberPath gives no path steps, so items are compared as themselves.
                this._propertyList = column.SortMemberPath != null ? column.SortMemberPath.Split('.') : new string[] { };
            }

            #endregion Constructors

            #region Properties (2)

            public ListSortDirection SortDirection
            {
                get { return _sortDirection; }
                set { _sortDirection = value; }
            }

            public IComparer InnerComparer
            {
                get { return _comparer; }
                set { _comparer = value; }
            }

            #endregion Properties

            #region Methods (2)

            // Public Methods (1) 
            public int Compare(object x, object y)
            {
                int result;

                // Nulls order before non-null values, identical references are equal, and without
                // an inner comparer every pair is equal. The sign flip for Descending also applies
                // to the null cases, so nulls sort last there: Compare(null, a) gives -1 ascending
                // and 1 descending.
                if (x == y)
                {
                    result = 0;
                }
                else if (x == null)
                {
                    result = -1;
                }
                else if (y == null)
                {
                    result = 1;
                }
                else if (_comparer == null)
                {
                    result = 0;
                }
                else
                {
                    var itemx = this.GetValue(x);
                    var itemy = this.GetValue(y);

                    result = _comparer.Compare(itemx, itemy);
                }
                return this._sortDirection == ListSortDirection.Ascending ? result : -result;
            }

            // Private Methods (1) 

            private object GetValue(object x)
            {
                object value;
                // Each path step is read by reflection from the previous value. If any step
                // throws, the item's value becomes null, and that null is cached too.
                if (!_cachedComparisonValues.TryGetValue(x, out value))
                {
                    value = x;
                    foreach (var item in _propertyList)
                    {
                        try
                        {
                            value = LormeNix.Foundation.Utilities.ReflectionHelper.GetPropertyValue(value, item);
                        }
                        catch
                        {
                            value = null;
                            break;
                        }
                    }
                    _cachedComparisonValues.Add(x, value);
                }
                return value;
            }

            #endregion Methods
        }

        /// <summary>
        /// Used by both DevExpress sort events. Here obj is the column, which carries the attached
        /// comparer.
        /// </summary>
        private static int DoCompare(DependencyObject obj, object x, object y)
        {
            return GetComparer(obj).Compare(x, y);
        }

        private static IComparer GetComparer(DependencyObject obj)
        {
            // A comparer attached to the column through GridControlBehavior takes precedence.
            // Otherwise a new IntelligentStringComparer is made on each call.
            return GridControlBehavior.GetColumnSortComparer(obj) ?? new IntelligentStringComparer();
        }

        /// <summary>
        /// Control types that may receive focus inside a cell. Matching uses IsAssignableFrom, so
        /// subclasses of these types also qualify.
        /// </summary>
        private static readonly List<Type> validControlTypes = new List<Type> 
        {
            typeof(TextBox),
            typeof(ComboBox),
            typeof(CheckBox),
            typeof(LookUpEdit),
            typeof(ComboBoxEdit),
            typeof(Button)
        };

        #endregion

        /// <summary>
        /// Single shared instance exposed by SortComparerForDateTimeType.
        /// </summary>
        private static StringAsDateTimeComparer _dateTimeComparer = new StringAsDateTimeComparer();
        #endregion

        #region COMMON Methods 
        public static void SetFocusToEditableCell(this GridControl grid, int rowHandle, int visibleColumnIndex)
        {
            // Does nothing on a null or not-yet-loaded grid. The column with the given
            // VisibleIndex becomes current, and if none matches, CurrentColumn is set to null.
            if (grid != null && grid.IsLoaded)
            {
                grid.CurrentColumn = grid.Columns.FirstOrDefault(c => c.VisibleIndex == visibleColumnIndex);
                // The focused row is set on the view by row handle, then the editor focus is
                // posted for later.
                grid.View.FocusedRowHandle = rowHandle;
                
                //DO NOT CHANGE THIS PRIORTY TO SOMETHING PRIOR TO LOADED. IT WILL CRASH.
                grid.Dispatcher.BeginInvoke(new Action<GridDataControlBase, DataViewBase>(FocusCurrentCellEditor), DispatcherPriority.SystemIdle, grid, grid.View);
            }
        }
        #endregion

        #region HELPER Methods

        internal static void FocusCurrentCellEditor(GridDataControlBase grid, DataViewBase view)
        {
            // GridCellContentPresenter elements are searched first. LightweightCellEditor is tried
            // only when that first search returns null.
            var cellEditors = view.GetAllDescendants(typeof(GridCellContentPresenter)) ?? view.GetAllDescendants(typeof(LightweightCellEditor));
            // Nothing happens unless keyboard focus is already inside the grid, so the posted call
            // does not take focus from another control.
            if (cellEditors != null && grid.IsKeyboardFocusWithin)
            {
                foreach (var cellEditor in cellEditors)
                {
                    if (cellEditor != null && DataViewBase.GetIsFocusedCell(cellEditor))
                    {
                        // Only the first editor marked as the focused cell is handled.
                        DoSetFocus(cellEditor);
                        return;
                    }
                }
            }
        }

        private static void DoSetFocus(DependencyObject cellEditor)
        {
            // The focused-cell flag is checked again here. Then the first descendant of a listed
            // control type is focused, unless keyboard focus is already within it.
            if (DataViewBase.GetIsFocusedCell(cellEditor))
            {
                var child = cellEditor.GetAllDescendants(typeof(Control));
                if (child != null && child.Any())
                {
                    var controls = child.Where(x => validControlTypes.Any(y => y.IsAssignableFrom(x.GetType()))).OfType<UIElement>();
                    if (controls.Any() && !controls.First().IsKeyboardFocusWithin)
                    {
                        controls.First().Focus();
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
