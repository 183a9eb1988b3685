namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost of a product at one stock length, as its provider reads and stores it.
    /// </summary>
    public class LengthCost
    {
    }
}
