/*
 * Maps each JobDefaultsScheme to a chosen scheme name, alongside the settings flags and name. The
 * constructor is internal, so instances are created inside this assembly. Clone and Copy each
 * leave the target with its own dictionary.
 */
using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class SchemeTemplate : ISettingsPluginProperties
	{
		internal Dictionary<JobDefaultsScheme, string> _schemeChoices;

		#region Properties
		
		public IDictionary<JobDefaultsScheme, string> AllSchemes
		{
			get{ return _schemeChoices; }
		}

		#endregion

		#region IPersistedProperties Implementation

		public PersistedPropertiesFlags SettingFlags
		{
			get{ return _settingFlags; }
			set{ _settingFlags = value; }
		}

		PersistedPropertiesFlags	_settingFlags;

		public string SettingName
		{
			get{ return _settingName; }
			set{ _settingName = value; }
		}

		string						_settingName;

		#endregion

		/// <summary>
		/// Throws KeyNotFoundException when no name has been set for that scheme type.
		/// </summary>
		public string GetSchemeName(JobDefaultsScheme schemeType)
		{
			return _schemeChoices[schemeType]; 
		}

		/// <summary>
		/// Adds the entry, or overwrites the name already set for that type.
		/// </summary>
		public void SetSchemeName(JobDefaultsScheme schemeType, string schemeName)
		{
			_schemeChoices[schemeType] = schemeName;
		
		}

		internal SchemeTemplate()
		{
			_schemeChoices = new Dictionary<JobDefaultsScheme, string>();
			SettingFlags = 0;
			SettingName = string.Empty;
		}

		public virtual Object Clone()
		{
			SchemeTemplate duplicate = (SchemeTemplate)this.MemberwiseClone();
			duplicate._schemeChoices = new Dictionary<JobDefaultsScheme, string>();
			foreach (KeyValuePair<JobDefaultsScheme, string> items in _schemeChoices)
			{
				duplicate._schemeChoices.Add(items.Key, items.Value);
			}

			return duplicate;
		}

		/// <summary>
		/// Also copies the flags and name. The Clear runs first, so entries missing from the source
		/// are removed here and Add cannot hit a duplicate key.
		/// </summary>
		public virtual void Copy(SchemeTemplate from)
		{
			if (from == null || this == from) return;

			SettingFlags = from.SettingFlags;
			SettingName = from.SettingName;
			_schemeChoices.Clear();
			foreach (KeyValuePair<JobDefaultsScheme, string> items in from._schemeChoices)
			{
				_schemeChoices.Add(items.Key, items.Value);
			}
		}
	}
}
