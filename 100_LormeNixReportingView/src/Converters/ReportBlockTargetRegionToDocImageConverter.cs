/*
 * Maps a block's target region to its image resource from the application resources. ConvertBack
 * writes nothing back.
 */
namespace LormeNix.Reporting.View.Converters;

using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

public class ReportBlockTargetRegionToDocImageConverter : IValueConverter
{
	public object Convert(object value, System.Type targetType,
		object parameter, System.Globalization.CultureInfo culture)
	{
		if (value == null)
		{
			// Returning DoNothing for null leaves the target's current image in place instead of
			// clearing it.
			return Binding.DoNothing;
		}

		ResourceKey imageKey = null;
		// The value must be a boxed TargetRegion, otherwise the unboxing cast throws. A region
		// without a case leaves the key null.
		switch ((TargetRegion)value)
		{
			case TargetRegion.AnyRegion:
				imageKey = ResourceKeys.BlockAnyRegionImage16Key;
				break;

			case TargetRegion.PageHeader:
				imageKey = ResourceKeys.BlockHeaderRegionImage16Key;
				break;

			case TargetRegion.Body:
				imageKey = ResourceKeys.BlockBodyRegionImage16Key;
				break;

			case TargetRegion.PageFooter:
				imageKey = ResourceKeys.BlockFooterRegionImage16Key;
				break;
		}

		return Application.Current.FindResource(imageKey);
	}

	public object ConvertBack(object value, System.Type targetType,
		object parameter, System.Globalization.CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
