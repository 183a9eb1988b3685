/*
 * Returns the maximum text length set by the text length validation rules registered for the bound
 * dependency object's rules path, looked up in this converter's assembly; 50 is the fallback.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Converters
{
  public class GetLengthRuleConverter : IValueConverter
  {
    public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
    {
      int result = 50;

      if( value != null )
      {
        var dependencyObject = value as DependencyObject;
        if( dependencyObject != null )
        {
          var assembly = this.GetType().Assembly;
          var validationRules = RuleManager.Instance.GetRules( assembly, string.Empty, RulesPathInfo.Parse( Validator.GetRulesPath( dependencyObject ) ) );
          if( validationRules != null )
          {
            // When several text length rules match, the last one's Max wins, e.g. "30" gives 30; a
            // Max that fails to parse sets the result to 0, not 50.
            foreach( var rule in validationRules )
            {
              var textLengthValidationRule = rule as TextLengthRule;
              if( textLengthValidationRule != null )
              {
                int.TryParse( ( (RangeRule)textLengthValidationRule ).Max, out result );
              }
            }
          }
        }
      }

      return result;
    }

    public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
    {
      return value;
    }
  }
}
