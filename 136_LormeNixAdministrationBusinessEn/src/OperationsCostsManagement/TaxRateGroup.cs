using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
  [Serializable]
  public class TaxRateGroup : CacheableEntity, IConfigurationBlockItem, IShallowLoadable, ITaxRateGroup
  {
    private string _name;
    private bool _isActive;
    private bool _isDefault;
    private decimal? _ratePercent;

    private Guid _blockId;
    [Associate(nameof(_blockId), isVersioned: true)]
    private IConfigurationBlock _block;

    private EntityCollection<TaxRateGroupAssignment> _otherTaxRateGroupsInTaxRateGroup;
    private EntityCollection<TaxRateGroupType> _taxRateTypesInTaxRateGroup;

    /// <summary>
    /// When true, the calculated fields should be calculated
    /// </summary>
    public bool RequiresRefresh { get; set; } = true;

    public TaxRateGroup()
    {
      _otherTaxRateGroupsInTaxRateGroup = new EntityCollection<TaxRateGroupAssignment>();
      _taxRateTypesInTaxRateGroup = new EntityCollection<TaxRateGroupType>();
    }

    /// <summary>
    /// Chains to the default constructor, so both child collections are created.
    /// </summary>
    public TaxRateGroup(Guid id) : this() { _id = id; }

    public TaxRateGroup(Guid id, string name, bool isActive, bool isDefault, Guid blockId, System.Data.SqlTypes.SqlBinary timeStamp)
      : this()
    {
      _id = id;
      _name = name;
      _isActive = isActive;
      _isDefault = isDefault;
      _blockId = blockId;
      TimeStamp = timeStamp;
    }

    #region Properties

    /// <summary>
    /// Define IsActive as TaxRateGroup is enabled or not
    /// </summary>
    public bool IsActive
    {
      get => _isActive;
      set => Set(ref _isActive, value);
    }

    /// <summary>
    /// Define IsDefault as TaxRateGroup is default or not
    /// </summary>
    public bool IsDefault
    {
      get => _isDefault;
      set => Set(ref _isDefault, value);
    }

    /// <summary>
    /// Define the Name as TaxRateGroup's Name
    /// </summary>
    public string Name
    {
      get => _name;
      set => Set(ref _name, value);
    }

    public decimal? RatePercent
    {
      get => _ratePercent;
      set
      {
        // Assigns and notifies unconditionally, unlike the Set-based properties, so writing the
        // same value still raises a change event.
        _ratePercent = value;
        OnPropertyChanged(nameof(RatePercent));
      }
    }
    #endregion Properties

    #region IConfigurationBlockItem Members

    public Guid ConfigurationBlockId
    {
      get => _blockId;
      set => Set(ref _blockId, value);
    }

    [Parent]
    public IConfigurationBlock ConfigurationBlock
    {
      get => _block;
      internal set
      {
        _block = value;
        OnPropertyChangedWithNoChangeType(nameof(IConfigurationBlockItem.ConfigurationBlock));
      }
    }

    #endregion

    #region ITaxRateGroup Members

    public IEnumerable<ITaxRateGroupAssignment> TaxRateGroupAssignments => _otherTaxRateGroupsInTaxRateGroup;

    public IEnumerable<ITaxRateGroupType> TaxRateGroupTypes => _taxRateTypesInTaxRateGroup;

    #endregion ITaxRateGroup Members

    /// <summary>
    /// Each read wraps the live collection in a new read-only view; callers see later changes but
    /// cannot add or remove.
    /// </summary>
    public IReadOnlyList<TaxRateGroupAssignment> OtherTaxRateGroups => new ReadOnlyObservableCollection<TaxRateGroupAssignment>(_otherTaxRateGroupsInTaxRateGroup);

    public IReadOnlyList<TaxRateGroupType> TaxRateTypes => new ReadOnlyObservableCollection<TaxRateGroupType>(_taxRateTypesInTaxRateGroup);

    #region Methods

    /// <summary>
    /// Gets the simple tax rate of this tax rate group.
    /// </summary>
    /// <returns>The simple tax rate, or null if the tax rate group does not represent a simple tax rate.</returns>
    public decimal? GetSimpleTaxRate()
    {
      decimal? rate = null;

      if (IsSimpleTaxRate())
        rate = GetAllTaxRateTypes().Sum(x => x.TaxRateType.CurrentEffectiveDate?.RatePercent);

      return rate;
    }

    /// <summary>
    /// Returns the tax rate types in this tax rate group. This method flattens the tax rate group assignments to return all of the tax rate types, including those that are in reference, indirect or nested tax rate groups.
    /// </summary>
    /// <returns>All the tax rate types in the tax rate group.</returns>
    public IEnumerable<ITaxRateGroupType> GetAllTaxRateTypes() => _otherTaxRateGroupsInTaxRateGroup.TraverseDepthFirst(x => x.AssignedTaxRateGroup.OtherTaxRateGroups).SelectMany(x => x.AssignedTaxRateGroup.TaxRateTypes).Concat(_taxRateTypesInTaxRateGroup);

    #endregion Methods

    #region Aggregate Accessors

    internal EntityCollection<TaxRateGroupAssignment> GetOtherTaxRateGroups()
    {
      return _otherTaxRateGroupsInTaxRateGroup;
    }

    internal EntityCollection<TaxRateGroupType> GetTaxRateTypes()
    {
      return _taxRateTypesInTaxRateGroup;
    }

    #endregion Aggregate Accessors

    #region Private Methods

    /// <summary>
    /// Determines if this group is a simple tax rate.
    /// </summary>
    private bool IsSimpleTaxRate()
    {
      // A group is simple only when every type is a flat percent: no range, no tier, no tax on
      // tax, no extra fixed amount, and the Amount option.
      return GetAllTaxRateTypes().All(x => !x.IsRequiresFromToRange && !x.IsTieredTax && !x.IsTaxOnTax && (x.AdditionalTaxAmount ?? 0) == 0 && x.TaxRateType.TaxRateOptions == TaxRateOptions.Amount);
    }

    #endregion Private Methods

    #region IShallowLoadable Members

    private bool _shallowLoaded;
    public bool ShallowLoaded { get => _shallowLoaded; set => _shallowLoaded = value; }

    #endregion
  }
}
