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
        /// <summary>
        /// The material cost.
        /// </summary>
        public decimal MaterialCost { get; set; }

        /// <summary>
        /// The labour cost.
        /// </summary>
        public decimal LaborCost { get; set; }

        /// <summary>
        /// The overhead.
        /// </summary>
        public decimal Overhead { get; set; }

        /// <summary>
        /// The unit cost.
        /// </summary>
        public decimal UnitCost { get; set; }

        /// <summary>
        /// The work units the markup amount is per.
        /// </summary>
        public decimal WorkUnitsToGetMarkup { get; set; }

        /// <summary>
        /// The markup percent.
        /// </summary>
        public decimal MarkupPercent { get; set; }

        /// <summary>
        /// The markup amount per work unit.
        /// </summary>
        public decimal MarkupAmountPerWorkUnit { get; set; }

        /// <summary>
        /// The discount allowance percent.
        /// </summary>
        public decimal DiscountAllowancePercent { get; set; }

        /// <summary>
        /// The discount percent.
        /// </summary>
        public decimal DiscountPercent { get; set; }

        /// <summary>
        /// The unit selling price.
        /// </summary>
        public decimal UnitSellingPrice { get; set; }

        /// <summary>
        /// The locked unit selling price.
        /// </summary>
        public decimal LockedUnitSellingPrice { get; set; }

        /// <summary>
        /// The delivery cost.
        /// </summary>
        public decimal DeliveryCost { get; set; }

        /// <summary>
        /// The part of the unit selling price not distributed (the penny distribution).
        /// </summary>
        public decimal PennyDistribution { get; set; }

        /// <summary>
        /// The total selling price.
        /// </summary>
        public decimal TotalSellingPrice { get; set; }

        /// <summary>
        /// The tax amount.
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// The margin percent.
        /// </summary>
        public decimal MarginPercent { get; set; }

        /// <summary>
        /// The material margin percent.
        /// </summary>
        public decimal MaterialMarginPercent { get; set; }

        /// <summary>
        /// The net margin percent.
        /// </summary>
        public decimal NetMarginPercent { get; set; }
    }
}
