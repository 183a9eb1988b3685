/*
 * Formula builder control contract: a settable view model, instruction text insertion, and
 * selection clearing.
 */
namespace LormeNix.Common.UI.UserControls.Formulas
{
    public interface IFormulaBuilderUC
    {
        FormulaBuilderUCViewModel ViewModel { get; set; }

        void InsertInstructionText(string text);

        void ClearSelection();
    }
}
