/*
 * Structure link status in the import and export format, from None at 0 to Unlinked at 13. It
 * matches StructureLinkStatus by number only up to Family at 3; from 4 on, the two lists name
 * different members.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportStructureLinkStatus
    {
        None = 0,
        Child = 1,
        Parent = 2,
        Family,
        IsLinkedChild,
        IsLinkedParent,
        LinkSource,
        Linked,
        LinkedInstance,
        MasterFamily,
        ModelFile,
        Standalone,
        SubFamily,
        Unlinked
    }
}
