/*
 * Pairs a metadata property with its value.
 */
namespace LormeNix.ManagementApp.Interfaces.Metadata
{
    public interface IBusinessObjectMetadataPropertyValue
    {
        IBusinessObjectMetadataProperty BusinessObjectMetadataProperty { get; set; }
        object Value { get; set; }
    }
}
