/*
 * Lists price-per-area units, each with a symbol and a factor. Each factor is the amount of that
 * unit equal to one dollar per square millimeter, so CurrencyPerSquareInch is 645.16, the number
 * of mm² in a square inch. Each cent unit is 100 times its dollar counterpart.
 */
namespace LormeNix.Foundation.Units
{
    public enum PricePerAreaMeasurementUnit
    {
        /// <summary>
        /// A sixteenth of an inch is 1.5875 mm, and 1.5875² = 2.52015625 mm²; times 100 cents this
        /// gives 252.015625.
        /// </summary>
        [UnitSymbol("cent/sixteenth²")]
        [ConversionFactor(252.015625)]
        PennyPerSixteenthsSquare,

        [UnitSymbol("cent/in²")]
        [ConversionFactor(64516)]
        PennyPerSquareInch,

        /// <summary>
        /// PennyPerSquareFeet and CurrencyPerHundredSquareFeet share 9290304, because 100 cents
        /// over one square foot matches 1 dollar over a hundred square feet.
        /// </summary>
        [UnitSymbol("cent/ft²")]
        [ConversionFactor(9290304)]
        PennyPerSquareFeet,

        [UnitSymbol("cent/mm²")]
        [ConversionFactor(100)]
        PennyPerSquareMillimeter,

        [UnitSymbol("cent/cm²")]
        [ConversionFactor(10000)]
        PennyPerSquareCentimeter,

        [UnitSymbol("cent/m²")]
        [ConversionFactor(100000000)]
        PennyPerSquareMeter,

        [UnitSymbol("$/sixteenth²")]
        [ConversionFactor(2.52015625)]
        CurrencyPerSixteenthsSquare,

        [UnitSymbol("$/in²")]
        [ConversionFactor(645.16)]
        CurrencyPerSquareInch,

        [UnitSymbol("$/ft²")]
        [ConversionFactor(92903.04)]
        CurrencyPerSquareFeet,

        [UnitSymbol("$/mm²")]
        [ConversionFactor(1)]
        CurrencyPerSquareMillimeter,

        [UnitSymbol("$/cm²")]
        [ConversionFactor(100)]
        CurrencyPerSquareCentimeter,

        [UnitSymbol("$/m²")]
        [ConversionFactor(1000000)]
        CurrencyPerSquareMeter,
        /// <summary>
        /// The trade unit of sheets and panels: a hundred square feet, 100 * 92903.04 mm².
        /// </summary>
        [UnitSymbol("$/CSF")]
        [ConversionFactor(9290304)]
        CurrencyPerHundredSquareFeet,
    }
}
