/*
 * Lists line-weight units, each with a symbol and a factor. Each factor is the amount of that unit
 * in one kilogram per millimeter, so KilogramsPerCentimeter is 10 and KilogramsPerMeter is 1000.
 * The newton units multiply these by 9.80665 N per kilogram-force.
 */
namespace LormeNix.Foundation.Units
{
    public enum MassPerLengthMeasurementUnit
    {
        [UnitSymbol("kg/cm")]
        [ConversionFactor(10.0)]
        KilogramsPerCentimeter,

        [UnitSymbol("kg/m")]
        [ConversionFactor(1000.0)]
        KilogramsPerMeter,

        [UnitSymbol("g/mm")]
        [ConversionFactor(1000.0)]
        GramsPerMillimeter,

        [UnitSymbol("g/cm")]
        [ConversionFactor(10000.0)]
        GramsPerCentimeter,

        [UnitSymbol("g/m")]
        [ConversionFactor(1000000.0)]
        GramsPerMeter,

        /// <summary>
        /// N/mm and kN/m both carry 9.80665, because 1 N/mm equals 1 kN/m.
        /// </summary>
        [UnitSymbol("N/mm")]
        [ConversionFactor(9.80665)]
        NewtonsPerMillimeter,

        [UnitSymbol("N/cm")]
        [ConversionFactor(98.0665)]
        NewtonsPerCentimeter,

        [UnitSymbol("N/m")]
        [ConversionFactor(9806.65)]
        NewtonsPerMeter,

        [UnitSymbol("kN/cm")]
        [ConversionFactor(0.0980665)]
        KiloNewtonsPerCentimeter,

        [UnitSymbol("kN/m")]
        [ConversionFactor(9.80665)]
        KiloNewtonsPerMeter,

        [UnitSymbol("lb/in")]
        [ConversionFactor(55.99684005711678)]
        PoundsPerInch,

        /// <summary>
        /// There are twelve inches in a foot, so 55.99684 * 12 gives 671.962, the same factor that
        /// PoundsPerLinealFoot carries below.
        /// </summary>
        [UnitSymbol("lb/ft")]
        [ConversionFactor(671.962080685401429)]
        PoundsPerFoot,

        [UnitSymbol("plf")]
        [ConversionFactor(671.962080685401429)]
        PoundsPerLinealFoot,
        // The unit translator of part 328 also names kip/ft.
        [UnitSymbol("kip/ft")]
        [ConversionFactor(0.671962080685401429)]
        KipsPerFoot,
    }
}
