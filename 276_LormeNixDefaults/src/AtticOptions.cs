/*
 * Holds a persisted setting's flags and name plus one collar-tie butt-cut value, and is marked
 * obsolete with a note that it is kept for deserialization only.
 */
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Primitive;
using LormeNix.Geometry.Utilities;
using LormeNix.Objects;
using System;
using tpInterfaces;

namespace LormeNix.Defaults
{
	[Serializable]
	[Obsolete("For Deserialization only")]
	public class AtticOptions : ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		private PersistedPropertiesFlags _settingFlags;

		private string _settingName;

		private float _collarTieButtCut;

		/// <summary>
		/// MemberwiseClone copies all three fields, which are value types or a string, so the copy
		/// shares nothing that can be changed in place.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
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

		public float CollarTieButtCut
		{
			get
			{
				return _collarTieButtCut;
			}
			set
			{
				_collarTieButtCut = value;
			}
		}
	}
}
