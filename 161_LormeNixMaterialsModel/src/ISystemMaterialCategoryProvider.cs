namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A category of catalogue (system) materials, as the typed category providers give it.
    /// </summary>
    public interface ISystemMaterialCategoryProvider : IMaterialCategoryProvider
    {
    }
}
