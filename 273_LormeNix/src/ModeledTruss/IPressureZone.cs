/*
 * A zone given by location points, pitch in degrees and a description.
 */
using LormeNix.Geometry;
using LormeNix.Loading;

namespace LormeNix.ModeledTruss
{
	public interface IPressureZone
	{
		Point2D[] Location { get; }
		float PitchInDegrees { get; }
		string ZoneDescription { get; }
	}
}
