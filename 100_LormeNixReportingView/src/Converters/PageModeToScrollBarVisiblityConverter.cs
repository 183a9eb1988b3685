/*
 * Chooses scroll bar visibility from the page mode. The converter parameter says whether the bound
 * bar is vertical.
 */
using LormeNix.Reporting.Helper;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Reporting.View.Converters
{
    public class PageModeToScrollBarVisiblityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The comparison ignores case; a null parameter means horizontal.
            var paramIsVertical = parameter?.ToString().ToUpperInvariant() == "VERTICAL";

            // The value is unboxed directly, so it must be a PageMode.
            var pageMode = (PageMode)value;
            if (pageMode == PageMode.FitWidth)
            {
                // Fit-width leaves only vertical scrolling, since the width always fits.
                return paramIsVertical ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden;
            }
            else if (pageMode == PageMode.FitPage)
            {
                return ScrollBarVisibility.Hidden;
            }

            // Every other mode lets both bars appear as needed.
            return ScrollBarVisibility.Auto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
