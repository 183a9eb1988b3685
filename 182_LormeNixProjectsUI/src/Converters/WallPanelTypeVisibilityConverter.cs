/*
 * Shows an element only for a wall-panel component item that is not itself a child of another
 * component item.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Windows;

namespace LormeNix.Projects.UI.Converters
{
	public class WallPanelTypeVisibilityConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var component = value as ComponentItem;
			// Any other bound value, including null, gives Collapsed.
			if (component != null && component.Component.IsWallPanel && !component.IsChildOfComponentItem)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}
}
