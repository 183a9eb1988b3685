using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.UI.Converters
{
    /// <summary>The properties of a formula whose errors an editor asks to be told of.</summary>
    public enum FormulaPropertyName
    {
        Name,
        Precision
    }

    /// <summary>
    /// Makes the request an error notification action hands on: the formula bound, paired with the
    /// property (the converter parameter) whose errors are asked for.
    /// </summary>
    public class FormulaPropertyErrorRequestBroadcastConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || !(parameter is FormulaPropertyName) ? null : (object)new KeyValuePair<object, FormulaPropertyName>(value, (FormulaPropertyName)parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
