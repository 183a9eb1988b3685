/*
 * Kinds of truss member; Undefined is 0, so an unset value reads as Undefined.
 */
namespace LormeNix.ModeledTruss
{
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
	}
}
