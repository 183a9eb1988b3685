/*
 * Read-only hinge plate geometry: two radii, a pivot point and nail locations.
 */
using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	public interface IHingePlateInformation
	{
		float InnerRadius { get; }

		float OuterRadius { get; }

		Point2D PivotPoint { get; }

		List<Point2D> NailLocations { get; }
	}
}
