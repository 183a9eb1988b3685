namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts mass per area values to strings.
    /// </summary>
    public class MassPerAreaConverter : UnitConverter<MassPerAreaMeasurementUnit>
    {
    }
}
