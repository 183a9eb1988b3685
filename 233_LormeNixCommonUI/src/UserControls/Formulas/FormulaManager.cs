/*
 * Gives the client access to stored formulas and hands storage work to the FormulaManagerBC that
 * ManagerBCMapper returns on each call. Formulas loads every stored formula on first read,
 * refreshes each through the admin sync manager and caches the result in _formulas. Refresh
 * reloads that cache together with the business component's dynamic property manager. Save and
 * delete tell new formulas from stored ones by comparing the formula's TimeStamp with
 * _newTimeStamp.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public class FormulaManager : IFormulaManager
  {
    #region Public Constructors

    public FormulaManager()
    {
    }

    #endregion // Public Constructors

    #region IFormulaManager Members

    public IEnumerable<Formula> Formulas
    {
      get
      {
        // Loads only when nothing is cached; after that the same list is returned until Refresh
        // reloads it or DeleteFormula removes an entry.
        if (_formulas == null)
          PopulateFormulas();

        return _formulas;
      }
    }

    public DynamicPropertyManager DynamicPropertyManager =>
      ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().DynamicPropertyManager;

    public IEnumerable<BrokenRule> SaveFormula(Formula formula)
    {
      if (formula == null)
        throw new ArgumentNullException(nameof(formula));

      var rootManager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();
      // A formula whose TimeStamp equals _newTimeStamp is inserted, and any other timestamp leads
      // to an update; the broken rules from either call are returned.
      return !formula.TimeStamp.Equals(_newTimeStamp)
               ? rootManager.Update(formula)
               : rootManager.Insert(formula);
    }

    public IEnumerable<BrokenRule> DeleteFormula(Formula formula)
    {
      if (formula == null)
        throw new ArgumentNullException(nameof(formula));

      // A formula that was never stored has nothing to delete, so an empty rule list is returned
      // without calling the business component.
      if (formula.TimeStamp.Equals(_newTimeStamp))
        return new List<BrokenRule>();

      var rootManager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();
      var brokenRules = rootManager.Delete(formula);
      // The cached entry is removed only when the deletion reported no broken rules, either as
      // null or as an empty sequence; if nothing is cached yet there is nothing to remove.
      if (_formulas != null && (brokenRules == null || brokenRules.Count() == 0))
      {
        _formulas.Remove(formula);
      }
      
      return brokenRules;
    }

    public void Refresh()
    {
      // Reloads the formulas first, then refreshes the dynamic property manager.
      PopulateFormulas();
      ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().RefreshDynamicPropertyManager();
    }

    public bool IsFormulaInLaborCostCalculation(Guid formulaId)
    {
      var managerBC = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();
      // Asks the business component using the default data context.
      return managerBC.IsFormulaInLaborCostCalculation(DataContextBuilder.DefaultContext, formulaId);
    }

    #endregion // IFormulaManager Members

    #region Private Methods

    private void PopulateFormulas()
    {
      _formulas = new List<Formula>();
      var list = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().GetAllItems().Cast<Formula>();
      foreach (var f in list)
      {
        // Each loaded formula goes through the admin sync refresh before being copied into the
        // cache.
        _syncManager.AdminRefreshEntityEx(f, null);
      }
      CloningHelper.CopyListElements(list.ToList(), _formulas);
    }

    #endregion // Private Methods

    #region Private fields

    private readonly IAdminSyncManager _syncManager = new AdminSyncManager();
    /// <summary>
    /// An eight-byte SqlBinary, shared by all instances and used only as the TimeStamp value that
    /// marks an unsaved formula.
    /// </summary>
    private readonly static SqlBinary _newTimeStamp = new SqlBinary(new byte[8]);
    private List<Formula> _formulas;

    #endregion // Private fields
  }
}
