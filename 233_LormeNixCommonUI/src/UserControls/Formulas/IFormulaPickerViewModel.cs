/*
 * Formula picker view model contract that exposes the category presentation, a collection view of
 * formulas, and the selected formula.
 */
using System.ComponentModel;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.UI.UserControls.Formulas
{
    public interface IFormulaPickerViewModel
    {
        FormulaCategoriesPresentationModel FormulaCategoriesPresentationModel { get; }
        ICollectionView FormulasView { get; }

        Formula SelectedFormula { get; set; }
    }
}
