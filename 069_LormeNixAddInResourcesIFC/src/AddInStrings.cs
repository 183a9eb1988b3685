using System.Resources;

using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.AddIn.Resources.IFC
{
    /// <summary>
    /// A public access point for all the strings for the plugin.
    /// </summary>
    /// <remarks>Two access methods are provided, to enable support for localized strings.</remarks>
    public static class AddInStrings
    {
        #region Static accessors

        /// <summary>
        /// Gets the localized version of the specified <see cref="IFCStrings"/>.
        /// </summary>
        /// <param name="stringID">The base <see cref="IFCStrings"/> for the desired string.</param>
        /// <returns>The localized string, if found.
        /// <para>If the string is not defined for the current localization, then the default string is returned.</para></returns>
        public static string Text(IFCStrings stringID)
        {
            // The manager is created lazily on first use. Two threads arriving together may each
            // build one, and the later assignment simply replaces the earlier.
            if (_resourceManager == null)
            {
                // Resources are read from this assembly only, so the resource base name must be
                // embedded here.
                _resourceManager = new ResourceManager(_resourceManagerName, typeof(AddInStrings).Assembly);
            }

            // The key is the enum member name, so renaming a member breaks its lookup unless the
            // resource key is renamed too. ResourceManager.GetString returns null when no culture,
            // including the neutral one, defines the key.
            return _resourceManager.GetString(stringID.ToString());
        }

        /// <summary>
        /// Returns the aliased value for the specified string, if found, or the value for the default (non-localized) resource, if not.
        /// </summary>
        /// <remarks>The alias value may differ from the localized value returned by the <see cref="Text"/> method.</remarks>
        /// <param name="stringID">The base <see cref="IFCStrings"/> for the desired string.</param>
        /// <returns>The aliased string, if found.</returns>
        public static string AliasedText(IFCStrings stringID)
        {
            // Goes through the shared Strings lookup rather than the local ResourceManager, so the
            // result can differ from Text for the same key.
            return Strings.Text(stringID);
        }

        #endregion Static accessors

        #region Fields

        /// <summary>
        /// Must stay identical to the name in IFCAddInStringFactory.
        /// </summary>
        private const string _resourceManagerName = "LormeNix.AddIn.Resources.IFC.IFCResources";

        private static ResourceManager _resourceManager;

        #endregion Fields
    }
}
