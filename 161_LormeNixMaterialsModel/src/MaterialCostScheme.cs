namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material cost scheme of a block, as its provider reads and stores it.
    /// </summary>
    public class MaterialCostScheme
    {
    }
}
