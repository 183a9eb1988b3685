namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material category whose materials carry design data.
    /// </summary>
    public interface IDesignMaterialCategoryProvider
    {
    }
}
