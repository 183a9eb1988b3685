/*
 * Validation rule for cover letter information bindings. When the view model requires validation,
 * it fails on a null value or on a string that is empty or whitespace. It reads the value again
 * from the binding's resolved source instead of using the value it is passed, so it needs
 * ValidationStep UpdatedValue, where WPF passes the BindingExpression. The view model is taken
 * either from the binding's DataItem directly or from the DataContext of a FrameworkElement
 * DataItem.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class RequiredSealInfoValidationRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      var bindingExpression = value as BindingExpression;
      if (bindingExpression == null)
      {
        // With other ValidationStep settings WPF passes the raw value instead of the expression,
        // so this cast yields null.
        throw new ArgumentException(string.Format("The {0} must be configured to use ValidationStep=\"UpdatedValue\".", this.GetType().Name), "value");
      }

      var viewModel = bindingExpression.DataItem as CoverLetterInformationControlViewModel;
      if (viewModel == null)
      {
        // Fallback for bindings whose source item is an element and not the view model itself.
        var element = bindingExpression.DataItem as FrameworkElement;
        if (element != null)
        {
          viewModel = element.DataContext as CoverLetterInformationControlViewModel;
        }
      }

      if (viewModel == null)
      {
        throw new ArgumentException(string.Format("The {0} can only be used on bindings that belong to a {1}.", this.GetType().Name, typeof(CoverLetterInformationControlViewModel).Name), "value");
      }

      if (!viewModel.IsValidationRequired)
      {
        return ValidationResult.ValidResult; //validation is not required so don't validate it.
      }

      // Reads the value through BindingHelper from the resolved source property, passing the
      // binding's converter and converter parameter.
      object myValue = BindingHelper.GetValue(bindingExpression.ResolvedSource, bindingExpression.ResolvedSourcePropertyName, bindingExpression.ParentBinding.Converter, bindingExpression.ParentBinding.ConverterParameter);

      // For example, "   " fails and "abc" passes, while a non-string value such as 0 passes,
      // because only null fails for non-strings.
      var valueAsString = myValue as string;
      if (valueAsString != null)
      {
        if (string.IsNullOrWhiteSpace(valueAsString))
        {
          return new ValidationResult(false, Message);
        }
      }
      else
      {
        if (myValue == null)
        {
          return new ValidationResult(false, Message);
        }
      }

      return ValidationResult.ValidResult;
    }
  }
}
