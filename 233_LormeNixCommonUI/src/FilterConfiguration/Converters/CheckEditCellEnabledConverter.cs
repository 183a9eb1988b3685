/*
 * Decides whether a grid check-edit cell is enabled by combining three bound values: an editable
 * gadget, a data row and its column data. The row and column are first passed to
 * DataRowToEntityKeyNotNullConverter; only a true result lets the gadget's CanEditCell decide.
 * Otherwise that converter's false or unset result is returned.
 */
using System;
using System.Data;
using System.Globalization;

using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class CheckEditCellEnabledConverter : OneWayToTargetMultiValueConverter
    {
        #region Public Methods

        public override object Convert(Object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value count, or a null array, yields UnsetValue.
            if (values != null && values.Length == 3)
            {
                var editableGadget = values[0] as IEditableGadget;
                var dataRow = values[1] as DataRow;
                var columnData = values[2] as BusinessPropertyGridColumnData;

                // A value of the wrong type in any slot becomes null through the as casts, so it
                // also yields UnsetValue.
                if (editableGadget != null && dataRow != null && columnData != null)
                {
                    var returnValue = new DataRowToEntityKeyNotNullConverter().Convert(new object[] { dataRow, columnData }, targetType, parameter, culture);

                    if (returnValue == System.Windows.DependencyProperty.UnsetValue)
                    {
                        return returnValue;
                    }

                    // A result that is neither unset nor bool falls through to the final
                    // UnsetValue.
                    if (returnValue is bool)
                    {
                        bool status = (bool)returnValue;

                        if (status)
                        {
                            return editableGadget.CanEditCell(columnData.Column, dataRow);
                        }

                        return status;
                    }
                }
            }

            return System.Windows.DependencyProperty.UnsetValue;
        }

        #endregion Public Methods
    }
}
