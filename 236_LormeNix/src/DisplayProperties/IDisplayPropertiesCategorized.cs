namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for classes that may request to display in a property grid
	/// with a setting category met.
	/// </summary>
	public interface IDisplayPropertiesCategorized : IDisplayProperties
	{
		/// <summary>
		/// Indicates the property grid setting category to use when displaying
		/// a container.
		/// </summary>
		SettingCategory SettingDefaultCategory { get; }
	}
}
