/*
 * Picks the point an attic measurement ends at: the left edge, the center or the right edge.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	public enum AtticMeasureTo
	{
		LeftEdge,
		Center,
		RightEdge
	}
}
