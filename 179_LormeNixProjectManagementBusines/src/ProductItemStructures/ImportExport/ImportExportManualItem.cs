using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// This is the structure used for import and export of manual items
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public class ImportExportManualItem
    {
        /// <summary>
        /// Mirrors ImportExportIndividualItem without the length, ply, rounding, aggregate and
        /// report group fields, so those values are never written for manual items.
        /// </summary>
        private String _description;
        private String _labelSuffix;
        private String _note;
        private String _quantityFormulaName;
        /// <summary>
        /// These Single quantities default to zero when their element is missing on import, so zero
        /// also stands for "not supplied".
        /// </summary>
        private Single _calculatedQty;
        private Single _userQty;
        private Single _wastageQty;
        private Single _totalQty;
        private String _materialName;
        private String _materialCategoryName;
        private String _applicationCategoryName;
        private String _materialCostCategoryName;
        /// <summary>
        /// Left null when the element is absent on import, so code reading it must check for null.
        /// </summary>
        private ImportExportPricingDetails _pricingDetails;
        /// <summary>
        /// Null writes no AuditHistoryRecords element and an empty array writes an empty one; a
        /// document lacking the element imports as null rather than an empty array.
        /// </summary>
        private ImportExportAuditHistoryRecord[] _auditHistoryRecords;

        /// <summary>
        /// The custom description
        /// </summary>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// The custom label suffix given to items with this item's name
        /// </summary>
        public String LabelSuffix
        {
            get { return _labelSuffix; }
            set { _labelSuffix = value; }
        }
        /// <summary>
        /// The custom note
        /// </summary>
        public String Note
        {
            get { return _note; }
            set { _note = value; }
        }
        /// <summary>
        /// The formula used in quantity calculation
        /// </summary>
        public String QuantityFormulaName
        {
            get { return _quantityFormulaName; }
            set { _quantityFormulaName = value; }
        }
        /// <summary>
        /// The calculated quantity
        /// </summary>
        public Single CalculatedQty
        {
            get { return _calculatedQty; }
            set { _calculatedQty = value; }
        }
        /// <summary>
        /// The user quantity is calculated quantity multiplied with user factor
        /// </summary>
        public Single UserQty
        {
            get { return _userQty; }
            set { _userQty = value; }
        }
        /// <summary>
        /// The wastage quantity
        /// </summary>
        public Single WastageQty
        {
            get { return _wastageQty; }
            set { _wastageQty = value; }
        }
        /// <summary>
        /// The total quantity
        /// </summary>
        public Single TotalQty
        {
            get { return _totalQty; }
            set { _totalQty = value; }
        }
        /// <summary>
        /// The material type name
        /// </summary>
        public String MaterialName
        {
            get { return _materialName; }
            set { _materialName = value; }
        }
        /// <summary>
        /// The material category determines the available material types
        /// </summary>
        public String MaterialCategoryName
        {
            get { return _materialCategoryName; }
            set { _materialCategoryName = value; }
        }
        /// <summary>
        /// The application category determines the availability of an item in BOM's import, export
        /// </summary>
        public String ApplicationCategoryName
        {
            get { return _applicationCategoryName; }
            set { _applicationCategoryName = value; }
        }
        /// <summary>
        /// The material cost category determines the default cost rates
        /// </summary>
        public String MaterialCostCategoryName
        {
            get { return _materialCostCategoryName; }
            set { _materialCostCategoryName = value; }
        }
        /// <summary>
        /// The pricing details
        /// </summary>
        public ImportExportPricingDetails PricingDetails
        {
            get { return _pricingDetails; }
            set { _pricingDetails = value; }
        }
        /// <summary>
        /// The items audit history records
        /// </summary>
        [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
        public ImportExportAuditHistoryRecord[] AuditHistoryRecords
        {
            get { return _auditHistoryRecords; }
            set { _auditHistoryRecords = value; }
        }
        /// <summary>
        /// The item's user-defined values (its configured fields).
        /// </summary>
        [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
        public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
    }
}
