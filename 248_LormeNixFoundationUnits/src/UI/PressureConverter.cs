namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts pressure values to strings.
    /// </summary>
    public class PressureConverter : UnitConverter<PressureMeasurementUnit>
    {
    }
}
