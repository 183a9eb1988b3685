namespace LormeNix.Reporting.View.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// A one-way converter, that converts the given value to a boolean.
    /// </summary>
    /// <remarks>
    /// XAML Note: This converter should ValueConversionAttribute(typeof(object), typeof(bool)), but
    /// the current WPF Designer does not support this. To continue to use the designer, the ValueConversionAttribute should not be set.
    /// </remarks>
    public class ValueToBooleanConverter : IValueConverter
    {

        private bool _invertReturnValue;

        #region Constructor
        public ValueToBooleanConverter()
            : this(false)
        {

        }

        public ValueToBooleanConverter(bool invertReturnValue)
        {
            _invertReturnValue = invertReturnValue;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Reverses the true false result from the converter.
        /// </summary>
        public bool InvertReturnValue
        {
            get { return _invertReturnValue; }
            set { _invertReturnValue = value; }
        }
        #endregion

        #region IValueConverter Members
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value to convert to the boolean.</param>
        /// <param name="targetType">NOT USED</param>
        /// <param name="parameter">The value to check against.</param>
        /// <param name="culture">NOT USED</param>
        /// <returns>
        /// True if the given value matches the value to check against, otherwise false.
        /// </returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value matches the parameter when both ToString results are equal, so an enum value
            // matches its name text. A null value never matches and yields the inverted "false"
            // result.
            if (value != null && value.ToString().Equals(parameter.ToString()))
            {
                // Matching returns true, or false when InvertReturnValue is set.
                return InvertReturnValue ? false : true;
            }

            return InvertReturnValue ? true : false;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The control's state; false (true when inverted) writes nothing back.</param>
        /// <param name="targetType">Enum type to convert to object.</param>
        /// <param name="parameter">ToString value of enum</param>
        /// <param name="culture">NOT USED</param>
        /// <returns>
        /// returns object of targetType, <see cref="Binding.DoNothing"/> for a control that no longer
        /// matches, or null if one of the parameters is not valid.
        /// </returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnValue = null;
            Type enumType = null;
            // Accepts a plain enum type or a Nullable of an enum, so bindings to optional enum
            // properties also convert back.
            if (targetType.IsEnum)
            {
                enumType = targetType;
            }
            else if (targetType.IsGenericType)
            {
                Type type = targetType.GetGenericTypeDefinition();
                if (type != null && type == typeof(Nullable<>))
                {
                    Type[] genericArgs = targetType.GetGenericArguments();
                    if (genericArgs.Length == 1 && genericArgs[0].IsEnum)
                    {
                        enumType = genericArgs[0];
                    }
                }
            }
            
            if(enumType != null)
            {
                // A control that no longer matches (an option unchecked by another's choice) leaves
                // the source alone.
                if (value is bool && (bool)value == InvertReturnValue)
                {
                    return Binding.DoNothing;
                }
                try
                {
                    // The parameter text is parsed as a member name of the enum, so the converter
                    // parameter decides which enum value a checked control writes back.
                    returnValue = Enum.Parse(enumType, parameter.ToString());
                }
                catch (ArgumentException)
                {
                    // A parameter that names no member yields null rather than an exception.
                    returnValue = null;
                }
            }
            // Stays null for any target type that is neither an enum nor a nullable enum.
            return returnValue;
        }
        #endregion
    }
}
