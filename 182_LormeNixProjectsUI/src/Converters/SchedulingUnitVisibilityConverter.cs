using System;
using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Common.UI.Converters;
using LormeNix.Projects.UI.Groups;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// A converter for determining whether the SchedulingUnit properties will  be displayed.  Banding pack, shipping and
	/// supplier groups do not get a SchedulingUnit tab, so this
	/// converter will make the corresponding <see cref="Visibility"/>-type properties <see cref="Visibility.Collapsed"/> for
	/// those cases.
	/// </summary>
	public class SchedulingUnitVisibilityConverter : System.Windows.Data.IValueConverter
	{

		/// <summary>
		/// Converts the specified <see cref="SchedulableGroupViewModel"/> to a <see cref="Visibility"/> enumeration.  The
		/// SchedulingUnit tab always shows, with the exception of the aforementioned group types which result in its
		/// <see cref="Visibility.Collapsed"/> being returned.
		/// </summary>
		/// <param name="value">The <see cref="SchedulableGroupViewModel"/> value to convert to a <see cref="Visibility"/> enumeration.</param>
		/// <param name="targetType">The targeted type of the converter.  Must be <see cref="Visibility"/>.</param>
		/// <param name="parameter">An additional <see cref="FeatureSuppressionType"/> to use when determining the visibility.</param>
		/// <param name="culture">The current culture.</param>
		/// <returns>A <see cref="Visibility"/> appropriate for the SchedulingUnit but has consideration for the Group type and feature suppression.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is SchedulableGroupViewModel)
			{
				LormeNix.ProjectManagement.BusinessEntities.Groups.Group group = (value as SchedulableGroupViewModel).Group;
				if (group != null)
				{
					// These three group types collapse before the parameter is looked at. A
					// feature suppression setting cannot show the tab for them.
					if (group.GroupType == LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.BandingPack ||
						group.GroupType == LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.Shipping ||
						group.GroupType == LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.SupplierGroup)
					{
						return Visibility.Collapsed;
					}
				}
			}
			// All other values, including non-view-model values and view models without a group,
			// pass the decision to FeatureSuppressionTypeToVisibilityConverter with unchanged
			// arguments.
			if (parameter != null)
			{
				return new FeatureSuppressionTypeToVisibilityConverter().Convert(value, targetType, parameter, culture);
			}
			// With no parameter, the tab is shown.
			return Visibility.Visible;
		}

		/// <summary>
		/// When an implementation, converts a value. 
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

}
