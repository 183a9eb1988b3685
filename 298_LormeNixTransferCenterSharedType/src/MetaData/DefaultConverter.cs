using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Converts a primitive or string value to and from its text in the given culture.
	/// </summary>
	[Serializable]
	public sealed class DefaultConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			=> System.Convert.ChangeType(value, targetType, culture);

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=> System.Convert.ChangeType(value, targetType, culture);
	}
}
