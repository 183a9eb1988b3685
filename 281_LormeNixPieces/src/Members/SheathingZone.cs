/*
 * Records one sheathing zone and computes its area and fractional sheet count once, at
 * construction.
 */
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;

namespace LormeNix.Pieces.Members
{
	public class SheathingZone : ISheathingZone
	{
		public SheathingZone(int zoneIndex, bool isFront, Polygon2D points, int plies, IMaterial material)
		{
			ZoneIndex = zoneIndex;
			Points = points;
			Plies = plies;
			Material = material;
			IsFront = isFront;

			// With under three vertices, Area stays 0, so Quantity does too.
			if (points != null && points.Count > 2)
			{
				Area = Polygon2DUtils.GetPolygonArea(points);
			}

			// Non-sheet materials leave Quantity at 0; e.g. 2 plies, area 48, sheet area 32 gives
			// 3, unrounded.
			if (material is ISheet sheet && sheet.Area > 0)
			{
				// Calculate the quantity of sheets that are used on this zone based on plies.
				Quantity = (plies * Area) / sheet.Area;
			}
		}

		public int ZoneIndex { get; }
		public Polygon2D Points { get; }
		public int Plies { get; }
		public IMaterial Material { get; }
		public float Area { get; }
		public float Quantity { get; }
		public bool IsFront { get; }
	}
}
