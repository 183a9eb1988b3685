namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The cost of a product under one effective date, as its provider reads and stores it.
    /// </summary>
    public class ProductCost
    {
    }
}
