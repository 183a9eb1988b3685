/*
 * Stores one pricing record made of nullable cost, labor, markup and price figures, a markup
 * category name and two flags. Nothing here computes UnitPrice or LaborCost from the other values,
 * so each is kept exactly as supplied.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class PricingInfo
    {
        public PricingInfo()
        {
        }

        /// <summary>
        /// Five float? parameters lead the list (extra cost, unit cost, labor hours, markup rate,
        /// unit price), so a transposed pair still compiles. LaborCost and Overhead come last,
        /// after the two flags, rather than beside the other amounts.
        /// </summary>
        public PricingInfo(float? extraCost, float? unitCost, float? laborHours, float? markupRate, float? unitPrice, string markupCategoryName, bool? valid, bool? useUnitCostAndPrice, float? laborCost, float? overhead)
        {
            this.ExtraCost = extraCost;
            this.UnitCost = unitCost;
            this.LaborHours = laborHours;
            this.MarkupRate = markupRate;
            this.UnitPrice = unitPrice;
            this.MarkupCategoryName = markupCategoryName;
            this.Valid = valid;
            this.UseUnitCostAndPrice = useUnitCostAndPrice;
            this.LaborCost = laborCost;
            this.Overhead = overhead;
        }

        public float? ExtraCost { get; set; }
        public float? UnitCost { get; set; }
        public float? LaborHours { get; set; }
        public float? MarkupRate { get; set; }
        public float? UnitPrice { get; set; }
        public string MarkupCategoryName { get; set; }
        public bool? Valid { get; set; }
        public bool? UseUnitCostAndPrice { get; set; }
        public float? LaborCost { get; set; }
        public float? Overhead { get; set; }
    }
}
