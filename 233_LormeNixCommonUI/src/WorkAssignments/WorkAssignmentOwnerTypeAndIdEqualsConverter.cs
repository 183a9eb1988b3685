/*
 * Multi-value converter that reports whether two owners match. A non-blank fifth value
 * short-circuits to true; otherwise values 0 and 1 must be equal
 * WorkAssignmentAssociatedObjectType values and values 2 and 3 equal long ids.
 */
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Common.UI.WorkAssignments
{
	public class WorkAssignmentOwnerTypeAndIdEqualsConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values != null && values.Length == 5)
			{
				if (string.IsNullOrWhiteSpace(values[4] as string))
				{
					// A wrong count or a wrongly typed value, such as an int id instead of a long,
					// falls through to UnsetValue.
					if (values[0] is WorkAssignmentAssociatedObjectType currentOwnerType
						&& values[1] is WorkAssignmentAssociatedObjectType ownerType
						&& values[2] is long currentOwnerId
						&& values[3] is long ownerId)
					{
						return currentOwnerType == ownerType && currentOwnerId == ownerId;
					}
				}
				else
				{
					return true;
				}
			}

			return DependencyProperty.UnsetValue;
		}
	}
}
