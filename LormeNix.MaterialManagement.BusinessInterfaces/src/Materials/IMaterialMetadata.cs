namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The kind-specific data of a material, read back from its metadata text.
    /// </summary>
    public interface IMaterialMetadata
    {
    }
}
