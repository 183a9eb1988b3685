/*
 * Reduces any value to whether its string form is null or empty and leaves the boolean result to
 * the base converter.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;

	public class NullOrEmptyToBooleanConverter : ValueToBooleanConverter
	{
		private const string _nullOrEmptyString = "null or empty";
		private const string _populatedString = "populated";

		public NullOrEmptyToBooleanConverter()
			: base(false)
		{}

		public NullOrEmptyToBooleanConverter(bool invertReturnValue)
			: base(invertReturnValue)
		{}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The caller's parameter is ignored: the base always receives one of two marker
			// strings as value and the null-or-empty marker as parameter. A whitespace string or 0
			// counts as populated, and the constructor flag is passed to the base.
			string normalizedParameter = (string.IsNullOrEmpty(value?.ToString())) ? _nullOrEmptyString : _populatedString;
			return base.Convert(normalizedParameter, targetType, _nullOrEmptyString, culture);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
