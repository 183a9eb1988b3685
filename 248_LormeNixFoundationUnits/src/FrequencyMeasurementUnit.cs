/*
 * Offers hertz, with factor 1, as the only frequency unit.
 */
namespace LormeNix.Foundation.Units
{
    public enum FrequencyMeasurementUnit
    {
        [UnitSymbol("Hz")]
        [ConversionFactor(1)]
        Hertz,
    }
}
