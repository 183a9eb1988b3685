/*
 * Link entity that places one tax rate type in a tax rate group, with its options: a from/to
 * taxable range, tiered and tax-on-tax flags, an additional amount and an order.
 * TaxRateGroup.IsSimpleTaxRate reads these values. A group counts as simple only when every entry,
 * including those of nested groups, has no range, no tier and no tax on tax, a zero or null
 * additional amount, and a TaxRateType whose option is Amount.
 */
using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
  /// <summary>
  /// Describes a joint table that allows the user to assign a Tax Rate Type within a Tax Rate Group.
  /// </summary>
  [Serializable]
  public class TaxRateGroupType : BaseEntity, ITaxRateGroupType, ITaxRateRelationship 
  {
    private bool _isRequiresFromToRange;
    private bool _isTieredTax;
    private bool _isTaxOnTax;
    private decimal? _fromTaxableAmount;
    private decimal? _toTaxableAmount;
    private decimal? _additionalTaxAmount;
    private int _sequenceOrder;
    private Guid _taxRateGroupId;
    private Guid _taxRateTypeId;
    [Associate(nameof(_taxRateTypeId))]
    private TaxRateType _taxRateType;

    public TaxRateGroupType() { }

    public TaxRateGroupType(Guid id) : base(id) { }

    public TaxRateGroupType(Guid id, Guid taxRateGroupId, Guid taxRateTypeId, bool isTieredTax, bool isTaxOnTax, decimal? fromTaxableAmount, decimal? toTaxableAmount, decimal? additionalTaxAmount, int sequenceOrder, SqlBinary timeStamp)
      : base(id)
    {
      _taxRateGroupId = taxRateGroupId;
      _taxRateTypeId = taxRateTypeId;
      _isTieredTax = isTieredTax;
      _isTaxOnTax = isTaxOnTax;
      _fromTaxableAmount = fromTaxableAmount;
      _toTaxableAmount = toTaxableAmount;
      _additionalTaxAmount = additionalTaxAmount;
      _sequenceOrder = sequenceOrder;
      TimeStamp = timeStamp;

      // The range flag is not a constructor argument; it is derived here. Example: from 0 and to
      // 1000 gives true, while to 0 or a null bound leaves it false.
      if (_fromTaxableAmount.HasValue && _toTaxableAmount.HasValue && _toTaxableAmount != 0)
        _isRequiresFromToRange = true;
    }

    #region Properties

    public bool IsRequiresFromToRange
    {
      get => _isRequiresFromToRange;
      set
      {
        // Turning the range off first clears both bounds through their setters, and each setter
        // notifies only if its value changed. Turning it on keeps the existing bounds.
        if (!value)
        {
          FromTaxableAmount = null;
          ToTaxableAmount = null;
        }

        _isRequiresFromToRange = value;
        // Raised on every assignment, even when the flag did not change.
        OnPropertyChanged(nameof(IsRequiresFromToRange));
      }
    }

    public bool IsTieredTax
    {
      get => _isTieredTax;
      set => Set(ref _isTieredTax, value);
    }

    public bool IsTaxOnTax
    {
      get => _isTaxOnTax;
      set => Set(ref _isTaxOnTax, value);
    }

    public decimal? FromTaxableAmount
    {
      get => _fromTaxableAmount;
      set
      {
        // Uses nullable comparison, so null to null counts as no change and null to 0 counts as a
        // change.
        if (_fromTaxableAmount != value)
        {
          _fromTaxableAmount = value;
          OnPropertyChanged(nameof(FromTaxableAmount));
        }
      }
    }

    public decimal? ToTaxableAmount
    {
      get => _toTaxableAmount;
      set
      {
        if (_toTaxableAmount != value)
        {
          _toTaxableAmount = value;
          OnPropertyChanged(nameof(ToTaxableAmount));
        }
      }
    }

    public decimal? AdditionalTaxAmount
    {
      get => _additionalTaxAmount;
      set
      {
        if (_additionalTaxAmount != value)
        {
          _additionalTaxAmount = value;
          OnPropertyChanged(nameof(AdditionalTaxAmount));
        }
      }
    }

    public int SequenceOrder
    {
      get => _sequenceOrder;
      set => Set(ref _sequenceOrder, value);
    }

    public Guid TaxRateGroupId
    {
      get => _taxRateGroupId;
      set => Set(ref _taxRateGroupId, value);
    }

    public Guid TaxRateTypeId
    {
      get => _taxRateTypeId;
      set => Set(ref _taxRateTypeId, value);
    }

    public TaxRateType TaxRateType
    {
      get => _taxRateType;
      // Can be set only inside this assembly, and setting it does not update TaxRateTypeId.
      internal set
      {
        if (_taxRateType != value)
        {
          _taxRateType = value;
          OnPropertyChanged(nameof(TaxRateType));
        }
      }
    }

    /// <summary>
    /// The explicit interface view returns the same object, which is null until the association is
    /// loaded.
    /// </summary>
    ITaxRateType ITaxRateGroupType.TaxRateType => _taxRateType ;

    #endregion Properties
  }
}
