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

        /// <summary>
        /// The structure's reference (its model folder is named after it).
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// How the structure was linked to another exported structure, and that structure's reference.
        /// </summary>
        public ImportExportStructureLinkStatus LinkStatus { get; set; }

        public string LinkReference { get; set; }

        /// <summary>
        /// The path of the structure's model file within the export.
        /// </summary>
        public string ModelFilePath { get; set; }

        public string ModelImportPatternXML { get; set; }

        /// <summary>
        /// The structure's summary note.
        /// </summary>
        public string Note { get; set; }

        [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
        public ImportExportAuditHistoryRecord[] AuditHistoryRecords { get; set; }

        [XmlArrayItem("ImportExportBandingPack", IsNullable = false)]
        public ImportExportBandingPack[] BandingPacks { get; set; }

        [XmlArrayItem("ImportExportVariable", IsNullable = false)]
        public ImportExportVariable[] Variables { get; set; }

        [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
        public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }

        /// <summary>
        /// The structure's saved filters of its release group levels, packages and shopping carts.
        /// </summary>
        public string ReleaseGroupLevelFilterXML { get; set; }

        public string PackagesFilterXML { get; set; }

        public string BOMShoppingCartsFilterXML { get; set; }
    }
}
