namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The part code of a material, as its provider reads and stores it.
    /// </summary>
    public class PartCodeMaterial
    {
    }
}
