/*
 * Product categories of the import and export format: roof trusses, floor trusses and wall panels
 * are fixed at 0 to 2, then OpenWeb, Software and Truss follow as 3 to 5.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    [System.SerializableAttribute()]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public enum ImportExportProductCategory
    {
        RoofTrusses = 0,
        FloorTrusses = 1,
        WallPanels = 2,
        OpenWeb,
        Software,
        Truss
    }
}
