namespace Daldaren.Interfaces
{
	/// <summary>
	/// determines the secure placement of the setting.
	/// </summary>
	public enum SettingAccessability
    {
        /// <summary>
        /// Numbering starts at 1, so a default of zero matches neither placement.
        /// </summary>
        User = 1,
        Global = 2,
	}
}
