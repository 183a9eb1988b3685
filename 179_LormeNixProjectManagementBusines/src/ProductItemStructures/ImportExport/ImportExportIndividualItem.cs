using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
    /// <summary>
    /// This is a structure is used for individual items i.e. shapes
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
    [PersistentlySerializable]
    public class ImportExportIndividualItem
    {
        #region Fields
        /// <summary>
        /// Public read-write properties of this class are written by XmlSerializer as child
        /// elements in declaration order, so reordering the properties changes the element order in
        /// the exported XML.
        /// </summary>
        private String _description;
        private String _labelSuffix;
        private String _note;
        private String _quantityFormulaName;
        /// <summary>
        /// Quantities are Single, so values carry about seven significant digits and a large total
        /// such as 12345.678 may come back as 12345.68 after a round trip.
        /// </summary>
        private Single _calculatedQty;
        private Single _userQty;
        private Single _wastageQty;
        private Single _totalQty;
        private String _materialName;
        /// <summary>
        /// Value-type fields such as this flag, the lengths and Ply have no null state, so an
        /// element missing on import leaves them at false or zero rather than unset.
        /// </summary>
        private Boolean _userDefinedMaterial;
        private String _materialCategoryName;
        private String _applicationCategoryName;
        private String _materialCostCategoryName;
        private Single _actualLength;
        private Single _costLength;
        private Int32 _ply;
        private Boolean _roundToStockLength;
        private Boolean _useAlternateLengthCosting;
        /// <summary>
        /// An element absent from the XML leaves this at zero, so zero cannot tell "no aggregate
        /// set" apart from a set whose id is zero.
        /// </summary>
        private Int32 _aggregateSetId;
        /// <summary>
        /// Serialized as a nested element; when null, XmlSerializer omits the element, and on
        /// import it stays null.
        /// </summary>
        private ImportExportPricingDetails _pricingDetails;
        private String _reportGroupName;
        /// <summary>
        /// Null and empty arrays differ in the output: null writes no wrapper element, empty writes
        /// an empty AuditHistoryRecords element.
        /// </summary>
        private ImportExportAuditHistoryRecord[] _auditHistoryRecords;
        #endregion

        #region Properties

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
        /// Value indicating whether or not the material is user defined
        /// </summary>
        public Boolean UserDefinedMaterial
        {
            get { return _userDefinedMaterial; }
            set { _userDefinedMaterial = value; }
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
        /// The actual length
        /// </summary>
        public Single ActualLength
        {
            get { return _actualLength; }
            set { _actualLength = value; }
        }
        /// <summary>
        /// The cost length
        /// </summary>
        public Single CostLength
        {
            get { return _costLength; }
            set { _costLength = value; }
        }
        /// <summary>
        /// The ply
        /// </summary>
        public Int32 Ply
        {
            get { return _ply; }
            set { _ply = value; }
        }
        /// <summary>
        /// Value indicating whether or not the length has to be rounded to stock length while calculating the cost
        /// </summary>
        public Boolean RoundToStockLength
        {
            get { return _roundToStockLength; }
            set { _roundToStockLength = value; }
        }
        /// <summary>
        /// Value indicating whether or not to use alternate length while costing
        /// </summary>
        public Boolean UseAlternateLengthCosting
        {
            get { return _useAlternateLengthCosting; }
            set { _useAlternateLengthCosting = value; }
        }
        /// <summary>
        /// The aggregate id
        /// </summary>
        public Int32 AggregateSetId
        {
            get { return _aggregateSetId; }
            set { _aggregateSetId = value; }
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
        /// The name of report group under which the item should appear
        /// </summary>
        public String ReportGroupName
        {
            get { return _reportGroupName; }
            set { _reportGroupName = value; }
        }
        /// <summary>
        /// The items audit history records
        /// </summary>
        [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable=false)]
        public ImportExportAuditHistoryRecord [] AuditHistoryRecords
        {
            get { return _auditHistoryRecords; }
            set { _auditHistoryRecords = value; }
        }

        /// <summary>
        /// The item's user-defined values (its configured fields).
        /// </summary>
        [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
        public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }

        #endregion
    }
}
