/*
 * Lists mass units with their symbols and factors against the kilogram, which has factor 1e0. Each
 * factor is that unit's count per kilogram, for example 1e3 g or 2.20462262 lb, and Pounds repeats
 * Pound's symbol and factor.
 */
namespace LormeNix.Foundation.Units
{
    public enum MassMeasurementUnit
    {
        [UnitSymbol("mg")]
        [ConversionFactor(1e6)]
        Milligram,
        [UnitSymbol("g")]
        [ConversionFactor(1e3)]
        Gram,
        [UnitSymbol("kg")]
        [ConversionFactor(1e0)]
        Kilogram,
        [UnitSymbol("lb")]
        [ConversionFactor(2.20462262)]
        Pound,
        [UnitSymbol("oz")]
        [ConversionFactor(35.27396195)]
        Ounce,
        [UnitSymbol("t")]
        [ConversionFactor(1e-3)]
        Ton,
        // Spelling of part 185, with the factor and symbol of its unit.
        [UnitSymbol("lb")]
        [ConversionFactor(2.20462262)]
        Pounds
    }
}
