namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A stock length of a material, as its provider reads and stores it.
    /// </summary>
    public class StockLength
    {
    }
}
