/*
 * Formula lookup control contract that pairs a settable view model with the selected Formula.
 */
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas
{
    public interface IFormulaLookUpUC
    {
        FormulaLookUpViewModel ViewModel { get; set; }
        Formula SelectedFormula { get; set; }
    }
}
