/*
 * Handles DevExpress grid custom column sorting by comparing the values that a column's template
 * displays instead of the raw row fields. The column's cell or display template is loaded once and
 * cached through DxGridHelper, and the first binding found on it is then evaluated against each
 * row's item via GetValue and GetObject. Date columns and UDF time text columns compare as
 * DateTime values. Other columns compare strings with IntelligentStringComparer, or use
 * Comparer.Default for other comparable values.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.Utilities.Comparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Scheduling.UI.Main
{
    public class SchedulingDxGridColumnSorter
    {
        /// <summary>
        /// Created once with the sorter and reused for every comparison.
        /// </summary>
        private readonly IntelligentStringComparer _intelligentStringComparer;

        public SchedulingDxGridColumnSorter()
        {
            _intelligentStringComparer = new IntelligentStringComparer();
        }

        public void HandleCustomColumnSorting(object sender, CustomColumnSortEventArgs e)
        {
            // The template content is loaded at most once per column, and later sort calls reuse
            // the cached element.
            DependencyObject dependencyObject = DxGridHelper.GetGridColumnDependencyObject(e.Column);
            if (dependencyObject == null)
            {
                // CellTemplate is used when present, otherwise DisplayTemplate.
                dependencyObject = e.Column.CellTemplate != null ? e.Column.CellTemplate.LoadContent() : e.Column.DisplayTemplate.LoadContent();

                DxGridHelper.SetGridColumnDependencyObject(e.Column, dependencyObject);
            }

            BindingBase bindingBase = null;
            GridControl grid = (sender as GridControl);
            DateTime value1 = new DateTime(0);
            DateTime value2 = new DateTime(0);

            if (dependencyObject != null)
            {
                if (bindingBase == null)
                {
                    // The binding is looked for on the DevExpress edit value, then DevExpress
                    // text, then WPF TextBox text, then TextBlock text, and the first one found is
                    // used.
                    bindingBase = BindingOperations.GetBinding(dependencyObject, BaseEdit.EditValueProperty);
                }

                if (bindingBase == null)
                {
                    bindingBase = BindingOperations.GetBinding(dependencyObject, TextEditBase.TextProperty);
                }

                if (bindingBase == null)
                {
                    bindingBase = BindingOperations.GetBinding(dependencyObject, TextBox.TextProperty);
                }

                if (bindingBase == null)
                {
                    bindingBase = BindingOperations.GetBinding(dependencyObject, TextBlock.TextProperty);
                }

                // The list-source row indexes are positions in the grid's ItemsSource, as resolved
                // in GetObject.
                object value1Value = GetValue(grid, bindingBase, e.ListSourceRowIndex1);
                object value2Value = GetValue(grid, bindingBase, e.ListSourceRowIndex2);

                // Columns other than DateEdit and UDF-time TextEdit compare by the value type
                // instead of as dates.
                if (!(dependencyObject is DateEdit || (dependencyObject is TextEdit && (e.Column.Tag as SchedulingBusinessPropertyGridColumnData)?.Property.IsUDFTime == true)))
                {
                    if (value1Value is string && value2Value is string)
                    {
                        e.Result = _intelligentStringComparer.Compare((string)value1Value, (string)value2Value);
                        return;
                    }

                    // If either value is not IComparable, for instance null, e.Result is left as
                    // it was.
                    if (value1Value is IComparable && value2Value is IComparable)
                    {
                        e.Result = Comparer.Default.Compare(value1Value, value2Value);
                    }

                    return;
                }

                // Only values that are already DateTime are used, and anything else stays
                // DateTime(0), which sorts before every real date.
                if (value1Value is DateTime)
                {
                    value1 = Convert.ToDateTime(value1Value);
                }

                if (value2Value is DateTime)
                {
                    value2 = Convert.ToDateTime(value2Value);
                }

                e.Result = Comparer.Default.Compare(value1, value2);
                return;
            }
        }

        /// <summary>
        /// Only a plain Binding is evaluated against the row item. For any other BindingBase the
        /// value stays null, and only its StringFormat is applied.
        /// </summary>
        private object GetValue(GridControl grid, BindingBase bindingBase, int rowIndex)
        {
            Binding binding = bindingBase as Binding;
            object value = null;

            if (binding != null)
            {
                string bindingPath = binding.Path.Path;
                object item = GetObject(grid, rowIndex, ref bindingPath);

                value = BindingHelper.GetValue(item, bindingPath, binding.Converter, binding.ConverterParameter);
            }

            if (bindingBase != null && !String.IsNullOrEmpty(bindingBase.StringFormat))
            {
                // A bare format such as "d" is wrapped into "{0:d}", while a composite format such
                // as "{0:N2} h" is used unchanged.
                var format = bindingBase.StringFormat.IndexOf('{') < 0 ? "{0:" + bindingBase.StringFormat + "}" : bindingBase.StringFormat;
                value = String.Format(format, value);
            }

            return value;
        }

        /// <summary>
        /// Strips the grid-specific prefix so the path resolves against the row item itself, e.g.
        /// "RowData.Row.Name" becomes "Name" and "Data.Name" becomes "Name". A path no longer than
        /// the prefix plus its dot becomes empty.
        /// </summary>
        private object GetObject(GridControl grid, int rowIndex, ref string propertyPath)
        {
            object item = null;

            int removeStartIndex = 0;
            int lengthToRemove = 0;

            removeStartIndex = propertyPath.IndexOf("RowData.Row", 0);
            if (removeStartIndex >= 0)
            {
                lengthToRemove = "RowData.Row".Length + 1;  // +1 for remove starting dot
            }
            else
            {
                // If "Data" is not found the start index is -1, and the path is then used as it
                // is.
                removeStartIndex = propertyPath.IndexOf("Data", 0);
                lengthToRemove = "Data".Length + 1; // +1 for remove starting dot
            }

            if (removeStartIndex >= 0)
            {
                propertyPath = propertyPath.Length > lengthToRemove ? propertyPath.Remove(removeStartIndex, lengthToRemove) : string.Empty;
            }
            if (grid.ItemsSource is IEnumerable itemsSource)
            {
                if (rowIndex >= 0)
                {
                    // ElementAt enumerates from the start for every call, and a negative row index
                    // leaves the item null.
                    item = itemsSource.OfType<object>().ElementAt(rowIndex);
                }
            }

            return item;
        }
    }
}
