using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Converters
{
    /// <summary>
    /// Value converter that should be used by data bindings that need to
    /// check if a type is what they expect before enabling or disabling
    /// based on that result.
    /// </summary>
    public sealed class TypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibility = Visibility.Collapsed;

            if (value != null)
            {
                // The parameter must be a Type; subclasses and implementations count as a match,
                // and null or a mismatch collapses the element.
                if (parameter is Type type)
                {
                    if (type.IsAssignableFrom(value.GetType()))
                    {
                        visibility = Visibility.Visible;
                    }
                }
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
