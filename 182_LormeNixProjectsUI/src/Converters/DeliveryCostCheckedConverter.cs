using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter for the treeview in the AddMaterialToJob dialog.  The first value contains the Key of the delivery method
	/// selected already to apply to the project as a Delivery cost, while the second value is the item for the current row it is evaluating.
	/// </summary>	
	public class DeliveryCostCheckedConverter : OneWayToTargetMultiValueConverter
	{
		/// <summary>
		/// Checked when the selected delivery key equals the row item's Value.
		/// </summary>
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A null key string leaves the row unchecked, and a wrong-typed value throws on the casts.
			var keys = (string)values[0];
			var key = (ApplicationSelectionListItem)values[1];
			return keys != null && keys.Equals(key.Value) ? true : false;
		}
	}
}
