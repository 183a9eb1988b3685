/*
 * Decides whether an axis combo box is enabled from the axis data type. The converter parameter
 * names which combo box is asked about: SelectionType is enabled only for SpecificValues, and
 * Range only for NumericRange.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Converters
{
    public class AxisDefinitionComboBoxEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enabled is the default. It is kept when the value or the parameter is null, or when
            // the parameter is any text other than the two names below.
            bool enable = true;

            if ((value != null) && (parameter != null))
            {
                string comboBoxType = parameter.ToString();
                // A non-null value must be a boxed AxisDataType, or this cast throws.
                AxisDataType axisDataType = (AxisDataType)value;

                if (comboBoxType == "SelectionType")
                {
                    enable = (axisDataType == AxisDataType.SpecificValues);
                }
                else if (comboBoxType == "Range")
                {
                    enable = (axisDataType == AxisDataType.NumericRange);
                }
            }

            return enable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
