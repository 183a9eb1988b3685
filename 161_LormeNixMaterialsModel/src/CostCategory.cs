namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost category of a block, as its provider reads and stores it.
    /// </summary>
    public class CostCategory
    {
    }
}
