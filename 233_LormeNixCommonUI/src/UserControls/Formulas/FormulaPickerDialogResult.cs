/*
 * Holds the outcome of the formula picker dialog: whether it was confirmed, and which formula was
 * selected.
 */
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public class FormulaPickerDialogResult
  {
    #region Public Constructors

    public FormulaPickerDialogResult(bool? dialogResult, Formula selectedFormula)
    {
      _dialogResult = dialogResult;
      _formula = selectedFormula;
    }

    #endregion // Public Constructors

    #region Public properties

    /// <summary>
    /// True only when the dialog result is true; false and null both give false.
    /// </summary>
    public bool HasValue => _dialogResult ?? false;

    /// <summary>
    /// Returned as given, even when HasValue is false.
    /// </summary>
    public Formula SelectedFormula => _formula;

    #endregion // Public properties

    #region Private fields

    private readonly bool? _dialogResult;
    private readonly Formula _formula;

    #endregion // Private fields
  }
}
