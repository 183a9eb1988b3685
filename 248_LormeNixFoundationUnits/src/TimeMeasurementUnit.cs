namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Seconds is the only member, with factor 1, so every Time value is in seconds.
    /// </summary>
    public enum TimeMeasurementUnit
    {
        [UnitSymbol("Sec")]
        [ConversionFactor(1)]
        Seconds,
        // Spelling of part 186, with the factor and symbol of its unit.
        [UnitSymbol("Sec")]
        [ConversionFactor(1)]
        Second
    }
}
