/*
 * Adds uninhabitable and template flags, setting flags and name, and a dynamic jack span array to
 * the generic general settings. Initialize starts the span array at four zeros, and Copy transfers
 * each added member after the base copy.
 */
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.Objects;
using System;

namespace LormeNix.Defaults
{
	[Serializable]
	public class GeneralSettings : AlmedexGeneralSettings, ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		private bool _isUninhabitable;

		private bool _isTemplate;

		private PersistedPropertiesFlags _settingFlags;

		private string _settingName;

		/// <summary>
		/// Left out of serialization, so a deserialized instance does not get the spans from the
		/// stream.
		/// </summary>
		[NonSerialized]
		private float[] _dynamicJackSpans;

		public bool IsUninhabitable
		{
			get
			{
				return _isUninhabitable;
			}
			set
			{
				_isUninhabitable = value;
			}
		}

		public bool IsTemplate
		{
			get
			{
				return _isTemplate;
			}
			set
			{
				_isTemplate = value;
			}
		}

		public float[] DynamicJackSpans
		{
			get
			{
				return _dynamicJackSpans;
			}
			set
			{
				_dynamicJackSpans = value;
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			IsUninhabitable = false;
			IsTemplate = false;
			SettingFlags = (PersistedPropertiesFlags)0;
			SettingName = string.Empty;
			DynamicJackSpans = new float[4];
		}

		/// <summary>
		/// A null source or itself is ignored; the added members are copied only when the source is
		/// a GeneralSettings.
		/// </summary>
		public override void Copy(AlmedexGeneralSettings from)
		{
			if (from == null || this == from)
			{
				return;
			}
			base.Copy(from);
			GeneralSettings generalSettings = from as GeneralSettings;
			if (generalSettings != null)
			{
				IsUninhabitable = generalSettings.IsUninhabitable;
				IsTemplate = generalSettings.IsTemplate;
				SettingFlags = generalSettings.SettingFlags;
				SettingName = generalSettings.SettingName;
				// The array is copied so each object keeps its own spans.
				DynamicJackSpans = generalSettings.DynamicJackSpans == null ? null : (float[])generalSettings.DynamicJackSpans.Clone();
			}
		}

		public PersistedPropertiesFlags SettingFlags
		{
			get
			{
				return _settingFlags;
			}
			set
			{
				_settingFlags = value;
			}
		}

		public string SettingName
		{
			get
			{
				return _settingName;
			}
			set
			{
				_settingName = value;
			}
		}
	}
}
