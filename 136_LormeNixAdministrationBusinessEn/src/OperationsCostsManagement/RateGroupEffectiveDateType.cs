using System;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
  [Serializable]
  public class RateGroupEffectiveDateTypes : BaseEntity, IParentId
  {
    private Guid _rateGroupEffectiveDateId;
    private Guid _rateTypeId;

    [Associate(nameof(_rateTypeId))]
    private RateType _rateType;
    private decimal? _ratePercent;
    private decimal? _rateWorkUnit;

    public RateGroupEffectiveDateTypes() { }
    public RateGroupEffectiveDateTypes(Guid id) : base(id) { }

    /// <summary>
    /// Sets the timestamp directly rather than through a property setter, so constructing from
    /// stored data raises no change notifications.
    /// </summary>
    public RateGroupEffectiveDateTypes(Guid id, Guid rateTypeId, Guid rateGroupEffectiveDateId, decimal? ratePercent, decimal? rateWorkUnit, SqlBinary timeStamp)
      : base(id)
    {
      _id = id;
      _rateTypeId = rateTypeId;
      _rateGroupEffectiveDateId = rateGroupEffectiveDateId;
      _ratePercent = ratePercent;
      _rateWorkUnit = rateWorkUnit;
      TimeStamp = timeStamp;
    }

    public Guid RateGroupEffectiveDateId
    {
      get => _rateGroupEffectiveDateId;
      set => Set(ref _rateGroupEffectiveDateId, value);
    }

    public Guid RateTypeId
    {
      get => _rateTypeId;
      set => Set(ref _rateTypeId, value);
    }

    public RateType RateType
    {
      get => _rateType;
      internal set => Set(ref _rateType, value);
    }

    public decimal? RatePercent
    {
      // A null stored rate reads back as 0, so this getter never returns null even though the type
      // allows it.
      get => RateHelper.FormatRatePercent(_ratePercent ?? 0);
      set => Set(ref _ratePercent, value);
    }

    public decimal? RateWorkUnit
    {
      get => _rateWorkUnit;
      set => Set(ref _rateWorkUnit, value);
    }

    #region IParent<Guid> Members

    /// <summary>
    /// The parent is the effective-date entry this rate row belongs to.
    /// </summary>
    public Guid ParentId => _rateGroupEffectiveDateId;

    #endregion IParent<Guid> Members

  }
internal class RateHelper
  {
    /// <summary>
    /// Used to format rate percent value that is saved in the database for percent value 
    /// because the TypeConverter for member RatePercent in class RateGroupEffectiveDate does not work
    /// to format the rate percent of changeable Composite class when user changes the rate percent in the view. 
    /// </summary>
    public static decimal FormatRatePercent(decimal rate)
    {
      var result = default(decimal);
      // Rounds to six decimal places; for example 7.1234567 becomes "7.123457" and parses back as
      // 7.123457. Parsing uses the current culture, matching the culture ToString used.
      var rateString = rate.ToString("0.000000");
      // If parsing fails the result stays 0.
      if (decimal.TryParse(rateString, out var number))
        result = number;

      return result;
    }
  }
}
