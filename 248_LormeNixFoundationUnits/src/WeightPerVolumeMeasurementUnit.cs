/*
 * Lists weight-density units, each with a symbol and a factor. Each factor is the amount of that
 * unit in one kilogram per cubic meter taken as kilogram-force, so NewtonPerMeterCube is 9.80665
 * and KiloNewtonPerMeterCube is 0.00980665.
 */
namespace LormeNix.Foundation.Units
{
    public enum WeightPerVolumeMeasurementUnit
    {
        [UnitSymbol("N/mm³")]
        [ConversionFactor(9.80665E-9)]
        NewtonPerMillimeterCube,

        [UnitSymbol("N/cm³")]
        [ConversionFactor(0.00000980665)]
        NewtonPerCentimeterCube,

        [UnitSymbol("N/m³")]
        [ConversionFactor(9.80665)]
        NewtonPerMeterCube,

        [UnitSymbol("kN/m³")]
        [ConversionFactor(0.00980665)]
        KiloNewtonPerMeterCube,

        /// <summary>
        /// GramPerMillimeterCube and KilogramPerCentimeterCube share 1e-6, because 1 g/mm³ equals
        /// 1000 g/cm³, which is 1 kg/cm³.
        /// </summary>
        [UnitSymbol("g/mm³")]
        [ConversionFactor(1e-6)]
        GramPerMillimeterCube,

        [UnitSymbol("kg/mm³")]
        [ConversionFactor(1e-9)]
        KilogramPerMillimeterCube,

        [UnitSymbol("kg/cm³")]
        [ConversionFactor(1e-6)]
        KilogramPerCentimeterCube,

        [UnitSymbol("kg/m³")]
        [ConversionFactor(1)]
        KilogramPerMeterCube,

        [UnitSymbol("lb/in³")]
        [ConversionFactor(0.0000361272919697876781)]
        PoundsPerInchCube,

        [UnitSymbol("lb/ft³")]
        [ConversionFactor(0.0624279605237931092735586681)]
        PoundsPerFeetCube,
    }
}
