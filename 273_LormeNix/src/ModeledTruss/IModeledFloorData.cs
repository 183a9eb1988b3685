/*
 * Collects floor truss data: top chord snapping, floor zones, stacked chord counts, strongback
 * material and vertical placement, adjacent parallel trusses, floor loading and design parameters.
 */
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss.Details;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IModeledFloorData
	{
		bool SnapFullLengthTCtoLowestStep { get; }
		/// <summary>
		/// A property despite its Get prefix, while GetRibbonPolygons is a method.
		/// </summary>
		IEnumerable<IFloorZone> GetFloorZones { get; }
		int StackedTopChordCount { get; }
		int StackedBottomChordCount { get; }
		IMaterial StrongbackMaterialDefault { get; }
		StrongbackVerticalsHorizontalPlacement PlacementOfVerticalsAtStrongbackDetail { get; }
		IEnumerable<IParallelTrussData> RelatedParallelAdjacentTrusses { get; }
		IFloorLoadingData FloorLoadingData { get; }
		IFloorDesignParameters FloorDesignParameters { get; }
		IEnumerable<Polygon2D> GetRibbonPolygons();
	}
}
