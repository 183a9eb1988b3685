namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts mass values to strings.
    /// </summary>
    public class MassConverter : UnitConverter<MassMeasurementUnit>
    {
    }
}
