/*
 * Stores persisted settings for chord-end fixity: the matrix fixity choice, a minimum span and an
 * auto-fix flag. It also carries a setting name, flags and a uniqueness marker. A version byte is
 * stamped when an instance is built, and it is checked again after deserialization. The static
 * ExcludeFixAllPitchBreaks switch is shared by every instance and is not part of Initialize, Copy
 * or serialization state.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class FixityModel : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
	{
		private ChordEndFixities  _cefChordEndFixityForMatrix;
		private float             _minSpanForFixedPitchBreaksOrHeels;
		private bool              _autoFixUnstables;
		private PersistedPropertiesFlags _settingFlags;
		private string            _settingName;
		private bool              unique;
		/// <summary>
		/// This is set to currentVersion by both constructors. Initialize does not reset it.
		/// </summary>
		private sbyte             version;
		private const sbyte       currentVersion = 1;
		
		/// <summary>
		/// This is static, so setting it affects every FixityModel at once.
		/// </summary>
		private static bool       _excludeFixAllPitchBreaks = false;
		
		public bool Unique
		{
			get { return unique; }
			set { unique = value; }
		}
		
		#region Constructors
		public FixityModel()
		{
			Initialize();

			version = currentVersion;
		}
		#endregion

		#region Serialization Methods
		/// <summary>
		/// Initialize does not set version, so it is still 0 before SetFields runs. If the stream
		/// has no version, 0 differs from 1, and the instance is marked unique.
		/// </summary>
		public FixityModel(SerializationInfo info, StreamingContext context)
		{
			Initialize();

			SerializationHelper.SetFields(this, info, context);

			// Any stored version other than 1 marks the settings as unique and stamps the current
			// version.
			if (this.version != currentVersion)
			{
				this.unique = true;
				this.version = currentVersion;
			}
		}
		#endregion
		#region Methods
		#region Virtual Methods
		/// <summary>
		/// The default matrix fixity is CEF_PIN_ALL_PITCH_BREAKS, and the setting name is the empty
		/// string rather than null.
		/// </summary>
		public virtual void Initialize()
		{
			CefChordEndFixityForMatrix = ChordEndFixities.CEF_PIN_ALL_PITCH_BREAKS;
			MinSpanForFixedPitchBreaksOrHeels = 0.0f;
			AutoFixUnstables = false;
			SettingFlags = PersistedPropertiesFlags.None;
			SettingName = string.Empty;
			Unique = false;
		}
		#endregion
		#endregion
		#region Properties
		public ChordEndFixities  CefChordEndFixityForMatrix
		{
			get {return _cefChordEndFixityForMatrix;}
			set {_cefChordEndFixityForMatrix = value;}
		}
		
		public float             MinSpanForFixedPitchBreaksOrHeels
		{
			get {return _minSpanForFixedPitchBreaksOrHeels;}
			set {_minSpanForFixedPitchBreaksOrHeels = value;}
		}
		
		public bool              AutoFixUnstables
		{
			get {return _autoFixUnstables;}
			set {_autoFixUnstables = value;}
		}

		#region IClone Members
		#region Virtual Methods
		/// <summary>
		/// Every instance field except version is copied. A copied instance therefore keeps its own
		/// version stamp.
		/// </summary>
		public virtual void Copy(FixityModel from)
		{
			if (from == null)
			{
				return;
			}
			if (this == from)
			{
				return;
			}
			CefChordEndFixityForMatrix = from.CefChordEndFixityForMatrix;
			MinSpanForFixedPitchBreaksOrHeels = from.MinSpanForFixedPitchBreaksOrHeels;
			AutoFixUnstables = from.AutoFixUnstables;
			SettingFlags = from.SettingFlags;
			SettingName = from.SettingName;
			Unique = from.Unique;
		}
		#endregion
		#region Implementation of ICloneable
		/// <summary>
		/// All fields are value types or an immutable string, so the memberwise clone is
		/// independent of the source.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
		#endregion
		#endregion
		#region Implementation of ISettingsPluginProperties
		public PersistedPropertiesFlags SettingFlags
		{
			get { return _settingFlags; }
			set { _settingFlags = value; }
		}

		public string SettingName
		{
			get { return _settingName; }
			set { _settingName = value; }
		}
		#endregion
		#endregion

		public static bool ExcludeFixAllPitchBreaks
		{
			get { return _excludeFixAllPitchBreaks; }
			set { _excludeFixAllPitchBreaks = value; }
		}

		#region ISerializable Members
		/// <summary>
		/// Fields are written directly through SerializationHelper, with no virtual hook for
		/// derived types.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
		#endregion
	}
}
