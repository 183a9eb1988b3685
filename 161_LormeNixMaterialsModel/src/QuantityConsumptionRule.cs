namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a quantity consumption scheme, as its provider reads and stores it.
    /// </summary>
    public class QuantityConsumptionRule
    {
    }
}
