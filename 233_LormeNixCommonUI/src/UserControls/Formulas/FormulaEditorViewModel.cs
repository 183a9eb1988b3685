/*
 * Runs the formula builder on one given formula instead of the full list. Initialize(Formula)
 * stores the formula, runs the base initialization and then makes that formula the current item.
 * GetFormulas supplies the one-item list, and IsEditOnly reports true.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.Resources;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public class FormulaEditorViewModel : FormulaBuilderUCViewModel
  {
    #region Constructors

    public FormulaEditorViewModel(IFormulaBuilderUC view,
                                  IFormulaManager formulaManager,
                                  IAdminSyncManager syncManager,
                                  SavableViewModelDependencies dependencies,
                                  IBlockFormulaPropertiesBuilder blockFormulaPropertiesBuilder,
                                  ICommonDialogService commonDialogService) : base(view,
                                                                                   formulaManager,
                                                                                   syncManager,
                                                                                   dependencies,
                                                                                   blockFormulaPropertiesBuilder,
                                                                                   commonDialogService)
    {
    }

    #endregion // Constructors

    #region Public Methods

    public void Initialize(Formula formula)
    {
      if (formula == null)
        throw new ArgumentNullException(nameof(formula));

      // Set before Initialize() so that GetFormulas, if the base calls it during initialization,
      // returns this formula rather than a list holding null.
      _editFormula = formula;
      Initialize();

      // Moving to -1, before the first item, and then to the first makes the second move a real
      // position change. The collection view therefore raises its currency-change events even when
      // the first item was already current.
      Formulas.MoveCurrentToPosition(-1);
      Formulas.MoveCurrentToFirst();
    }

    #endregion // Public Methods

    #region Protected Methods

    protected override IList<Formula> GetFormulas()
    {
      // Builds a new one-item list on each call, always holding the formula passed to Initialize.
      return new List<Formula>
             {
                 _editFormula
             };
    }
    #endregion // Protected Methods

    #region Private Fields

    private Formula _editFormula;

    #endregion // Private Fields


    public override bool IsEditOnly => true;
  }
}
