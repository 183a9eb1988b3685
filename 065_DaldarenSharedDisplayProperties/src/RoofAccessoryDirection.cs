namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Plain values with no localized display names.
	/// </summary>
	public enum RoofAccessoryDirection
	{
		Plumb,
		Square,
		// Part 024 converts it to the accessory container's direction.
		Inwards,
	}
}
