/*
 * Lists second-moment-of-area units, each with a symbol and a factor. Each factor is the amount of
 * that unit in one meter to the fourth, so MillimeterPowerFour is 1000⁴ = 1e12.
 */
namespace LormeNix.Foundation.Units
{
    public enum MomentOfInertiaMeasurementUnit
    {
        [UnitSymbol("mm⁴")]
        [ConversionFactor(1e+12)]
        MillimeterPowerFour,

        [UnitSymbol("cm⁴")]
        [ConversionFactor(100000000)]
        CentimeterPowerFour,

        [UnitSymbol("m⁴")]
        [ConversionFactor(1)]
        MeterPowerFour,

        [UnitSymbol("km⁴")]
        [ConversionFactor(1e-12)]
        KilometerPowerFour,

        /// <summary>
        /// 39.3700787 inches per meter, raised to the fourth power, gives 2402509.61.
        /// </summary>
        [UnitSymbol("in⁴")]
        [ConversionFactor(2402509.61002883)]
        InchPowerFour,

        [UnitSymbol("ft⁴")]
        [ConversionFactor(115.86176745895207)]
        FeetPowerFour,
        // The name part 184 uses for feet to the fourth power.
        [UnitSymbol("ft⁴")]
        [ConversionFactor(115.86176745895207)]
        FourthPowerOfFeet,
    }
}
