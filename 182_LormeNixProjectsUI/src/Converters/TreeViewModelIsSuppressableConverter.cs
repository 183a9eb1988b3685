/*
 * Reports whether a tree item's suppression type equals the FeatureSuppressionTypes value given as
 * the converter parameter.
 */
using System;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;

namespace LormeNix.Projects.UI.Converters
{
	[ValueConversion(typeof(object), typeof(bool))]
	[ValueConversion(typeof(IHasSuppressionType), typeof(bool))]
	public class TreeViewModelIsSuppressableConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A missing parameter, or one of another type, becomes null. A set suppression type
			// never equals null, so the result is then false.
			FeatureSuppressionTypes? suppressionType = parameter as FeatureSuppressionTypes?;
			var model = value as IHasSuppressionType;
			if (model != null)
			{
				// Items that do not implement IHasSuppressionType fall through to false.
				return model.SuppressionType == suppressionType;
			}
			return false;
		}
	}
}
