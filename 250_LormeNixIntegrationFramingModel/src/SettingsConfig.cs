using System.Collections.Specialized;
using System.Linq;

using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Implements the IConfig interface by reading constants from a Settings instance.
    /// Implemented as wrapper so that Settings class can be regenerated without losing customizations.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    class SettingsConfig : IConfig
    {
        /// <summary>
        /// Every wrapper reads the one shared default Settings instance, so a change to the
        /// settings is seen by all wrappers.
        /// </summary>
        private Properties.Settings appSettings = Properties.Settings.Default;

        public StringCollection ModelNames
        {
            // Returns the settings' own collection, so a caller that changes it changes the
            // settings value.
            get { return this.appSettings.ModelNames; }
        }
        public StringCollection ModelTypes
        {
            get { return this.appSettings.ModelTypes; }
        }

    }
}
