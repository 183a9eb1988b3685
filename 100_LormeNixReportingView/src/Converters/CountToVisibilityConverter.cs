namespace LormeNix.Reporting.View.Converters
{
   #region Using Directives

   using System;
   using System.Globalization;
   using System.Windows;
   using System.Windows.Data;

   #endregion Using Directives

    #region Class CountToVisibilityConverter

    /// <summary>
    /// The converter to convert a count to visibility.
    /// </summary>
    [ValueConversion(sourceType: typeof(int), targetType: typeof(Visibility))]
    public class CountToVisibilityConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Backing store for CheckValue; defaults to zero, so with no setting any count of one or
        /// more counts as "true".
        /// </summary>
        private int _checkValue;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Value for compare, in this case value is int.
        /// </summary>
        public int CheckValue { get { return _checkValue; } set { _checkValue = value; } }
        #endregion

        #region Methods

        /// <summary>
        /// Converts the count to a visibility by comparing it with the check value.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <param name="targetType">Target type of the value.</param>
        /// <param name="parameter">Visibility of items</param>
        /// <param name="culture">User culture.</param>
        /// <returns>Desired visibility.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Defaults used when the parameter is absent or can't be parsed: shown when the count
            // exceeds CheckValue, collapsed otherwise.
            Visibility trueValue = Visibility.Visible;
            Visibility falseValue = Visibility.Collapsed;
            string s = parameter as string;
            if (s != null)
            {
                // The parameter takes the form "TrueVisibility;FalseVisibility", e.g.
                // "Collapsed;Visible" inverts the result.
                string[] parameterValues = s.Split(';');
                // A single value with no separator is ignored and both defaults are kept.
                if (parameterValues.Length > 1)
                {
                    // If either name fails to parse, both keep their defaults; a good first value
                    // is not kept alone once it is overwritten by the catch path only when the
                    // second fails, so it stays.
                    try
                    {
                        trueValue = (Visibility)Enum.Parse(typeof(Visibility), parameterValues[0]);
                        falseValue = (Visibility)Enum.Parse(typeof(Visibility), parameterValues[1]);
                    }
                    catch (Exception)
                    {
                        //Keep the default parameters.
                    }
                }
            }

            // Null or non-int values, including long or string counts, always give the false
            // visibility.
            if (value is int)
            {
                // The comparison is strictly greater: with CheckValue 0, a count of 0 gives
                // falseValue and 1 gives trueValue.
                return (int)value > CheckValue ? trueValue : falseValue;
            }
            return falseValue;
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

    #endregion Class CountToVisibilityConverter
}
