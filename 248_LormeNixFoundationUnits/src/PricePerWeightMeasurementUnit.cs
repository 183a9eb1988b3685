/*
 * Lists price-per-mass units, each with a symbol and a factor equal to the amount of that unit in
 * one dollar per kilogram. A pound is 0.45359237 kg, so CurrencyPerPounds is 0.45359,
 * CurrencyPerKip (a thousand pounds) is 453.59, and CurrencyPerTonne is 1000.
 */
namespace LormeNix.Foundation.Units
{
    public enum PricePerWeightMeasurementUnit
    {
        [UnitSymbol("cent/kg")]
        [ConversionFactor(100)]
        PennyPerKilogram,

        [UnitSymbol("cent/lb")]
        [ConversionFactor(45.359237038037833936)]
        PennyPerPound,

        [UnitSymbol("$/kg")]
        [ConversionFactor(1)]
        CurrencyPerKilogram,

        [UnitSymbol("$/lb")]
        [ConversionFactor(0.45359237038037833936)]
        CurrencyPerPounds,

        [UnitSymbol("$/g")]
        [ConversionFactor(0.001)]
        CurrencyPerGram,
        [UnitSymbol("$/kip")]
        [ConversionFactor(453.59237038037833936)]
        CurrencyPerKip,
        [UnitSymbol("$/t")]
        [ConversionFactor(1000)]
        CurrencyPerTonne
    }
}
