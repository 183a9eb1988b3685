namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// The units of a quantity that has none (<see cref="MeasurementType.Unknown"/>): there are
    /// none, so it has no symbols and converts to nothing.
    /// </summary>
    public enum UnitlessMeasurementUnit
    {
    }
}
