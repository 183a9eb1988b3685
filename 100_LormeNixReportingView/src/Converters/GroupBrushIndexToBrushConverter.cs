/*
 * Maps an integer group index to one of six pastel brushes, which repeat in a cycle. Null input
 * falls back to a theme brush looked up in the application resources.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ActiproSoftware.Windows.Themes;

[ValueConversion(typeof(int), typeof(Brush))]
public class GroupBrushIndexToBrushConverter : IValueConverter
{
	private static readonly SolidColorBrush[] _groupBrushes =
	[
		Brushes.LemonChiffon,
		Brushes.Lavender,
		Brushes.LavenderBlush,
		Brushes.MistyRose,
		Brushes.BlanchedAlmond,
		Brushes.PaleGoldenrod,
	];

	public object Convert(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		// This fallback is kept for null input. It is also kept when the wrapped index is
		// negative, and can be null if the resource key is absent.
		Brush foreground = Application.Current.TryFindResource(AssetResourceKeys.RibbonToolBarTrayBackgroundNormalBrushKey) as Brush;
		if (value != null)
		{
			int groupIndex = (int)value;
			// Wraps the index so groups cycle through the palette, for example 7 % 6 = 1 gives
			// Lavender. A negative index stays negative, for example -1 % 6 = -1, so it fails the
			// check below.
			groupIndex = groupIndex % _groupBrushes.Length;
			if (groupIndex >= 0 && groupIndex < _groupBrushes.Length)
			{
				foreground = _groupBrushes[groupIndex];
			}
		}

		return foreground;
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
