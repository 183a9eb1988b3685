namespace LormeNix.Foundation.Units.UI
{
    /// <summary>
    /// Converts area values to strings.
    /// </summary>
    public class AreaConverter : UnitConverter<AreaMeasurementUnit>
    {        
    }
}
