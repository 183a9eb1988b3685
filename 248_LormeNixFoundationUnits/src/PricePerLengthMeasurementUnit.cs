/*
 * Lists price-per-length units, each with a symbol and a factor. Each factor is the amount of that
 * unit equal to one dollar per millimeter, so CurrencyPerFoot is 304.8, the number of millimeters
 * in a foot. Every cent unit is 100 times its dollar counterpart.
 */
namespace LormeNix.Foundation.Units
{
    public enum PricePerLengthMeasurementUnit
    {
        /// <summary>
        /// A sixteenth of an inch is 25.4 / 16 = 1.5875 mm, so 100 cents times 1.5875 gives 158.75.
        /// </summary>
        [UnitSymbol("cent/sixteenth")]
        [ConversionFactor(158.75)]
        PennyPerSixteenths,

        [UnitSymbol("cent/in")]
        [ConversionFactor(2540)]
        PennyPerInch,

        [UnitSymbol("cent/ft")]
        [ConversionFactor(30480)]
        PennyPerFoot,

        [UnitSymbol("cent/mm")]
        [ConversionFactor(100)]
        PennyPerMillimeter,

        [UnitSymbol("cent/cm")]
        [ConversionFactor(1000)]
        PennyPerCentimeter,

        [UnitSymbol("cent/m")]
        [ConversionFactor(100000)]
        PennyPerMeter,

        [UnitSymbol("$/sixteenth")]
        [ConversionFactor(1.5875)]
        CurrencyPerSixteenths,

        [UnitSymbol("$/in")]
        [ConversionFactor(25.4)]
        CurrencyPerInch,

        [UnitSymbol("$/ft")]
        [ConversionFactor(304.8)]
        CurrencyPerFoot,

        [UnitSymbol("$/mm")]
        [ConversionFactor(1)]
        CurrencyPerMillimeter,

        [UnitSymbol("$/cm")]
        [ConversionFactor(10)]
        CurrencyPerCentimeter,

        [UnitSymbol("$/m")]
        [ConversionFactor(1000)]
        CurrencyPerMeter,
        /// <summary>
        /// The trade unit of lineal lumber: a thousand lineal feet, 304.8 * 1000 mm.
        /// </summary>
        [UnitSymbol("$/MLF")]
        [ConversionFactor(304800)]
        CurrencyPerThousandFeet,
    }
}
