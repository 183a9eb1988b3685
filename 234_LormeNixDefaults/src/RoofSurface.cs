namespace LormeNix.Defaults
{
	/// <summary>
	/// Slippery roof surface
	/// </summary>
	public enum RoofSurface
	{
		/// <summary>Unobstructed slippery surface</summary>
		Unobstructed_Slippery = 0,
		/// <summary>Other</summary>
		Other = 1
	}
}
