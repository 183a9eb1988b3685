namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts weight per volume values to strings.
    /// </summary>
    public class WeightPerVolumeConverter : UnitConverter<WeightPerVolumeMeasurementUnit>
    {
    }
}
