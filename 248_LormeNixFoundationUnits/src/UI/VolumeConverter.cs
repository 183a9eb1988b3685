namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts volume values to strings.
    /// </summary>
    public class VolumeConverter : UnitConverter<VolumeMeasurementUnit>
    {
    }
}
