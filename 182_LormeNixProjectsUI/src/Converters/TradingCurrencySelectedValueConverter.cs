/*
 * Finds the entry in an id/value list whose id matches the selected country id, so a selector can
 * show it as the selected item.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	internal class TradingCurrencySelectedValueConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If any binding is still unset, the result passes on as unset instead of failing the
			// length check.
			if (values == null || values.Contains(DependencyProperty.UnsetValue))
				return DependencyProperty.UnsetValue;
			if (values.Length != 2)
				throw new ArgumentException("values should contain the country ID and the country name list.");
			// A value that is not a Guid becomes null here.
			Guid? selectedCountryID = values[0] as Guid?;
			// The second value must be an ObservableCollection of IdValuePair. The result is the
			// matching pair, or null when no id matches.
			var result = (values[1] as ObservableCollection<IdValuePair>).FirstOrDefault(c => c.Id == selectedCountryID);
			return result;
		}
	}
}
