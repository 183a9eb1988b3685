using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

using LormeNix.TransferCenter.Logic.UI;

namespace LormeNix.TransferCenter.Logic.UISettings
{
	/// <summary>
	/// This class is responsible for storing the UI settings, loading them from permanent storage,
	/// and registering known attributes.
	/// </summary>
	sealed class UISettingsStorage
	{
		SettingsGroup _settings = new SettingsGroup((SettingsGroupXml)null);
		
		bool _isLoaded;
		readonly IConfigurationService _configService;

		public UISettingsStorage(IConfigurationService configService)
		{
			// Known groups are registered at construction so the empty settings tree is usable
			// before Load.
			_configService = configService ?? throw new ArgumentNullException("configService");

			RegisterKnownGroupsAndItems();
		}

		internal SettingsGroup Settings
		{
			[ExcludeFromCodeCoverage]
			get
			{
				return _settings;
			}
		}

		/// <summary>
		/// This method loads the settings from storage and sets up everything so that we're
		/// ready to save the settings when needed.
		/// </summary>
        internal void Load()
        {
            var settingsXml = _configService.GetUISettings();

            SettingsGroupXml groupXml = null;
            if (!string.IsNullOrEmpty(settingsXml))
            {
                try
                {
                    groupXml = SerializationHelper.StringToObject<SettingsGroupXml>(settingsXml);
                }
                catch (Exception e)
                {
                    // An unreadable settings string is logged and treated as no saved settings, so
                    // every control falls back to its defaults.
                    groupXml = null;
                    SuiteLogger.Instance.WriteWarning(
                        "Failed to read UI settings:\r\n" + ExceptionHelper.GetExceptionDescription(e));
                }
            }

            _settings = new SettingsGroup(groupXml);

            // Registration must follow the new tree, since the Scrub it ends with prunes
            // unregistered entries from the loaded XML.
            RegisterKnownGroupsAndItems();

            _isLoaded = true;
        }

        /// <summary>
		/// This method saves the settings for real.
		/// </summary>
		internal void Save()
		{
			// Does nothing before Load so an unloaded default tree never overwrites stored
			// settings.
			if (_isLoaded)
			{
				var xmlString = SerializationHelper.ObjectToString(_settings.ToGroupXml(), true);
				_configService.SetUISettings(xmlString);
			}
		}

		/// <summary>
		/// This private method scans through all UI classes, registering the controls tht
		/// they care about for settings persistence.
		/// </summary>
		void RegisterKnownGroupsAndItems()
        {
            var viewTypes = new List<Type>
            {
                typeof(SendJobsView),
                typeof(SearchJobsView),
                typeof(AddressesView)
            };

            foreach (var viewType in viewTypes)
            {
                // Each listed view must carry a SupportsSettingsPersistenceAttribute; the result
                // is used without a null check.
                var attribute = ReflectionHelper.GetCustomAttribute<SupportsSettingsPersistenceAttribute>(viewType, false);
                attribute.RegisterUISettings(_settings);
            }

            _settings.Scrub();
        }
	}
}
