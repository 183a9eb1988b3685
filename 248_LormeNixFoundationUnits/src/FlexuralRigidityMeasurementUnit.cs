/*
 * Lists flexural rigidity units with their symbols and factors. N mm² has factor 1, and each other
 * factor is that unit's amount per N mm², for example 0.000001 N m².
 */
namespace LormeNix.Foundation.Units
{
    public enum FlexuralRigidityMeasurementUnit
    {
        [UnitSymbol("N mm\u00B2")]
        [ConversionFactor(1)]
        NewtonMillimeterSquare,
        [UnitSymbol("lb in\u00B2")]
        [ConversionFactor(0.000348455)]
        PoundInchSquare,
        [UnitSymbol("kip in\u00B2")]
        [ConversionFactor(0.000000348455)]
        KipInchSquare,
        [UnitSymbol("N m\u00B2")]
        [ConversionFactor(0.000001)]
        NewtonMeterSquare
    }
}
