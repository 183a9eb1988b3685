/*
 * Turns a UnitOfMeasure binding value into a Visibility, showing the element only for PerHour and
 * collapsing it for every other unit; only the source-to-target direction is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.ProductServices;

namespace LormeNix.Projects.UI.Items.Service
{
    public class VisibilityBasedOnUnitOfMeasureConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on null or on a value that is not UnitOfMeasure, rather
            // than returning Collapsed.
            var unitOfMeasure = (UnitOfMeasure)value;

            if (unitOfMeasure == UnitOfMeasure.PerHour)
            {
                return Visibility.Visible;
            }
            else
            {
                // Collapsed, not Hidden, so the element also gives up its layout space.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
