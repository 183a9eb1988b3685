/*
 * Decides whether an editable gadget cell is enabled by reusing DataRowToEntityKeyNotNullConverter
 * on the cell's row and column, optionally inverting the answer. The multi-binding supplies the
 * gadget, the row and the column data in that order, and all three must be present.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Data;
using System.Globalization;
using System.Windows;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class EditableGadgetCellEnabledConverter : OneWayToTargetMultiValueConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 3)
            {
                var gadget = values[0] as IEditableGadget;
                var dataRow = values[1] as DataRow;
                var columnData = values[2] as BusinessPropertyGridColumnData;

                if (gadget != null && dataRow != null && columnData != null)
                {
                    var invertValueParameter = parameter as string;
                    // The parameter "invert", in any letter case, flips the result: a non-null key
                    // gives true normally and false when inverted.
                    var invertValue = !string.IsNullOrWhiteSpace(invertValueParameter) && (invertValueParameter.ToLower() == "invert");

                    var converter = new DataRowToEntityKeyNotNullConverter();
                    // The inner converter receives only the row and column, in its expected order,
                    // with no parameter. Its UnsetValue is returned as is rather than inverted.
                    var result = converter.Convert(new Object[] { dataRow, columnData }, targetType, null, culture);

                    if (result == DependencyProperty.UnsetValue)
                    {
                        return result;
                    }
                    else if (result is Boolean)
                    {
                        var boolResult = (Boolean)result;

                        if (invertValue)
                        {
                            boolResult = !boolResult;
                        }

                        return boolResult;
                    }
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
