namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts force values to strings.
    /// </summary>
    public class ForceConverter : UnitConverter<ForceMeasurementUnit>
    {
    }
}
