namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Each factor is how many of that unit make one internal unit, the newton (factor 1). Example:
    /// 5 N internal shows as 5 × 0.001 = 0.005 kN.
    /// </summary>
    public enum ForceMeasurementUnit
    {      
        /// <summary>
        /// Gram and Kilogram share symbols with MassMeasurementUnit and are only told apart by the
        /// enum type.
        /// </summary>
        [UnitSymbol("g")]
        [ConversionFactor(101.97162129779282)]
        Gram,
        [UnitSymbol("kg")]
        [ConversionFactor(0.10197162129779283)]
        Kilogram,
        [UnitSymbol("N")]
        [ConversionFactor(1)]
        Newton,
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        Pound,
        [UnitSymbol("kN")]
        [ConversionFactor(0.001)]
        KiloNewton,
        /// <summary>
        /// The name the design and analysis callers use for the pound; its own member with the
        /// same factor.
        /// </summary>
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        Pounds,
        [UnitSymbol("kip")]
        [ConversionFactor(0.000224808944)]
        Kips,
        // Spellings the member design engine (part 071) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        PoundForce,
        [UnitSymbol("kip")]
        [ConversionFactor(0.000224808944)]
        KiloPoundForce,
        [UnitSymbol("N")]
        [ConversionFactor(1)]
        Newtons,
        [UnitSymbol("kN")]
        [ConversionFactor(0.001)]
        Kilonewton,
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        PoundsForce,
        // Spellings of part 184, with the factor and symbol of their unit.
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        POUND,
        [UnitSymbol("kip")]
        [ConversionFactor(0.000224808944)]
        KIP,
        [UnitSymbol("kN")]
        [ConversionFactor(0.001)]
        Kilonewtons,
        // Spelling of part 186, with the factor and symbol of its unit.
        [UnitSymbol("lb")]
        [ConversionFactor(0.224808944)]
        Pounds_Force
    }
}
