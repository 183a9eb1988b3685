/*
 * Wraps the decorator's inner Converter so that database nulls look like ordinary nulls to it in
 * both directions.
 */
using System;
using System.Globalization;
using System.Text;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	public class DBNullHandlingConverter : ValueConverterDecorator
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// DBNull.Value is turned into null before the inner converter sees it.
			var convertedValue = value == DBNull.Value ? null : value;
			var result = this.Converter.Convert(convertedValue, targetType, parameter, culture);

			return result;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null from the inner ConvertBack is written back to the source as DBNull.Value.
			var result = this.Converter.ConvertBack(value, targetType, parameter, culture) ?? DBNull.Value;

			return result;
		}
	}
}
