/*
 * Adds up the quantities of a group's items for display. Any value that is not a Group gives 0.
 */
using System;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Converters
{
	public class TotalItemQuantitiesInGroupConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			decimal returnValue = 0;
			Group group = value as Group;
			// OfType keeps only the collection entries that are GroupItem instances, so other
			// kinds of entry are left out of the sum.
			if (group != null)
				returnValue =
				group.GroupItems.OfType<GroupItem>().Sum(gItem => gItem.Quantity);
			// Returned as a decimal even when no group is bound.
			return returnValue;
		}

		/// <summary>
		/// Not Implemented.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
