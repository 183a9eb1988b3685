/*
 * Maps one row of BusinessMgmt.Pricing as an abstract Entity Framework base class. A row holds
 * cost components; discount, markup and margin as both percent and amount; gross, selling and
 * locked unit prices; work-unit markup figures; and a pricing version byte. The setters are
 * internal, so code outside the assembly edits values through the explicit IEditablePricingRecord
 * members, which forward to the same properties and round markup and margin percents on the way
 * in. TotalCost, GetUnitCost, ContractPrice, GetContractPrice and Overhead combine stored columns
 * when read and never write them back.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProjectManagement = LormeNix.ProjectManagement;
using ProjectManagementBusinessEntities = LormeNix.ProjectManagement.BusinessEntities;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LormeNix.Management.Projects.EntityFramework.Models.BaseModels
{
    /// <summary>
    /// The class is abstract, so rows are created as derived types, and every column is declared
    /// here so each subclass maps the same pricing layout.
    /// </summary>
    [Table("BusinessMgmt.Pricing")]
    public abstract class BasePricingModel : ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord
    {
        #region Properties

        /// <summary>
        /// This Guid is stored alongside DatabaseId, but only DatabaseId carries [Key], so Entity
        /// Framework tracks rows by the Pricing_Id identity and this Guid is ordinary data.
        /// </summary>
        [Column("PricingId")]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Database identity column
        /// </summary>
        [Key]
        [Column("Pricing_Id")] // This is marked to leverage views (vPricingNoUnitPriceAdjustment).
        public Int64? DatabaseId { get; internal set; }

        /// <summary>
        /// PlateCost, LumberCost, MaterialCost and LaborCost are stored independently and nothing
        /// here sums them; only MaterialCost and LaborCost feed Overhead.
        /// </summary>
        [Column("PlateCost")]
        public decimal PlateCost { get; internal set; }

        [Column("LumberCost")]
        public decimal LumberCost { get; internal set; }

        [Column("MaterialCost")]
        public decimal MaterialCost { get; internal set; }

        [Column("LaborCost")]
        public decimal LaborCost { get; internal set; }

        [Column("DeliveryCost")]
        public decimal DeliveryCost { get; internal set; }

        /// <summary>
        /// Each NotDistributed column pairs with its per-unit counterpart. GetContractPrice shows
        /// the pattern for selling price: the NotDistributed part is added once instead of being
        /// multiplied by quantity.
        /// </summary>
        [Column("DeliveryCostNotDistributed")]
        public decimal DeliveryCostNotDistributed { get; internal set; }

        [Column("DiscountPercent")]
        public decimal DiscountPercent { get; internal set; }

        /// <summary>
        /// The property is named Discount but maps to the DiscountAmount column; Markup and Margin
        /// follow the same rename, which matters when writing SQL or views against this table.
        /// </summary>
        [Column("DiscountAmount")]
        public decimal Discount { get; internal set; }

        [Column("DiscountAmountNotDistributed")]
        public decimal DiscountAmountNotDistributed { get; internal set; }

        /// <summary>
        /// Values written through IEditablePricingRecord are rounded to seven decimals, but
        /// assignments to this internal setter are stored unrounded, so the two paths can leave
        /// different precision in the column; MarginPercent behaves the same way.
        /// </summary>
        [Column("MarkupPercent")]
        public decimal MarkupPercent { get; internal set; }

        [Column("MarkupAmount")]
        public decimal Markup { get; internal set; }

        [Column("MarkupAmountNotDistributed")]
        public decimal MarkupAmountNotDistributed { get; internal set; }

        [Column("MarginPercent")]
        public decimal MarginPercent { get; internal set; }

        [Column("MarginAmount")]
        public decimal Margin { get; internal set; }

        [Column("MarginAmountNotDistributed")]
        public decimal MarginAmountNotDistributed { get; internal set; }

        /// <summary>
        /// Database identity column
        /// </summary>
        [Column("Owner_Id")]
        public long OwnerDbId { get; internal set; }

        /// <summary>
        /// Gets the unit cost (i.e., ex Adjustment Rule effect on Unit Gross Price).
        /// </summary>
        [NotMapped]
        public decimal TotalCost { get { return UnitGrossPrice - Markup - MarkupAmountBasedOnWorkUnits; } }

        /// <summary>
        /// Gets the locked Contract Price (i.e., sum of LockedUnitPriceAdjustment, LockedUnitSellingPrice, LockedUnitSellingPriceNotDistributed).
        /// </summary>
        [NotMapped]
        public decimal ContractPrice { get { return LockedUnitPriceAdjustment + LockedUnitSellingPrice + LockedUnitSellingPriceNotDistributed; } }

        /// <summary>
        /// This is the starting figure for unit cost: TotalCost and GetUnitCost subtract Markup and
        /// MarkupAmountBasedOnWorkUnits from it, so a gross price of 120, markup of 15 and
        /// work-unit markup of 5 give a unit cost of 100.
        /// </summary>
        [Column("UnitGrossPrice")]
        public decimal UnitGrossPrice { get; internal set; }

        [Column("UnitPriceAdjustment")]
        public decimal UnitPriceAdjustment { get; internal set; }

        /// <summary>
        /// ContractPrice sums LockedUnitPriceAdjustment, LockedUnitSellingPrice and
        /// LockedUnitSellingPriceNotDistributed; LockedUnitPriceAdjustmentNotDistributed is not
        /// part of that sum.
        /// </summary>
        [Column("LockedUnitPriceAdjustment")]
        public decimal LockedUnitPriceAdjustment { get; internal set; }

        [Column("LockedUnitPriceAdjustmentNotDistributed")]
        public decimal LockedUnitPriceAdjustmentNotDistributed { get; internal set; }

        [Column("UnitPriceAdjustmentNotDistributed")]
        public decimal UnitPriceAdjustmentNotDistributed { get; internal set; }

        /// <summary>
        /// This is the unlocked per-unit figure that GetContractPrice multiplies by quantity; it is
        /// separate from LockedUnitSellingPrice, which ContractPrice uses.
        /// </summary>
        [Column("UnitSellingPrice")]
        public decimal UnitSellingPrice { get; internal set; }

        [Column("UnitSellingPriceNotDistributed")]
        public decimal UnitSellingPriceNotDistributed { get; internal set; }

        [Column("LockedUnitSellingPrice")]
        public decimal LockedUnitSellingPrice { get; internal set; }

        [Column("LockedUnitSellingPriceNotDistributed")]
        public decimal LockedUnitSellingPriceNotDistributed { get; internal set; }

        /// <summary>
        /// The work-unit values are stored as given; nothing in this class derives
        /// MarkupAmountBasedOnWorkUnits from WorkUnit, WorkUnitsToGetMarkup or
        /// MarkupAmountPerWorkUnit.
        /// </summary>
        [Column("WorkUnit")]
        public decimal WorkUnit { get; internal set; }

        [Column("WorkUnitsToGetMarkup")]
        public decimal WorkUnitsToGetMarkup { get; internal set; }

        [Column("MarkupAmountPerWorkUnit")]
        public decimal MarkupAmountPerWorkUnit { get; internal set; }

        [Column("MarkupAmountBasedOnWorkUnits")]
        public decimal MarkupAmountBasedOnWorkUnits { get; internal set; }
        
        /// <summary>
        /// The markup and margin bases are stored as given, and no member of this class reads them.
        /// </summary>
        [Column("CostAmountToBaseMarkupOn")]
        public decimal CostAmountToBaseMarkupOn { get; internal set; }

        [Column("CostAmountToBaseMarginOn")]
        public decimal CostAmountToBaseMarginOn { get; internal set; }

        /// <summary>
        /// This is the backing column for Version, and its setter is public, so the byte can be
        /// written directly even though Version's own setter is internal.
        /// </summary>
        [Column("PricingVersion")]
        public byte PricingVersionByte { get; set; }

        /// <summary>
        /// Version casts to and from the byte column; a byte with no named PricingVersion value
        /// still casts without error and yields an unnamed enum value.
        /// </summary>
        [NotMapped]
        public ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion Version
        {
            get
            {
                return (ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion)PricingVersionByte;
            }

            internal set
            {
                PricingVersionByte = (byte)value;
            }
        }



        #endregion

        #region IEditablePricingRecord members

        /// <summary>
        /// Each explicit member forwards to the class property of the same name, so holders of the
        /// interface can write values whose class setters are internal; only MarkupPercent and
        /// MarginPercent change the value on the way in.
        /// </summary>
        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.PlateCost
        {
            get { return PlateCost; }
            set { PlateCost = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LumberCost
        {
            get { return LumberCost; }
            set { LumberCost = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MaterialCost
        {
            get { return MaterialCost; }
            set { MaterialCost = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LaborCost
        {
            get { return LaborCost; }
            set { LaborCost = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.DeliveryCost
        {
            get { return DeliveryCost; }
            set { DeliveryCost = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.DeliveryCostNotDistributed
        {
            get { return DeliveryCostNotDistributed; }
            set { DeliveryCostNotDistributed = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.DiscountPercent
        {
            get { return DiscountPercent; }
            set { DiscountPercent = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.Discount
        {
            get { return Discount; }
            set { Discount = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.DiscountAmountNotDistributed
        {
            get { return DiscountAmountNotDistributed; }
            set { DiscountAmountNotDistributed = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarkupPercent
        {
            get { return MarkupPercent; }
            // The value is rounded to seven decimals with Math.Round's default to-even rule before
            // it is stored; see RoundPercentageValue.
            set { MarkupPercent = RoundPercentageValue(value); }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.Markup
        {
            get { return Markup; }
            set { Markup = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarkupAmountNotDistributed
        {
            get { return MarkupAmountNotDistributed; }
            set { MarkupAmountNotDistributed = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarginPercent
        {
            get { return MarginPercent; }
            // This uses the same seven-decimal rounding as MarkupPercent.
            set { MarginPercent = RoundPercentageValue(value); }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.Margin
        {
            get { return Margin; }
            set { Margin = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarginAmountNotDistributed
        {
            get { return MarginAmountNotDistributed; }
            set { MarginAmountNotDistributed = value; }
        }

        

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.UnitGrossPrice
        {
            get { return UnitGrossPrice; }
            set { UnitGrossPrice = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.UnitSellingPrice
        {
            get { return UnitSellingPrice; }
            set { UnitSellingPrice = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.UnitSellingPriceNotDistributed
        {
            get { return UnitSellingPriceNotDistributed; }
            set { UnitSellingPriceNotDistributed = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.WorkUnit
        {
            get { return WorkUnit; }
            set { WorkUnit = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarkupAmountPerWorkUnit
        {
            get { return MarkupAmountPerWorkUnit; }
            set { MarkupAmountPerWorkUnit = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.WorkUnitsToGetMarkup
        {
            get { return WorkUnitsToGetMarkup; }
            set { WorkUnitsToGetMarkup = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.MarkupAmountBasedOnWorkUnits
        {
            get { return MarkupAmountBasedOnWorkUnits; }
            set { MarkupAmountBasedOnWorkUnits = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.CostAmountToBaseMarkupOn
        {
            get { return CostAmountToBaseMarkupOn; }
            set { CostAmountToBaseMarkupOn = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.CostAmountToBaseMarginOn
        {
            get { return CostAmountToBaseMarginOn; }
            set { CostAmountToBaseMarginOn = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.UnitPriceAdjustment
        {
            get { return UnitPriceAdjustment; }
            set { UnitPriceAdjustment = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.UnitPriceAdjustmentNotDistributed
        {
            get { return UnitPriceAdjustmentNotDistributed; }
            set { UnitPriceAdjustmentNotDistributed = value; }
        }



        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LockedUnitSellingPrice
        {
            get { return LockedUnitSellingPrice; }
            set { LockedUnitSellingPrice = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LockedUnitSellingPriceNotDistributed
        {
            get { return LockedUnitSellingPriceNotDistributed; }
            set { LockedUnitSellingPriceNotDistributed = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LockedUnitPriceAdjustment
        {
            get { return LockedUnitPriceAdjustment; }
            set { LockedUnitPriceAdjustment = value; }
        }

        decimal ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.LockedUnitPriceAdjustmentNotDistributed
        {
            get { return LockedUnitPriceAdjustmentNotDistributed; }
            set { LockedUnitPriceAdjustmentNotDistributed = value; }
        }

        /// <summary>
        /// Version is read-only through the interface; it changes only through the
        /// SetPricingVersion overloads, the internal Version setter or the public byte.
        /// </summary>
        ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.Version => (ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion)PricingVersionByte;
        

        /// <summary>
        /// Passing true selects V1 and false selects V2; no other version can be chosen through
        /// this overload.
        /// </summary>
        void ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.SetPricingVersion(bool useLegacyPricing)
        {
            Version = useLegacyPricing ? ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion.V1 : ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingVersion.V2;
        }

        /// <summary>
        /// This copies another record's version; a null pricing argument throws
        /// NullReferenceException when its Version is read.
        /// </summary>
        void ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IEditablePricingRecord.SetPricingVersion(ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPricingRecord pricing)
        {
            Version = pricing.Version;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the unit cost (i.e., ex Adjustment Rule effect on Unit Gross Price).
        /// </summary>
        /// <returns>The unit cost.</returns>
        public decimal GetUnitCost()
        {
            // This uses the same formula as TotalCost, so the two must change together or
            // Overhead, which calls this method, will disagree with TotalCost.
            return UnitGrossPrice - Markup - MarkupAmountBasedOnWorkUnits;
        }

        /// <summary>
        /// The unlocked unit selling price is multiplied by quantity, the not-distributed part is
        /// added once, and the sum is rounded to cents: 12.345 × 3 + 1.00 = 38.035, which rounds
        /// away from zero to 38.04. This differs from ContractPrice, which sums locked values with
        /// no quantity.
        /// </summary>
        public decimal GetContractPrice(decimal quantity)
        {
            return RoundCurrencyValue(UnitSellingPrice * quantity + UnitSellingPriceNotDistributed);
        }

        public decimal GetContractPrice(ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IPriceableEntity priceableEntity)
        {
            // An entity that is not IQuantifiable, and also a null argument since the is-pattern
            // fails on null, is priced at quantity 1, so the result is UnitSellingPrice plus
            // UnitSellingPriceNotDistributed, rounded.
            return GetContractPrice((decimal)(priceableEntity is ProjectManagementBusinessEntities.GeneralCostingPricingConfiguration.IQuantifiable quantifiable ? quantifiable.TotalQuantity : 1f));
        }

        #endregion

        #region Methods - Protected

        /// <summary>
        /// This uses Math.Round's default to-even midpoint rule, so 0.12345675 becomes 0.1234568
        /// but 0.12345665 becomes 0.1234566. It is protected so derived models can round percents
        /// the same way.
        /// </summary>
        protected decimal RoundPercentageValue(decimal percentageValue)
        {
            return Math.Round(percentageValue, 7);
        }

        #endregion

        #region Methods - Private

        private decimal RoundCurrencyValue(decimal currencyValue)
        {
            // Midpoints round away from zero, unlike percentages: 2.345 becomes 2.35 and -2.345
            // becomes -2.35.
            return Math.Round(currencyValue, 2, MidpointRounding.AwayFromZero);
        }

        #endregion



        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property; with no subscribers, the
        /// null-conditional invoke does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The part of the unit cost that is neither material nor labor, as the business pricing
        /// record (part 179) works it out: the unit cost less both.
        /// </summary>
        [NotMapped]
        public decimal Overhead
        {
            // For example, a unit cost of 100 with material 60 and labor 25 gives an overhead of
            // 15; the result goes negative when material plus labor exceed the unit cost.
            get { return GetUnitCost() - MaterialCost - LaborCost; }
        }
    }
}
