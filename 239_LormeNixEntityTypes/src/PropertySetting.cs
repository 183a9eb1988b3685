/*
 * Internal three-way setting to include, exclude or ignore a property.
 */
namespace LormeNix.EntityTypes
{
	enum PropertySetting
	{
		/// <summary>
		/// Zero, so an unset PropertySetting defaults to Include.
		/// </summary>
		Include = 0,
		Exclude = 1,
		Ignore = 2
	}
}
