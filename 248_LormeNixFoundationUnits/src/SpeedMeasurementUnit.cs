/*
 * Lists speed units, each with a symbol and a factor. Each factor is the amount of that unit in
 * one meter per second, so MillimeterPerSecond is 1000 and KilometerPerHour is 3.6.
 */
namespace LormeNix.Foundation.Units
{
    public enum SpeedMeasurementUnit
    {
        [UnitSymbol("mm/s")]
        [ConversionFactor(1000)]
        MillimeterPerSecond,

        [UnitSymbol("cm/s")]
        [ConversionFactor(100)]
        CentimeterPerSecond,

        [UnitSymbol("m/s")]
        [ConversionFactor(1)]
        MeterPerSecond,

        [UnitSymbol("km/h")]
        [ConversionFactor(3.6)]
        KilometerPerHour,

        [UnitSymbol("km/s")]
        [ConversionFactor(0.001)]
        KilometerPerSecond,

        /// <summary>
        /// 1000 mm divided by 1.5875 mm per sixteenth of an inch gives 629.92.
        /// </summary>
        [UnitSymbol("sixteenths/s")]
        [ConversionFactor(629.92125984)]
        SixteenthsPerSecond,

        [UnitSymbol("in/s")]
        [ConversionFactor(39.3700787401575)]
        InchesPerSecond,

        [UnitSymbol("ft/s")]
        [ConversionFactor(3.28083989501312)]
        FeetPerSecond,

        /// <summary>
        /// MilesPerHour gives two symbols, "mi/h" and "mph". Its factor comes from 3600 s per hour
        /// divided by 1609.344 m per mile, which gives 2.23694.
        /// </summary>
        [UnitSymbol("mi/h", "mph")]
        [ConversionFactor(2.2369362920544025)]
        MilesPerHour,

        [UnitSymbol("mi/s")]
        [ConversionFactor(0.000621371192237334)]
        MilesPerSecond,
        // Spelling of part 186, with the factor and symbol of its unit.
        [UnitSymbol("mi/h", "mph")]
        [ConversionFactor(2.2369362920544025)]
        miles_per_hour
    }
}
