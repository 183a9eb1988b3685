using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// This converter handles the logic that tries to set the active item in the combo to the rate group that is currently assigned
	/// to the line item it represents.  The logic is as follows:  
	/// 1.  If the rate group is null or empty, select the Default rate group (which represents an empty guid)
	/// 2.  Else select the rate group that is equivalent to the current rate group in the list of combo items
	/// </summary>
	internal class RateGroupSelectedValueConverter : LormeNix.Foundation.Utilities.UI.Converters.OneWayToTargetMultiValueConverter
	{
		/// <summary>
		/// Converts the current rate group for the line item into one of the potential values that are in the ItemsSource of the combo box.  This is necessary, because
		/// we cannot have the TwoWay binding because the ItemsSource changes based on whether we are editing in a structure or a template.
		/// </summary>
		/// <param name="values">The values that are produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The rate group value that was selected or the default value if it cannot find the current rate group in the combo box item source value.</returns>
		/// <exception cref="System.ArgumentException">The values parameter should contain a Guid? of the current Rate Group and an Observable Collection of the combobox items.</exception>
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Exactly two values are required: the current rate group id, then the combo's items.
			// Any other count throws.
			if (values == null || values.Length != 2)
				throw new ArgumentException("values should contain a Guid? of the current Rate Group and an Observable Collection of the combobox items.");
			Guid? selectedRateGroupID = values[0] as Guid?;
			ObservableCollection<IdValuePair> rateGroupCollection = values[1] as ObservableCollection<IdValuePair>;

			// This returns the matching entry from the combo's own collection, not the id, so the
			// selection is one of its ItemsSource objects.
			IdValuePair selectedItem = rateGroupCollection.FirstOrDefault(rg => rg.Id == selectedRateGroupID);
			// If nothing matches, the Guid.Empty entry is used. If that entry is also missing, the
			// result is null.
			if (selectedItem == null)
			{
				// We don't want to select null as the active item.  Assign the default value (which represents empty rate group)
				return rateGroupCollection.FirstOrDefault(rg => rg.Id == Guid.Empty);
			}

			return selectedItem;
		}
	}
}
