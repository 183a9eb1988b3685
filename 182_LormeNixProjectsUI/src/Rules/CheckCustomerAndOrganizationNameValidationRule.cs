namespace LormeNix.Projects.UI.Rules
{
  using System.Globalization;
  using System.Windows.Controls;
  using LormeNix.Foundation.UI.Validation.Rules;

  /// <summary>
  /// Validation rule that checks that a value has been supplied when creating a new organization or customer.
  /// </summary>
  public class CheckCustomerAndOrganizationNameValidationRule : RuleBase
  {
    /// <summary>
    /// Validates the specified value.
    /// <para />
    /// Returns <see cref="ValidationResult.ValidResult" /> if value is valid; otherwise returns <see cref="ValidationResult" /> with error message.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <param name="cultureInfo">The culture information.</param>
    /// <returns>
    /// A <see cref="ValidationResult" /> indicating whether the supplied value is valid or not.
    /// </returns>
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      // Only a string that is neither null nor empty passes; a non-string value is treated as
      // missing.
      var result = ValidationResult.ValidResult;

      // Whitespace alone counts as supplied, since only null and empty are rejected.
      if (string.IsNullOrEmpty(value as string))
      {
        result = new ValidationResult(false, this.Message);
      }

      return result;
    }
  }
}
