using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter for the treeview in the AddMaterialToJob dialog.  The List<string> contains the Keys selected already to apply
	/// to the project as a Delivery cost, while the string is the key for the current row it is evaluating.
	/// </summary>
	public class AddMaterialUsedForCostingConverter : OneWayToTargetMultiValueConverter
	{
		/// <summary>
		/// Returns a checkbox state: true only when the row's key is in the selected key list.
		/// </summary>
		public override object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null in either slot leaves the target unset; a non-null value of the wrong type
			// falls through to false below.
			if(value[0] == null || value[1] == null)
			{
				return DependencyProperty.UnsetValue;
			}

			var keys = value[0] as List<string>;
			var key = value[1] as string;
			return keys == null || key == null ? false : keys.Contains(key);
		}
	}
}
