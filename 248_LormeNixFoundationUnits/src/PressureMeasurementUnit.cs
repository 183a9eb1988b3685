namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Factors count units per pascal, the same values as in MassPerAreaMeasurementUnit. A change
    /// to one table needs the same change in the other.
    /// </summary>
    public enum PressureMeasurementUnit
    {
        [UnitSymbol("N/cm²")]
        [ConversionFactor(0.0001)]
        NewtonsPerCentimeterSquare,

        [UnitSymbol("Pa")]
        [ConversionFactor(1)]
        Pascal,

        [UnitSymbol("kPa")]
        [ConversionFactor(0.001)]
        KiloPascal,

        [UnitSymbol("MPa")]
        [ConversionFactor(0.000001)]
        MegaPascal,

        [UnitSymbol("GPa")]
        [ConversionFactor(1e-9)]
        GigaPascal,

        /// <summary>
        /// kg entries divide by 9.80665 N per kg. Example: 1 Pa × 1.0197e-5 = 1 N/m² expressed in
        /// kg/cm².
        /// </summary>
        [UnitSymbol("kg/cm²")]
        [ConversionFactor(1.0197162129779282e-5)]
        KilogramPerCentimeterSquare,

        [UnitSymbol("kg/m²")]
        [ConversionFactor(0.10197162129779283)]
        KilogramPerMeterSquare,

        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        PoundsPerSquareInch,

        [UnitSymbol("lb/ft²")]
        [ConversionFactor(0.020885434147405352854363577)]
        PoundsPerSquareFeet,

        [UnitSymbol("Mpsi")]
        [ConversionFactor(0.000000000145037737871551199511422)]
        MegaPoundsPerSquareInch,

        [UnitSymbol("kN/m²")]
        [ConversionFactor(0.001)]
        KiloNewtonPerMeterSquare,

        [UnitSymbol("kN/cm²")]
        [ConversionFactor(0.0000001)]
        KiloNewtonPerCentimeterSquare,

        [UnitSymbol("N/mm²")]
        [ConversionFactor(0.000001)]
        NewtonPerMillimeterSquare,
        // Spellings the member design engine (part 071) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        PoundForcePerSquareInch,
        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        PoundsForcePerSquareInch,
        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        PoundPerSquareInch,
        [UnitSymbol("kPa")]
        [ConversionFactor(0.001)]
        KilopascalsAbsolute,
        // Spellings of part 184, with the factor and symbol of their unit.
        [UnitSymbol("MPa")]
        [ConversionFactor(0.000001)]
        Mpa,
        [UnitSymbol("N/mm²")]
        [ConversionFactor(0.000001)]
        NewtonsPerMillimeterSquared,
        [UnitSymbol("lb/ft²")]
        [ConversionFactor(0.020885434147405352854363577)]
        PoundForcePerSquareFoot,
        [UnitSymbol("lb/ft²")]
        [ConversionFactor(0.020885434147405352854363577)]
        PoundsPerSquareFootReference,
        // Spelling of the analysis results (part 221), with the factor and symbol of its unit.
        [UnitSymbol("ksi")]
        [ConversionFactor(1.45037737871551199511422e-7)]
        Ksi,
        // Spelling of part 186, with the factor and symbol of its unit.
        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        pounds_per_square_inch
    }
}
