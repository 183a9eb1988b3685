/*
 * Floor live loading: a distributed value, a concentrated value and the live load category.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Engineering.Loading;
using LormeNix.Loading;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IFloorLoadingData
	{
		float DistributedLiveLoad { get; }

		float ConcentratedLiveLoad { get; }

		LoadingCategoryProperties FloorLiveLoadCategory { get; }
	}
}
