/*
 * Gives the sheathing polygon, sheath area, ply count and material.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss
{
	public interface ISheathingData 
	{
		Polygon2D SheathingPoints { get; }
		SheathArea SheathingArea { get; }
		int SheathingPly { get; }
		IMaterial SheathingMaterial { get; }
	}
}
