namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A quantity consumption scheme of a block, as its provider reads and stores it.
    /// </summary>
    public class QuantityConsumptionScheme
    {
    }
}
