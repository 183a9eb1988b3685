namespace LormeNix.Materials.Helpers
{
    /// <summary>
    /// The grid groups whose columns are declared with <see cref="VisibilityTestAttribute"/>.
    /// </summary>
    public enum PropertyVisibilityCategory
    {
        GeneralHardwareCategory,
        ProjectMaterials
    }
}
