namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A primary or secondary material symbol list, as its provider reads it.
    /// </summary>
    public class MaterialSymbolList
    {
    }
}
