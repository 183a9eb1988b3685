namespace LormeNix.Foundation.Units.UI
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Provides conversion support between string objects and string objects
    /// which convert between types.
    /// </summary>
    /// <example>
    /// In XAML an instance of <see cref="StringLengthConverter"/> may be instantiated 
    /// and set for use in a binding as shown below.
    /// <code>
    ///    &lt;Converters:StringLengthConverter x:Key="stringLengthConverter"/&gt;
    ///    &lt;TextBox Text="{Binding Path=Foo, Converter={StaticResource stringLengthConverter}}" /&gt;
    /// </code>
    /// </example>
    [ValueConversion(typeof(string), typeof(string))]
    public class StringLengthConverter : LengthConverter
    {
        private bool _coerceToZero = true;

        public bool CoerceToZero
        {
            get { return _coerceToZero; }
            set { _coerceToZero = value; }
        }

        /// <summary>
        /// Converts a numeric string to a length string
        /// in the given external unit.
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
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With CoerceToZero, text that does not parse formats as zero, since result is 0 after
            // a failed TryParse.
            if (double.TryParse(value as string, out var result) || CoerceToZero)
            {
                return base.Convert(result, targetType, parameter, culture);
            }
            else
            {
                // Without coercion, unparsable text passes through unchanged.
                return value;
            }
        }

        /// <summary>
        /// Converts a length string back to a length value
        /// in the given external unit.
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
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without coercion, empty or null text passes back as is instead of becoming zero.
            if (!CoerceToZero)
            {
                if (value == null || string.Empty.Equals(value))
                {
                    return value;
                }
            }

            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
