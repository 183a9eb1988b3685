using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// A set of an exported structure, with its own sets and items.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    public class ImportExportSet : IImportExportItemContainer
    {
        [XmlElement("Set")]
        public ImportExportSet[] Sets { get; set; }

        [XmlElement("Item")]
        public ImportExportEntity[] Items { get; set; }
    }
}
