using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Label settings for hoist zones, used in the job-level settings.
	/// </summary>
	[Serializable]
	public class HoistZoneLabelSettings : LabelSettingsBase
	{
		/// <summary>
		/// Base constructor for hoist zone label settings.
		/// </summary>
		public HoistZoneLabelSettings()
			: base()
		{
		}
		/// <summary>
		/// Constructor that copies the settings from another settings object.
		/// </summary>
		public HoistZoneLabelSettings(HoistZoneLabelSettings settings)
			: base(settings)
		{
		}
		/// <summary>
		/// Constructor for serialization handling.
		/// </summary>
		private HoistZoneLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	/// <summary>
	/// Hoist zone label settings, used in the job-level settings.
	/// </summary>
	[Serializable]
	public class DisplayHoistZoneLabelSettings : DisplayLabelSettingsBase
	{
		/// <summary>
		/// Base constructor for display settings
		/// </summary>
		public DisplayHoistZoneLabelSettings()
			: base()
		{
			// Each display object owns its own settings instance, and the copy constructor clones
			// its input rather than sharing it.
			ContainedProps = new HoistZoneLabelSettings();
		}
		/// <summary>
		/// Constructor for display settings that accepts settings to copy.
		/// </summary>
		public DisplayHoistZoneLabelSettings(HoistZoneLabelSettings settings)
		{
			ContainedProps = new HoistZoneLabelSettings(settings);
		}
		/// <summary>
		/// Type name that identifies the hoist zone label settings
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// The full CLR type name is used as the type identifier, so renaming or moving
				// this class changes that identifier.
				return this.GetType().ToString();
			}
		}
		/// <summary>
		/// Display name for the hoist zone label settings
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.HoistCategory1); }
		}
		/// <summary>
		/// Retrieves the base object within this display settings object
		/// </summary>
		/// <returns>The base object within this display settings object</returns>
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			// The result is null if ContainedProps holds some other settings type.
			return ContainedProps as HoistZoneLabelSettings;
		}
	}
}
