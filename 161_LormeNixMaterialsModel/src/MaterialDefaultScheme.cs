namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material default scheme of a block, as its provider reads and stores it.
    /// </summary>
    public class MaterialDefaultScheme
    {
    }
}
