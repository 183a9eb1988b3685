/*
 * Accepts a value only when it parses as a date in the current culture and its year is 1753 or
 * later. Null, unparsable text and earlier years fail with Message.
 */
namespace LormeNix.Projects.UI.Rules
{
  using System;
  using System.Globalization;
  using System.Windows.Controls;
  using LormeNix.Foundation.UI.Validation.Rules;

  public class CheckSqlDateTimeRangeRule : RuleBase
  {
    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      if (value != null && DateTime.TryParse(value.ToString(), out var dateTime))
      {
        if (dateTime.Year >= 1753)
        {
          return ValidationResult.ValidResult;
        }
      }

      return new ValidationResult(false, this.Message);
    }
  }
}
