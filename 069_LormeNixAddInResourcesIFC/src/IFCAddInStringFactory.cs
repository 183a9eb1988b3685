using LormeNix.Foundation.PluginsAPI;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.AddIn.Resources.IFC
{
    /// <summary>
    /// Implements a <see cref="StringFactory"/> for the AddIn plugin type.
    /// </summary>
    public class IFCAddInStringFactory : StringFactory
    {
        /// <summary>
        /// Returns an <see cref="AliasedStrings"/> containing the strings implemented for this plugin type.
        /// </summary>
        /// <returns>The <see cref="AliasedStrings"/> for the plugin type.</returns>
        public override AliasedStrings GetStrings()
        {
            // The type argument ties alias lookups to the IFCStrings keys, and the name must match
            // the base name used by AddInStrings so both accessors read the same resource set.
            return new AliasedStrings<IFCStrings>(_resourceManagerName);
        }

        /// <summary>
        /// Kept equal to the name in AddInStrings; renaming one without the other splits the
        /// lookups across two resource sets.
        /// </summary>
        private const string _resourceManagerName = "LormeNix.AddIn.Resources.IFC.IFCResources";
    }
}
