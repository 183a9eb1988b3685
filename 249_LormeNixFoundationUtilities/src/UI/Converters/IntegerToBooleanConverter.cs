/*
 * Compares a bound integer against a number and yields the bool outcome, with the kind of test set
 * by ComparisonOperation.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(int), typeof(bool))]
	public class IntegerToBooleanConverter : OneWayToTargetValueConverter
	{
		/// <summary>
		/// With the defaults, GreaterThan and ComparedValue 0, the converter gives true for any
		/// positive number, such as a non-empty count.
		/// </summary>
		private ComparisonOperation _comparisonOperation = ComparisonOperation.GreaterThan;
		private int _comparedValue = default(int);

		public ComparisonOperation ComparisonOperation
		{
			get { return _comparisonOperation; }
			set { _comparisonOperation = value; }
		}

		public int ComparedValue
		{
			get { return _comparedValue; }
			set { _comparedValue = value; }
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-int values, including null and boxed longs, throw instead of producing a
			// fallback.
			if (!(value is int)) throw new ArgumentException("Value passed to the converter has to be an integer");
			// A parameter written as plain text in XAML arrives as a string and throws, so it has
			// to be a typed int.
			if (parameter != null && !(parameter is int)) throw new ArgumentException("Parameter passed to the converter has to be an integer");

			var result = default(bool);

			var comparisonValue = (int) value;
			// An int parameter overrides ComparedValue; for example, value 3 with parameter 5 and
			// LessThan gives true, and with GreaterThanOrEqualTo gives false.
			var compareAgainst = parameter != null ? (int) parameter : _comparedValue;

			switch (_comparisonOperation)
			{
				case ComparisonOperation.EqualsTo:
					result = comparisonValue == compareAgainst;
					break;
				case ComparisonOperation.LessThan:
					result = comparisonValue < compareAgainst;
					break;
				case ComparisonOperation.LessThanOrEqualTo:
					result = comparisonValue <= compareAgainst;
					break;
				case ComparisonOperation.GreaterThan:
					result = comparisonValue > compareAgainst;
					break;
				case ComparisonOperation.GreaterThanOrEqualTo:
					result = comparisonValue >= compareAgainst;
					break;
				default:
					// Any operation value not matched by the cases above throws.
					throw new NotImplementedException(String.Format("Comparison operation {0} not yet handled!", _comparisonOperation));
			}

			return result;
		}
	}
}
