/*
 * Wraps one material cost scheme for editing: name, description, obsolete flag, cost category and
 * proxy status, plus two child rule collections that are created only when first read. Rollback
 * and Commit cascade from the scheme to whichever child collections exist. Commit opens a sync
 * change scope for the scheme and writes the scheme first. It then commits the children against
 * the resulting provider, so new rules attach to the saved scheme, and always closes the scope.
 */
using System;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
  #region MaterialCostSchemeHandle

  public sealed class MaterialCostSchemeHandle : HandleBase<IMaterialCostSchemeProvider>
  {
    #region Members

    private string _name;
    private string _description;
    private bool _isObsolete;
    private Guid _materialCostCategoryId;
    /// <summary>
    /// Fixed at construction, either from the stored scheme type or from the factory argument; a
    /// default-constructed handle is never a proxy.
    /// </summary>
    private readonly bool _isProxy;

    //not serialized
    private MaterialCostComponentRuleCollection _materialCostComponentRuleCollection;
    private MaterialCostMaterialCategoryRuleCollection _materialCostMaterialCategoryRuleCollection;

    #endregion

    #region Properties

    #region Serialized
    public string Name
    {
      get { return _name; }
      set
      {
        // Null becomes empty and surrounding whitespace is dropped before comparing, so " Steel "
        // and "Steel" count as the same name and raise no notification.
        value = value?.Trim() ?? string.Empty;
        if (value == _name)
          return;

        _name = value;
        OnPropertyChanged (nameof (Name));
      }
    }

    public string Description
    {
      get { return _description; }
      set
      {
        // Uses the same normalization as Name, so null or whitespace-only input is stored as an
        // empty string.
        value = value?.Trim() ?? string.Empty;
        if (value == _description)
          return;

        _description = value;
        OnPropertyChanged(nameof(Description));
      }
    }

    public bool IsObsolete
    {
      get { return _isObsolete; }
      set
      {
        if (value == _isObsolete)
          return;

        _isObsolete = value;
        OnPropertyChanged(nameof(IsObsolete));
      }
    }

    public Guid MaterialCostCategoryId
    {
      get { return _materialCostCategoryId; }
      set
      {
        if (value == _materialCostCategoryId)
          return;

        _materialCostCategoryId = value;
        OnPropertyChanged(nameof(MaterialCostCategoryId));
      }
    }

    public bool IsProxy { get { return _isProxy; } }
    #endregion

    #region Non-serialized

    public MaterialCostComponentRuleCollection MaterialCostComponentRuleCollection
    {
      get
      {
        // Created on first read from the current Provider; for a scheme that has not been saved
        // yet, that provider is null.
        if (_materialCostComponentRuleCollection == null)
        {
          _materialCostComponentRuleCollection = new MaterialCostComponentRuleCollection(Provider);
        }
        return _materialCostComponentRuleCollection;
      }
    }

    public MaterialCostMaterialCategoryRuleCollection MaterialCostMaterialCategoryRuleCollection
    {
      get
      {
        if (_materialCostMaterialCategoryRuleCollection == null)
        {
          _materialCostMaterialCategoryRuleCollection = new MaterialCostMaterialCategoryRuleCollection(Provider);
        }
        return _materialCostMaterialCategoryRuleCollection;
      }
    }
    #endregion
    #endregion

    #region Constructors

    public MaterialCostSchemeHandle()
    {
      Initialize();
      // Initialize runs the setters, so Altered is reset afterwards to leave a fresh handle
      // unaltered.
      Altered = false;
    }

    internal MaterialCostSchemeHandle(IMaterialCostSchemeProvider provider)
        : base(provider)
    {
      MaterialCostScheme _mcs = Provider.MaterialCostScheme;
      Id = _mcs.Id;
      _name = _mcs.Name;
      _description = _mcs.Description;
      _isObsolete = _mcs.IsObsolete;
      _materialCostCategoryId = _mcs.MaterialCostCategoryId;
      // Proxy status comes from the stored scheme type and does not change for the life of this
      // handle.
      _isProxy = _mcs.Type == SchemeType.ProxyCostCategory;
    }

    /// <summary>
    /// Not to be used by callers.  This is only for factory creation.
    /// </summary>
    public MaterialCostSchemeHandle(Guid id, string name, string description, bool isObsolete, Guid materialCostCategoryId, bool isProxy = false)
    {
      Id = id;
      // Values are stored as given; the trimming done by the Name and Description setters is not
      // applied here.
      _name = name;
      _description = description;
      _isObsolete = isObsolete;
      _materialCostCategoryId = materialCostCategoryId;
      _isProxy = isProxy;
    }

    #endregion

    #region Methods

    private void Initialize()
    {
      Name = String.Empty;
      Description = String.Empty;
      IsObsolete = false;
      MaterialCostCategoryId = Guid.Empty;
    }

    public void Set(MaterialCostScheme item)
    {
      Name = item.Name;
      Description = item.Description;
      IsObsolete = item.IsObsolete;
      MaterialCostCategoryId = item.MaterialCostCategoryId;
    }

    internal void Rollback()
    {
      if (Provider != null)
        Set(Provider.MaterialCostScheme);
      else
        Initialize();

      // Child collections that were never read are skipped, since they can hold no edits.
      _materialCostComponentRuleCollection?.Rollback();
      _materialCostMaterialCategoryRuleCollection?.Rollback();
    }

    /// <summary>
    /// FOR SAVE and RESET admin command
    /// </summary>
    internal IMaterialCostSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
    {
      // Every write below, including those of the child collections, is recorded inside this
      // scheme's change scope; the finally block ends the scope even when a write throws.
      syncInfo.BeginChanges(DataTransfer.MaterialCostSchemesProviderId, Id.ToString());
      try
      {
        IMaterialCostSchemeProvider _provider = null;
        // A scheme without a provider has never been stored, so it is inserted whatever the value
        // of Altered.
        if (Altered || Provider == null)
        {
          MaterialCostScheme _item =
            new MaterialCostScheme(Id, _name, _description, _isObsolete, _materialCostCategoryId);

          _provider = Provider != null ? Provider.Update(transaction.Provider, _item) : parentProvider.InsertMaterialCostScheme(transaction.Provider, _item);
          syncInfo.SetHasChanges();

          transaction.AddCallback<IMaterialCostSchemeProvider>(OnCommitComplete, _provider);
        }
        else
        {
          _provider = Provider;
        }

        // Children are committed after the scheme so they receive the updated or newly inserted
        // provider as their parent; collections that were never read are not committed.
        _materialCostComponentRuleCollection?.Commit(transaction, _provider, syncInfo);
        _materialCostMaterialCategoryRuleCollection?.Commit(transaction, _provider, syncInfo);

        return _provider;
      }
      finally
      {
        syncInfo.EndChanges();
      }
    }

    public override string ToString()
    {
      // The stored name alone serves as the handle's text form.
      return _name;
    }
    #endregion
  }

  #endregion
}
