namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost consumption scheme of a block, as its provider reads and stores it.
    /// </summary>
    public class CostConsumptionScheme
    {
    }
}
