namespace LormeNix.Foundation.Units.UI
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Provides conversion support between decimal and string objects.
    /// </summary>
    /// <example>
    /// In XAML an instance of <see cref="CurrencyConverter"/> may be instantiated 
    /// and set for use in a binding as shown below.
    /// <code>
    ///    &lt;Converters:CurrencyConverter x:Key="currencyConverter"/&gt;
    ///    &lt;TextBox Text="{Binding Path=Foo, Converter={StaticResource currencyConverter}}" /&gt;
    /// </code>
    /// </example>
    [ValueConversion(typeof(decimal), typeof(string))]
    public class CurrencyConverter : IValueConverter
    {
        private string _externalUnits = null;

        private readonly IUnitConverter _converter = UnitsAPI.Instance.GetConverter(MeasurementType.Currency);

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
        /// Converts a value to a currency string with the supplied currency unit.
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <param name="targetType">
        /// Target property type to convert to
        /// </param>
        /// <param name="parameter">
        /// Specifies the External Unit Value
        /// </param>
        /// <param name="culture">
        /// Culture info used to convert value
        /// </param>
        /// <returns>
        /// Returns the currency string in the given unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if a conversion error or invalid input exception occurs
        /// </returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var externalUnit = GetExternalUnit(parameter);

            try
            {
                if (value == null)
                {
                    // A null value is shown as zero currency instead of an empty field.
                    value = 0d;
                }

                return _converter.ConvertToExternal(value, externalUnit);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        /// <summary>
        /// Converts a currency string back to a value.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertFromCurrencyString(value, parameter);
        }

        private ExternalUnit<CurrencyMeasurementUnit> GetExternalUnit(object parameter)
        {
            // The binding parameter wins over the ExternalUnits property; the string "Value" also
            // falls back to that property.
            parameter = parameter ?? _externalUnits;

            ExternalUnit<CurrencyMeasurementUnit> externalUnit;
            if (parameter is string)
            {
                if ("Value".Equals(parameter))
                {
                    parameter = _externalUnits;
                }

                externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(MeasurementType.Currency, (string)parameter) as ExternalUnit<CurrencyMeasurementUnit>;
            }
            else
            {
                externalUnit = parameter as ExternalUnit<CurrencyMeasurementUnit>;
            }

            // An unresolved unit throws; in ConvertBack and IsCurrency this reaches the caller, as
            // only Convert catches it.
            if (externalUnit == null)
            {
                throw new ArgumentException("External unit cannot be null!");
            }

            return externalUnit;
        }

        public object ConvertFromCurrencyString(object value, object parameter)
        {
            var externalUnit = GetExternalUnit(parameter);

            if (_converter.ConvertToInternal((string)value, externalUnit, out var convertedValue))
            {
                return convertedValue;
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Determines if the string is or is not an Currency
        /// </summary>
        /// <param name="value">
        /// String to be checked
        /// </param>
        /// <returns>
        /// True if the string is an Currency, false otherwise
        /// </returns>
        public bool IsCurrency(object value, string parameter)
        {
            var verdict = true;
            var convertedValue = ConvertFromCurrencyString(value, parameter);
            // UnsetValue is a singleton, so the reference comparison finds a failed parse.
            if (convertedValue == null || convertedValue == DependencyProperty.UnsetValue)
            {
                verdict = false;
            }

            return verdict;
        }
    }
}
