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
        public string Name { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// The set's database id at export; the import maps it to the matching set's id.
        /// </summary>
        public int SetId { get; set; }

        public ImportExportSetType SetType { get; set; }

        /// <summary>
        /// Whether the set is a plain set or an aggregate set.
        /// </summary>
        public ImportExportItemType ItemType { get; set; }

        [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
        public ImportExportAuditHistoryRecord[] AuditHistoryRecords { get; set; }

        [XmlElement("Set")]
        public ImportExportSet[] Sets { get; set; }

        [XmlElement("Item")]
        public ImportExportEntity[] Items { get; set; }

        /// <summary>
        /// The set's reference where it was exported from (its database id there), by which an
        /// import that appends to a structure finds the set it came from.
        /// </summary>
        [XmlIgnore]
        public string OriginalReference => SetId.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
