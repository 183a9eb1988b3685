/*
 * Describes one selected business object property by display name, alias, metadata and full path.
 */
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ManagementApp.Interfaces.Metadata
{
    public interface IBusinessObjectMetadataProperty
    {
        string DisplayName { get; set; }
        string Alias { get; set; }
        BusinessPropertyMetadata BusinessPropertyMetadata { get; set; }
        string PropertyFullPath { get; set; }
    }
}
