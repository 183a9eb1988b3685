namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Plain values with no localized display names.
	/// </summary>
	public enum RoofAccessoryDirection
	{
		Plumb,
		Square,
	}
}
