namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// No unit has factor 1. One internal unit equals 1000 kg/m or 9806.65 N/m, so 2 internal shows
    /// as 2000 kg/m.
    /// </summary>
    public enum LineLoadMeasurementUnit
    {
        [UnitSymbol("N/mm")]
        [ConversionFactor(9.80665)]
        NewtonsPerMillimeter,
        [UnitSymbol("N/cm")]
        [ConversionFactor(98.0665)]
        NewtonsPerCentimeter,
        [UnitSymbol("N/m")]
        [ConversionFactor(9806.65)]
        NewtonsPerMeter,
        [UnitSymbol("kN/m")]
        [ConversionFactor(9.80665)]
        KiloNewtonsPerMeter,
        [UnitSymbol("kg/cm")]
        [ConversionFactor(10)]
        KilogramsPerCentimeter,
        [UnitSymbol("kg/m")]
        [ConversionFactor(1000)]
        KilogramsPerMeter,
        [UnitSymbol("lb/in")]
        [ConversionFactor(55.99684005711678)]
        PoundsPerInch,
        /// <summary>
        /// Both lb/ft and plf carry the same factor and differ only in symbol.
        /// </summary>
        [UnitSymbol("lb/ft")]
        [ConversionFactor(671.9620806854014)]
        PoundsPerFoot,
        [UnitSymbol("plf")]
        [ConversionFactor(671.9620806854014)]
        PoundsPerLinealFoot,
        [UnitSymbol("g/cm")]
        [ConversionFactor(10000)]
        GramsPerCentimeter,
        [UnitSymbol("g/m")]
        [ConversionFactor(1000000)]
        GramsPerMeter,
        [UnitSymbol("kN/cm")]
        [ConversionFactor(0.0980665)]
        KiloNewtonsPerCentimeter,
        /// <summary>
        /// The factor is 1/1000 of lb/in's, since one kip is 1000 lb.
        /// </summary>
        [UnitSymbol("kip/in")]
        [ConversionFactor(0.055996840057116776)]
        KipsPerInch,
        [UnitSymbol("kip/ft")]
        [ConversionFactor(0.6719620806854014)]
        KipsPerFoot,
        // Spellings the member design engine (part 071) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("lb/ft")]
        [ConversionFactor(671.9620806854014)]
        PoundForcePerFoot,
        [UnitSymbol("lb/in")]
        [ConversionFactor(55.99684005711678)]
        PoundForcePerInch,
        // Spellings of part 184, with the factor and symbol of their unit.
        [UnitSymbol("lb/ft")]
        [ConversionFactor(671.9620806854014)]
        POUNDPERFOOT,
        [UnitSymbol("lb/ft")]
        [ConversionFactor(671.9620806854014)]
        PoundForce_Foot,
        [UnitSymbol("lb/in")]
        [ConversionFactor(55.99684005711678)]
        POUNDPERINCH,
        // Part 189's names for a drag load given per area, taken over a strip one foot (one metre) wide,
        // so with the factor of lb/ft (kN/m).
        [UnitSymbol("lb/ft²")]
        [ConversionFactor(671.9620806854014)]
        PoundsPerSquareFoot,
        [UnitSymbol("kN/m²")]
        [ConversionFactor(9.80665)]
        KilonewtonsPerSquareMetre,
        // The unit translator of part 328 also names kN/mm.
        [UnitSymbol("kN/mm")]
        [ConversionFactor(0.00980665)]
        KiloNewtonsPerMillimeter,
    }
}
