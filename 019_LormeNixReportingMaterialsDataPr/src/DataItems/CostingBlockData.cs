/*
 * Read-only holder pairing a business level and a cost group with an effective date. The
 * constructor stores all three exactly as passed, and the getters return them unchanged.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
  public class CostingBlockData
  {
    private string _businessLevel;
    private string _costGroup;
    /// <summary>
    /// Kept as passed, with no change to its time of day or Kind.
    /// </summary>
    private DateTime _effectiveDate;

    #region construction
    public CostingBlockData(string businessLevel, string costGroup, DateTime effectiveDate)
    {
      _businessLevel = businessLevel;
      _costGroup = costGroup;
      _effectiveDate = effectiveDate;
    }
    #endregion
    public string BusinessLevel
    {
      get { return _businessLevel; }
    }
    public string CostGroup
    {
      get { return _costGroup; }
    }
    public DateTime EffectiveDate
    {
      get { return _effectiveDate; }
    }
  }
}
