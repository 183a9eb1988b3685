/*
 * Validation rule that requires a sub-category only when the current formula's category is the
 * model list item. Any other category, no category, or a missing FormulaBuilderUCViewModel context
 * passes.
 */
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Common.UI.UserControls.Formulas.Rules
{
  public class FormulaSubCategoryRequiredRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      var context = Context.DataSource as FormulaBuilderUCViewModel;
      var subCategory = value as ApplicationSelectionListItem;
      if (context != null && context.CurrentFormula != null)
      {
        // A value that is not an ApplicationSelectionListItem counts as missing, because the
        // as-cast yields null.
        if (context.CurrentFormula.CategoryId != null
            && context.CurrentFormula.CategoryId.Value == FormulaManagerBC.Constants.ModelListItemId
            && subCategory == null)
        {
          return new ValidationResult(false, Message);
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
