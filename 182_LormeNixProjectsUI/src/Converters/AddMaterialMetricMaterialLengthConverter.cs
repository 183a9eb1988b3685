/*
 * Length converter that, under a metric unit scheme, formats values in its own external unit and
 * precision instead of the system settings; these default to meters and 3 decimals. In the other
 * direction it appends a meter suffix to plain decimal numbers so the base parser reads them as
 * meters. Under a non-metric scheme both directions go unchanged to the base converter.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;

namespace LormeNix.Projects.UI.Converters
{
    public class AddMaterialMetricMaterialLengthConverter : LengthConverter
    {
        private LengthMeasurementUnit _externalValueMeasurementUnit = LengthMeasurementUnit.Meter;
        private int _externalValuePrecision = 3;

        /// <summary>
        /// Public setters let each converter instance choose a different unit and precision for
        /// metric display.
        /// </summary>
        public LengthMeasurementUnit ExternalMeasurementUnit
        {
            get { return _externalValueMeasurementUnit; }
            set { _externalValueMeasurementUnit = value; }
        }

        public int ExternalPrecision
        {
            get { return _externalValuePrecision; }
            set { _externalValuePrecision = value; }
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null hint makes the base converter use the system's own unit and precision.
            UnitFormatHint<LengthMeasurementUnit> unitFormatHint = null;

            if (UnitsAPI.Instance.CurrentUnitScheme.Metric)
            {
                // the UI displays take the system's precision in consideration, so external displays
                // (grids) should take care of their own values.
                unitFormatHint = new UnitFormatHint<LengthMeasurementUnit>
                {
                    MeasurementUnit = _externalValueMeasurementUnit,
                    Precision = _externalValuePrecision
                };
            }

            return base.ConvertWithFormattingHint(value, targetType, parameter, culture, unitFormatHint);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { 
            // Only strings holding the culture's decimal separator qualify: in an en-US culture
            // "2.5" parses and becomes "2.5m", while "25" passes through unchanged.
            if (UnitsAPI.Instance.CurrentUnitScheme.Metric && value != null && value is string &&
                ((string)value).Contains(culture.NumberFormat.NumberDecimalSeparator))
            {
                float floatValue;

                if (float.TryParse((string)value, out floatValue))
                {
                    value = value + "m";
                }
            }

            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
