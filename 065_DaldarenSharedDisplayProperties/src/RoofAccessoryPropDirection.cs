namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The way a roof accessory faces, as its container's properties hold it (parts 024, 088).
	/// </summary>
	public enum RoofAccessoryPropDirection
	{
		Inwards,
		Outwards,
		// Part 088: an outlooker set's blocking standing up.
		Up,
	}
}
