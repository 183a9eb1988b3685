namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a length consumption scheme, as its provider reads and stores it.
    /// </summary>
    public class LengthConsumptionRule
    {
    }
}
