using System;
using System.Windows.Data;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Converters
{
    public class PageModeToIsCheckedConverter : IValueConverter
    {
        /// <summary>
        /// Checks a page-mode menu item when the current mode's name matches the converter
        /// parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // if this was false before there should be no checkmark
            PageMode controlState = (PageMode)value;

            // default the page mode is page width so return false if it is intialized.
            if (PageMode.Unknown == controlState || PageMode.FitPage == controlState ||
                parameter == null)
            {
                return false;
            }

            // check parameter for whether it is true or not
            if (controlState.ToString().Equals(parameter.ToString()))
            {
                return true;
            }

            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // determine the parameter for the page.
           
            PageMode mode;

            // parameter should be not null, otherwise the mode is unknown
            string paramText = parameter as string;

            if (!string.IsNullOrEmpty(paramText))
            {
                // Case-insensitive parse of the parameter name; an unknown name throws.
                mode = (PageMode) Enum.Parse(typeof(PageMode), paramText, true);
            }
            else
            {
                // A missing or empty parameter maps back to Unknown.
                mode = PageMode.Unknown;
            }

            // change enum based on parameter value
            return mode;
        }
    }
}
