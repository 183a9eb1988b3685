namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The direction in which horizontal studs are laid out.
	/// </summary>
	public enum HorizontalStudSpacingMethod
	{
		TopDown,
		BottomUp,
		MiddleOut
	}
}
