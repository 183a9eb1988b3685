namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The side of its reference line a roof accessory lies on, as its container's properties hold
	/// it (part 024).
	/// </summary>
	public enum RoofAccessoryPropJustification
	{
		Left,
		Center,
		Right,
	}
}
