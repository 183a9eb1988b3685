/*
 * Builds a display name from a multi-binding. The first bound value supplies the name. When the
 * second value is a collection with no elements and a ConverterParameter is set, the parameter's
 * text replaces that name. ConvertBack sends an edited string back only to the first binding and
 * leaves all the others untouched.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
namespace LormeNix.Reporting.View.Converters
{
    public class MultiCollectionNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
        CultureInfo culture)
        {
            // if there are not two values then return empty string
            string value = string.Empty;

            // A missing or null first value leaves the result as the empty string.
            if (values.Length > 0 && values[0] != null)
            {
                value = values[0].ToString();
            }

            if (values.Length > 1)
            {
                // if second is  does not have any elements the return a new string.
                ICollection col = values[1] as ICollection;
                 
                // Only an ICollection that is known to be empty triggers the replacement. For
                // example, values {"Groups", an empty list} with parameter "(none)" give "(none)",
                // while a null or non-collection second value keeps "Groups".
                if (col != null && col.Count < 1)
                {
                    if (parameter != null)
                    {
                        value = parameter.ToString();
                    }
                }

            }

            return value;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
        CultureInfo culture)
        {
            // Every slot starts as Binding.DoNothing, so the bindings whose slots are not set
            // below keep their source values.
            object[] results = new object[targetTypes.Length];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = Binding.DoNothing;
            }
            // The edited text is pushed back only when the first binding targets a string.
            if (targetTypes.Length > 0 && targetTypes[0] == typeof(String))
            {
                results[0] = value;
            }
            return results;
        }
    }
}
