/*
 * Checks a proposed option abbreviation or name against the job's current naming data. Each check
 * returns false for blank input, null job data, a value equal to the old one, or a value already
 * in use; abbreviations also reject any hyphen.
 */
using Daldaren.ServiceInterfaces.Options;
using System.Linq;

namespace Shared.UI.PropertyGrid.OptionManager
{
    public static class OptionManagerDataBindingUtilities
    {
        public static bool ValidateAbbreviation(string newAbbr, string oldAbbr, DisplayOptionsJobData optionsJobData)
        {
            if (string.IsNullOrWhiteSpace(newAbbr) ||
                optionsJobData == null ||
                newAbbr == oldAbbr ||
                newAbbr.Contains("-"))
            {
                return false;
            }

            // Matching uses default string equality, so it is case-sensitive: "ab" passes even
            // when "AB" exists.
            if (OptionManagerUtilities.GetCurrentNamingData(optionsJobData).Select(n => n.Abbreviation).Contains(newAbbr))  // Don't allow duplicates
                return false;

            return true;
        }

        public static bool ValidateName(string name, string oldName, DisplayOptionsJobData optionsJobData)
        {
            if (string.IsNullOrWhiteSpace(name) ||
                optionsJobData == null ||
                name == oldName)
            {
                return false;
            }

            // Names are compared exactly too, and unlike abbreviations they may contain hyphens.
            if (OptionManagerUtilities.GetCurrentNamingData(optionsJobData).Any(n => n.Name == name))   // Don't allow duplicates
                return false;

            return true;
        }
    }
}
