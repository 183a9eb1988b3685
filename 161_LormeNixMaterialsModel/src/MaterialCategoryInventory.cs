namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The inventory settings of a material category in a block, as its provider reads and stores them.
    /// </summary>
    public class MaterialCategoryInventory
    {
    }
}
