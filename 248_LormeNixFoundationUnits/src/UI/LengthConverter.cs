namespace LormeNix.Foundation.Units.UI
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Provides conversion support between Length objects and string objects.
    /// </summary>
    /// <example>
    /// In XAML an instance of <see cref="LengthConverter"/> may be instantiated 
    /// and set for use in a binding as shown below.
    /// <code>
    ///    &lt;Converters:LengthConverter x:Key="lengthConverter"/&gt;
    ///    &lt;TextBox Text="{Binding Path=Foo, Converter={StaticResource lengthConverter}}" /&gt;
    /// </code>
    /// </example>
    [ValueConversion(typeof(double), typeof(string))]
    public class LengthConverter : IValueConverter
    {
        /// <summary>
        /// Defaults to the "Small" external unit when neither parameter nor property is set.
        /// </summary>
        private string _externalUnits = "Small";
        private readonly IUnitConverter _converter = UnitsAPI.Instance.GetConverter(MeasurementType.Length);

        public string ExternalUnits
        {
            get
            {
                return _externalUnits;
            }

            set
            {
                _externalUnits = value;
            }
        }

        /// <summary>
        /// Converts a value to a Length with the supplied Length measurement.
        /// </summary>
        /// <param name="value">
        /// Value to be converted.</param>
        /// <param name="targetType">
        /// Target property type to convert to.</param>
        /// <param name="parameter">
        /// Specifies the External Unit Value passed to the Length.</param>
        /// <param name="culture">
        /// Culture info used to convert value.</param>
        /// <returns>
        /// Returns Length in the given unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if a conversion error or invalid input exception occurs.</returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertWithFormattingHint(value, targetType, parameter, culture, null);
        }

        /// <summary>
        /// Converts a value to a Length with the supplied Length measurement.
        /// </summary>
        /// <param name="value">
        /// Value to be converted(Length).</param>
        /// <param name="targetType">
        /// Target property type to convert to.</param>
        /// <param name="parameter">
        /// Specifies the External Unit Value passed to the Length.</param>
        /// <param name="culture">
        /// Culture info used to convert value.</param>
        /// <returns>
        /// Returns Length in the given unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if a conversion error or invalid input exception occurs.</returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return ConvertFromLengthString(value, targetType, parameter);
            }
            else
            {
                // A null string reads back as zero, as a float whatever the target type.
                return 0f;
            }
        }

        private ExternalUnit<LengthMeasurementUnit> GetExternalUnit(object parameter)
        {
            parameter = parameter ?? _externalUnits;

            ExternalUnit<LengthMeasurementUnit> externalUnit;
            if (parameter is string)
            {
                externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>((string)parameter);
            }
            else
            {
                externalUnit = parameter as ExternalUnit<LengthMeasurementUnit>;
            }

            return externalUnit;
        }

        private object ConvertFromLengthString(object value, Type targetType, object parameter)
        {
            var externalUnit = GetExternalUnit(parameter);

            // A missing external unit or unparsable text leaves the source unset instead of
            // throwing.
            if (externalUnit == null || !_converter.ConvertToInternal((string)value, externalUnit, out var convertedValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // Float targets get the converted value changed to float, so binding to a float
            // property does not fail on a type mismatch.
            if (targetType.Equals(typeof(float)))
            {
                return System.Convert.ChangeType(convertedValue, typeof(float));
            }

            return convertedValue;
        }

        /// <summary>
        /// Determines if the string is or is not an Length
        /// </summary>
        /// <param name="value">
        /// String to be checked
        /// </param>
        /// <param name="targetType">
        /// Target property type to convert to.
        /// </param>
        /// <param name="parameter">
        /// Specifies the External Unit Value passed to the Length.
        /// </param>
        /// <returns>
        /// True if the string is an Length, false otherwise
        /// </returns>
        public bool IsLength(object value, Type targetType, object parameter)
        {
            var verdict = true;
            var convertedValue = ConvertFromLengthString(value, targetType, parameter);
            if (convertedValue == null || convertedValue == DependencyProperty.UnsetValue)
            {
                verdict = false;
            }

            return verdict;
        }

        /// <summary>
        /// Converts a value to a Length with the supplied Length measurement.
        /// </summary>
        /// <param name="value">
        /// Value to be converted.</param>
        /// <param name="targetType">
        /// Target property type to convert to.</param>
        /// <param name="parameter">
        /// Specifies the External Unit Value passed to the Length.</param>
        /// <param name="culture">
        /// Culture info used to convert value.</param>
        /// <param name="hint">
        /// The format hint to specify how to format the result.</param>
        /// <returns>
        /// Returns Length in the given unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if a conversion error or invalid input exception occurs.</returns>
        protected object ConvertWithFormattingHint(object value, Type targetType, object parameter, CultureInfo culture, IUnitFormatHint hint)
        {
            if (value != null)
            {
                try
                {
                    // Prepare the external unit
                    var externalUnit = GetExternalUnit(parameter);
                    if (externalUnit == null)
                    {
                        return DependencyProperty.UnsetValue;
                    }

                    return _converter.ConvertToExternal(value, externalUnit, hint);
                }
                catch (Exception)
                {
                    // In the designer the raw value is shown instead of unset; at run time a
                    // failure gives UnsetValue.
                    if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    {
                        return value;
                    }
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
