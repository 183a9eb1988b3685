using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Wrapper encapsulate all the pricing properties from various items like Groups, OrderTransaction, Item
    /// so that user can update pricing in a single place and that changes will be applied back to the
    /// given item.
    /// Wrapper provides the basic information about the item so that instead of giving the entire item to
    /// balance sheet they can sent the Wrapper.
    /// Wrapper has mandatory field pricingCategoryName and pricing instance, Other field and calculated
    /// based on the objects given to Wrapper, grouping many parameters into single parameter.
    /// </summary>
    public class PricingWrapper : BaseEntity, IBalanceSheetPricingWrapper
    {
        /// <summary>
        /// Name of the pricing entity(ItemStructure, Group, Item)
        /// </summary>
        private readonly string _pricingCategoryName;

        /// <summary>
        /// Pricing entity (ItemStructure, QuotedItem, GroupDestination, etc.)
        /// </summary>
        private readonly IPricingRecord _pricing;

        /// <summary>
        /// Unique ID of the facility
        /// </summary>
        private readonly Guid _facilityId;

        /// <summary>
        /// LaborCostScheme Id
        /// </summary>
        private Guid? _laborCostSchemeId;

        /// <summary>
        /// MaterialCategory Id
        /// </summary>
        private Guid? _materialCostCategoryId;

        /// <summary>
        /// TaxRateGroup Id
        /// </summary>
        private Guid? _taxRateGroupId;

        /// <summary>
        /// DiscountRateGroup Id
        /// </summary>
        private Guid? _discountRateGroupId;

        /// <summary>
        /// MarkupRateGroup Id
        /// </summary>
        private Guid? _markupRateGroupId;

        /// <summary>
        /// CostWastageScheme Id
        /// </summary>
        private Guid? _costWastageSchemeId;

        /// <summary>
        /// WastageScheme for quantity rounding Id
        /// </summary>
        private Guid? _quantityRoundingWastageSchemeId;

        /// <summary>
        /// WastageScheme for length rounding Id
        /// </summary>
        private Guid? _lengthRoundingWastageSchemeId;

        /// <summary>
        /// Gets or sets whether is discount is buried.
        /// </summary>
        private bool _isDiscountBuried;

        /// <summary>
        /// Gets or sets whether the price is locked.
        /// </summary>
        private bool _isPriceLocked;

        /// <summary>
        /// Multiplier for pricing(1x, 2x, 3x pricing)
        /// </summary>
        private int _pricingMultiplier;

        /// <summary>
        /// Editable QueryBuilder will be applied(inclusion query)
        /// </summary>
        private string _editCostCalculation;

        /// <summary>
        /// NotEditable QueryBuilder will be applied(exclusion query)
        /// </summary>
        private string _deleteCostCalculation;

        /// <summary>
        /// Total contract price of object
        /// (This will be calculated by pricing.GetContractPrice(priceableEntity)) method.
        /// </summary>
        private decimal _totalContractPrice;

        /// <summary>
        /// Total Price of object
        /// </summary>
        private decimal _totalPrice;

        /// <summary>
        /// Unit selling price of object
        /// </summary>
        private decimal _unitSellingPrice;

        /// <summary>
        /// Invoicing backcharge amount
        /// </summary>
        private decimal _backChargeAmount;

        /// <summary>
        /// Invoicing deposit amount
        /// </summary>
        private decimal _depositAmount;

        /// <summary>
        /// Invoicing paid amount
        /// </summary>
        private decimal _paidAmount;

        /// <summary>
        /// Invoicing net due amount
        /// </summary>
        private decimal _netDueAmount;

        /// <summary>
        /// This will be calculated using the unit cost and the corresponding percentage which is a percentage markup
        /// than only those amount will be add
        /// </summary>
        private decimal _markupAmountPerWorkUnit;

        /// <summary>
        /// This margin percentage amount which will be calculated from the unit cost
        /// </summary>
        private decimal _marginPercent;

        /// <summary>
        /// This will be the discount percentage amount
        /// </summary>
        private decimal _discountPercent;

        /// <summary>
        /// This markup percentage amount
        /// </summary>
        private decimal _markupPercent;

        /// <summary>
        /// This is material Cost amount of object(For example:- Ewp Price/each)
        /// </summary>
        private decimal _materialCost;

        /// <summary>
        /// This is labor cost amount for the given object(For example:- Component price/unit)
        /// </summary>
        private decimal _laborCost;

        /// <summary>
        /// This is the delivery cost which will be set when order placed.
        /// </summary>
        private decimal _deliveryCost;

        #region constructor

        /// <summary>
        /// Copies the invoicing amounts over those the chained constructor set. When invoicing is
        /// null the amounts stay as the chained constructor left them: the order transaction's own
        /// invoicing for an OrderTransaction, zero for every other entity.
        /// </summary>
        internal PricingWrapper(IPriceableEntity priceableEntity, IInvoicing invoicing, Guid facilityId) : this(priceableEntity, facilityId)
        {
            if (invoicing != null)
            {
                _backChargeAmount = invoicing.BackChargeAmount;
                _depositAmount = invoicing.DepositAmount;
                _paidAmount = invoicing.PaidAmount;
                _netDueAmount = invoicing.NetDueAmount;
            }
        }

        internal PricingWrapper(IPriceableEntity priceableEntity, Guid facilityId, bool clonePricing = false)
        {
            // The database id comes from the pricing record's parent, not from the entity, so the
            // wrapper saves against whatever row the pricing belongs to.
            _databaseId = priceableEntity.Pricing.ParentDbId;
            // With clonePricing the wrapper holds its own copy of the pricing record, and changes
            // made through Pricing do not reach the entity. Without it the entity's own record is
            // shared. The cast throws if the record does not implement ICloneable.
            _pricing = clonePricing == true ? ((ICloneable)priceableEntity.Pricing).Clone() as IPricingRecord : priceableEntity.Pricing;
            _facilityId = facilityId;

            // Only OrderTransaction, Structure, Set and Item are recognised. Any other entity gets
            // no category name and no scheme ids, but still takes the pricing values read below.
            if (priceableEntity is OrderTransaction)
            {
                OrderTransaction orderTransaction = priceableEntity as OrderTransaction;
                _pricingCategoryName = $"{Resource.OrderTransaction_TypeName} - {Resource.ReferencePropertyName} #{orderTransaction.Reference}";
                _taxRateGroupId = orderTransaction.TaxRateGroupId;
                _discountRateGroupId = orderTransaction.DiscountRateGroupId;
                _markupRateGroupId = orderTransaction.MarkupRateGroupId;
                _costWastageSchemeId = orderTransaction.CostWastageSchemeId;
                _quantityRoundingWastageSchemeId = orderTransaction.QuantityRoundingWastageSchemeId;
                _lengthRoundingWastageSchemeId = orderTransaction.LengthRoundingWastageSchemeId;
                _isDiscountBuried = orderTransaction.IsDiscountBuried;
                _isPriceLocked = orderTransaction.IsPriceLocked;
                // Invoicing is dereferenced without a null check, so an order transaction must
                // always carry an invoicing object here.
                _backChargeAmount = orderTransaction.Invoicing.BackChargeAmount;
                _depositAmount = orderTransaction.Invoicing.DepositAmount;
                _paidAmount = orderTransaction.Invoicing.PaidAmount;
                _netDueAmount = orderTransaction.Invoicing.NetDueAmount;
            }
            else if (priceableEntity is Structure)
            {
                Structure structure = priceableEntity as Structure;
                _pricingCategoryName = $"{Resource.Structure_TypeName} - {Resource.ReferencePropertyName} #{structure.AuditDescription}";
                _materialCostCategoryId = structure.MaterialCostSchemeId;
                _laborCostSchemeId = structure.LaborCostSchemeId;
                _costWastageSchemeId = structure.CostWastageSchemeId;
                _quantityRoundingWastageSchemeId = structure.QuantityRoundingWastageSchemeId;
                _lengthRoundingWastageSchemeId = structure.LengthRoundingWastageSchemeId;
                _pricingMultiplier = structure.PricingMultiplier;
                _isPriceLocked = structure.IsPriceLocked;
            }
            else if (priceableEntity is Set)
            {
                Set set = priceableEntity as Set;
                // A set carries no scheme or rate ids of its own, so only the display name is
                // filled in.
                _pricingCategoryName = $"{Resource.Set_TypeName } - {set.Name}";
            }
            else if (priceableEntity is Item)
            {
                Item item = priceableEntity as Item;
                string itemTypeString;
                if (item is ComponentItem)
                {
                    // Component items are labelled by their component's product type rather than
                    // their item type. Component must be non-null.
                    itemTypeString = EnumToDisplayConverter.ToDisplayString((item as ComponentItem).Component.ProductType);

                    ComponentItem ci = item as ComponentItem;
                    // A missing labor scheme on a component item is stored as Guid.Empty, not
                    // null. Other item types and sets leave the id null, so callers must treat
                    // both values as "no scheme".
                    _laborCostSchemeId = ci.LaborCostSchemeId != null ? ci.LaborCostSchemeId : Guid.Empty;
                }
                else
                {
                    itemTypeString = EnumToDisplayConverter.ToDisplayString(item.ItemType);
                }

                _pricingCategoryName = $"{itemTypeString} - {item.Name}";
                _materialCostCategoryId = item.MaterialCostCategoryId;
            }

            // The pricing values are read last, from _pricing, so a cloned record and the original
            // give the same starting figures.
            _totalContractPrice = _pricing.GetContractPrice(priceableEntity);
            _unitSellingPrice = _pricing.UnitSellingPrice;
            _materialCost = _pricing.MaterialCost;
            _laborCost = _pricing.LaborCost;
            _markupPercent = _pricing.MarkupPercent;
            _discountPercent = _pricing.DiscountPercent;
            _marginPercent = _pricing.MarginPercent;
            _markupAmountPerWorkUnit = _pricing.MarkupAmountPerWorkUnit;
            _deliveryCost = _pricing.DeliveryCost;
        }

        /// <summary>
        /// Invoice groups are not priceable entities, so this constructor copies invoicing directly
        /// and uses no scheme ids. Pricing and Invoicing must both be non-null.
        /// </summary>
        public PricingWrapper(InvoiceGroup invoiceGroup, Guid facilityId)
        {
            _databaseId = invoiceGroup.Pricing.ParentDbId;
            _pricing = invoiceGroup.Pricing;
            _facilityId = facilityId;

            _backChargeAmount = invoiceGroup.Invoicing.BackChargeAmount;
            _depositAmount = invoiceGroup.Invoicing.DepositAmount;
            _paidAmount = invoiceGroup.Invoicing.PaidAmount;
            _netDueAmount = invoiceGroup.Invoicing.NetDueAmount;

            // The contract price is taken for a fixed quantity of 1, since an invoice group has no
            // entity to price against.
            _totalContractPrice = _pricing.GetContractPrice(1m);
            _unitSellingPrice = _pricing.UnitSellingPrice;
            _materialCost = _pricing.MaterialCost;
            _laborCost = _pricing.LaborCost;
            _markupPercent = _pricing.MarkupPercent;
            _discountPercent = _pricing.DiscountPercent;
            _marginPercent = _pricing.MarginPercent;
            _markupAmountPerWorkUnit = _pricing.MarkupAmountPerWorkUnit;
            _deliveryCost = _pricing.DeliveryCost;
        }
        #endregion constructor

        #region properties
        public string PricingCategoryName
        {
            get { return _pricingCategoryName; }
        }

        public byte OwnerType
        {
            // Narrowed to byte to match the balance sheet interface. This assumes every OwnerType
            // value fits in 0 to 255.
            get { return (byte)_pricing.OwnerType; }
        }

        public IPricingRecord Pricing
        {
            get { return _pricing; }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
        }

        public Guid? LaborCostSchemeId
        {
            get { return _laborCostSchemeId; }
            set { _laborCostSchemeId = value; }
        }

        public Guid? MaterialCostCategoryId
        {
            get { return _materialCostCategoryId; }
            set { _materialCostCategoryId = value; }
        }

        public Guid? TaxRateGroupId
        {
            get { return _taxRateGroupId; }
            set { _taxRateGroupId = value; }
        }

        public Guid? DiscountRateGroupId
        {
            get { return _discountRateGroupId; }
            set { _discountRateGroupId = value; }
        }

        public Guid? MarkupRateGroupId
        {
            get { return _markupRateGroupId; }
            set { _markupRateGroupId = value; }
        }

        public Guid? CostWastageSchemeId
        {
            get { return _costWastageSchemeId; }
            set { _costWastageSchemeId = value; }
        }

        public Guid? QuantityRoundingWastageSchemeId
        {
            get { return _quantityRoundingWastageSchemeId; }
            set { _quantityRoundingWastageSchemeId = value; }
        }

        public Guid? LengthRoundingWastageSchemeId
        {
            get { return _lengthRoundingWastageSchemeId; }
            set { _lengthRoundingWastageSchemeId = value; }
        }

        public bool IsDiscountBuried
        {
            get { return _isDiscountBuried; }
            set { _isDiscountBuried = value; }
        }

        public bool IsPriceLocked
        {
            get { return _isPriceLocked; }
            set { _isPriceLocked = value; }
        }

        /// <summary>
        /// Total contract price of object
        ///(This will be calculated by pricing.GetContractPrice(priceableEntity))
        /// </summary>
        public decimal TotalContractPrice
        {
            get
            {
                return _totalContractPrice;
            }
            set
            {
                // TotalContractPrice and TotalPrice go through Set and so raise change
                // notification. Every other setter writes the field silently, so bound views will
                // not refresh on those changes.
                Set(ref _totalContractPrice, value);
            }
        }

        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set
            {
                Set(ref _totalPrice, value);
            }
        }

        public int PricingMultiplier
        {
            get { return _pricingMultiplier; }
            set { _pricingMultiplier = value; }
        }

        public string EditCostCalculation
        {
            get { return _editCostCalculation; }
            set { _editCostCalculation = value; }
        }

        public string DeleteCostCalculation
        {
            get { return _deleteCostCalculation; }
            set { _deleteCostCalculation = value; }
        }

        public decimal UnitSellingPrice
        {
            get { return _unitSellingPrice; }
            set { _unitSellingPrice = value; }
        }

        public decimal BackChargeAmount
        {
            get { return _backChargeAmount; }
            set { _backChargeAmount = value; }
        }

        public decimal DepositAmount
        {
            get { return _depositAmount; }
            set { _depositAmount = value; }
        }

        public decimal PaidAmount
        {
            get { return _paidAmount; }
            set { _paidAmount = value; }
        }

        /// <summary>
        /// Read-only. The net due amount is fixed at construction from the invoicing source and is
        /// never recalculated from the deposit, paid or backcharge amounts.
        /// </summary>
        public decimal NetDueAmount
        {
            get { return _netDueAmount; }
        }

        /// <summary>
        /// This will be calculated using the unit cost and the corresponding percentage which is a percentage markup 
        /// than only those amount will be add
        /// </summary>
        public decimal MarkupAmountPerWorkUnit
        {
            get { return _markupAmountPerWorkUnit; }
            set { _markupAmountPerWorkUnit = value; }
        }

        /// <summary>
        /// This margin percentage amount which will be calculated from the unit cost
        /// </summary>
        public decimal MarginPercent
        {
            get { return _marginPercent; }
            set { _marginPercent = value; }
        }

        public decimal DiscountPercent
        {
            get { return _discountPercent; }
            set { _discountPercent = value; }
        }

        public decimal MarkupPercent
        {
            get { return _markupPercent; }
            set { _markupPercent = value; }
        }

        /// <summary>
        /// This is material Cost amount of object(For example:- Ewp Price/each)
        /// </summary>
        public decimal MaterialCost
        {
            get { return _materialCost; }
            set { _materialCost = value; }
        }

        /// <summary>
        /// This is labor cost amount for the given object(For example:- Component price/unit)
        /// </summary>
        public decimal LaborCost
        {
            get { return _laborCost; }
            set { _laborCost = value; }
        }

        public decimal DeliveryCost
        {
            get { return _deliveryCost; }
            set { _deliveryCost = value; }
        }

        /// <summary>
        /// Computed live from the pricing record on every read, so it can disagree with edits made
        /// to MaterialCost or LaborCost on this wrapper.
        /// </summary>
        public decimal TotalCost
        {
            get { return _pricing.GetUnitCost(); }
        }
        #endregion properties

        /// <summary>
        /// Change tracking is not supported, and any caller asking the wrapper for changes gets an
        /// exception.
        /// </summary>
        bool IBalanceSheetPricingWrapper.HasChanges()
        {
            throw new NotSupportedException();
        }
    }
}
