using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Will show the DecimalPlaces control if DataType is DataType.Decimal
    /// </summary>
    public class DecimalPlacesVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DataType)
            {
                DataType valueCast = (DataType)value;

                //this control appiles to the following DataTypes
                if(valueCast == DataType.Numeric || valueCast == DataType.Currency || valueCast == DataType.Percentage)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }
    }
}
