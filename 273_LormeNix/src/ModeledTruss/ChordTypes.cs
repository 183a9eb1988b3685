namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Undefined is 0, so an unset value reads as Undefined.
	/// </summary>
	public enum ChordTypes
	{
		Undefined,
		TopChord,
		BottomChord,
		WailingPlate,
		Web,
		AtticWall,
		AtticCeiling,
		InteriorChord,
		EndVertical,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Top_Chord = TopChord,
		Bottom_Chord = BottomChord,
	}
}
