/*
 * Helps data grids that auto-generate their columns. OnAutoGeneratingColumn is meant to handle a
 * grid's AutoGeneratingColumn event. It drops Guid properties and replaces every other generated
 * column with a read-only template column. That column gets a localized header, keeps sorting by
 * the property name and starts at a fixed width. CreateTemplate reuses the binding path of the
 * generated column to build a one-time-bound TextBlock, or a disabled CheckBox for check-box
 * columns. ClearValidation removes the row validation for one data item through the validator
 * attached to a view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Admin.UI.Shared
{
    public class DataGridFunctions
    {
        public static void OnAutoGeneratingColumn(object sender,
                                                  DataGridAutoGeneratingColumnEventArgs e)
        {
            // Cancelling the event leaves Guid-typed properties with no column at all.
            if (e.PropertyType == typeof(Guid))
            {
                e.Cancel = true;
                return;
            }

            DataGridTemplateColumn column = new DataGridTemplateColumn();
            ColumnAttachedName.SetName(column, e.PropertyName);
            column.Header = GetLocalizedColumnHeader(e.PropertyName, e.PropertyType);
            // CreateTemplate reads the Binding path of the generated column, so the generated
            // column must be a DataGridBoundColumn whose Binding is a Binding.
            column.CellTemplate = CreateTemplate(e.Column as DataGridBoundColumn);
            // Setting editing template to null will cause reverting back to normal use of cell template
            column.CellEditingTemplate = null;
            // A template column has no binding of its own to sort on, so the property name is
            // given explicitly to keep header-click sorting working.
            column.SortMemberPath = e.PropertyName;
            // The 1-pixel width is always below MinWidth, so WPF lays each column out at 120
            // pixels to begin with.
            column.Width = new DataGridLength(1, DataGridLengthUnitType.Pixel);
            column.MinWidth = 120;
            e.Column = column;
        }

        public static string GetLocalizedColumnHeader(string columnName, Type memberType)
        {
            // Spaces are stripped from the property name. For example, a String property named
            // "Company Name" gives the key "DedicatedSearchColumn_String_CompanyName".
            string key = "DedicatedSearchColumn_" + memberType.Name + "_" + columnName.Replace(" ", string.Empty);
            string val = GlobalResources.GetString(key);
            // A result equal to the key itself is treated as a missing resource. The header is
            // then left empty instead of showing the raw key.
            if (key != val)
                return val;
            else
                return string.Empty;
        }

        private static DataTemplate CreateTemplate(DataGridBoundColumn column)
        {
            FrameworkElementFactory stackPanel;
            Binding itemBinding = new Binding();
            itemBinding.Mode = BindingMode.OneTime;
            // One-time bindings read each cell once, so later changes to the source value are not
            // shown in the cell.
            itemBinding.Path = (column.Binding as Binding).Path;
            itemBinding.Mode = BindingMode.OneTime;

            // The type is compared exactly, so any subclass of DataGridCheckBoxColumn falls
            // through to the TextBlock template.
            if (column.GetType() == typeof(DataGridCheckBoxColumn))
            {
                stackPanel = new FrameworkElementFactory(typeof(CheckBox));
                stackPanel.SetBinding(CheckBox.IsCheckedProperty, itemBinding);
                stackPanel.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                stackPanel.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                // The check box is disabled, so it shows the boolean value but cannot be toggled
                // from the grid.
                stackPanel.SetValue(UIElement.IsEnabledProperty, false);
            }
            else
            {
                stackPanel = new FrameworkElementFactory(typeof(TextBlock));
                stackPanel.SetBinding(TextBlock.TextProperty, itemBinding);
                stackPanel.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                stackPanel.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 1, 5, 1));
            }

            return new DataTemplate { VisualTree = stackPanel};
        }

        public static void ClearValidation(object dataItem, object view)
        {
            // If the view is not a DependencyObject or has no validator, nothing is removed.
            var validator = ValidationHelper.GetValidator(view as DependencyObject);
            validator?.RemoveDataGridRowValidation(dataItem);
        }
    }
}
