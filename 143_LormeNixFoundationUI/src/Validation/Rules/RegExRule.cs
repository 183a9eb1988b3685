using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    /// <summary>
    /// Expression is matched against the value as a string; a null value reads as empty.
    /// Regex.IsMatch throws when the pattern is null.
    /// </summary>
    [Serializable]
    public class RegExRule : RuleBase
    {
        private string _expression;

        [System.Xml.Serialization.XmlAttribute]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                _expression = value;
            }
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch(Convert.ToString(value, cultureInfo) ?? string.Empty, Expression))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
