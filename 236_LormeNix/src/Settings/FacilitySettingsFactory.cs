using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Common;
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Settings
{
	/// <summary>
	/// This factory supports reading and writing facility-specific settings instances for an
	/// organizational unit. This allows application runtime settings to be persisted and restored
	/// in different operational sessions of the application.
	/// </summary>
	public sealed class FacilitySettingsFactory
	{
		/// <summary>
		/// Never null after construction; the constructor rejects null.
		/// </summary>
		private IOrganization _facility;

		/// <summary>
		/// Gets the organizational unit to which the settings being managed apply.
		/// </summary>
		public IOrganization Facility
		{
			get { return _facility; }
		}

		/// <summary>
		/// Replaced only when a context is passed to the constructor; otherwise the builder's
		/// default context is used.
		/// </summary>
		private IDataContext _context = DataContextBuilder.DefaultContext;

		public FacilitySettingsFactory(IOrganization sourceFacility, IDataContext context = null)
		{
			if (sourceFacility == null)
			{
				throw new ArgumentNullException("sourceFacility", "Must specify a valid source facility instance.");
			}

			_facility = sourceFacility;

			if (context != null)
			{
				_context = context;
			}
		}

		/// <summary>
		/// Gets the facility-specific settings that correspond to the specified IDs.
		/// </summary>
		/// <param name="facilitySettingIDs"></param>
		public List<IPersistedProperties> GetFacilitySettings(List<Guid> facilitySettingIDs)
		{
			List<IPersistedProperties> settings = new List<IPersistedProperties>();

			try
			{
				// A null list throws inside the try and yields an empty result.
				for (int i = 0; i < facilitySettingIDs.Count; i++)
				{
					// Any exception reading a setting is passed on to the caller. Missing IDs are
					// dropped, so the result can be shorter than the input.
					IPersistedProperties setting = SettingsManagerBC.Get<IPersistedProperties>(_context, facilitySettingIDs[i], _facility.Id, true);
					if (setting != null)
					{
						settings.Add(setting);
					}
				}
			}
			catch (Exception)
			{
				if (facilitySettingIDs != null)
				{
					throw;
				}
			}

			return settings;
		}

		/// <summary>
		/// Gets the specific facility-specific setting that corresponds to the
		/// specified ID.
		/// </summary>
		/// <param name="facilitySettingID"></param>
		public IPersistedProperties GetFacilitySetting(Guid facilitySettingID)
		{
			IPersistedProperties setting = null;

			try
			{
				// Returns null when no setting is stored; a failed read is passed on to the caller.
				setting = SettingsManagerBC.Get<IPersistedProperties>(_context, facilitySettingID, _facility.Id, true);
			}
			catch (Exception)
			{
				throw;
			}

			return setting;
		}

		/// <summary>
		/// Gets the general highest priority display-oriented settings as represented by the application.
		/// </summary>
		/// <returns></returns>
		public T GetDisplayFacilitySetting<T>() where T : class, ICommonFacilitySettings
		{
			return (T)GetDisplayFacilitySetting(typeof(T));
		}

		/// <summary>
		/// Gets the general highest priority display-oriented settings as represented by the application.
		/// </summary>
		/// <returns></returns>
		public ICommonFacilitySettings GetDisplayFacilitySetting(Type facilitySettingType)
		{
			ICommonFacilitySettings settingInstance = null;
			// The uninitialized instance is used only to read SettingsID; no constructor runs, so
			// SettingsID must not depend on constructor state.
			ICommonFacilitySettings defaultInstance = GetDefaultSettingInstance(facilitySettingType);
			if (defaultInstance != null)
			{
				Guid settingID = defaultInstance.SettingsID;

				IPersistedProperties persistedSettings = GetFacilitySetting(settingID);

				try
				{
					// The type needs a constructor taking the persisted properties and a
					// parameterless one; if the needed one is missing or throws, null is returned.
					if (persistedSettings != null)
					{
						settingInstance = (ICommonFacilitySettings)Activator.CreateInstance(facilitySettingType, persistedSettings);
					}
					else
					{
						settingInstance = (ICommonFacilitySettings)Activator.CreateInstance(facilitySettingType);
					}
				}
				catch (Exception)
				{
				}
			}
			return settingInstance;
		}

		private static ICommonFacilitySettings GetDefaultSettingInstance(Type settingType)
		{
			ICommonFacilitySettings defaultInstance = null;

			try
			{
				// Null when the type cannot be created this way or does not implement
				// ICommonFacilitySettings.
				defaultInstance = FormatterServices.GetUninitializedObject(settingType) as ICommonFacilitySettings;
			}
			catch (Exception)
			{
				defaultInstance = null;
			}

			return defaultInstance;
		}

		/// <summary>
		/// Sets the facility-specific settings that corresponds to the persisted properties
		/// provided for each setting specified.
		/// </summary>
		/// <param name="displaySettings"></param>
		public bool SetFacilitySettings(List<ICommonFacilitySettings> displaySettings)
		{
			bool isSaved = false;

			SettingsOwnerType ownerType = SettingsOwnerType.Facility;

			try
			{
				// Each update is written as it happens; if one throws, earlier updates stay saved
				// and false is returned. Items with no persisted properties are skipped and still
				// count as success.
				for (int i = 0; i < displaySettings.Count; i++)
				{
					ICommonFacilitySettings displaySetting = displaySettings[i];
					IPersistedProperties persistedSetting = displaySetting.GetPersistedProperties();
					if (persistedSetting != null)
					{
						// All writes are stored with the organization as owner, keyed by this
						// facility's ID.
						SettingsManagerBC.Update(_context, displaySetting.SettingsID, ownerType, _facility.Id, persistedSetting);
					}
				}
				isSaved = true;
			}
			catch (Exception)
			{
			}

			return isSaved;
		}

		/// <summary>
		/// Sets the specific facility-specific setting that corresponds to the persisted property
		/// provided for the specified setting.
		/// </summary>
		/// <param name="displaySetting"></param>
		public bool SetFacilitySetting(ICommonFacilitySettings displaySetting)
		{
			bool isSaved = false;

			SettingsOwnerType ownerType = SettingsOwnerType.Facility;

			try
			{
				IPersistedProperties persistedSetting = displaySetting.GetPersistedProperties();
				// Returns false when there is nothing to persist, unlike the list overload, which
				// treats that as success.
				if (persistedSetting != null)
				{
					SettingsManagerBC.Update(_context, displaySetting.SettingsID, ownerType, _facility.Id, persistedSetting);
					isSaved = true;
				}
			}
			catch (Exception)
			{
			}

			return isSaved;
		}

		/// <summary>
		/// Sets the facility-specific settings that corresponds to the persisted properties
		/// provided for each setting specified.
		/// </summary>
		/// <param name="settingID"></param>
		/// <param name="persistedSetting"></param>
		public bool SetFacilitySetting(Guid settingID, IPersistedProperties persistedSetting)
		{
			bool isSaved = false;

			SettingsOwnerType ownerType = SettingsOwnerType.Facility;

			try
			{
				// persistedSetting is passed through unchecked; any exception from the update is
				// reported only as false.
				SettingsManagerBC.Update(_context, settingID, ownerType, _facility.Id, persistedSetting);
				isSaved = true;
			}
			catch (Exception)
			{
			}

			return isSaved;
		}
	}
}
