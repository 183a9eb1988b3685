using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
	/// <summary>
	/// Persisted pricing record for one owner. Every writable amount goes through Set so that edits
	/// raise change notifications, except Version, which is assigned directly and raises none.
	/// Amounts with a NotDistributed twin keep the remainder that could not be spread evenly across
	/// pieces. That remainder is added once per contract price, not per unit.
	/// </summary>
	[Serializable]
	public class Pricing : BaseEntity, IPricingRecord, IParentId, ICloneable, IEditablePricingRecord
	{
		#region Private readonly members
		private Guid _ownerId;
		private long _ownerDbId;
		#endregion // Private readonly members

		#region Private members
		private decimal _plateCost;
		private decimal _lumberCost;
		private decimal _materialCost;
		private decimal _laborCost;
		private decimal _deliveryCost;
		private decimal _deliveryCostNotDistributed;
		private decimal _discountPercent;
		private decimal _discount;
		private decimal _discountAmountNotDistributed;
		private decimal _markupPercent;
		private decimal _markup;
		private decimal _markupAmountNotDistributed;
		private decimal _marginPercent;
		private decimal _margin;
		private decimal _marginAmountNotDistributed;
		private decimal _unitGrossPrice;
		private decimal _unitSellingPrice;
		private decimal _unitSellingPriceNotDistributed;
		private decimal _workUnit;
		private decimal _markupAmountPerWorkUnit;
		private decimal _workUnitsToGetMarkup;
		private decimal _markupAmountBasedOnWorkUnits;
		private decimal _costAmountToBaseMarkupOn;
		private decimal _costAmountToBaseMarginOn;
		private PricingOwnerType _ownerType;
		private decimal _unitPriceAdjustment;
		private decimal _unitPriceAdjustmentNotDistributed;
		private decimal _lockedUnitSellingPrice;
		private decimal _lockedUnitSellingPriceNotDistributed;
		private decimal _lockedUnitPriceAdjustment;
		private decimal _lockedUnitPriceAdjustmentNotDistributed;

		/// <summary>
		/// V2 is the default for instances built through the parameterless constructor. The owner
		/// constructors overwrite it with the version they are given.
		/// </summary>
		private PricingVersion _version = PricingVersion.V2;
		#endregion // Private members

		/// <summary>
		/// Marked non-serialized, so a deserialized instance always starts with notifications
		/// enabled. The flag is only true for the duration of CopyContentsTo on the copy target.
		/// </summary>
		[NonSerialized]
		private bool _ignoreChangeNotifications;

		#region Constructors

		/// <summary>
		/// Generic constructor required by serialization.  Doesn't initialize any
		/// member data.  It allows the framework to create instances of the object
		/// without having first called this constructor.
		/// </summary>
		public Pricing() { }

		/// <summary>
		/// Constructor to create a pricing object
		/// </summary>
		/// <param name="ownerId">The id of the costing result</param>
		/// <param name="ownerType">DefaultCosting or PartialDefaultCosting</param>
		/// <param name="ownerDbId">The database id of the cosing result</param>
		/// <param name="version">The Pricing version of calculation (V1 or V2)</param>
		internal Pricing(Guid ownerId, PricingOwnerType ownerType, long ownerDbId, PricingVersion version)
			: this()
		{
			_ownerId = ownerId;
			_ownerType = ownerType;
			_ownerDbId = ownerDbId;
			_version = version;
		}

		/// <summary>
		/// Rehydration constructor for stored rows. It assigns the backing fields directly instead
		/// of going through the setters. As a result, no change notifications fire. MarkupPercent
		/// and MarginPercent are also kept exactly as stored, without the 7-place rounding.
		/// </summary>
		internal Pricing(Guid pricingId, long pricingDbId, Guid ownerId, long ownerDbId,
			decimal plateCost, decimal lumberCost, decimal materialCost, decimal laborCost, decimal deliveryCost, decimal deliveryCostNotDistributed,
			decimal discountPercent, decimal discount, decimal discountAmountNotDistributed,
			decimal markupPercent, decimal markup, decimal markupAmountNotDistributed,
			decimal marginPercent, decimal margin, decimal marginAmountNotDistributed,
			decimal unitGrossPrice, decimal unitSellingPrice, decimal unitSellingPriceNotDistributed, 
			decimal workUnit, decimal markupAmountPerWorkUnit, decimal workUnitsToGetMarkup, decimal markupAmountBasedOnWorkUnits,
			decimal costAmountToBaseMarkupOn, decimal costAmountToBaseMarginOn, SqlBinary timeStamp, PricingOwnerType ownerType,
			decimal unitPriceAdjustment, decimal unitPriceAdjustmentNotDistributed,
			decimal lockedUnitSellingPrice, decimal lockedUnitSellingPriceNotDistributed,
			decimal lockedUnitPriceAdjustment, decimal lockedUnitPriceAdjustmentNotDistributed, PricingVersion version)
			: base(pricingId, pricingDbId)
		{
			_ownerId = ownerId;
			_ownerDbId = ownerDbId;
			_plateCost = plateCost;
			_lumberCost = lumberCost;
			_materialCost = materialCost;
			_laborCost = laborCost;
			_deliveryCost = deliveryCost;
			_deliveryCostNotDistributed = deliveryCostNotDistributed;
			_discountPercent = discountPercent;
			_discount = discount;
			_discountAmountNotDistributed = discountAmountNotDistributed;
			_markupPercent = markupPercent;
			_markup = markup;
			_markupAmountNotDistributed = markupAmountNotDistributed;
			_marginPercent = marginPercent;
			_margin = margin;
			_marginAmountNotDistributed = marginAmountNotDistributed;
			_unitGrossPrice = unitGrossPrice;
			_unitSellingPrice = unitSellingPrice;
			_unitSellingPriceNotDistributed = unitSellingPriceNotDistributed;
			_workUnit = workUnit;
			_markupAmountPerWorkUnit = markupAmountPerWorkUnit;
			_workUnitsToGetMarkup = workUnitsToGetMarkup;
			_markupAmountBasedOnWorkUnits = markupAmountBasedOnWorkUnits;
			_costAmountToBaseMarkupOn = costAmountToBaseMarkupOn;
			_costAmountToBaseMarginOn = costAmountToBaseMarginOn;
			TimeStamp = timeStamp;
			_ownerType = ownerType;
			_unitPriceAdjustment = unitPriceAdjustment;
			_unitPriceAdjustmentNotDistributed = unitPriceAdjustmentNotDistributed;
			_lockedUnitSellingPrice = lockedUnitSellingPrice;
			_lockedUnitSellingPriceNotDistributed = lockedUnitSellingPriceNotDistributed;
			_lockedUnitPriceAdjustment = lockedUnitPriceAdjustment;
			_lockedUnitPriceAdjustmentNotDistributed = lockedUnitPriceAdjustmentNotDistributed;
			_version = version;
		}

		/// <summary>
		/// Copy constructor is not supposed to be used by user, it is just required by the ICloneable
		/// interface.  Users should always use methods Copy or CopyTo.
		/// </summary>
		protected Pricing(Pricing toCopy)
			: base(toCopy._id, toCopy._databaseId)
		{
			// HasChildChanged is passed as an ignore flag. CopyContentsTo treats that flag as the
			// signal to mute notifications on the new instance while it is being filled.
			CopyToEntityContext context =
				new CopyToEntityContext(
					EntityCacheFactory.Instance.GetCache(GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
			// The copy keeps the source Id and DatabaseId, both through the base constructor and
			// through CopyContentsTo. A clone therefore identifies the same stored record as its
			// source.
			toCopy.CopyContentsTo(context, this);
		}
		#endregion // Constructors

		#region Implementation of IParentId

		/// <summary>
		/// An identifier for the owner of the object, which may or may not correspond to an
		/// actual SQL or LibraryDB entry.  Enforce uniqueness with a uniqueidentifier in
		/// the database.
		/// Initialized on construction, but required to be nested horizontally through
		/// the assembly of objects due to the way object creation is managed by the library.
		/// </summary>
		public Guid ParentId
		{
			get { return _ownerId; }
		}


		/// <summary>
		/// Surrogate key that is unique in the database.  Initialized on construction, but required
		/// to be nested horizontally through the assembly of objects due to the way object
		/// creation is managed by the library.
		/// </summary>
		public long ParentDbId
		{
			get { return _ownerDbId; }
		}
		#endregion // Implementation of IParentId

		#region Public properties

		#region Read-Write Properties

		/// <summary>
		/// An identifier for the owner of the object, which will result in a different persisted
		/// record based on the _ownerType.
		/// </summary>
		public Guid OwnerId
		{
			get { return _ownerId; }
			internal set { _ownerId = value; }
		}


		/// <summary>
		/// Surrogate key that is unique in the database.
		/// </summary>
		public long OwnerDbId
		{
			get { return _ownerDbId; }
			internal set { _ownerDbId = value; }
		}


		/// <summary>
		/// The cost of plates as defined by the FP.
		/// </summary>
		public decimal PlateCost
		{
			get { return _plateCost; }
			internal set { Set(ref _plateCost, value, "PlateCost"); }
		}
		
		/// <summary>
		/// The cost of lumber as defined by the FP.
		/// </summary>
		public decimal LumberCost
		{
			get { return _lumberCost; }
			internal set { Set(ref _lumberCost, value, "LumberCost"); }
		}

		/// <summary>
		/// The sum of all material costs for all bundles of the project.
		/// </summary>
		public decimal MaterialCost
		{
			get { return _materialCost; }
			internal set { Set(ref _materialCost, value, "MaterialCost"); }
		}

		/// <summary>
		/// The sum of all labor cost for all bundles of the project.
		/// </summary>
		public decimal LaborCost
		{
			get { return _laborCost; }
			internal set { Set(ref _laborCost, value, "LaborCost"); }
		}

		/// <summary>
		/// The sum of all delivery charges for all bundles of the project.
		/// </summary>
		public decimal DeliveryCost
		{
			get { return _deliveryCost; }
			internal set { Set(ref _deliveryCost, value, "DeliveryCost"); }
		}
        
		/// <summary>
		/// The left over delivery amount that could not get distributed equally among all the pieces.
		/// </summary>
		public decimal DeliveryCostNotDistributed
		{
			get { return _deliveryCostNotDistributed; }
			internal set { Set(ref _deliveryCostNotDistributed, value, "DeliveryCostNotDistributed"); }
		}

		/// <summary>
		/// The percentage of the gross price that will be discounted as a result of the selling
		/// price check tool, otherwise known as market check.  Ex: .05 is 5%
		/// </summary>
		public decimal DiscountPercent
		{
			get { return _discountPercent; }
			internal set { Set(ref _discountPercent, value, "DiscountPercent"); }
		}

		/// <summary>
		/// The price that will be subtracted from the gross price as a result of the selling
		/// price check tool, otherwise known as market check, using percentages (as defined
		/// by DiscountPercent).
		/// </summary>
		public decimal Discount
		{
			get { return _discount; }
			internal set { Set(ref _discount, value, "Discount"); }
		}

		/// <summary>
		/// The left over discount amount that could not get distributed equally among all the pieces
		/// </summary>
		public decimal DiscountAmountNotDistributed
		{
			get { return _discountAmountNotDistributed; }
			internal set { Set(ref _discountAmountNotDistributed, value, "DiscountAmountNotDistributed"); }
		}
        
        	/// <summary>
		/// The percentage of markup that will be added as a cost to the bundle.  Ex: .20 is a
		/// 20% markup.
		/// </summary>
		public decimal MarkupPercent
		{
			get { return _markupPercent; }
			// Rounded to 7 decimal places before storing. This matches the 0.0000001 tolerance
			// that CheckIfHasChanges uses for percentages, so re-entering the same value does not
			// register as a change.
			internal set { Set(ref _markupPercent, RoundPercentageValue(value), "MarkupPercent"); }
		}

		/// <summary>
		/// The rounded cost used to mark-up prices.
		/// </summary>
		public decimal Markup
		{
			get { return _markup; }
			internal set { Set(ref _markup, value, "Markup"); }
		}
		
		/// <summary>
		/// The left over markup amount that could not get distributed equally among all the pieces
		/// </summary>
		public decimal MarkupAmountNotDistributed
		{
			get { return _markupAmountNotDistributed; }
			internal set { Set(ref _markupAmountNotDistributed, value, "MarkupAmountNotDistributed"); }
		}
        
		/// <summary>
		/// The result of MarginPercent divided by (1-MarginPercent).
		/// The percentage of cost that will be added as margin to the bundle price,
		/// once divided by 100.
		/// </summary>
		public decimal MarginPercent
		{
			get { return _marginPercent; }
			internal set { Set(ref _marginPercent, RoundPercentageValue(value), "MarginPercent"); }
		}
        
        	/// <summary>
		/// The rounded cost used to add a margin.
		/// </summary>
		public decimal Margin
		{
			get { return _margin; }
			internal set { Set(ref _margin, value, "Margin"); }
		}
		
		/// <summary>
		/// The amount for each quantity item that could not get distributed equally among all the pieces
		/// </summary>
		public decimal MarginAmountNotDistributed
		{
			get { return _marginAmountNotDistributed; }
			internal set { Set(ref _marginAmountNotDistributed, value, "MarginAmountNotDistributed"); }
		}

		/// <summary>
		/// The price of a unit of the item without any markup.
		/// </summary>
		public decimal UnitGrossPrice
		{
			get { return _unitGrossPrice; }
			internal set { Set(ref _unitGrossPrice, value, "UnitGrossPrice"); }
		}
        
		/// <summary>
		/// The unit price of the item after markup, margin and/or market check has been applied.
		/// </summary>
		public decimal UnitSellingPrice
		{
			get { return _unitSellingPrice; }
			internal set { Set(ref _unitSellingPrice, value, "UnitSellingPrice"); }
		}

		/// <summary>
		/// The left over selling price that could not get distributed equally among all the pieces
		/// </summary>
		public decimal UnitSellingPriceNotDistributed
		{
			get { return _unitSellingPriceNotDistributed; }
			internal set { Set(ref _unitSellingPriceNotDistributed, value, "UnitSellingPriceNotDistributed"); }
		}

		/// <summary>
		/// The unit for WorkUnitsToGetMarkup. Inches or feet depending on the user's settings. 
		/// This is measured in plate length, weighted by the quantity.
		/// </summary>
		public decimal WorkUnit
		{
			get { return _workUnit; }
			internal set { Set(ref _workUnit, value, "WorkUnit"); }
		}
		
		/// <summary>
		/// The amount of currency to add per work unit.  If (WorkUnitsToGetMarkup - this._workUnits) &gt; 0, then
		/// UnitGrossPrice will have MarkupAmountPerWorkUnit added to it per work unit.
		/// If (WorkUnitsToGetMarkup - this._workUnits) &lt; 0, then UnitGrossPrice will have
		/// MarkupAmountPerWorkUnit subtracted from it per unit of work.
		/// </summary>
		public decimal MarkupAmountPerWorkUnit
		{
			get { return _markupAmountPerWorkUnit; }
			internal set { Set(ref _markupAmountPerWorkUnit, value, "MarkupAmountPerWorkUnit"); }
		}
		
		/// <summary>
		/// The units of work at which point markup work unit logic will be switched.
		/// If (WorkUnitsToGetMarkup - WorkUnits) &gt; 0, more markup will be added per each
		/// worked unit.  If (WorkUnitsToGetMarkup - WorkUnits) &lt; 0, markup will be
		/// subtracted per each worked unit.
		/// </summary>
		public decimal WorkUnitsToGetMarkup
		{
			get { return _workUnitsToGetMarkup; }
			internal set { Set(ref _workUnitsToGetMarkup, value, "WorkUnitsToGetMarkup"); }
		}
		
		/// <summary>
		/// The amount of markup that is added or subtracted based on the WorkUnits.
		/// </summary>
		public decimal MarkupAmountBasedOnWorkUnits
		{
			get { return _markupAmountBasedOnWorkUnits; }
			internal set { Set(ref _markupAmountBasedOnWorkUnits, value, "MarkupAmountBasedOnWorkUnits"); }
		}
		
		/// <summary>
		/// The amount used to base markup on.  While this almost always will be MaterialCost
		/// plus LaborCost, users could modify this amount to reflect the splitting out of
		/// cost items so that things such as delivery fees do not get marked up, etc.
		/// </summary>
		public decimal CostAmountToBaseMarkupOn
		{
			get { return _costAmountToBaseMarkupOn; }
			internal set { Set(ref _costAmountToBaseMarkupOn, value, "CostAmountToBaseMarkupOn"); }
		}
		
		/// <summary>
		/// The amount used to base margin on.  While this almost always will be MaterialCost
		/// plus LaborCost, users could modify this amount to reflect the splitting out of
		/// cost items so that things such as delivery fees do not get marked up, etc.
		/// </summary>
		public decimal CostAmountToBaseMarginOn
		{
			get { return _costAmountToBaseMarginOn; }
			internal set { Set(ref _costAmountToBaseMarginOn, value, "CostAmountToBaseMarginOn"); }
		}

		/// <summary>
		/// The type of pricing.  DefaultCosting or PartialDefaultCosting.
		/// </summary>
		public PricingOwnerType OwnerType
		{
			get { return _ownerType; }
			internal set { Set(ref _ownerType, value, "OwnerType"); }
		}

		/// <summary>
		/// The market check price adjustment per piece. It is needed to bring the actual gross price 
		/// (including the markups and/or margins) to reach the price the user entered in market check.
		/// </summary>
		public decimal UnitPriceAdjustment
		{
			get { return _unitPriceAdjustment; }
			internal set { Set(ref _unitPriceAdjustment, value, "UnitPriceAdjustment"); }
		}

		/// <summary>
		/// The market check price adjustment that could not get distributed equally among all the pieces
		/// </summary>
		public decimal UnitPriceAdjustmentNotDistributed
		{
			get { return _unitPriceAdjustmentNotDistributed; }
			internal set { Set(ref _unitPriceAdjustmentNotDistributed, value, "UnitPriceAdjustmentNotDistributed"); }
		}

		/// <summary>
		/// Locked price fields are stored, copied and compared like the others. The shown pricing
		/// calculations do not read them.
		/// </summary>
		public decimal LockedUnitSellingPrice
		{
			get {return _lockedUnitSellingPrice;}
			internal set {Set(ref _lockedUnitSellingPrice, value, "LockedUnitSellingPrice");}
		}

		public decimal LockedUnitSellingPriceNotDistributed
		{
			get {return _lockedUnitSellingPriceNotDistributed;}
			internal set {Set(ref _lockedUnitSellingPriceNotDistributed, value, "LockedUnitSellingPriceNotDistributed");}
		}

		public decimal LockedUnitPriceAdjustment
		{
			get {return _lockedUnitPriceAdjustment;}
			internal set {Set(ref _lockedUnitPriceAdjustment, value, "LockedUnitPriceAdjustment");}
		}

		public decimal LockedUnitPriceAdjustmentNotDistributed
		{
			get {return _lockedUnitPriceAdjustmentNotDistributed;}
			internal set {Set(ref _lockedUnitPriceAdjustmentNotDistributed, value, "LockedUnitPriceAdjustmentNotDistributed");}
		}

		/// <summary>
		/// Assigned directly rather than through Set, so a change of version raises no property
		/// notification.
		/// </summary>
		public PricingVersion Version
		{
			get { return _version; }
			internal set { _version = value; }
		}
		#endregion // Read-Write Properties

		#region Read Only Properties

		/// <summary>
		/// Derived on each read from UnitGrossPrice, Markup and MarkupAmountBasedOnWorkUnits. It
		/// has no backing field and no notification of its own.
		/// </summary>
		public decimal TotalCost
		{
			get { return GetUnitCost(); }
		}

		/// <summary>
		/// The part of the unit cost that is neither material nor labour (the overhead the export
		/// of a structure's pricing carries, part 182): the unit cost less both.
		/// </summary>
		public decimal Overhead
		{
			get { return GetUnitCost() - MaterialCost - LaborCost; }
		}

		/// <summary>
		/// The share of the unit selling price above the material cost, in percent; 0 for an item
		/// sold for nothing.
		/// </summary>
		public decimal MaterialMarginPercent
		{
			get { return UnitSellingPrice == 0m ? 0m : RoundPercentageValue((UnitSellingPrice - MaterialCost) / UnitSellingPrice * 100m); }
		}

		/// <summary>
		/// The share of the unit selling price above the whole unit cost, in percent; 0 for an item
		/// sold for nothing.
		/// </summary>
		public decimal NetMarginPercent
		{
			get { return UnitSellingPrice == 0m ? 0m : RoundPercentageValue((UnitSellingPrice - GetUnitCost()) / UnitSellingPrice * 100m); }
		}

		#endregion // Read Only Properties

		#endregion // Public properties

		#region IEditablePricingRecord implementation

		/// <summary>
		/// Explicit interface setters are reachable by any holder of IEditablePricingRecord, while
		/// the class setters are internal. Both routes must apply the same rounding and
		/// notification, so keep them in step.
		/// </summary>
		decimal IEditablePricingRecord.PlateCost
		{
			get { return _plateCost; }
			set { Set(ref _plateCost, value, "PlateCost"); }
		}

		decimal IEditablePricingRecord.LumberCost
		{
			get { return _lumberCost; }
			set { Set(ref _lumberCost, value, "LumberCost"); }
		}

		decimal IEditablePricingRecord.MaterialCost
		{
			get { return _materialCost; }
			set { Set(ref _materialCost, value, "MaterialCost"); }
		}

		decimal IEditablePricingRecord.LaborCost
		{
			get { return _laborCost; }
			set { Set(ref _laborCost, value, "LaborCost"); }
		}

		decimal IEditablePricingRecord.DeliveryCost
		{
			get { return _deliveryCost; }
			set { Set(ref _deliveryCost, value, "DeliveryCost"); }
		}

		decimal IEditablePricingRecord.DeliveryCostNotDistributed
		{
			get { return _deliveryCostNotDistributed; }
			set { Set(ref _deliveryCostNotDistributed, value, "DeliveryCostNotDistributed"); }
		}

		decimal IEditablePricingRecord.DiscountPercent
		{
			get { return _discountPercent; }
			set { Set(ref _discountPercent, value, "DiscountPercent"); }
		}

		decimal IEditablePricingRecord.Discount
		{
			get { return _discount; }
			set { Set(ref _discount, value, "Discount"); }
		}

		decimal IEditablePricingRecord.DiscountAmountNotDistributed
		{
			get { return _discountAmountNotDistributed; }
			set { Set(ref _discountAmountNotDistributed, value, "DiscountAmountNotDistributed"); }
		}

		decimal IEditablePricingRecord.MarkupPercent
		{
			get { return _markupPercent; }
			// Same 7-place rounding as the class setter, so either write path stores identical
			// values.
			set { Set(ref _markupPercent, RoundPercentageValue(value), "MarkupPercent");}
		}

		decimal IEditablePricingRecord.Markup
		{
			get { return _markup; }
			set { Set(ref _markup, value, "Markup"); }
		}

		decimal IEditablePricingRecord.MarkupAmountNotDistributed
		{
			get { return _markupAmountNotDistributed; }
			set { Set(ref _markupAmountNotDistributed, value, "MarkupAmountNotDistributed"); }
		}

		decimal IEditablePricingRecord.MarginPercent
		{
			get { return _marginPercent; }
			set { Set(ref _marginPercent, RoundPercentageValue(value), "MarginPercent");}
		}
		
		decimal IEditablePricingRecord.Margin
		{
			get { return _margin; }
			set { Set(ref _margin, value, "Margin"); }
		}

		decimal IEditablePricingRecord.MarginAmountNotDistributed
		{
			get { return _marginAmountNotDistributed; }
			set { Set(ref _marginAmountNotDistributed, value, "MarginAmountNotDistributed"); }
		}

		decimal IEditablePricingRecord.UnitGrossPrice
		{
			get { return _unitGrossPrice; }
			set { Set(ref _unitGrossPrice, value, "UnitGrossPrice"); }
		}

		decimal IEditablePricingRecord.UnitSellingPrice
		{
			get { return _unitSellingPrice; }
			set { Set(ref _unitSellingPrice, value, "UnitSellingPrice"); }
		}

		decimal IEditablePricingRecord.UnitSellingPriceNotDistributed
		{
			get { return _unitSellingPriceNotDistributed; }
			set { Set(ref _unitSellingPriceNotDistributed, value, "UnitSellingPriceNotDistributed"); }
		}

		decimal IEditablePricingRecord.WorkUnit
		{
			get { return _workUnit; }
			set { Set(ref _workUnit, value, "WorkUnit"); }
		}

		decimal IEditablePricingRecord.MarkupAmountPerWorkUnit
		{
			get { return _markupAmountPerWorkUnit; }
			set { Set(ref _markupAmountPerWorkUnit, value, "MarkupAmountPerWorkUnit"); }
		}

		decimal IEditablePricingRecord.WorkUnitsToGetMarkup
		{
			get { return _workUnitsToGetMarkup; }
			set { Set(ref _workUnitsToGetMarkup, value, "WorkUnitsToGetMarkup"); }
		}

		decimal IEditablePricingRecord.MarkupAmountBasedOnWorkUnits
		{
			get { return _markupAmountBasedOnWorkUnits; }
			set { Set(ref _markupAmountBasedOnWorkUnits, value, "MarkupAmountBasedOnWorkUnits"); }
		}

		decimal IEditablePricingRecord.CostAmountToBaseMarkupOn
		{
			get { return _costAmountToBaseMarkupOn; }
			set { Set(ref _costAmountToBaseMarkupOn, value, "CostAmountToBaseMarkupOn"); }
		}

		decimal IEditablePricingRecord.CostAmountToBaseMarginOn
		{
			get { return _costAmountToBaseMarginOn; }
			set { Set(ref _costAmountToBaseMarginOn, value, "CostAmountToBaseMarginOn"); }
		}

		decimal IEditablePricingRecord.UnitPriceAdjustment
		{
			get { return _unitPriceAdjustment; }
			set { Set(ref _unitPriceAdjustment, value, "UnitPriceAdjustment"); }
		}

		decimal IEditablePricingRecord.UnitPriceAdjustmentNotDistributed
		{
			get { return _unitPriceAdjustmentNotDistributed; }
			set { Set(ref _unitPriceAdjustmentNotDistributed, value, "UnitPriceAdjustmentNotDistributed"); }
		}

		decimal IEditablePricingRecord.LockedUnitSellingPrice
		{
			get { return _lockedUnitSellingPrice; }
			set { Set(ref _lockedUnitSellingPrice, value, "LockedUnitSellingPrice"); }
		}

		decimal IEditablePricingRecord.LockedUnitSellingPriceNotDistributed
		{
			get { return _lockedUnitSellingPriceNotDistributed; }
			set { Set(ref _lockedUnitSellingPriceNotDistributed, value, "LockedUnitSellingPriceNotDistributed"); }
		}

		decimal IEditablePricingRecord.LockedUnitPriceAdjustment
		{
			get { return _lockedUnitPriceAdjustment; }
			set { Set(ref _lockedUnitPriceAdjustment, value, "LockedUnitPriceAdjustment"); }
		}

		decimal IEditablePricingRecord.LockedUnitPriceAdjustmentNotDistributed
		{
			get { return _lockedUnitPriceAdjustmentNotDistributed; }
			set { Set(ref _lockedUnitPriceAdjustmentNotDistributed, value, "LockedUnitPriceAdjustmentNotDistributed"); }
		}

		PricingVersion IEditablePricingRecord.Version
		{
			get { return _version; }
		}
		#endregion // IEditablePricingRecord implementation

		#region IEditablePricingRecord Interface Methods

		/// <summary>
		/// Legacy pricing maps to V1, everything else to V2. The version is written without
		/// notification.
		/// </summary>
		void IEditablePricingRecord.SetPricingVersion(bool useLegacyPricing)
		{
			_version = useLegacyPricing ? PricingVersion.V1 : PricingVersion.V2;
		}

		/// <summary>
		/// Takes the version from another record. The pricing argument must be non-null, since it
		/// is dereferenced at once.
		/// </summary>
		void IEditablePricingRecord.SetPricingVersion(IPricingRecord pricing)
		{
			_version = pricing.Version;
		}

		#endregion // IEditablePricingRecord Interface Methods

		#region Private Methods

		/// <summary>
		/// Math.Round without a mode uses banker's rounding (to even) at the midpoint. For example,
		/// 0.123456789 becomes 0.1234568.
		/// </summary>
		private decimal RoundPercentageValue(decimal percentageValue)
		{
			return Math.Round(percentageValue, 7);
		}

		#endregion // Private Methods

		#region IPricingRecord methods
		/// <summary>
		/// Unit cost is the gross price with both markup parts removed. For example, 150 - 20 - 5 =
		/// 125. Margin and discount are not subtracted.
		/// </summary>
		public decimal GetUnitCost()
		{
			return UnitGrossPrice - Markup - MarkupAmountBasedOnWorkUnits;
		}
		
		/// <summary>
		/// The undistributed remainder is added once after multiplying, then the total is rounded
		/// to cents. For example, 12.345 × 10 + 0.004 = 123.454, which rounds to 123.45.
		/// </summary>
		public decimal GetContractPrice(decimal quantity)
		{
			return RoundCurrencyValue(UnitSellingPrice * quantity + UnitSellingPriceNotDistributed);
		}
		
		public decimal GetContractPrice(IPriceableEntity priceableEntity)
		{
			// An entity that is not IQuantifiable is priced as a single unit.
			var quantifiable = priceableEntity as IQuantifiable;
			var quantity = quantifiable == null ? 1f : quantifiable.TotalQuantity;

			// The quantity is a float, so it carries float precision into the decimal multiply.
			return GetContractPrice((decimal)quantity);
		}

		/// <summary>
		/// The contract price of one unit (a structure's own price, as its overview shows it).
		/// </summary>
		public decimal GetContractPrice()
		{
			return GetContractPrice(1m);
		}
		#endregion // IPricingRecord methods

		#region BaseEntity overrides

		/// <summary>
		/// Remaps the copy's owner to the new owner id created during the copy. The indexer throws
		/// KeyNotFoundException if the owner's id is not in idDictionary. The owner must therefore
		/// be copied in the same operation.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			base.ResolveDependencies(copy, idDictionary);

			var costingResult = (Pricing)copy;
			// The assignment goes through the internal OwnerId setter, which raises no
			// notification.
			costingResult.OwnerId = idDictionary[_ownerId];
		}

		/// <summary>
		/// Rounding is away from zero, so a half-cent always rounds up in magnitude. For example,
		/// 0.125 becomes 0.13 and -0.125 becomes -0.13. The default banker's rounding would give
		/// 0.12.
		/// </summary>
		private decimal RoundCurrencyValue(decimal currencyValue)
		{
			return Math.Round(currencyValue, 2, MidpointRounding.AwayFromZero);
		}
		#endregion // BaseEntity overrides

		#region ICloneable Interface Methods

		/// <summary>
		/// Produces a copy that shares Id and DatabaseId with this instance. Use it for in-memory
		/// duplication rather than for creating a new record.
		/// </summary>
		public override object Clone()
		{
			return new Pricing(this);
		}

		#endregion // ICloneable Interface Methods

		#region Protected methods

		/// <summary>
		/// The setters run on the target, so percentages are rounded again. Because stored values
		/// are already rounded, this leaves them unchanged. Notifications are muted only when the
		/// context carries the HasChildChanged ignore flag.
		/// </summary>
		protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
		{
			Pricing copiedEntity = (Pricing)target;

			// Must be set before the first property assignment, or every field copy would fire a
			// notification on the target.
			copiedEntity._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

			copiedEntity.Id = _id;
			copiedEntity.DatabaseId = _databaseId;
			copiedEntity.HasChildChanged = HasChildChanged;
			copiedEntity.TimeStamp = TimeStamp;
			copiedEntity.OwnerId = _ownerId;
			copiedEntity.OwnerDbId = _ownerDbId;
			copiedEntity.PlateCost = _plateCost;
			copiedEntity.LumberCost = _lumberCost;
			copiedEntity.MaterialCost = _materialCost;
			copiedEntity.LaborCost = _laborCost;
			copiedEntity.DeliveryCost = _deliveryCost;
			copiedEntity.DeliveryCostNotDistributed = _deliveryCostNotDistributed;
			copiedEntity.DiscountPercent = _discountPercent;
			copiedEntity.Discount = _discount;
			copiedEntity.DiscountAmountNotDistributed = _discountAmountNotDistributed;
			copiedEntity.MarkupPercent = _markupPercent;
			copiedEntity.Markup = _markup;
			copiedEntity.MarkupAmountNotDistributed = _markupAmountNotDistributed;
			copiedEntity.MarginPercent = _marginPercent;
			copiedEntity.Margin = _margin;
			copiedEntity.MarginAmountNotDistributed = _marginAmountNotDistributed;
			copiedEntity.UnitGrossPrice = _unitGrossPrice;
			copiedEntity.UnitSellingPrice = _unitSellingPrice;
			copiedEntity.UnitSellingPriceNotDistributed = _unitSellingPriceNotDistributed;
			copiedEntity.WorkUnit = _workUnit;
			copiedEntity.MarkupAmountPerWorkUnit = _markupAmountPerWorkUnit;
			copiedEntity.WorkUnitsToGetMarkup = _workUnitsToGetMarkup;
			copiedEntity.MarkupAmountBasedOnWorkUnits = _markupAmountBasedOnWorkUnits;
			copiedEntity.CostAmountToBaseMarkupOn = _costAmountToBaseMarkupOn;
			copiedEntity.CostAmountToBaseMarginOn = _costAmountToBaseMarginOn;
			copiedEntity.OwnerType = _ownerType;
			copiedEntity.UnitPriceAdjustment = _unitPriceAdjustment;
			copiedEntity.UnitPriceAdjustmentNotDistributed = _unitPriceAdjustmentNotDistributed;
			copiedEntity.LockedUnitSellingPrice = _lockedUnitSellingPrice;
			copiedEntity.LockedUnitSellingPriceNotDistributed = _lockedUnitSellingPriceNotDistributed;
			copiedEntity.LockedUnitPriceAdjustment = _lockedUnitPriceAdjustment;
			copiedEntity.LockedUnitPriceAdjustmentNotDistributed = _lockedUnitPriceAdjustmentNotDistributed;
			copiedEntity.Version = _version;

			// Always re-enabled at the end, whatever its value was before the copy.
			copiedEntity._ignoreChangeNotifications = false;

			// Reports the copy as completed in full.
			return true;
		}

		/// <summary>
		/// Every notification from Set passes through here, so muting covers all of the setters.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (_ignoreChangeNotifications) return;

			base.OnPropertyChanged(propertyName);
		}
		#endregion

		#region BaseEntity override	

		/// <summary>
		/// The base check runs first, and any difference it finds wins outright.
		/// </summary>
		protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
		{
			if (base.CheckIfHasChanges(context, target) == true)
				return true;

			// A target that is not a Pricing is always reported as changed.
			if (target is Pricing other)
			{
				// Ids, owner type and version are compared exactly. Amounts are converted to
				// double and compared with Tolerance's default tolerance. The three percentages
				// use 0.0000001, which matches their 7-place rounding.
				return
				Id != target.Id ||
				_ownerId != other._ownerId ||
				!Tolerance.IsNearEqual((double)_materialCost, (double)other._materialCost) ||
				!Tolerance.IsNearEqual((double)_laborCost, (double)other._laborCost) ||
				!Tolerance.IsNearEqual((double)_deliveryCost, (double)other._deliveryCost) ||
				!Tolerance.IsNearEqual((double)_deliveryCostNotDistributed, (double)other._deliveryCostNotDistributed) ||
				!Tolerance.IsNearEqual((double)_discountPercent, (double)other._discountPercent, 0.0000001) ||
				!Tolerance.IsNearEqual((double)_discount, (double)other._discount) ||
				!Tolerance.IsNearEqual((double)_discountAmountNotDistributed, (double)other._discountAmountNotDistributed) ||
				!Tolerance.IsNearEqual((double)_markupPercent, (double)other._markupPercent, 0.0000001) ||
				!Tolerance.IsNearEqual((double)_markup, (double)other._markup) ||
				!Tolerance.IsNearEqual((double)_markupAmountNotDistributed, (double)other._markupAmountNotDistributed) ||
				!Tolerance.IsNearEqual((double)_marginPercent, (double)other._marginPercent, 0.0000001) ||
				!Tolerance.IsNearEqual((double)_margin, (double)other._margin) ||
				!Tolerance.IsNearEqual((double)_marginAmountNotDistributed, (double)other._marginAmountNotDistributed) ||
				!Tolerance.IsNearEqual((double)_unitGrossPrice, (double)other._unitGrossPrice) ||
				!Tolerance.IsNearEqual((double)_unitSellingPrice, (double)other._unitSellingPrice) ||
				!Tolerance.IsNearEqual((double)_unitSellingPriceNotDistributed, (double)other._unitSellingPriceNotDistributed) ||
				!Tolerance.IsNearEqual((double)_workUnit, (double)other._workUnit) ||
				!Tolerance.IsNearEqual((double)_markupAmountPerWorkUnit, (double)other._markupAmountPerWorkUnit) ||
				!Tolerance.IsNearEqual((double)_workUnitsToGetMarkup, (double)other._workUnitsToGetMarkup) ||
				!Tolerance.IsNearEqual((double)_markupAmountBasedOnWorkUnits, (double)other._markupAmountBasedOnWorkUnits) ||
				!Tolerance.IsNearEqual((double)_costAmountToBaseMarkupOn, (double)other._costAmountToBaseMarkupOn) ||
				!Tolerance.IsNearEqual((double)_costAmountToBaseMarginOn, (double)other._costAmountToBaseMarginOn) ||
				_ownerType != other._ownerType ||
				!Tolerance.IsNearEqual((double)_unitPriceAdjustment, (double)other._unitPriceAdjustment) ||
				!Tolerance.IsNearEqual((double)_unitPriceAdjustmentNotDistributed, (double)other._unitPriceAdjustmentNotDistributed) ||
				!Tolerance.IsNearEqual((double)_lockedUnitSellingPrice, (double)other._lockedUnitSellingPrice) ||
				!Tolerance.IsNearEqual((double)_lockedUnitSellingPriceNotDistributed, (double)other._lockedUnitSellingPriceNotDistributed) ||
				!Tolerance.IsNearEqual((double)_lockedUnitPriceAdjustment, (double)other._lockedUnitPriceAdjustment) ||
				!Tolerance.IsNearEqual((double)_lockedUnitPriceAdjustmentNotDistributed, (double)other._lockedUnitPriceAdjustmentNotDistributed) ||
				_version != other._version ||
				!Tolerance.IsNearEqual((double)_plateCost, (double)other._plateCost) ||
				!Tolerance.IsNearEqual((double)_lumberCost, (double)other._lumberCost);
			}
		
			// Reached only for a non-Pricing target.
			return true;
		}

		#endregion
	}
}
