/*
 * Lists volume units, each with a symbol and a factor. Each factor is the amount of that unit in
 * one cubic meter, so MillimeterCube is 1000³ = 1e9 and CubicInch is 39.37³ = 61023.74.
 */
namespace LormeNix.Foundation.Units
{
    public enum VolumeMeasurementUnit
    {
        [UnitSymbol("mm³")]
        [ConversionFactor(1e+9)]
        MillimeterCube,

        [UnitSymbol("cm³")]
        [ConversionFactor(1e+6)]
        CentimeterCube,

        [UnitSymbol("m³")]
        [ConversionFactor(1)]
        MeterCube,

        [UnitSymbol("km³")]
        [ConversionFactor(1e-9)]
        KilometerCube,

        [UnitSymbol("in³")]
        [ConversionFactor(61023.744094732284)]
        CubicInch,

        [UnitSymbol("ft³")]
        [ConversionFactor(35.31466672148859)]
        CubicFeet,

        /// <summary>
        /// A board foot is 144 cubic inches, so 61023.744 / 144 = 423.776. BoardFoot is the only
        /// member here that also carries an OptionalUnitSymbolInput string beside its symbol.
        /// </summary>
        [UnitSymbol("Bft")]
        [OptionalUnitSymbolInput("BoardFoot")]
        [ConversionFactor(423.7760006578631)]
        BoardFoot,
        // Spellings of part 184, with the factor and symbol of their unit.
        [UnitSymbol("mm³")]
        [ConversionFactor(1e+9)]
        CubicMillimeter,
        [UnitSymbol("in³")]
        [ConversionFactor(61023.744094732284)]
        Inch3,
        [UnitSymbol("in³")]
        [ConversionFactor(61023.744094732284)]
        CubicInches,
        [UnitSymbol("m³")]
        [ConversionFactor(1)]
        Metre3,
    }
}
