/*
 * Adds a hoist zone's id and segment to its mass, capacity and label breakout option.
 */
using System;
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss
{
	public interface IHoistZoneTrussData :IHoistZoneBasics
	{
		Guid HoistZoneID { get; }

		LineSeg2D HoistSegment { get; }
	}
}
