namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Which end of a chord, start or end.
	/// </summary>
	public enum ChordEnd
	{
		Start,
		End,
		// Read by part 202's mitre lines under these names: a chord's left end is its start.
		Left = Start,
		Right = End
	}
}
