namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The direction in which horizontal studs are laid out.
	/// </summary>
	public enum HorizontalStudSpacingMethod
	{
		TopDown,
		BottomUp,
		MiddleOut,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		InFourths = 3,
	}
}
