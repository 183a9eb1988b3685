namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// A common interface for comparing proxies.
	/// </summary>
	public interface IDisplaySettingProxy
	{
		/// <summary>
		/// The wrapped model instance that the display settings apply to.
		/// </summary>
		object Component { get; }

		/// <summary>
		/// The settings describing how Component's properties are shown.
		/// </summary>
		IDisplaySettings DisplaySettings { get; }
	}
}
