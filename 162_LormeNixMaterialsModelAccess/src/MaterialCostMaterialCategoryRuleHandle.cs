/*
 * Holds an editable copy of one rule that links a material category to a material cost category,
 * plus an obsolete flag, and writes it back through a provider. A handle is built empty, copied
 * from another handle, loaded from a provider, or filled by a factory. Setters change the fields,
 * and Rollback restores them from the provider or resets them to defaults. Commit either updates
 * the existing provider record or inserts a new one under the parent scheme provider.
 */
using System;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{

  #region MaterialCostMaterialCategoryRuleHandle

  public sealed class MaterialCostMaterialCategoryRuleHandle : HandleBase<IMaterialCostMaterialCategoryRuleProvider>
  {
    #region Members

    private Guid _materialCategoryId;
    private Guid _materialCostCategoryId;
    private bool _isObsolete;

    #endregion

    #region Properties

    public Guid MaterialCategoryId
    {
      get { return _materialCategoryId; }
      set
      {
        // Returning early on an equal value means that assigning the same ID raises no change
        // notification.
        if (value == _materialCategoryId)
          return;

        _materialCategoryId = value;
        OnPropertyChanged(nameof(MaterialCategoryId));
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

    #endregion

    #region Constructors

    public MaterialCostMaterialCategoryRuleHandle()
    {
      // Initialize goes through the property setters, so Altered is cleared afterwards and a newly
      // constructed handle starts unaltered.
      Initialize();
      Altered = false;
    }

    /// <summary>
    /// Copies only the three rule values; the Id, the provider and Altered stay at their defaults.
    /// </summary>
    public MaterialCostMaterialCategoryRuleHandle(MaterialCostMaterialCategoryRuleHandle rule)
    {
      _materialCategoryId = rule.MaterialCategoryId;
      _materialCostCategoryId = rule.MaterialCostCategoryId;
      _isObsolete = rule.IsObsolete;
    }

    internal MaterialCostMaterialCategoryRuleHandle(IMaterialCostMaterialCategoryRuleProvider provider)
        : base(provider)
    {
      // Reads the provider's stored rule once and copies it into the fields directly, bypassing
      // the setters so no change notification fires while loading.
      MaterialCostMaterialCategoryRule _rule = Provider.MaterialCostMaterialCategoryRule;
      Id = _rule.Id;
      _materialCategoryId = _rule.MaterialCategoryId;
      _materialCostCategoryId = _rule.MaterialCostCategoryId;
      _isObsolete = _rule.IsObsolete;
    }

    /// <summary>
    /// Not to be used by callers.  This is only for factory creation.
    /// </summary>
    public MaterialCostMaterialCategoryRuleHandle(Guid id, Guid materialCategoryId, Guid materialCostCategoryId, bool isObsolete)
    {
      Id = id;
      _materialCategoryId = materialCategoryId;
      _materialCostCategoryId = materialCostCategoryId;
      _isObsolete = isObsolete;
      // Marked altered so that the first Commit writes the record even though no setter ran.
      Altered = true;
    }

    #endregion

    #region Methods

    private void Initialize()
    {
      MaterialCategoryId = Guid.Empty;
      MaterialCostCategoryId = Guid.Empty;
      IsObsolete = false;
    }

    public void Set(MaterialCostMaterialCategoryRule value)
    {
      MaterialCategoryId = value.MaterialCategoryId;
      MaterialCostCategoryId = value.MaterialCostCategoryId;
      IsObsolete = value.IsObsolete;
    }

    internal void Rollback()
    {
      // A handle that was never saved has no stored values to return to, so it goes back to empty
      // IDs and a false obsolete flag.
      if (Provider != null)
        Set(Provider.MaterialCostMaterialCategoryRule);
      else
        Initialize();
    }
    
    /// <summary>
    /// FOR SAVE and RESET admin command
    /// </summary>
    internal IMaterialCostMaterialCategoryRuleProvider Commit(Transaction transaction, IMaterialCostSchemeProvider parentProvider, DataSyncInfo syncInfo)
    {
      IMaterialCostMaterialCategoryRuleProvider _provider = null;
      // An unaltered handle that already has a provider is passed through unchanged; a handle
      // without a provider is always written, since it has never been stored.
      if (Altered || Provider == null)
      {
        MaterialCostMaterialCategoryRule _item =
          new MaterialCostMaterialCategoryRule(Id, _materialCategoryId, _materialCostCategoryId, _isObsolete);

        // For example, a handle loaded from a provider and then edited is sent through
        // Provider.Update, while one built by the factory has no provider and is inserted under
        // parentProvider.
        _provider = Provider != null ? Provider.Update(transaction.Provider, _item) : parentProvider.Insert(transaction.Provider, _item);
        syncInfo.SetHasChanges();

        // OnCommitComplete is registered with the transaction and given the provider returned by
        // the write, rather than being called here.
        transaction.AddCallback<IMaterialCostMaterialCategoryRuleProvider>(OnCommitComplete, _provider);
      }
      else
      {
        _provider = Provider;
      }

      return _provider;
    }

    #endregion
  }

  #endregion
}
