namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material category, as its provider reads and stores it.
    /// </summary>
    public class MaterialCategory
    {
    }
}
