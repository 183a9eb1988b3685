namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A category of predefined user materials (odd sizes, hybrids), whatever their type.
    /// </summary>
    public interface IPredefinedUserMaterialCategoryProvider : IUserMaterialCategoryProvider
    {
    }
}
