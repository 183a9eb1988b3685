using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// An exported service item.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    public class ImportExportServiceItem
    {
        public string Note { get; set; }

        public float Quantity { get; set; }

        public ImportExportUnitOfMeasure UnitOfMeasure { get; set; }

        /// <summary>
        /// The hours of an hour-based service (zero for a quantity-based one).
        /// </summary>
        public float NumberOfHours { get; set; }

        public ImportExportRoundingFactor RoundingFactor { get; set; }

        public bool ApplyTax { get; set; }

        public ImportExportPricingDetails PricingDetails { get; set; }

        [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
        public ImportExportAuditHistoryRecord[] AuditHistoryRecords { get; set; }

        [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
        public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
    }
}
