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

        /// <summary>
        /// The name of the structure's category (the job creator picks the category by it).
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// The name of the import pattern the structure's model was imported with.
        /// </summary>
        public string ImportPatternName { get; set; }

        /// <summary>
        /// The structure's site address.
        /// </summary>
        public ImportExportSiteAddress SiteAddress { get; set; }
    }
}
