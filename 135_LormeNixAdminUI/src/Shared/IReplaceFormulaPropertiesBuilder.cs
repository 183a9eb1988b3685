using System.Collections.Generic;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Provides the list of properties to be replaced in a formula.
    /// </summary>
    public interface IReplaceFormulaPropertiesBuilder
    {
        /// <summary>
        /// Gets the formula properties to replace.
        /// </summary>
        /// <value>
        /// The formula properties to replace.
        /// </value>
        IEnumerable<KeyValuePair<string, string>> FormulaPropertiesToReplace { get; } 
    }
}
