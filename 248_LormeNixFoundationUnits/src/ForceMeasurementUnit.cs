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
        [UnitSymbol("kip")]
        [ConversionFactor(0.000224808944)]
        Kip,
    }
}
