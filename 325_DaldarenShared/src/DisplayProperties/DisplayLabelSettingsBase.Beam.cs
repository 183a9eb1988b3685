using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Checks a label setting may add to the template check; None asks only for the shared one.
    /// </summary>
    [Flags]
    public enum AdditionalLabelTemplateValidations
    {
        None = 0
    }

    public abstract partial class DisplayLabelSettingsBase
    {
        /// <summary>
        /// Whether a template the user typed holds only tokens of this setting.
        /// </summary>
        protected virtual bool IsLabelTemplateValid(string templateString)
        {
            return IsLabelTemplateValid(templateString, AdditionalLabelTemplateValidations.None);
        }

        /// <summary>
        /// The shared check: each &lt;token&gt; of the template is one of
        /// <see cref="ExternalTokenMap"/>'s.
        /// </summary>
        protected bool IsLabelTemplateValid(string templateString, AdditionalLabelTemplateValidations validations)
        {
            if (string.IsNullOrEmpty(templateString))
                return true;
            var tokens = ExternalTokenMap.Keys.Select(token => token.Token).ToList();
            return Regex.Matches(templateString, "<[^<>]*>").Cast<Match>().All(match => tokens.Contains(match.Value));
        }
    }
}
