namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts mass per length values to strings.
    /// </summary>
    public class MassPerLengthConverter : UnitConverter<MassPerLengthMeasurementUnit>
    {
    }
}
