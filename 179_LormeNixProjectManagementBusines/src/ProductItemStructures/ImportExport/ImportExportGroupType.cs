/*
 * Group kinds of the import and export format: Invoice, Production and Delivery are fixed at 0 to
 * 2, and Detail to Structure follow as 3 to 6.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportGroupType
    {
        Invoice = 0,
        Production = 1,
        Delivery = 2,
        Detail,
        ProductionGroup,
        SDG,
        Structure
    }
}
