namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The costing settings of a facility, as its provider reads and stores them.
    /// </summary>
    public class FacilityCosting
    {
    }
}
