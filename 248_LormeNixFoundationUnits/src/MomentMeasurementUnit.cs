namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Factors count units per newton-foot. Example: 1 N·ft = 0.3048 N·m = 304.8 N·mm.
    /// </summary>
    public enum MomentMeasurementUnit
    {
        [UnitSymbol("N mm")]
        [ConversionFactor(304.8)]
        NewtonMillimeter,

        [UnitSymbol("N m")]
        [ConversionFactor(0.3048)]
        NewtonMeter,

        /// <summary>
        /// kg entries divide newtons by 9.80665, so 0.3048 / 9.80665 ≈ 0.031081 kg·m.
        /// </summary>
        [UnitSymbol("kg mm")]
        [ConversionFactor(31.080950171567252)]
        KilogramMillimeter,

        [UnitSymbol("kg m")]
        [ConversionFactor(0.031080950171567253)]
        KilogramMeter,

        [UnitSymbol("kN m")]
        [ConversionFactor(0.0003048)]
        KiloNewtonMeter,

        [UnitSymbol("lb in")]
        [ConversionFactor(2.6977073143221673)]
        PoundsInch,

        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        PoundsFeet,
        // Spellings the member design engine (part 071) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        FootPounds,
        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        FootPound,
        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        PoundForceFoot,
        // Spellings of part 184, with the factor and symbol of their unit.
        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        FOOTPOUND,
        [UnitSymbol("lb in")]
        [ConversionFactor(2.6977073143221673)]
        INCHPOUND,
        // Spelling of the analysis results (part 221), with the factor and symbol of its unit.
        [UnitSymbol("kip in")]
        [ConversionFactor(0.0026977073143221673)]
        Kinch,
        // Spelling of part 186, with the factor and symbol of its unit.
        [UnitSymbol("lb ft")]
        [ConversionFactor(0.2248089428601806)]
        foot_pound,
        // The unit translator of part 328 also names kN mm.
        [UnitSymbol("kN mm")]
        [ConversionFactor(0.3048)]
        KiloNewtonMillimeter,
    }
}
