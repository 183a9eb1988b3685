namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The symbol of a material at one display index, as its provider reads and stores it.
    /// </summary>
    public class MaterialSymbol
    {
    }
}
