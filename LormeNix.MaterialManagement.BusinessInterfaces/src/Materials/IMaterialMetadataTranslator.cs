namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// Writes and reads the metadata text of the materials of one class type.
    /// </summary>
    public interface IMaterialMetadataTranslator
    {
        MaterialClassType MatClassType { get; }

        /// <summary>The metadata text of a material (the older materials API, part 079, wraps it).</summary>
        string GetMetadata(IMaterial material);

        /// <summary>The same text, made from a replica item of the data mover.</summary>
        string GetReplicaMetadata(object material);

        /// <summary>Reads metadata text back.</summary>
        IMaterialMetadata ParseMetadata(string metadata);
    }
}
