namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The inventory list of a block, as its provider reads it.
    /// </summary>
    public class InventoryList
    {
    }
}
