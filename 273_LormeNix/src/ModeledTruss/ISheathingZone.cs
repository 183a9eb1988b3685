/*
 * Read-only description of one sheathing region: its outline, ply count, material, area, quantity
 * and whether it is on the front.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss
{
	public interface ISheathingZone
	{
		int ZoneIndex { get; }
		Polygon2D Points { get; }
		int Plies { get; }
		IMaterial Material { get; }
		float Area { get; }
		float Quantity { get; }
		bool IsFront { get; }
	}
}
