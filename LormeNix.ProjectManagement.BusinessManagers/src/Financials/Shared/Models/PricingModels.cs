using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models
{
    /// <summary>
    /// The pricing the pricing engine gives a priced entity (an item, a structure, a transaction);
    /// the pricing details tables show one row of it each.
    /// </summary>
    public class PricingModel
    {
    }

    /// <summary>
    /// The delivery part of a priced structure's pricing (the pricing details table shows it
    /// beside the structure's own pricing).
    /// </summary>
    public class PricingDeliveryModel : PricingModel
    {
    }

    /// <summary>
    /// The cost of a pricing row, split into its material, labor, overhead and markup parts, as
    /// the pricing details tables edit it.
    /// </summary>
    public class PricingCostModel
    {
        public PricingCostModel(decimal materialCost, decimal laborCost, decimal overheadCost, decimal markupAmount, decimal discountAmount,
            decimal contractPrice, decimal totalPrice)
        {
            MaterialCost = materialCost;
            LaborCost = laborCost;
            OverheadCost = overheadCost;
            MarkupAmount = markupAmount;
            DiscountAmount = discountAmount;
            ContractPrice = contractPrice;
            TotalPrice = totalPrice;
        }

        public decimal MaterialCost { get; }

        public decimal LaborCost { get; }

        public decimal OverheadCost { get; }

        public decimal MarkupAmount { get; }

        public decimal DiscountAmount { get; }

        public decimal ContractPrice { get; }

        public decimal TotalPrice { get; }
    }

    /// <summary>
    /// A row of the pricing details table: the pricing of an item or a structure of a structure,
    /// with its measures.
    /// </summary>
    public class PricingDetailsTablePricingModel
    {
        /// <summary>
        /// A row of an item's pricing, in its structure, with the structure's measures.
        /// </summary>
        public PricingDetailsTablePricingModel(Item item, Structure structure, PricingModel pricing, bool isPriceLocked, decimal quantity,
            double nominalVolume, double linealLength, double area)
            : this(item, structure, null, pricing, null, isPriceLocked, quantity, nominalVolume, linealLength, area)
        {
        }

        /// <summary>
        /// A row of an item's pricing, in its structure, with the structure's lineal length and
        /// area (a tract quote's row, which has no volume).
        /// </summary>
        public PricingDetailsTablePricingModel(Item item, Structure structure, PricingModel pricing, bool isPriceLocked, decimal quantity,
            double linealLength, double area)
            : this(item, structure, null, pricing, null, isPriceLocked, quantity, 0, linealLength, area)
        {
        }

        /// <summary>
        /// A row of a structure's pricing, with the delivery part of it beside, and its measures.
        /// </summary>
        public PricingDetailsTablePricingModel(Structure structure, PricingModel pricing, PricingDeliveryModel deliveryPricing, bool isPriceLocked,
            double nominalVolume, double linealLength, double area)
            : this(null, structure, null, pricing, deliveryPricing, isPriceLocked, 1, nominalVolume, linealLength, area)
        {
        }

        private PricingDetailsTablePricingModel(Item item, Structure structure, Option option, PricingModel pricing, PricingDeliveryModel deliveryPricing,
            bool isPriceLocked, decimal quantity, double nominalVolume, double linealLength, double area)
        {
            Item = item;
            Structure = structure;
            Option = option;
            Pricing = pricing;
            DeliveryPricing = deliveryPricing;
            IsPriceLocked = isPriceLocked;
            Quantity = quantity;
            NominalVolume = nominalVolume;
            LinealLength = linealLength;
            Area = area;
            ItemId = item?.Id;
            StructureId = structure?.Id ?? option?.StructureId;
        }

        /// <summary>
        /// The row of an option's pricing; null when there is no option.
        /// </summary>
        public static PricingDetailsTablePricingModel Create(PricingModel pricing, Option option)
        {
            return option == null ? null : new PricingDetailsTablePricingModel(null, null, option, pricing, null, false, 1, 0, 0, 0);
        }

        /// <summary>
        /// The row of an item's pricing under its option.
        /// </summary>
        public static PricingDetailsTablePricingModel Create(PricingModel pricing, Item item, Option option, PricingDeliveryModel deliveryPricing,
            bool isPriceLocked, decimal quantity)
        {
            return new PricingDetailsTablePricingModel(item, null, option, pricing, deliveryPricing, isPriceLocked, quantity, 0, 0, 0);
        }

        public Item Item { get; }

        public Structure Structure { get; }

        public Option Option { get; }

        /// <summary>The pricing the engine gave the row's entity.</summary>
        public PricingModel Pricing { get; }

        /// <summary>The delivery part of a structure's pricing; null for other rows.</summary>
        public PricingDeliveryModel DeliveryPricing { get; }

        public bool IsPriceLocked { get; set; }

        /// <summary>The count the row's pricing is of: 1 for a structure or option, else the item's.</summary>
        public decimal Quantity { get; }

        public double NominalVolume { get; }

        public double LinealLength { get; }

        public double Area { get; }

        /// <summary>The item's id on an item's row; null on the others.</summary>
        public Guid? ItemId { get; }

        /// <summary>The structure's id on a structure's row (an option's structure on an option's row).</summary>
        public Guid? StructureId { get; }
    }

    /// <summary>
    /// The pricing of a structure whose contents are purged (the pricing details table shows its
    /// stored pricing).
    /// </summary>
    public class PurgedStructurePricingWrapper
    {
        public PurgedStructurePricingWrapper(Structure structure)
        {
            Structure = structure ?? throw new ArgumentNullException(nameof(structure));
        }

        public Structure Structure { get; }

        /// <summary>The pricing stored with the structure when its contents were purged.</summary>
        public LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Pricing Pricing => Structure.Pricing;
    }
}
