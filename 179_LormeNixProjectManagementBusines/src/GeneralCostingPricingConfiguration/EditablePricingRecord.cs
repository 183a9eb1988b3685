/*
 * Declares the pricing contracts of the project model. Priceable nodes form a tree: a transaction
 * holds structures and invoice groups, a structure holds sets and items, and a set holds subsets
 * and items. Each node exposes a read-only pricing record. Transactions and invoice groups also
 * carry invoicing amounts, and an internal interface gives setters for the record's amounts.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Settable counterpart of IPricingRecord, visible only inside this assembly because it is
    /// internal. It repeats each amount IPricingRecord reads and adds four unit price adjustment
    /// amounts that IPricingRecord does not expose.
    /// </summary>
    internal interface IEditablePricingRecord
    {
        decimal LaborCost { get; set; }
        decimal MaterialCost { get; set; }
        decimal PlateCost { get; set; }
        decimal LumberCost { get; set; }
        decimal DeliveryCost { get; set; }
        decimal DeliveryCostNotDistributed { get; set; }
        decimal Markup { get; set; }
        decimal MarkupAmountNotDistributed { get; set; }
        /// <summary>
        /// Markup is held both as an amount and as a percent with independent setters, so nothing
        /// in this contract keeps them consistent. The same holds for Discount with DiscountPercent
        /// and for Margin with MarginPercent.
        /// </summary>
        decimal MarkupPercent { get; set; }
        decimal WorkUnit { get; set; }
        decimal UnitGrossPrice { get; set; }
        decimal WorkUnitsToGetMarkup { get; set; }
        decimal MarkupAmountPerWorkUnit { get; set; }
        decimal MarkupAmountBasedOnWorkUnits { get; set; }
        decimal CostAmountToBaseMarkupOn { get; set; }
        decimal DiscountPercent { get; set; }
        decimal Discount { get; set; }
        decimal DiscountAmountNotDistributed { get; set; }
        decimal UnitSellingPrice { get; set; }
        decimal UnitSellingPriceNotDistributed { get; set; }
        decimal LockedUnitSellingPrice { get; set; }
        decimal LockedUnitSellingPriceNotDistributed { get; set; }
        decimal UnitPriceAdjustment { get; set; }
        decimal UnitPriceAdjustmentNotDistributed { get; set; }
        decimal LockedUnitPriceAdjustment { get; set; }
        decimal LockedUnitPriceAdjustmentNotDistributed { get; set; }
        decimal MarginPercent { get; set; }
        decimal Margin { get; set; }
        decimal MarginAmountNotDistributed { get; set; }
        decimal CostAmountToBaseMarginOn { get; set; }
        /// <summary>
        /// Version has only a getter, so these two overloads are the only way this interface sets
        /// it: from a legacy flag, or taken from another pricing record.
        /// </summary>
        void SetPricingVersion(bool useLegacyPricing);
        PricingVersion Version { get; }
        void SetPricingVersion(IPricingRecord pricing);
    }

    /// <summary>
    /// Invoicing amounts that both a transaction and an invoice group expose. UpdateNetDueAmount
    /// takes the total contract price including delivery as its input, while NetDueAmount can also
    /// be set directly.
    /// </summary>
    public interface IInvoicing : System.ComponentModel.INotifyPropertyChanged
    {
        System.Guid Id { get; }
        System.Nullable<long> DatabaseId { get; }
        System.Nullable<long> OwnerDbId { get; set; }
        decimal NetDueAmount { get; set; }
        decimal BackChargeAmount { get; set; }
        decimal PaidAmount { get; set; }
        decimal DepositAmount { get; set; }
        decimal TaxAmount { get; set; }
        void UpdateNetDueAmount(decimal totalContractPriceWithDelivery);
    }

    public enum PricingLevel
    {
        Undefined = 0,
        Item = 1,
        Set = 2,
        Structure = 3,
        OrderTransaction = 4,
        GroupingLevelOT = 5,
        GroupingLevelStructure = 6,
        GroupingLevelSet = 7,
        GroupingLevelGroup = 8,
        /// <summary>
        /// ByItemType, GroupSet and Transaction take the implicit values 9, 10 and 11 after
        /// GroupingLevelGroup at 8, so inserting a member before them renumbers them.
        /// </summary>
        ByItemType,
        GroupSet,
        Transaction
    }

    public interface IPriceableEntity
    {
        System.Guid Id { get; }
        long? DatabaseId { get; }
        IPricingRecord Pricing { get; }
        PricingLevel PricingGroupLevel { get; }
    }

    public interface IPriceableStructure : IPriceableEntity
    {
        bool IsPriceLocked { get; set; }
        System.Collections.Generic.IEnumerable<IPriceableSet> Sets { get; }
        System.Collections.Generic.IEnumerable<IPriceableItem> Items { get; }
        LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.IDeliveryCostCalculation DeliveryCostCalculation { get; }
        LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.IJobSiteInfo JobSiteInfo { get; }
    }

    public interface ITransactionPricingSetting
    {
        Administration.BusinessEntities.BusinessOrganizationConfiguration.CalculateMarginPercentMethod CalculateMarginPercentMethod {get; set; }
        decimal DefaultMarkupPercent { get; set; }
    }

    /// <summary>
    /// Top of the priceable tree. Taxes are only added one at a time or cleared all at once, so
    /// rebuilding the list means ClearTransactionTaxes followed by one AddTransactionTax per tax.
    /// </summary>
    public interface IPriceableTransaction : IPriceableEntity
    {
        bool IsPriceLocked { get; set; }
        System.Nullable<System.Guid> TaxRateGroupId { get; set; }
        LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.IDeliveryCostCalculation DeliveryCostCalculation { get; }
        ITransactionPricingSetting TransactionPricingSetting { get; }
        IInvoicing Invoicing { get; }
        System.Collections.Generic.IEnumerable<IPriceableInvoiceGroup> InvoiceGroups { get; }        
        System.Collections.Generic.IEnumerable<IPriceableStructure> Structures { get; }
        LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.IJobSiteInfo JobSiteInfo { get; }
        Common.BusinessEntities.Interfaces.ICountry TradingCountry { get; }
        void AddTransactionTax(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.ITransactionTax tax);
        void ClearTransactionTaxes();
    }
    public interface IPriceableInvoiceGroup : Infrastructure.Entity.IParentId
    {
        System.Guid Id { get; }
        System.Nullable<long> DatabaseId { get; }
        bool IsSystemManaged { get; }
        Administration.BusinessEntities.SystemConfiguration.GroupManageLevel SystemManageLevel { get; }

        LormeNix.ProjectManagement.BusinessEntities.Groups.IGroupStructureInfo GetSystemStructureInfo();
        IInvoicing Invoicing { get; }
        IPricingRecord Pricing { get; }
        System.Collections.Generic.IEnumerable<LormeNix.ProjectManagement.BusinessEntities.Groups.IPriceableGroupMember> GroupItems { get; }
    }
    /// <summary>
    /// Quantity here is an int, while items report TotalQuantity as a float through IQuantifiable,
    /// so code that combines the two must convert.
    /// </summary>
    public interface IPriceableGroupItem : LormeNix.ProjectManagement.BusinessEntities.Groups.IPriceableGroupMember, Infrastructure.Entity.IParentId
    {
        System.Guid ItemId { get; }
        int Quantity { get; }
        bool PricingIncludeNotDistributed { get; set; }
    }
    /// <summary>
    /// Sets nest through SubSets, and each level has its own Items, so a walk that totals a set has
    /// to recurse.
    /// </summary>
    public interface IPriceableSet : IPriceableEntity
    {
        System.Collections.Generic.IEnumerable<IPriceableSet> SubSets { get; }
        System.Collections.Generic.IEnumerable<IPriceableItem> Items { get; }
    }
    /// <summary>
    /// StructureDbId is not nullable, so every item carries its structure's database id. Both
    /// aggregate set ids are nullable, so an item need not name an aggregate set.
    /// </summary>
    public interface IPriceableItem : IPriceableEntity, IQuantifiable
    {
        long StructureDbId { get; }
        long? AggregateSetDbId { get; }
        System.Guid? AggregateSetId { get; }
    }
    public interface IQuantifiable
    {
        float TotalQuantity { get; }
    }

    /// <summary>
    /// Read-only view of an entity's pricing; the setters for the same amounts are on
    /// IEditablePricingRecord. Clone returns object, as ICloneable declares, so callers cast the
    /// copy back.
    /// </summary>
    public interface IPricingRecord : Infrastructure.Entity.IParentId, System.ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        System.Guid Id { get; }
        long? DatabaseId { get; }
        long ParentDbId { get; }
        decimal LaborCost { get; }
        decimal MaterialCost { get; }
        decimal PlateCost { get; }
        decimal LumberCost { get; }
        decimal DeliveryCost { get; }
        decimal DeliveryCostNotDistributed { get; }
        decimal Markup { get; }
        decimal MarkupAmountNotDistributed { get; }
        decimal MarkupPercent { get; }
        decimal WorkUnit { get; }
        decimal UnitGrossPrice { get; }
        decimal WorkUnitsToGetMarkup { get; }
        decimal MarkupAmountPerWorkUnit { get; }
        decimal MarkupAmountBasedOnWorkUnits { get; }
        decimal CostAmountToBaseMarkupOn { get; }
        decimal DiscountPercent { get; }
        decimal Discount { get; }
        decimal DiscountAmountNotDistributed { get; }
        decimal UnitSellingPrice { get; }
        decimal UnitSellingPriceNotDistributed { get; }
        decimal LockedUnitSellingPrice { get; }
        decimal LockedUnitSellingPriceNotDistributed { get; }
        decimal MarginPercent { get; }
        decimal Margin { get; }
        decimal MarginAmountNotDistributed { get; }
        decimal CostAmountToBaseMarginOn { get; }
        PricingVersion Version { get; }
        PricingOwnerType OwnerType { get; }
        decimal GetUnitCost();
        /// <summary>
        /// The quantity overload takes a decimal while IQuantifiable.TotalQuantity is a float, so a
        /// caller passing an item's quantity must convert it.
        /// </summary>
        decimal GetContractPrice(decimal quantity);
        decimal GetContractPrice(IPriceableEntity priceableEntity);
        /// <summary>
        /// The part of the unit cost that is neither material nor labor (the pricing details of part
        /// 156 show it as its own column); appended.
        /// </summary>
        decimal Overhead { get; }
    }

    /// <summary>
    /// Values are explicit and not contiguous, with 3 and 4 unused, so a stored version must be
    /// read by its number, not its position.
    /// </summary>
    public enum PricingVersion
    {
        Undefined = 0,
        V1 = 1, // Versions 1 and 2 Used for migration of legacy pricing to new pricing objects
        V2 = 2,
        // The version the simple projects shell (part 156) prices with; a structure stored under
        // another is upgraded when opened there. Appended.
        V005 = 5,
    };
    
    /// <summary>
    /// Stored as a byte with implicit numbers: Project is 0, Facility 7, Option 8 and SetOTPricing
    /// 9. A new member must therefore go last, or stored owner kinds change meaning.
    /// </summary>
    public enum PricingOwnerType : byte
    {
        Project,
        OrderTransaction,
        Structure,
        Set,
        Item,
        TransactionService,
        InvoiceGroup,
        Facility,
        // The owner kind of an option's pricing (part 180's option controller); appended.
        Option,
        SetOTPricing
    }
}
