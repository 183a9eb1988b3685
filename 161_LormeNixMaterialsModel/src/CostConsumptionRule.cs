namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a cost consumption scheme, as its provider reads and stores it.
    /// </summary>
    public class CostConsumptionRule
    {
    }
}
