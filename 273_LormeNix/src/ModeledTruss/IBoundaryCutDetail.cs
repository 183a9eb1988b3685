/*
 * A cut at a boundary, given as clipping planes together with a chord segment.
 */
using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss
{
	public interface IBoundaryCutDetail
	{
		IEnumerable<Plane> ClippingPlanes { get; }

		LineSeg2D ChordSegment { get; }
	}
}
