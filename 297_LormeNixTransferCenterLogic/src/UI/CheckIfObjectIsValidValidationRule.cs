/*
 * Validation rule that fails when the object behind a binding reports itself invalid. It finds an
 * IValidatable in the binding's resolved source or data item, or else in the value of a grid edit
 * cell, and returns that object's ValidationError as the message when IsValid is false.
 */
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.TransferCenter.Logic.UI {
  internal sealed class CheckIfObjectIsValidValidationRule : ValidationRule {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
      BindingExpression bindingExpression = value as BindingExpression;
      // If this rule already has an error on the binding, the value passes without another check,
      // so at most one error from it is listed. A value that is not a BindingExpression always
      // passes.
      if(bindingExpression != null && (bindingExpression.ValidationErrors == null || !bindingExpression.ValidationErrors.Select(e => e.RuleInError).OfType<CheckIfObjectIsValidValidationRule>().Any())) {
        IValidatable validatable = bindingExpression.ResolvedSource as IValidatable ?? bindingExpression.DataItem as IValidatable;
        if(validatable == null) {
          var editCell = bindingExpression.DataItem as DevExpress.Xpf.Grid.EditGridCellData;
          if(editCell != null) {
            validatable = editCell.Value as LormeNix.TransferCenter.SharedTypes.MetaData.IValidatable;
          }
        }
        if(validatable != null && !validatable.IsValid) {
          return new ValidationResult(false, validatable.ValidationError);
        }
      }
      return ValidationResult.ValidResult;
    }
  }
}
