namespace LormeNix.Foundation.Units.UI
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Provides conversion support between double objects and string objects.
    /// </summary>
    /// <example>
    /// In XAML an instance of <see cref="UnitConverter{TMeasurementUnit}"/> may 
    /// be instantiated and set for use in a binding as shown below.
    /// <code>
    ///    &lt;Converters:UnitConverter x:Key="unitConverter"/&gt;
    ///    &lt;TextBox Text="{Binding Path=Foo, Converter={StaticResource unitConverter}}" /&gt;
    /// </code>
    /// </example>
    [ValueConversion(typeof(double), typeof(string))]
    public class UnitConverter<TMeasurementUnit> : IValueConverter where TMeasurementUnit : struct, IComparable
    {
        private string _externalUnits;

        /// <summary>
        /// The converter is fixed at construction from the measurement type of TMeasurementUnit.
        /// </summary>
        private readonly IUnitConverter _converter = UnitsAPI.Instance.GetConverter(UnitsAPI.GetMeasurementType<TMeasurementUnit>());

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

        private ExternalUnit<TMeasurementUnit> GetExternalUnit(object parameter)
        {
            // The parameter wins over the ExternalUnits property; a string is looked up by name in
            // the current unit scheme.
            parameter = parameter ?? _externalUnits;

            ExternalUnit<TMeasurementUnit> externalUnit;
            if (parameter is string)
            {
                externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<TMeasurementUnit>((string)parameter);
            }
            else
            {
                externalUnit = parameter as ExternalUnit<TMeasurementUnit>;
            }

            // An unresolved unit throws, and neither Convert nor ConvertBack catches it.
            if (externalUnit == null)
            {
                throw new ArgumentException("External unit cannot be null!");
            }

            return externalUnit;
        }

        /// <summary>
        /// Converts a value to a string with the supplied unit measurement.
        /// </summary>
        /// <param name="value">
        /// Value to be converted.</param>
        /// <param name="targetType">
        /// Target property type to convert to.</param>
        /// <param name="parameter">
        /// Specifies the External Unit Value.</param>
        /// <param name="culture">
        /// Culture info used to convert value.</param>
        /// <returns>
        /// Returns the value in the given unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if the value is null.</returns>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var externalUnit = GetExternalUnit(parameter);

            return _converter.ConvertToExternal(value, externalUnit);
        }

        /// <summary>
        /// Converts a string to a value using the supplied unit measurement.
        /// </summary>
        /// <param name="value">
        /// Value to be converted.</param>
        /// <param name="targetType">
        /// Target property type to convert to.</param>
        /// <param name="parameter">
        /// Specifies the External Unit Value.</param>
        /// <param name="culture">
        /// Culture info used to convert value.</param>
        /// <returns>
        /// Returns the value in the internal unit or <see cref="DependencyProperty.UnsetValue"/>
        /// if a conversion error occurs.</returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var externalUnit = GetExternalUnit(parameter);

            // The value is cast to string, so a non-string value throws here instead of giving
            // UnsetValue.
            if (!_converter.ConvertToInternal((string)value, externalUnit, out var convertedValue))
            {
                return DependencyProperty.UnsetValue;
            }

            return convertedValue;
        }
    }
}
