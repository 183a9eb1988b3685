/*
 * Describes a wall component that holds brickwork: its polygon, start and end offsets,
 * auto-brickwork properties and the other brickwork collinear with it.
 */
using System.Collections.Generic;

using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;

namespace Daldaren.Entity.SheetZones
{
	public interface IBrickwork : IWoodWallComponent
	{
		IEnumerable<IBrickwork> CollinearBrickwork { get; }
		float EndOffset { get; set; }
		Shared.DisplayProperties.AutoBrickworkProperties Properties { get; }
		PolygonN BrickworkPolygon { get; set; }
		float StartOffset { get; set; }
		/// <summary>
		/// Both side lines come back through out parameters; the bool reports whether they were
		/// obtained.
		/// </summary>
		bool GetSideLines(out Geometry.LineEq side1, out Geometry.LineEq side2);
		bool IsLocationWithinBrickRegion(float xLocation);
	}
}
