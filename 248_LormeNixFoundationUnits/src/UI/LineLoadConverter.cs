namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts line load values to strings.
    /// </summary>
    public class LineLoadConverter : UnitConverter<LineLoadMeasurementUnit>
    {
    }
}
