using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Reporting.Controls.Converters
{
    /// <summary>
    /// A dictionary that maps a context string to a help topic key.
    /// </summary>
    public class HelpTopicMap : Dictionary<string, string>
    {
        /// <summary>
        /// Map key used both for an empty or whitespace context and as the fallback when a context
        /// is not found.
        /// </summary>
        private static string _defaultContext = "~default~";

        /// <summary>
        /// Gets the key identifier that indicates the default context of the map.
        /// </summary>
        public static string DefaultContext { get { return _defaultContext; } }
    }

    /// <summary>
    /// Converts a help context value into a help topic key using a <see cref="HelpTopicMap"/>.
    /// </summary>
    public class HelpContextToTopicConverter : MarkupExtension, IValueConverter
    {
        private static HelpContextToTopicConverter _instance;

        /// <summary>Provides a value for this markup extension.</summary>
        /// <returns>The value to set on the property where the extension is applied.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Every markup use shares one converter instance. Creating it is not synchronized.
            if (_instance == null) _instance = new HelpContextToTopicConverter();
            return _instance;
        }

        #region IValueConverter Implementation

        /// <summary>
        /// Converts a help context value into the help topic key found in the map given as parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            HelpTopicMap map = parameter as HelpTopicMap;
            if (map == null) return Binding.DoNothing;

            // A null, empty or whitespace context is looked up as the default context.
            string context = (value == null) ? null : value.ToString();
            if (string.IsNullOrWhiteSpace(context)) context = HelpTopicMap.DefaultContext;

            string key;
            if (map.TryGetValue(context, out key))
            {
                return key;
            }

            if (map.TryGetValue(HelpTopicMap.DefaultContext, out key))
            {
                return key;
            }

            // If neither the context nor the default is in the map, the binding target keeps its
            // current value.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts back.  Not currently supported.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
