using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// An exported structure, with its sets and items.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    public class ImportExportStructure : IImportExportItemContainer
    {
        [XmlElement("Set")]
        public ImportExportSet[] Sets { get; set; }

        [XmlElement("Item")]
        public ImportExportEntity[] Items { get; set; }
    }
}
