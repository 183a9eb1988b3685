namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Container for common unit converters.
    /// </summary>
    public static class UnitsConverter
    {
        /// <summary>
        /// The length converter
        /// </summary>
        public static readonly LengthConverter LengthConverter = new LengthConverter();
        
        /// <summary>
        /// The Currency converter
        /// </summary>
        public static readonly CurrencyConverter CurrencyConverter = new CurrencyConverter();
        
        /// <summary>
        /// The area converter
        /// </summary>
        public static readonly UnitConverter<AreaMeasurementUnit> AreaConverter = new UnitConverter<AreaMeasurementUnit>();
        
        /// <summary>
        /// Shared instance; ExternalUnits set on it applies to every binding that uses it.
        /// </summary>
        public static readonly UnitConverter<LineLoadMeasurementUnit> LineLoadConverter = new UnitConverter<LineLoadMeasurementUnit>();

        public static readonly UnitConverter<PricePerLengthMeasurementUnit> PricePerLengthConverter = new UnitConverter<PricePerLengthMeasurementUnit>();

        /// <summary>
        /// The mass per length converter
        /// </summary>
        public static readonly UnitConverter<MassPerLengthMeasurementUnit> MassPerLengthConverter = new UnitConverter<MassPerLengthMeasurementUnit>();

        /// <summary>
        /// The mass per area converter
        /// </summary>
        public static readonly UnitConverter<MassPerAreaMeasurementUnit> MassPerAreaConverter = new UnitConverter<MassPerAreaMeasurementUnit>();

        /// <summary>
        /// The <see cref="WeightPerVolumeMeasurementUnit" /> converter.
        /// </summary>
        public static readonly UnitConverter<WeightPerVolumeMeasurementUnit> WeightPerVolumeConverter = new UnitConverter<WeightPerVolumeMeasurementUnit>();
    }
}
