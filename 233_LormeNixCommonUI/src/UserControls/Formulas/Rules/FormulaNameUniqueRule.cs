/*
 * Validation rule that fails with its Message when another formula in the builder's FormulasSource
 * already has the entered name. It checks only when the rule's data source is a
 * FormulaBuilderUCViewModel with a current formula; otherwise every value passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Common.UI.UserControls.Formulas.Rules
{
  public class FormulaNameUniqueRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      var context = Context.DataSource as FormulaBuilderUCViewModel;
      // The value must be a non-null string. It is trimmed, so " Total " is checked as "Total",
      // while stored names are compared untrimmed.
      var name = ((string)value).Trim();
      if (context != null && context.CurrentFormula != null)
      {
        if (!IsFormulaNameUnique(context.FormulasSource, context.CurrentFormula, name))
        {
          return new ValidationResult(false, Message);
        }
      }

      return ValidationResult.ValidResult;
    }

    private bool IsFormulaNameUnique(IEnumerable<Formula> formulas, Formula selectedFormula, string name)
    {
      // The current formula is skipped by Id, so keeping its own name passes. Names are compared
      // ignoring case, so "Total" clashes with an existing "total".
      return formulas
        .Where(formula => formula.Id != selectedFormula.Id)
        .Where(formula => string.Compare(formula.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
        .Any()
        .Equals(false);
    }
  }
}
