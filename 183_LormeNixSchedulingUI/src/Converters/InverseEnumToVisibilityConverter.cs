using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Converter to return visibility depending on the value and the parameter received for the conversion.
	/// </summary>
	public sealed class InverseEnumToVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>If the conversion succeeds returns Visibility.Visible, Visibility.Collapsed otherwise.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Visible when the value differs from the parameter, Collapsed when equal. The
			// parameter must be of the same enum type, for example via x:Static. Enum.Equals is
			// false for any other type, including a string, so the element would always show.
			return (false == value.Equals(parameter)) ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// ConvertBack is not supported, this method should be unreachable.
		/// </summary>
		/// <param name="value">Args value.</param>
		/// <param name="targetType">Args Type.</param>
		/// <param name="parameter">Args parameter.</param>
		/// <param name="culture">Args culture.</param>
		/// <returns>Throws.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only; any attempt to write back throws.
			throw new NotSupportedException();
		}

		#endregion //IValueConverter Members
	}
}
