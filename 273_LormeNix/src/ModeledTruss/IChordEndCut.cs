/*
 * A boundary cut at one end of a chord, with the point at that end.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IChordEndCut : IBoundaryCutDetail
	{
		Point2D EndPoint { get; }

		ChordEnd ChordEnd { get; }
	}
}
