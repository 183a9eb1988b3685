namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using LormeNix.Foundation.Units;

	/// <summary>
	/// Specialized length conversion for report settings: since report settings uses inches (which is not a displayable unit of measure), a special
	/// format hint is provided to the conversion routines for converting inch (hard unit) values to the selected user preference for display.
	/// </summary>
	public class ReportSettingsLengthConverter : LormeNix.Foundation.Units.UI.LengthConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			UnitFormatHint<LengthMeasurementUnit> formatHint = null;
			// A hint is passed only for metric schemes, forcing millimetres with a symbol.
			// Non-metric schemes pass null and use the base converter's default formatting.
			if (UnitsAPI.Instance.CurrentUnitScheme.Metric)
			{
				formatHint = new UnitFormatHint<LengthMeasurementUnit>
					{
						MeasurementUnit = LengthMeasurementUnit.Millimeter,
						UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol
					};
			}

			object convertedValue = base.ConvertWithFormattingHint(value, targetType, parameter, culture, formatHint);

			// Conversion failed; return original value
			if (DependencyProperty.UnsetValue.Equals(convertedValue))
				convertedValue = value;

			return convertedValue;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			object convertedValue = base.ConvertBack(value, targetType, parameter, culture);

			// Conversion failed; return original value
			if (DependencyProperty.UnsetValue.Equals(convertedValue))
				convertedValue = value;

			return convertedValue;
		}
	}
}
