namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts angle values to strings.
    /// </summary>
    public class AngleConverter : UnitConverter<AngleMeasurementUnit>
    {
    }
}
