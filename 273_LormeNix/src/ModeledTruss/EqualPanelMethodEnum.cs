namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values are spaced by 10, and 0 is not a member.
	/// </summary>
	public enum EqualPanelMethodEnum
	{
		HorizontalWebLength = 10,
		NumberOfDiagonalWebs = 20
	}
}
