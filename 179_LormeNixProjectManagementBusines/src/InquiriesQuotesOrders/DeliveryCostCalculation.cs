/*
 * Holds the delivery charge settings of an order transaction or one of its structures. These are a
 * fixed cost, a drop charge, a cost per distance, the distance to site, an area cost and the
 * chosen method, plus tax and visibility flags. Setting DistributionLevel drives HideDelivery, and
 * hiding delivery switches off tax on delivery, so these setters chain. The hydration constructor
 * fills fields directly and skips that chain. ResolveDependencies remaps the parent ids when the
 * entity is copied.
 */
#region using...

using System;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.Helpers;

#endregion using...

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
  [Serializable]
  public class DeliveryCostCalculation : BaseEntity, IParentId, IDeliveryCostCalculation
  {
    #region Fields...

    /// <summary>
    /// Starts false, so a new instance shows delivery until DistributionLevel is set to None or
    /// HideDelivery is set directly.
    /// </summary>
    private bool _hideDelivery = false;

    #endregion Fields...
    
    #region HideDelivery

    public bool HideDelivery
    {
      get { return _hideDelivery; }
      set
      {
        Set(ref _hideDelivery, value, () => HideDelivery);
        // Reads the field after Set, so assigning true clears IsTaxOnDelivery even when the value
        // was already true. Assigning false leaves the tax flag as it was.
        if (_hideDelivery)
        {
          IsTaxOnDelivery = false;
        }
      }
    }
    #endregion HideDelivery

    #region Tranascation Id

    public Guid OrderTransactionsId
    {
      get { return _orderTransactionsId; }
      // The id setters here write the field directly rather than through Set, unlike the cost and
      // flag properties.
      set { _orderTransactionsId = value; }
    }

    #endregion Tranascation Id

    #region StructuresId

    public Guid? StructuresId
    {
      get { return _structuresId; }
      set { _structuresId = value; }
    }

    #endregion StructuresId

    #region OrderTransactionsDbId

    public long OrderTransactionsDbId
    {
      get { return _orderTransactionsDbId; }
      set { _orderTransactionsDbId = value; }
    }

    #endregion OrderTransactionsDbId

    #region StructuresDbId

    public long? StructuresDbId
    {
      get { return _structuresDbId; }
      set { _structuresDbId = value; }
    }

    #endregion StructuresDbId

    #region CostPerDistance

    public decimal CostPerDistance
    {
      get { return _costPerDistance; }
      set { Set(ref _costPerDistance, value, () => CostPerDistance); }
    }

    #endregion CostPerDistance

    #region DistributionLevel

    public DistributionLevel DistributionLevel
    {
      get { return _distributionLevel; }
      set
      {
        Set(ref _distributionLevel, value, () => DistributionLevel);
        // Chains into HideDelivery. None gives true, which in turn forces IsTaxOnDelivery to
        // false. Any other level gives false but does not restore the tax flag.
        HideDelivery = _distributionLevel == DistributionLevel.None;
      }
    }

    #endregion DistributionLevel

    #region FixedCost

    public decimal FixedCost
    {
      get { return _fixedCost; }
      set { Set(ref _fixedCost, value, () => FixedCost); }
    }

    #endregion FixedCost

    #region DropCharge

    public decimal DropCharge
    {
      get { return _dropCharge; }
      set { Set(ref _dropCharge, value, () => DropCharge); }
    }

    #endregion DropCharge

    #region CalculatedDistance

    public double DistanceToSite
    {
      get { return _distanceToSite; }
      set { Set(ref _distanceToSite, value, () => DistanceToSite); }
    }

    #endregion CalculatedDistance

    #region IsTaxOnDelivery

    public bool IsTaxOnDelivery
    {
      get { return _isTaxOnDelivery; }
      set { Set(ref _isTaxOnDelivery, value, () => IsTaxOnDelivery); }
    }

    #endregion IsTaxOnDelivery

    #region DeliveryCostMethod

    public DeliveryCostMethod DeliveryCostMethod
    {
      get { return _deliveryCostMethod; }
      set { Set(ref _deliveryCostMethod, value, () => DeliveryCostMethod); }
    }

    #endregion DeliveryCostMethod

    #region IsManuallyChanged

    public bool IsManuallyChanged
    {
      get { return _isManuallyChanged; }
      set { Set(ref _isManuallyChanged, value, () => IsManuallyChanged); }
    }

    #endregion IsManuallyChanged

    #region DeliveryCostToArea

    public decimal DeliveryCostToArea
    {
      get { return _deliveryCostToArea; }
      set { Set(ref _deliveryCostToArea, value, () => DeliveryCostToArea); }
    }

    #endregion DeliveryCostToArea

    /// <summary>
    /// Simple tax only when going outside the method. When you have postcode in the area only.
    /// </summary>
    public bool IsSimpleTax
    {
      get { return DeliveryCostMethod != DeliveryCostMethod.PostcodeInArea; }
    }

    #region Fields...

    // Shared between all types
    private Guid _orderTransactionsId;
    /// <summary>
    /// When null, ParentId falls back to the order transaction id.
    /// </summary>
    private Guid? _structuresId;
    private long _orderTransactionsDbId;
    private long? _structuresDbId;

    // DropCharge specific fields 
    private Decimal _fixedCost;
    private Decimal _dropCharge;
    private Double _distanceToSite;
    private bool _isTaxOnDelivery;
    private DeliveryCostMethod _deliveryCostMethod;
    private bool _isManuallyChanged;
    private DistributionLevel _distributionLevel;
    private Decimal _costPerDistance;
    private Decimal _deliveryCostToArea;

    #endregion Fields...

    public DeliveryCostCalculation() : base()
    {
    }

    /// <summary>
    /// Hydration constructor, for loading this object from the Data Layer
    /// </summary>
    public DeliveryCostCalculation(Guid id, Guid transactionsId, Guid? structuresId, Decimal fixedCost, Double distanceToSite, bool isTaxOnFreight, bool isManuallyChanged,
      Decimal dropCharge, DeliveryCostMethod deliveryCostMethod, DistributionLevel distributionLevel, Decimal costPerDistance, Decimal deliveryCostToArea, bool hideDelivery, SqlBinary timestamp,
      long deliveryCostCalculationDbId, long orderTransactionsDbId, long? structuresDbId)
        : base(id)
    {
      // Fields are assigned directly, so loaded hide and tax values are kept as stored and the
      // DistributionLevel to HideDelivery chain is not run. The isTaxOnFreight argument feeds
      // IsTaxOnDelivery.
      _orderTransactionsId = transactionsId;
      _structuresId = structuresId;
      _fixedCost = fixedCost;
      _distanceToSite = distanceToSite;
      _isTaxOnDelivery = isTaxOnFreight;
      _isManuallyChanged = isManuallyChanged;
      _dropCharge = dropCharge;
      _deliveryCostMethod = deliveryCostMethod;
      _distributionLevel = distributionLevel;
      _costPerDistance = costPerDistance;
      _deliveryCostToArea = deliveryCostToArea;
      _hideDelivery = hideDelivery;
      TimeStamp = timestamp;
      _orderTransactionsDbId = orderTransactionsDbId;
      _structuresDbId = structuresDbId;
      // The inherited _databaseId takes this calculation's own database id, separate from the
      // parent db ids above.
      _databaseId = deliveryCostCalculationDbId;
    }

    #region IParentId Members

    public Guid ParentId
    {
      // The structure id wins when set. For example, a null StructuresId gives
      // OrderTransactionsId.
      get { return StructuresId ?? OrderTransactionsId; }
    }

    #endregion

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    protected override void ResolveDependencies(BaseEntity copy, System.Collections.Generic.IDictionary<Guid, Guid> idDictionary)
    {
      base.ResolveDependencies(copy, idDictionary);

      var deliveryCostCalculationMaster = (DeliveryCostCalculation)copy;

      // The dictionary maps source ids to copy ids. Its indexer throws if the transaction id was
      // not registered before this copy is resolved.
      deliveryCostCalculationMaster._orderTransactionsId = idDictionary[_orderTransactionsId];
      // The parents' database ids are zeroed on the copy, and StructuresDbId becomes 0 even when
      // there is no structure.
      deliveryCostCalculationMaster.OrderTransactionsDbId = 0;
      deliveryCostCalculationMaster.StructuresDbId = 0;
      // Only a non-null structure id is remapped, so a null one stays null on the copy.
      if (_structuresId != null)
      {
        deliveryCostCalculationMaster._structuresId = idDictionary[_structuresId.Value];
      }
    }
  }
}
