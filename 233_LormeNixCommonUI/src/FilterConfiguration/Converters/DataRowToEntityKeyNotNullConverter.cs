/*
 * Reports whether the grid cell at a given row and business property column holds a non-null
 * entity key, as a one-way multi-binding result.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.UI.Controller;
using System;
using System.Data;
using System.Globalization;
using System.Windows;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class DataRowToEntityKeyNotNullConverter : OneWayToTargetMultiValueConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Expects exactly the row, then the column data; any other count or type returns
            // UnsetValue, which EditableGadgetCellEnabledConverter passes straight on.
            if (values != null && values.Length == 2)
            {
                DataRow dataRow = values[0] as DataRow;
                BusinessPropertyGridColumnData columnData = values[1] as BusinessPropertyGridColumnData;

                if (dataRow != null && columnData != null)
                {
                    return DataTableUtilities.GetEntityKey(dataRow, columnData.Column) != EntityKey.NullValue;
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
