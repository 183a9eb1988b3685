/*
 * A flat row of one item's pricing figures and measurements that feeds the pricing pivot grid. It
 * also passes selected structure properties through as read-only columns. Those pass-through
 * properties read from Structure on every access, so Structure must be set before any of them is
 * read. StructureCategory also needs Structure.Category to be non-null.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using System;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
    public class PricingDetailContext
    {
        public StructureModel Structure { get; set; }

        public string ItemType { get; set; }

        public string Category { get; set; }
        public string TrussType { get; set; }
        public decimal LaborCost { get; set; }
        public decimal Overhead { get; set; }
        public decimal MaterialCost { get; set; }
        public decimal DeliveryCost { get; set; }
        public decimal MarkupAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal ContractPriceAmount { get; set; }
        public decimal TotalPriceAmount { get; set; }
        public double NominalVolume { get; set; }
        public double LinealLength { get; set; }
        public double Area { get; set; }
        public decimal WorkUnitAmount { get; set; }

        public Guid? ItemId { get; set; }
        public  string ItemName { get; set; }

        /// <summary>
        /// Each pass-through property dereferences Structure, so a null Structure throws
        /// NullReferenceException when it is read.
        /// </summary>
        public Guid? StructureId => Structure.Id;
        public  string StructureReference => Structure.Reference;
        public  string StructureName => Structure.StructureName;
        public  string StructureCategory => Structure.Category.ListName;
        public  string JobName => Structure.StructureName;

        public  bool IsPriceLocked => Structure.IsPriceLocked;

        /// <summary>
        /// Picks the first positive of material, labor and delivery cost in that order, instead of
        /// adding them. Example: material 0, labor 50 and delivery 20 give 50. If all three are
        /// zero or negative, the result is 0.
        /// </summary>
        public decimal CostAmount
        {
            get
            {
                decimal result = 0;

                if (MaterialCost > 0)
                {
                    result = MaterialCost;
                }
                else if (LaborCost > 0)
                {
                    result = LaborCost;
                }
                else if (DeliveryCost > 0)
                {
                    result = DeliveryCost;
                }

                return result;
            }
        }
    }
}
