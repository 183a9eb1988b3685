namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The mapping of a material to its engineering (legacy) material, as the engineering provider reads it.
    /// </summary>
    public class LegacyMaterialInfo
    {
    }
}
