using LormeNix.Foundation.Units;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A named display style for lengths: its key, its unit format and the unit it shows.</summary>
    public class OutputUnitFormat
    {
        public OutputUnitFormat(string formatKey, string format, LengthMeasurementUnit formatUnit)
        {
            FormatKey = formatKey;
            Format = format;
            FormatUnit = formatUnit;
        }

        /// <summary>An override of the format text alone; the unit stays the built-in one's.</summary>
        public OutputUnitFormat(string formatKey, string format)
            : this(formatKey, format, default(LengthMeasurementUnit))
        {
        }

        public string FormatKey { get; set; }

        public string Format { get; set; }

        public LengthMeasurementUnit FormatUnit { get; set; }
    }
}
