/*
 * Extends the building code settings with floor, roof and attic load values, an occupancy
 * category, and the richer North American loading standard settings.
 */
using System;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.Defaults
{


	public interface INABuildingCodeSettings: IBuildingCodeSettings, ICloneable
	{
		double FloorBottomChordLiveLoad { get; set; }
		double FloorBottomChordDeadLoad { get; set; }
		double RoofTopChordLiveLoad { get; set; }
		double RoofTopChordDeadLoad { get; set; }
		double AtticCeilingDeadLoad { get; set; }
		double AtticFloorLiveLoad { get; set; }
		double AtticFloorDeadLoad { get; set; }
		double AtticWallDeadLoad { get; set; }
		OccupancyCategory OccupancyCategory { get; set; }
		/// <summary>
		/// This hides the base LoadingStandard, so code holding only an IBuildingCodeSettings
		/// reaches the base property instead.
		/// </summary>
		INALoadingStandardSettings LoadingStandard { get; }
	}
}
