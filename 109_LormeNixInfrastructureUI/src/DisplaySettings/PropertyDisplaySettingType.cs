namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Values are fixed at 0 to 2 and may be stored or compared numerically, so do not renumber
	/// them.
	/// </summary>
	public enum PropertyDisplaySettingType
	{
		/// <summary>
		/// A property strictly defined at the property level (or a class-level hierarchy).
		/// </summary>
		Static = 0,

		/// <summary>
		/// A property whose attributes are defined via a <see cref="IConfigurableDisplaySettings"/>.
		/// </summary>
		Configurable = 1,

		/// <summary>
		/// A property who is neither configurable nor defined via attributes that is simply added to the properties collection.
		/// </summary>
		/// <remarks>
		/// A pseudo property's value will map to the value of another property.
		/// </remarks>
		Pseudo = 2
	}
}
