using LormeNix.DisplayProperties;
using System;

namespace LormeNix.Defaults
{
	// The intention for this class is to remain simple. If a plugin has connector-wide options that
	// need to be saved, it will go here. I envision that in the ConnectorOptionsCollection class of
	// an individual plugin, an IConnectorOptions object will be created to reference the plugin's
	// connector defaults for each connector.

	// Keep in mind that non-plugins (core software) may also use ConnectorOptionsCollection to persist
	// connector defaults when a plugin ceases to operate.

	// An "External" connector is a human connector (NA) or pushout (EMEA).
	// A name has been created to differentiate ConnectorOptionsCollection from LormenixConnectorOptionsCollection.

	[Serializable]
	public class ConnectorOptionsCollection : ExternalConnectionOptionsCollection, ISettingsPluginProperties
	{
        /// <summary>
        /// Settings start with no flags and a null name.
        /// </summary>
        public ConnectorOptionsCollection()
        {
        }

        /// <summary>
        /// Passes the collection to the base constructor; the setting flags and name are not taken
        /// from it and start at their defaults.
        /// </summary>
        public ConnectorOptionsCollection(ExternalConnectionOptionsCollection externalConnectionOptionsCollection) : base(externalConnectionOptionsCollection)
        {
        }

		#region ISettingsPluginProperties
		private PersistedPropertiesFlags _settingFlags;

		/// <summary>
		/// The PersistedPropertiesFlags of an object.
		/// </summary>
		public PersistedPropertiesFlags SettingFlags
		{
			get { return this._settingFlags; }
			set { this._settingFlags = value; }
		}

		/// <summary>
		/// The name related to a set of settings.
		/// </summary>
		public string SettingName
		{
			get { return this._settingName; }
			set { this._settingName = value; }
		}
		private string _settingName;
		#endregion
	}
}
