/*
 * A concentrated load, given as a point, a value and a force direction; design trusses list these
 * through ConcentratedLoadInformationCollection.
 */
using LormeNix.Engineering.Loading;
using LormeNix.Geometry;
using LormeNix.Loading;

namespace LormeNix.ModeledTruss
{
	public interface IConcentratedLoadInformation
	{
		Point2D Location { get; }

		float LoadValue { get; }

		ForceDirection Direction { get; }
	}
}
