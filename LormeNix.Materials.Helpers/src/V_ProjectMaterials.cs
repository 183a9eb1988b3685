namespace LormeNix.Materials.Helpers
{
    /// <summary>
    /// The grids of a project's materials.
    /// </summary>
    public enum V_ProjectMaterials
    {
        Materials_AllMaterials
    }
}
