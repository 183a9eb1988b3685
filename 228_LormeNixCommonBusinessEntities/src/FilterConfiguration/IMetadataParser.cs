namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Used when serializing a property to give its name in metadata.
    /// </summary>
    public interface IMetadataParser
    {
        /// <summary>
        /// Returns the formatted name in the Metadata when the <paramref name="property"/> is serialized.
        /// </summary>
        string GetPropertyName(BusinessPropertyMetadata property);
    }
}
