/*
 * Supplies a cell's lookup values only for the row currently being edited. The multi-binding
 * provides the cell's row, its column data and the current row, in that order.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class EditableBusinessPropertyToAvailableValuesConverter : OneWayToTargetMultiValueConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 3)
            {
                var dataRow = values[0] as DataRow;
                var columnData = values[1] as BusinessPropertyGridColumnData;
                var currentRow = values[2] as DataRow;

                if (dataRow != null && columnData != null)
                {
                    // Reference comparison. For every other row, Binding.DoNothing leaves the
                    // target's existing items in place, so lookups are built for one row only. A
                    // wrong value count or type gives null.
                    if (dataRow == currentRow)
                    {
                        return columnData.PropertyInfo.GetLookupValues(dataRow, columnData.Column);
                    }
                    else
                    {
                        return Binding.DoNothing;
                    }
                }
            }

            return null;
        }
    }
}
