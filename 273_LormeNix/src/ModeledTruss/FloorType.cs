/*
 * Floor kinds stored in one byte, with FloorTruss as the zero value.
 */
namespace LormeNix.ModeledTruss
{
	public enum FloorType : byte
	{
		FloorTruss,
		FullBottomChord,
		PartialBottomChord,
		StackedBottomChord,
		NonStructrualStackedBottomChord
	}
}
