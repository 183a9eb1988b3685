/*
 * Holds the editable cost, price, unit base and flags of one material within a material category,
 * together with its per-length costs when the costing method is StockLength. A handle can be built
 * with defaults, copied, loaded from a provider, loaded from batch data with its length costs, or
 * made by a factory. Commit writes the product cost and then its length costs against the
 * resulting provider. GetChanges and ApplyChanges carry pending edits between handles without a
 * database write, and the Find and HasStockLength methods search the length costs within a length
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{

  #region ProductCostHandle

  public sealed class ProductCostHandle : HandleBase<IProductCostProvider>, ICostHandle
  {
    #region Members

    /// <summary>
    /// Default unit base type given at construction and restored by Initialize; the provider-based
    /// constructors leave it unset.
    /// </summary>
    private readonly CostingUnitBaseType _originalUnitBaseType;

    private Timestamp _timestamp; // used for optimistic concurrency checking
    /// <summary>
    /// Category, material and costing method are fixed for the life of the handle; only cost,
    /// price, unit base and the two flags can be edited.
    /// </summary>
    private readonly Guid _idMaterialCategory;
    private readonly Guid _materialId;
    private readonly CostingMethod _costingMethod;
    private float _cost;
    private float _price;
    private CostingUnitBaseType _unitBaseType;
    private bool _isUsedForCosting;
    private bool _isStocked;

    /// <summary>
    /// Created lazily from Provider, taken from batch data, or copied from another handle; it stays
    /// null until one of these happens and is used only for the StockLength costing method.
    /// </summary>
    private LengthCostCollection _lengthCostCollection;

    #endregion

    #region Properties

    public Timestamp Timestamp { get { return _timestamp; } }

    public Guid MaterialCategoryID { get { return _idMaterialCategory; } }
    public Guid MaterialID { get { return _materialId; } }
    public CostingMethod CostingMethod { get { return _costingMethod; } }

    public float Cost
    {
      get { return _cost; }
      set
      {
        // Exact float comparison: any difference, however small, counts as a change and raises a
        // notification.
        if (value == _cost)
          return;

        _cost = value;
        OnPropertyChanged(nameof(Cost));
      }
    }

    public float Price
    {
      get { return _price; }
      set
      {
        if (value == _price)
          return;

        _price = value;
        OnPropertyChanged(nameof(Price));
      }
    }

    public CostingUnitBaseType UnitBaseType
    {
      get { return _unitBaseType; }
      set
      {
        if (value == _unitBaseType)
          return;

        _unitBaseType = value;
        OnPropertyChanged(nameof(UnitBaseType));
      }
    }

    public bool IsUsedForCosting
    {
      get { return _isUsedForCosting; }
      set
      {
        if (value == _isUsedForCosting)
          return;

        _isUsedForCosting = value;
        OnPropertyChanged(nameof(IsUsedForCosting));
      }
    }

    public bool IsStocked
    {
      get { return _isStocked; }
      set
      {
        if (value == _isStocked)
          return;

        _isStocked = value;
        OnPropertyChanged(nameof(IsStocked));
      }
    }

    public LengthCostCollection LengthCostCollection
    {
      get
      {
        // For any other costing method a new empty collection is returned on every read, so
        // nothing added to it is kept or committed.
        if (_costingMethod != CostingMethod.StockLength)
          return new LengthCostCollection(); //empty

        if (_lengthCostCollection == null)
        {
          _lengthCostCollection = new LengthCostCollection(Provider);
        }

        return _lengthCostCollection;
      }
    }

    #endregion

    #region Constructors

    public ProductCostHandle(Guid idMaterialCategory, Guid materialId, CostingMethod costingMethod, CostingUnitBaseType unitBaseTypeDefault)
    {
      _timestamp = Timestamp.Empty;
      _idMaterialCategory = idMaterialCategory;
      _materialId = materialId;
      _costingMethod = costingMethod;
      _cost = 0;
      _price = 0;
      _originalUnitBaseType = unitBaseTypeDefault;
      _unitBaseType = _originalUnitBaseType;
      _isUsedForCosting = false;
      _isStocked = false;

      Altered = false;
    }

    public ProductCostHandle(ProductCostHandle productCost)
    {
      _timestamp = Timestamp.Empty;
      _idMaterialCategory = productCost._idMaterialCategory;
      _materialId = productCost._materialId;
      _costingMethod = productCost._costingMethod;
      _cost = productCost._cost;
      _price = productCost._price;
      _originalUnitBaseType = productCost._originalUnitBaseType;
      _unitBaseType = productCost._unitBaseType;
      _isUsedForCosting = productCost._isUsedForCosting;
      _isStocked = productCost._isStocked;
      // Copies through the source's property, so a source that is not StockLength yields an empty
      // collection; the timestamp is reset, and the source's Id and provider are not carried over.
      _lengthCostCollection = new LengthCostCollection(productCost.LengthCostCollection);
    }

    internal ProductCostHandle(IProductCostProvider provider)
        : base(provider)
    {
      // Fields are copied straight from the stored record without the setters; the length costs
      // are left for lazy loading.
      ProductCost _pc = Provider.ProductCost;
      Id = _pc.Id;
      _timestamp = _pc.Timestamp;
      _idMaterialCategory = _pc.MaterialCategoryId;
      _materialId = _pc.MaterialId;
      _costingMethod = _pc.CostingMethod;
      _cost = _pc.Cost;
      _price = _pc.Price;
      _unitBaseType = _pc.UnitBaseType;
      _isUsedForCosting = _pc.IsUsedForCosting;
      _isStocked = _pc.IsStocked;
    }

    /// <summary>
    /// Not to be used by callers.  This is only for factory creation.
    /// </summary>
    public ProductCostHandle(Guid id, Guid idMaterialCategory, Guid materialId, CostingMethod costingMethod, CostingUnitBaseType unitBaseTypeDefault)
    {
      Id = id;
      _timestamp = Timestamp.Empty;
      _idMaterialCategory = idMaterialCategory;
      _materialId = materialId;
      _costingMethod = costingMethod;
      _cost = 0;
      _price = 0;
      _originalUnitBaseType = unitBaseTypeDefault;
      _unitBaseType = _originalUnitBaseType;
      _isUsedForCosting = false;
      _isStocked = false;
    }

    internal ProductCostHandle(ProductLengthCosts productLengthCosts)
        : base(productLengthCosts.ProductCostProvider)
    {
      // Used for batch loading: the product cost comes from the batch's provider and, for
      // StockLength, the length costs are built from the same pre-fetched data rather than from a
      // later provider query.
      ProductCost _pc = Provider.ProductCost;
      Id = _pc.Id;
      _timestamp = _pc.Timestamp;
      _idMaterialCategory = _pc.MaterialCategoryId;
      _materialId = _pc.MaterialId;
      _costingMethod = _pc.CostingMethod;
      _cost = _pc.Cost;
      _price = _pc.Price;
      _unitBaseType = _pc.UnitBaseType;
      _isUsedForCosting = _pc.IsUsedForCosting;
      _isStocked = _pc.IsStocked;

      if (_costingMethod == CostingMethod.StockLength)
      {
        _lengthCostCollection = new LengthCostCollection(productLengthCosts);
      }
    }

    #endregion

    #region Methods

    private void Initialize()
    {
      // The timestamp is reset without notification; the other values go through the setters.
      _timestamp = Timestamp.Empty;
      Cost = 0;
      Price = 0;
      UnitBaseType = _originalUnitBaseType;
      IsUsedForCosting = false;
      IsStocked = false;
    }

    public void Set(ProductCost productCost)
    {
      // The timestamp is taken from the stored record, so later writes carry the latest
      // concurrency value.
      _timestamp = productCost.Timestamp;
      Cost = productCost.Cost;
      Price = productCost.Price;
      UnitBaseType = productCost.UnitBaseType;
      IsUsedForCosting = productCost.IsUsedForCosting;
      IsStocked = productCost.IsStocked;
    }

    internal void Rollback()
    {
      if (Provider != null)
        Set(Provider.ProductCost);
      else
        Initialize();

      // Length costs are rolled back only if the collection was created.
      _lengthCostCollection?.Rollback();
    }

    /// <summary>
    /// FOR SAVE and RESET admin command
    /// </summary>
    internal IProductCostProvider Commit(Transaction transaction, IEffectiveDateProvider parentProvider, DataSyncInfo syncInfo)
    {
      IProductCostProvider _provider = null;
      // A handle without a provider has never been stored, so it is inserted under parentProvider
      // whatever the value of Altered.
      if (Altered || Provider == null)
      {
        ProductCost _item =
          new ProductCost(Id, _idMaterialCategory, _materialId, _costingMethod, _cost, _price,
            _unitBaseType, _isUsedForCosting, _isStocked);

        _provider = Provider != null ? Provider.Update(transaction.Provider, _item) : parentProvider.InsertProductCost(transaction.Provider, _item);
        syncInfo.SetHasChanges();

        transaction.AddCallback<IProductCostProvider>(OnCommitComplete, _provider);
      }
      else
      {
        _provider = Provider;
      }

      if (_lengthCostCollection != null)
      {
        // Length costs are written only when at least one entry is altered or the set of stock
        // lengths was changed by the user, and they attach to the product cost provider just
        // obtained.
        if (_lengthCostCollection.Any(lc => lc.Altered) || _lengthCostCollection.AreStockLengthsUserModified)
        {
          _lengthCostCollection.Commit(transaction, _provider, syncInfo);
        }
      }

      return _provider;
    }

    internal void GetChanges(out ProductCostHandle costHandle, out ProductCost productCost, out List<LengthCostHandle> lengthCostHandles)
    {
      // A handle that was never saved is returned whole as an insert; a stored one instead returns
      // a snapshot of its values as an update.
      costHandle = Provider == null ? this : null;
      productCost = null;
      lengthCostHandles = null;

      if (Provider != null)
      {
        // Reading LengthCostCollection may create the collection here; a null result means there
        // are no length cost changes.
        lengthCostHandles = LengthCostCollection.GetChanges();

        // Example: an unaltered handle with one changed length cost still returns a ProductCost,
        // so the update carries both parts.
        if (Altered || lengthCostHandles != null)
          productCost = new ProductCost(Id, _idMaterialCategory, _materialId, _costingMethod, _cost, _price, _unitBaseType, _isUsedForCosting, _isStocked);
      }
    }

    internal void ApplyChanges(ProductCost productCost, List<LengthCostHandle> lengthCostHandles)
    {
      Set(productCost);
      
      if (lengthCostHandles != null)
        LengthCostCollection.ApplyChanges(lengthCostHandles);

      // Marked altered so the next Commit writes the applied values even if every setter saw an
      // equal value.
      Altered = true;
    }

    public bool IsSame(ProductCostHandle cost)
    {
      // Compares the identity fields and editable values but not the Id, timestamp or length
      // costs; floats must match exactly.
      return _idMaterialCategory == cost._idMaterialCategory
          && _materialId == cost._materialId
          && _costingMethod == cost._costingMethod
          && _cost == cost._cost 
          && _price == cost._price
          && _unitBaseType == cost._unitBaseType
          && _isUsedForCosting == cost._isUsedForCosting
          && _isStocked == cost._isStocked;
    }

    private bool SameLength(float a, float b)
    {
      // Two lengths match when they differ by at most the tolerance, bound included; with
      // tolerance t, lengths a and a + t match.
      return Math.Abs(a - b) <= MaterialCategoryPartCodes.LengthTolerance;
    }

    public bool HasStockLength(float stockLength, StockLengthUsageTypes usage)
    {
      // Usage must match exactly here, unlike FindPrecutStockLength, which only needs the Precut
      // flag.
      return LengthCostCollection.Any(c => SameLength(c.StockLength, stockLength) && c.Usage == usage);
    }

    public LengthCostHandle FindRandomLengthCost()
    {
      return LengthCostCollection.FindRandomLengthCost();
    }

    public LengthCostHandle FindStockLengthCost(float stockLength, StockLengthUsageTypes usage)
    {
      return LengthCostCollection.FirstOrDefault(c => SameLength(c.StockLength, stockLength) && c.Usage == usage);
    }

    public LengthCostHandle FindNearestStockLengthCost(float stockLength)
    {
      return LengthCostCollection.FindNearestStockLengthCost(stockLength);
    }

    public LengthCostHandle FindPrecutStockLength(float stockLength)
    {
      // Matches any usage that includes the Precut flag, but only among entries marked as stocked,
      // and returns the first hit or null.
      return LengthCostCollection.FirstOrDefault(c => c.Usage.HasFlag(StockLengthUsageTypes.Precut) && c.IsStocked && SameLength(c.StockLength, stockLength));
    }

    public LengthCostHandle FindOverLengthCost()
    {
      return LengthCostCollection.FindOverLengthCost();
    }

    public IEnumerable<LengthCostHandle> StockLengthCosts()
    {
      // Leaves out the over-length and random-length entries, so only regular stock lengths
      // remain.
      return LengthCostCollection.Where(c => !c.IsOverLength && !c.IsRandomLength);
    }

    public void InitializeLengths(int startLength, int endLength, int incrementLength, CostingUnitBaseType defaultBasedUnitType)
    {
      // Other costing methods keep no length costs, so generating lengths is skipped rather than
      // filling a throwaway empty collection.
      if (CostingMethod != CostingMethod.StockLength)
        return;

      LengthCostCollection.InitializeLengths(startLength, endLength, incrementLength, defaultBasedUnitType);
    }
    #endregion
  }

  #endregion
}
