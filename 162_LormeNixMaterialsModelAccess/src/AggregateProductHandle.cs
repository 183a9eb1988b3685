using System;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  ///   High level data access representation of an aggregate product (container).
  /// </summary>
  public sealed class AggregateProductHandle :
    HandleBase<IAggregateProductProvider>,
    IAggregateProduct,
    IMaterialProduct
  {
    private readonly MaterialKey _key;

    private string _materialName = string.Empty;
    private string _parentAlias = string.Empty;
    private bool _isObsolete = false;
    private MaterialKey _materialKey = MaterialKey.Empty;
    private string _unitOfMeasure = string.Empty;
    private int _quantity = 0;
    private int _activationQuantity = 0;

    /// <summary>
    ///   Gets the key.
    /// </summary>
    /// <value>
    ///   The key.
    /// </value>
    public MaterialKey Key
    {
      get { return _key; }
    }

    /// <summary>
    ///   Gets the name.
    /// </summary>
    public string Name
    {
      // A non-blank alias takes precedence over the name derived from the material.
      get
      {
        if (!string.IsNullOrWhiteSpace(Alias))
        {
          return Alias;
        }

        return OriginalName;
      }
    }

    /// <summary>
    ///   Gets the description.
    /// </summary>
    public string Description
    {
      get { return string.Format(format: Resource.Alias_DescriptionFormat, args: new object[] { OriginalName, _quantity }); }
    }

    /// <summary>
    ///   Gets the name of the aggregate product.
    /// </summary>
    public string OriginalName
    {
      get { return string.Format(format: Resource.Alias_NameFormat, args: new object[] { _materialName, _unitOfMeasure }); }
    }

    /// <summary>
    ///   Gets the composite name of the aggregate product.
    /// </summary>
    public string Alias
    {
      get
      {
        // Alias is empty unless a parent alias is set, which makes Name fall back to OriginalName.
        if (!string.IsNullOrWhiteSpace(_parentAlias))
        {
          return string.Format(format: Resource.Alias_NameFormat, args: new object[] { _parentAlias, _unitOfMeasure });
        }

        return string.Empty;
      }
    }

    /// <summary>
    ///   Gets or sets an alternate name of the parent container.
    /// </summary>
    public string ParentAlias
    {
      get { return _parentAlias; }
      set
      {
        if (_parentAlias != value)
        {
          _parentAlias = value;
          OnPropertyChanged("ParentAlias");
          OnPropertyChanged("Alias");
          OnPropertyChanged("Name");
        }
      }
    }

    /// <summary>
    ///   Gets or sets the name of the parent container.
    /// </summary>
    public string MaterialName
    {
      get { return _materialName; }
      // Each setter raises change notifications for every computed property that reads its field,
      // so that bindings stay current. A new dependency must be added to the matching setter.
      set
      {
        if (_materialName != value)
        {
          _materialName = value;
          OnPropertyChanged("MaterialName");
          OnPropertyChanged("OriginalName");
          OnPropertyChanged("Name");
          OnPropertyChanged("Description");
        }
      }
    }

    /// <summary>
    ///   Gets or sets whether the parent is obsolete.
    /// </summary>
    /// <value>
    ///   true if this instance is obsolete; otherwise, false.
    /// </value>
    public bool IsObsolete
    {
      get { return _isObsolete; }
      set
      {
        if (_isObsolete != value)
        {
          _isObsolete = value;
          OnPropertyChanged("IsObsolete");
        }
      }
    }

    /// <summary>
    ///   Gets the reference to the identifier of the parent container.
    /// </summary>
    public Guid MaterialId
    {
      get { return _materialKey.EntityID; }
    }

    /// <summary>
    ///   Gets or sets the material key of the parent container.
    /// </summary>
    public MaterialKey MaterialKey
    {
      get { return _materialKey; }
      set
      {
        if (_materialKey != value)
        {
          _materialKey = value;
          OnPropertyChanged("MaterialKey");
          OnPropertyChanged("MaterialId");
        }
      }
    }

    /// <summary>
    ///   Gets or sets the unit of measure.
    /// </summary>
    public string UnitOfMeasure
    {
      get { return _unitOfMeasure; }
      set
      {
        if (_unitOfMeasure != value)
        {
          _unitOfMeasure = value;
          OnPropertyChanged("UnitOfMeasure");
          OnPropertyChanged("Alias");
          OnPropertyChanged("OriginalName");
          OnPropertyChanged("Name");
          OnPropertyChanged("Description");
        }
      }
    }

    /// <summary>
    ///   Gets or sets the per container quantity.
    /// </summary>
    public int Quantity
    {
      get { return _quantity; }
      set
      {
        if (_quantity != value)
        {
          _quantity = value;
          OnPropertyChanged("Quantity");
          OnPropertyChanged("Description");
        }
      }
    }

    /// <summary>
    ///   Gets or sets the activation quantity.
    /// </summary>
    public int ActivationQuantity
    {
      get { return _activationQuantity; }
      set
      {
        if (_activationQuantity != value)
        {
          _activationQuantity = value;
          OnPropertyChanged("ActivationQuantity");
        }
      }
    }

    #region IMaterialProduct Interface

    object IMaterialProduct.Image
    {
      // A packaged container has no image of its own.
      get { return null; }
    }

    bool IMaterialProduct.IsUserDefined
    {
      get { return true; }
    }

    MaterialType IMaterialProduct.MaterialType
    {
      get { return MaterialType.Aggregate; }
    }

    #endregion

    #region Constructors

    /// <summary>
    ///   Constructs a new aggregate product (container).
    /// </summary>
    public AggregateProductHandle()
    {
      // A handle built this way takes its identity from the base class, and the key is fixed for
      // its lifetime.
      _key = new MaterialKey(matCatKey: AggregateProduct.TypeId, entityId: base.Id);
      _materialName = string.Empty;
      _parentAlias = string.Empty;
      _isObsolete = false;
      _materialKey = MaterialKey.Empty;
      _unitOfMeasure = string.Empty;
      _quantity = 0;
      _activationQuantity = 0;
    }

    /// <summary>
    /// Every field is loaded from the provider's current model, which is also what Rollback
    /// restores.
    /// </summary>
    internal AggregateProductHandle(IAggregateProductProvider provider) :
      base(provider)
    {
      Id = Provider.AggregateProduct.Id;

      _key = new MaterialKey(matCatKey: AggregateProduct.TypeId, entityId: Id);

      AggregateProduct aggregate = Provider.AggregateProduct;

      _materialName = GetMaterialName(aggregate);
      _isObsolete = aggregate.IsObsolete;
      _materialKey = aggregate.MaterialKey;
      _unitOfMeasure = aggregate.UnitOfMeasure;
      _quantity = aggregate.Quantity;
      _activationQuantity = aggregate.ActivationQuantity;
      _parentAlias = aggregate.ParentAlias;
    }

    public AggregateProductHandle(
       Guid id,
       string parentMaterialName,
       string parentAlias,
       bool isObsolete,
       MaterialKey materialKey,
       string unitOfMeasure,
       int quantity,
       int activationQuantity)
    {
      Id = id;

      _key = new MaterialKey(matCatKey: AggregateProduct.TypeId, entityId: Id);

      _materialName = parentMaterialName;
      _parentAlias = parentAlias;
      _isObsolete = isObsolete;
      _materialKey = materialKey;
      _unitOfMeasure = unitOfMeasure;
      _quantity = quantity;
      _activationQuantity = activationQuantity;
    }

    /// <summary>
    /// Goes through the setters, unlike the constructors, so that bound views are notified of each
    /// reset value.
    /// </summary>
    private void Initialize()
    {
      MaterialName = string.Empty;
      ParentAlias = string.Empty;
      IsObsolete = false;
      MaterialKey = MaterialKey.Empty;
      UnitOfMeasure = string.Empty;
      Quantity = 0;
      ActivationQuantity = 0;
    }

    #endregion

    #region Methods

    /// <summary>
    ///   Sets the provided aggregate product model's values on the data access's properties.
    /// </summary>
    /// <param name="aggregate">aggregate product model.</param>
    public void Set(AggregateProduct aggregate)
    {
      MaterialName = GetMaterialName(aggregate);
      ParentAlias = aggregate.ParentAlias;
      IsObsolete = aggregate.IsObsolete;
      MaterialKey = aggregate.MaterialKey;
      UnitOfMeasure = aggregate.UnitOfMeasure;
      Quantity = aggregate.Quantity;
      ActivationQuantity = aggregate.ActivationQuantity;
    }

    /// <summary>
    /// Without a provider the handle was never stored, so rolling back returns it to the empty
    /// defaults, not to stored values.
    /// </summary>
    internal void Rollback()
    {
      if (Provider != null)
      {
        Set(Provider.AggregateProduct);
      }
      else
      {
        Initialize();
      }
    }

    /// <summary>
    /// Writes to the provider only when the handle was altered or has never been stored; otherwise
    /// the existing provider is returned and no sync change is recorded.
    /// </summary>
    internal IAggregateProductProvider Commit(Transaction transaction, IMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
    {
      IAggregateProductProvider provider;
      if (Altered || Provider == null)
      {
        // The stored name and description are the formatted strings, not the raw material name, so
        // GetMaterialName must be able to reverse Alias_NameFormat.
        AggregateProduct aggregate =
          new AggregateProduct(
            id: Id,
            name: OriginalName,
            description: Description,
            parentAlias: ParentAlias,
            isObsolete: _isObsolete,
            materialKey: _materialKey,
            unitOfMeasure: _unitOfMeasure,
            quantity: _quantity,
            activationQuantity: _activationQuantity);

        // With no provider yet this is an insert under the parent category; with one it is an
        // update of the existing record.
        provider = (Provider != null)
          ? Provider.Update(transaction.Provider, aggregate)
          : parentProvider.InsertAggregateProduct(transaction.Provider, aggregate);

        syncInfo.SetHasChanges();

        // The handle takes its new provider only after the transaction completes, so a failed
        // transaction leaves the old provider in place.
        transaction.AddCallback<IAggregateProductProvider>(OnCommitComplete, provider);
      }
      else
      {
        provider = Provider;
      }

      return provider;
    }

    /// <summary>
    /// Recovers the bare material name from a stored name of the form built by OriginalName, so
    /// that committing and reloading does not append the unit of measure twice. The last occurrence
    /// of the suffix is cut, which keeps any earlier text that merely looks like a suffix.
    /// </summary>
    private static string GetMaterialName(AggregateProduct aggregate)
    {
      // To remove the units of measure from the aggregate name string,
      // append the uom to the end of the name and see if it exists.
      string uomString = string.Format(format: Resource.Alias_NameUOMSuffixFormat, args: new object[] { aggregate.UnitOfMeasure });

      // LastIndexOf with a string argument compares culture-sensitively, and a suffix that matches
      // nowhere gives -1.
      int uomIndex = aggregate.Name.LastIndexOf(uomString);
      if (uomIndex < 0)
      {
        // Sometimes the uom string doesn't exist, and we'll have "Name" rather than "Name - UOM"
        // so check if this exists as well.
        string uomStringEmpty = string.Format(format: Resource.Alias_NameUOMSuffixFormat, args: new object[] { string.Empty });
        // Fallback for names saved while the unit of measure was empty: the suffix is formatted
        // with an empty unit instead.
        uomIndex = aggregate.Name.LastIndexOf(uomStringEmpty);
      }

      // Index zero is a valid match and yields an empty name; only -1 keeps the whole stored name.
      if (uomIndex > -1)
      {
        return aggregate.Name.Substring(0, uomIndex);
      }
      else
      {
        return aggregate.Name;
      }
    }

    public override string ToString()
    {
      return OriginalName;
    }

    #endregion
  }
}
