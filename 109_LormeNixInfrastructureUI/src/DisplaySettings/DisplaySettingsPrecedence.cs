namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Indicates how an <see cref="IDisplaySettingsProvider"/>'s display settings should be applied.
	/// </summary>
	public enum DisplaySettingsPrecedence : byte
	{
		/// <summary>
		/// Use the provider's display settings and no others even if a display setting from another source is defined for a particular property or if  a display setting for one or more properties has been referenced and built in code. 
		/// 
		/// This is the default behavior.
		/// </summary>
		AlwaysUse,

		/// <summary>
		/// Apply the provider's display settings only for those properties for which a setting is not defined from another source.
		/// </summary>
		Ignore,

		/// <summary>
		/// The display settings are the material library's own (engineering properties records, part 238).
		/// </summary>
		Library
	}
}
