namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A user-defined generic material, as its provider reads and stores it.
    /// </summary>
    public class GenericMaterial
    {
    }
}
