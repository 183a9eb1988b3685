/*
 * Lists price-per-volume units, each with a symbol and a factor. Each factor is the amount of that
 * unit equal to one dollar per cubic millimeter, so it is built from the unit's volume in mm³: a
 * cubic meter is 1e9 mm³. Every cent unit is 100 times its dollar counterpart.
 */
namespace LormeNix.Foundation.Units
{
    public enum PricePerVolumeMeasurementUnit
    {
        /// <summary>
        /// A sixteenth of an inch cubed is 1.5875³ = 4.000748046875 mm³; times 100 cents this gives
        /// 400.0748046875.
        /// </summary>
        [UnitSymbol("cent/sixteenth³")]
        [ConversionFactor(400.0748046875)]
        PennyPerSixteenthsCube,

        [UnitSymbol("cent/in³")]
        [ConversionFactor(1.6387064E+6)]
        PennyPerCubicInch,
        
        [UnitSymbol("cent/ft³")]
        [ConversionFactor(2.8316846592E+9)]
        PennyPerCubicFeet,

        [UnitSymbol("cent/mm³")]
        [ConversionFactor(100)]
        PennyPerCubicMillimeter,

        [UnitSymbol("cent/cm³")]
        [ConversionFactor(100000)]
        PennyPerCubicCentimeter,

        [UnitSymbol("cent/m³")]
        [ConversionFactor(1e+11)]
        PennyPerCubicMeter,

        /// <summary>
        /// A board foot is 144 cubic inches, so 144 * 16387.064 mm³ = 2359737.216 mm³, and times
        /// 100 cents this gives 2.359737216E+8. The kBft units stand for a thousand board feet.
        /// </summary>
        [UnitSymbol("cent/Bft")]
        [ConversionFactor(2.359737216E+8)]
        PennyPerBoardFeet,

        [UnitSymbol("cent/kBft")]
        [ConversionFactor(2.359737216E+11)]
        PennyPerKiloBoardFeet,

        [UnitSymbol("$/sixteenth³")]
        [ConversionFactor(4.000748046875)]
        CurrencyPerSixteenthsCube,

        [UnitSymbol("$/in³")]
        [ConversionFactor(16387.064)]
        CurrencyPerCubicInch,
        
        [UnitSymbol("$/ft³")]
        [ConversionFactor(2.8316846592E+7)]
        CurrencyPerCubicFeet,

        [UnitSymbol("$/mm³")]
        [ConversionFactor(1)]
        CurrencyPerCubicMillimeter,

        [UnitSymbol("$/cm³")]
        [ConversionFactor(1000)]
        CurrencyPerCubicCentimeter,

        [UnitSymbol("$/m³")]
        [ConversionFactor(1e+9)]
        CurrencyPerCubicMeter,

        [UnitSymbol("$/Bft")]
        [ConversionFactor(2.359737216E+6)]
        CurrencyPerBoardFeet,

        [UnitSymbol("$/kBft")]
        [ConversionFactor(2.359737216E+9)]
        CurrencyPerKiloBoardFeet
    }
}
