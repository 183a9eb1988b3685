/*
 * Lists area-pressure units, each with a display symbol and a conversion factor. The factors share
 * one scale on which Pascal is 1, so each factor is the amount of that unit in one pascal:
 * KiloPascal is 0.001 and PoundsPerSquareInch is 0.000145. The kilogram units follow
 * kilogram-force, so 1 / 9.80665 gives KilogramPerMeterSquare its 0.10197.
 */
namespace LormeNix.Foundation.Units
{
    public enum MassPerAreaMeasurementUnit
    {
        [UnitSymbol("kg/mm²")]
        [ConversionFactor(1.0197162129779283e-7)]
        KilogramPerMillimeterSquare,

        [UnitSymbol("kg/cm²")]
        [ConversionFactor(1.0197162129779282e-5)]
        KilogramPerCentimeterSquare,

        [UnitSymbol("kg/m²")]
        [ConversionFactor(0.10197162129779283)]
        KilogramPerMeterSquare,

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

        [UnitSymbol("N/mm²")]
        [ConversionFactor(0.000001)]
        NewtonPerMillimeterSquare,

        [UnitSymbol("N/cm²")]
        [ConversionFactor(0.0001)]
        NewtonsPerCentimeterSquare,

        [UnitSymbol("kN/cm²")]
        [ConversionFactor(0.0000001)]
        KiloNewtonPerCentimeterSquare,

        [UnitSymbol("kN/m²")]
        [ConversionFactor(0.001)]
        KiloNewtonPerMeterSquare,

        [UnitSymbol("lb/in²")]
        [ConversionFactor(0.000145037737871551199511422)]
        PoundsPerSquareInch,

        [UnitSymbol("lb/ft²")]
        [ConversionFactor(0.020885434147405352854363577)]
        PoundsPerSquareFeet,

        [UnitSymbol("Mpsi")]
        [ConversionFactor(0.000000000145037737871551199511422)]
        MegaPoundsPerSquareInch,

        /// <summary>
        /// Spreading 0.10197 kg/m² over the 1e6 mm² in a square meter gives 1.0197e-7 kg/mm², and
        /// times 1000 g per kg that is 1.0197e-4.
        /// </summary>
        [UnitSymbol("g/mm²")]
        [ConversionFactor(0.00010197162129779283)]
        GramsPerMillimeterSquare,
    }
}
