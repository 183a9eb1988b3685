namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Determines that <see cref="IConfigurablePropertyDisplaySetting.Filter"/> method is to include or exclude the enumerators that it was provided.
	/// </summary>
	public enum EnumToDisplayFilterType : byte
	{
		/// <summary>
		/// Use only the provided enumerators and exclude the rest.
		/// </summary>
		Include,

		/// <summary>
		/// Exclude only the provided enumerators and use the rest.
		/// </summary>
		Exclude
	}
}
