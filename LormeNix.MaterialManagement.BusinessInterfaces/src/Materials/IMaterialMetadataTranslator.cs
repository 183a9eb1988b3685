namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// Writes and reads the metadata text of the materials of one class type.
    /// </summary>
    public interface IMaterialMetadataTranslator
    {
        MaterialClassType MatClassType { get; }
    }
}
