namespace LormeNix.Reporting.View.Converters
{
    #region Using Directives

    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    #endregion Using Directives

    #region Class ObjectToVisibilityConverter
    /// <summary>
    /// Converter for checking an object is null or if it has a value.
    /// </summary>
    [ValueConversion(sourceType: typeof(object), targetType: typeof(Visibility))]
    public class ObjectToVisibilityConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// The values we will return if the parameter does not specify them.
        /// </summary>
        private static readonly Visibility[] _defaultValues = new[] { Visibility.Visible, Visibility.Collapsed };

        #endregion Fields

        #region Methods

        /// <summary>
        /// Method to get the param value.
        /// </summary>
        /// <param name="paramText">The string to check.</param>
        /// <param name="defaultValue">The default value to return if this fails.</param>
        /// <param name="paramValue">The outcome of the parsing.</param>
        private static void GetParamValueOrDefault(string paramText, Visibility defaultValue, out Visibility paramValue)
        {
            // Enum.TryParse is case-sensitive here, so "visible" falls back to the default; when
            // it fails it leaves paramValue zeroed before this reset.
            if (string.IsNullOrWhiteSpace(paramText) || !Enum.TryParse(paramText, out paramValue))
            {
                paramValue = defaultValue;
            }
        }

        /// <summary>
        /// Parse the parameter passed in.
        /// </summary>
        /// <param name="parameter">Values to be used when an object is not null.</param>
        /// <param name="notNullVisibility">The visibility to show when the item is not null.</param>
        /// <param name="nullVisibility">The visibility to show when the item is null.</param>
        private static void ParseParameter(object parameter, out Visibility notNullVisibility, out Visibility nullVisibility)
        {
            // Defaults are Visible for a non-null value and Collapsed for null.
            notNullVisibility = _defaultValues[0];
            nullVisibility = _defaultValues[1];

            // Any parameter type is accepted through ToString, so an enum value passed directly
            // also works.
            if (parameter == null)
            {
                return;
            }

            // Format is "NotNullVisibility;NullVisibility", e.g. "Collapsed;Visible" shows the
            // element only when the value is null.
            string s = parameter.ToString();

            // Blank text keeps both defaults.
            if (string.IsNullOrWhiteSpace(s))
            {
                return;
            }

            // Split the parameter up by semi colons and default value.
            string[] splitParameter = s.Split(';');

            // Split never returns an empty array, so this never returns; a string without ';'
            // yields one element.
            if (splitParameter.Length == 0)
            {
                return;
            }

            // Determine what we will show if the object is not null.
            GetParamValueOrDefault(splitParameter[0], _defaultValues[0], out notNullVisibility);

            // Better we also check if they have specified something for object not having a value.
            if (splitParameter.Length > 1)
            {
                // Extra segments after the second are ignored.
                GetParamValueOrDefault(splitParameter[1], _defaultValues[1], out nullVisibility);
            }
        }
        
        /// <summary>
        /// Check if the object is null or has a value and return the required visibility.
        /// </summary>
        /// <param name="value">The object we are checking for a value.</param>
        /// <param name="targetType">This will be visibility.</param>
        /// <param name="parameter">Values to be used when an object is not null.</param>
        /// <param name="culture">The language of the paramter.</param>
        /// <returns>A visibility value which will be set through the property.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parse the parameter passed in.
            Visibility notNullVisibility, nullVisibility;
            // The parameter is parsed on every call; each bad segment falls back to its own
            // default independently.
            ParseParameter(parameter, out notNullVisibility, out nullVisibility);

            // Return the visibility the property should have.
            return value != null ? notNullVisibility : nullVisibility;
        }

        /// <summary>
        /// Do nothing on reverse conversion.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Parameters for the converter.</param>
        /// <param name="culture">User culture.</param>
        /// <returns>Unchanged value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion Methods
    }
    #endregion Class ObjectToVisibilityConverter
}
