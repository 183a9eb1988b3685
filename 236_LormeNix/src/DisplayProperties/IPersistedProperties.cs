using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This interface serves to provide additional description for classes intended
	/// to store persisted property data for display purposes.
	/// </summary>
	public interface IPersistedProperties
	{
		/// <summary>
		/// Returns or sets the name of the persisted properties instance being used.
		/// </summary>
		String SettingName { get; set; }

		/// <summary>
		/// Provides access to the flags that specify various access behaviors of the settings element.
		/// </summary>
		PersistedPropertiesFlags SettingFlags { get; set; }
	}
}
