/*
 * Plate orientation directions, mostly in parallel and perpendicular pairs, with fixed values 0 to
 * 15 and None as -1.
 */
namespace LormeNix.Pieces
{
	public enum PlateOrientation
	{
		None = -1,
		ParallelToMitreLine = 0,
		PerpendicularToMitreLine = 1,
		ParallelToPlumbLine = 2,
		PerpendicularToPlumbLine = 3,
		ParallelToHighPitchedChord = 4,
		PerpendicularToHighPitchedChord = 5,
		ParallelToLowPitchedChord = 6,
		PerpendicularToLowPitchedChord = 7,
		ParallelToPrimaryWeb = 8,
		PerpendicularToPrimaryWeb = 9,
		ParallelToMainMember = 10,
		PerpendicularToMainMember = 11,
		LowerDiagonal = 12,
		UpperDiagonal = 13,
		ParallelTo45Degree = 14,
		ParallelTo135Degree = 15
	}
}
