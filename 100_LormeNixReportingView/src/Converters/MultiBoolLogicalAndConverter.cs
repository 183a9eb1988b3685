using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// A MultiValueConverter with a single target property that accepts any number of Boolean inputs and returns a Boolean result.
    /// This can be used when you need to bind to the same property twice or to prevent mutual exclusion.
    /// </summary>
    public class MultiBoolLogicalAndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
        CultureInfo culture)
        {
            // determine if in design mode
            bool result = false;
            // Reads the default value of the design-mode property, which is true only inside a
            // visual designer, so design surfaces always get a true result.
            bool isDesignMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(
            typeof(DependencyObject)).DefaultValue;

            if (isDesignMode)
            {
                result = true;
            }
            else if (values != null && values.Length > 0)
            {
                bool first = true;
                result = true;
                for (int i = 0; i < values.Length; i++)
                {
                    if (first)
                    {
                        first = false;

                        // first value may be UnsetValue before items are initialized
                        if (values[i] == DependencyProperty.UnsetValue || ((bool)values[i]) == false) 
                        {
                            result = false;
                            break;
                        }
                    }
                    else
                    {
                        if (((bool)values[i]) == false)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            // The same result serves both Visibility and bool targets; any other target type
            // leaves the property unchanged.
            if (targetType == typeof(Visibility))
            {
                return result ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (targetType == typeof(bool))
            {
                return result;
            }
            else
            {
                return Binding.DoNothing;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
