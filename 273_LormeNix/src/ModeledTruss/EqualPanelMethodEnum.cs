namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values are spaced by 10, and 0 is not a member.
	/// </summary>
	public enum EqualPanelMethodEnum
	{
		HorizontalWebLength = 10,
		NumberOfDiagonalWebs = 20,
		// Read by the truss display properties (part 318) under these names.
		ESTIMATE_NUMBER_OF_WEBS,
		ESTIMATE_WEB_LENGTH,
		From_Side,
	}
}
