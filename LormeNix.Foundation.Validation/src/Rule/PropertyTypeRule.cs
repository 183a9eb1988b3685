using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LormeNix.Foundation.Validation.Rule
{
    /// <summary>
    /// Checks that a value has the format of a kind of property (an e-mail address: one '@'
    /// between a name and a dotted domain, no spaces; a phone number: digits with spaces, dots,
    /// dashes or brackets; an area code or extension: digits; a country code: digits
    /// after an optional '+').
    /// </summary>
    public class PropertyTypeRule
    {
        public enum PropertyType
        {
            EmailAddress,
            // The phone number parts that the phone number business controller (part 137) checks.
            PhoneNumber,
            PhoneAreaCode,
            CountryCode,
            PhoneExtension
        }

        private static readonly Dictionary<PropertyType, Regex> _formats = new Dictionary<PropertyType, Regex>
        {
            { PropertyType.EmailAddress, new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.CultureInvariant) },
            { PropertyType.PhoneNumber, new Regex(@"^[0-9 .()-]*[0-9][0-9 .()-]*$", RegexOptions.CultureInvariant) },
            { PropertyType.PhoneAreaCode, new Regex(@"^[0-9]+$", RegexOptions.CultureInvariant) },
            { PropertyType.CountryCode, new Regex(@"^\+?[0-9]+$", RegexOptions.CultureInvariant) },
            { PropertyType.PhoneExtension, new Regex(@"^[0-9]+$", RegexOptions.CultureInvariant) }
        };

        public PropertyType Type { get; set; }

        /// <summary>Null when the value has the format, else the rule it breaks (the resource id PropertyTypeRule_Invalid{Type}, with the value).</summary>
        public BrokenRule Validate(object value, CultureInfo culture)
        {
            string text = Convert.ToString(value, culture) ?? string.Empty;
            return _formats[Type].IsMatch(text) ? null : new BrokenRule("PropertyTypeRule_Invalid" + Type, new[] { text }, null);
        }
    }
}
