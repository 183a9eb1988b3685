using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// The pricing details of an exported item or group.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    public class ImportExportPricingDetails
    {
    }
}
