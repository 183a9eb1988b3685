using LormeNix.Foundation.UI.Validation.Rules;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Utility class containing helper methods
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Captured once when the class is first used, so later changes to the thread culture do
        /// not affect rule parsing or formatting.
        /// </summary>
        private static CultureInfo _culture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Validates value using a validation rule
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <param name="rule">Validation rule</param>
        /// <returns>true if value is valid, false otherwise</returns>
        internal static bool Validate(object value, RuleBase rule)
        {
            bool isValid = true;

            // A missing rule counts as passed, so callers need not filter out nulls.
            if(rule == null) { return isValid; }

            // The cast makes the ExternalRule overload of Validate run instead of the base one.
            if (rule is ExternalRule)
            {
                isValid = (rule as ExternalRule).Validate(value, _culture).IsValid;               
            }
            else
            {
                isValid = rule.Validate(value, _culture).IsValid;
            }
            
            return isValid;
        }
    }
}
