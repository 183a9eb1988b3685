namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The alias of a material, as its provider reads and stores it.
    /// </summary>
    public class MaterialAlias
    {
    }
}
