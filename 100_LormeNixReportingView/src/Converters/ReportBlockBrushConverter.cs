/*
 * Picks the background brush for parts of a report block tile in the composer. The converter
 * parameter names the part (name bar or description). The block's position in its alternate
 * container and whether its report part is the report body decide the shade. Blue shades are for
 * header and footer parts, green shades for the body.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;

public class ReportBlockBrushConverter : IValueConverter
{
	/// <summary>
	/// Header and footer shades: light blue for the name bar of the first block, paler blue for
	/// descriptions, grey-blue for the names of alternates.
	/// </summary>
	private static readonly SolidColorBrush HeaderFooterNameBrush = new(Color.FromRgb(181, 215, 255));
	private static readonly SolidColorBrush HeaderFooterDescriptionBrush = new(Color.FromRgb(216, 234, 255));
	private static readonly SolidColorBrush HeaderFooterAlternateTitleBrush = new(Color.FromRgb(151, 164, 178));

	/// <summary>
	/// Body counterparts of the header and footer shades, in green.
	/// </summary>
	private static readonly SolidColorBrush BodyTitleBrush = new(Color.FromRgb(184, 255, 173));
	private static readonly SolidColorBrush BodyDescriptionBrush = new(Color.FromRgb(222, 255, 216));
	private static readonly SolidColorBrush BodyAlternateTitleBrush = new(Color.FromRgb(131, 178, 121));

	/// <summary>
	/// The converter parameter must match one of these strings exactly, or the default brush is
	/// returned.
	/// </summary>
	private const string NameBarPartName = "NameBar";
	private const string DescriptionBlockPartName = "DescriptionBlock";

	/// <summary>
	/// Freezing makes the shared static brushes unmodifiable, which lets them be used from any
	/// thread and by many elements.
	/// </summary>
	static ReportBlockBrushConverter()
	{
		HeaderFooterNameBrush.Freeze();
		HeaderFooterDescriptionBrush.Freeze();
		HeaderFooterAlternateTitleBrush.Freeze();

		BodyTitleBrush.Freeze();
		BodyDescriptionBrush.Freeze();
		BodyAlternateTitleBrush.Freeze();
	}

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// The result stays light grey when the value is not a block instance, the parameter is
		// empty, or the part name is unknown.
		Brush brush = Brushes.LightGray;
		if (value is ReportBlockInstance blockInstance)
		{
			if (parameter is string part && string.IsNullOrEmpty(part) == false)
			{
				var container = blockInstance.Parent as AlternateBlockContainer;
				var reportPart = ComposedReportPart.GetReportPart(container);
				var report = ComposedReport.GetReport(reportPart);
				// The block at index 0 of its container counts as the primary block. Every later
				// block is an alternate and gets the darker title shade.
				var first = container.ReportBlocks.IndexOf(blockInstance) == 0;

				if (part == NameBarPartName)
				{
					if (first)
					{
						// A part equal to the report's Body gets green; any other part, header or
						// footer, gets blue.
						if (reportPart == report.Body)
						{
							brush = BodyTitleBrush;
						}
						else
						{
							brush = HeaderFooterNameBrush;
						}
					}
					else
					{
						if (reportPart == report.Body)
						{
							brush = BodyAlternateTitleBrush;
						}
						else
						{
							brush = HeaderFooterAlternateTitleBrush;
						}
					}
				}
				else if (part == DescriptionBlockPartName)
				{
					// The description colour depends only on the region, not on whether the block
					// is first.
					if (reportPart == report.Body)
					{
						brush = BodyDescriptionBrush;
					}
					else
					{
						brush = HeaderFooterDescriptionBrush;
					}
				}
			}
		}

		return brush;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
