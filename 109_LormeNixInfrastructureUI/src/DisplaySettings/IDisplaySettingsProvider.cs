namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Provides a mechanism by which external display engines can gather basic information about types to more rapidly 
	/// define display setting families of dynamic displays.
	/// </summary>
	public interface IDisplaySettingsProvider
	{
		#region Methods

		/// <summary>
		/// Gets the display settings.
		/// </summary>
		/// <returns></returns>
		IDisplaySettings GetDisplaySettings();

		#endregion

		/// <summary>
		/// Gets a value that indicates how the provider should be applied.
		/// <see cref="DisplaySettingsPrecedence"/>
		/// </summary>
		/// <value>
		/// The display settings precedence.
		/// </value>
		DisplaySettingsPrecedence DisplaySettingsPrecedence { get; }
	}
}
