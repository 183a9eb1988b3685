using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LormeNix.Foundation.Validation.Rule
{
    /// <summary>
    /// Checks that a value has the format of a kind of property (an e-mail address: one '@'
    /// between a name and a dotted domain, no spaces).
    /// </summary>
    public class PropertyTypeRule
    {
        public enum PropertyType
        {
            EmailAddress
        }

        private static readonly Regex _emailAddress = new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.CultureInvariant);

        public PropertyType Type { get; set; }

        /// <summary>Null when the value has the format, else the rule it breaks (the resource id PropertyTypeRule_Invalid{Type}, with the value).</summary>
        public BrokenRule Validate(object value, CultureInfo culture)
        {
            string text = Convert.ToString(value, culture) ?? string.Empty;
            return _emailAddress.IsMatch(text) ? null : new BrokenRule("PropertyTypeRule_Invalid" + Type, new[] { text }, null);
        }
    }
}
