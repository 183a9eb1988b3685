/*
 * Shows an element only for the last dynamic row or column grouping of its matrix. Extra bound
 * values act as gates, and any false among them collapses the element. Non-dynamic groupings,
 * items outside a matrix and other item kinds all end collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Converters
{
    public class LastDynamicGroupingVisiblityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty values array goes straight to Collapsed.
            if (values.Length > 0)
            {
                // Index 0 holds the item, so the gate flags start at 1. Non-bool values, including
                // unset bindings, are ignored rather than treated as false.
                for (int i=1; i < values.Length; i++)
                {
                    var bv = values[i];
                    if (bv is bool && !(bool)bv)
                    {
                        return Visibility.Collapsed;
                    }
                }

                var item = values[0] as DesignerModel.VisualDesignItem;
                // The matrix is found by walking up the item's ancestors; with no matrix the item
                // stays collapsed.
                if (item != null && item.TryFindAncestor(out DesignMatrix matrix))
                {
                    if (item is DesignRowGrouping rowGrouping)
                    {
                        if (rowGrouping.IsDynamic)
                        {
                            // The search starts after this grouping's own position. Example: row
                            // groupings [A dynamic, B static, C dynamic] give A collapsed because
                            // C follows, C visible, and B collapsed because it is not dynamic.
                            for (int i = matrix.RowGroupings.IndexOf(rowGrouping)+1; i < matrix.RowGroupings.Count; i++)
                            {
                                if (matrix.RowGroupings[i].IsDynamic)
                                {
                                    return Visibility.Collapsed;
                                }
                            }
                            return Visibility.Visible;
                        }
                    }
                    else if (item is DesignColumnGrouping columnGrouping)
                    {
                        if (columnGrouping.IsDynamic)
                        {
                            // Column groupings follow the same rule as rows, applied to the
                            // matrix's column grouping list.
                            for (int i = matrix.ColumnGroupings.IndexOf(columnGrouping) + 1; i < matrix.ColumnGroupings.Count; i++)
                            {
                                if (matrix.ColumnGroupings[i].IsDynamic)
                                {
                                    return Visibility.Collapsed;
                                }
                            }
                            return Visibility.Visible;
                        }
                    }
                }
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One DoNothing per target leaves every source untouched.
            var result = new object[targetTypes.Length];
            for (int i=0; i < targetTypes.Length; i++)
            {
                result[i] = Binding.DoNothing;
            }

            return result;
        }
    }
}
