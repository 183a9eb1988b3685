/*
 * Keeps a single MVNotificationEnum choice, which Initialize sets to
 * ApplyChangesToVariantWithoutPrompt, along with the name and flags that ISettingsPluginProperties
 * asks for. Clone returns a shallow copy, and Copy takes only the notification value from another
 * instance, returning early for null or the same object.
 */
using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
	/// <summary>
	/// Motion Variants settings.
	/// </summary>
	[Serializable]
	public class MVSettings : ISettingsPluginProperties, ICloneable
	{
		#region Data

		#region Private
		private MVNotificationEnum			_mVNotification;
		#endregion Private
		
		#region Public

		#endregion Public
		#endregion Data

		#region Constructors

		public MVSettings()
		{
			Initialize();
		}
		#endregion
		
		#region public methods

		public void Initialize()
		{
			_mVNotification			= MVNotificationEnum.ApplyChangesToVariantWithoutPrompt;
		}

		public MVNotificationEnum MVNotification
		{
			get { return _mVNotification; }
			set { _mVNotification = value; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
      
		public void Copy(MVSettings from)
		{
			if(from == null)
				return;

			if(this == from)
				return;
				
			// SettingName and SettingFlags are not copied, so this instance keeps its own plugin
			// name and flags.
			MVNotification				= from.MVNotification;
		}

		#endregion

		#region ISettingsPluginProperties Members

		private PersistedPropertiesFlags _settingFlags;
		public PersistedPropertiesFlags SettingFlags
		{
			get { return _settingFlags; }
			set { _settingFlags = value; }
		}

		private string _settingName;
		public string SettingName
		{
			get { return _settingName; }
			set { _settingName = value; }
		}

		#endregion
	}
}
