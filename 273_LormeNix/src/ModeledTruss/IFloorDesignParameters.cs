/*
 * Floor dead and live loads, each given separately for TC and BC.
 */
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ModeledTruss
{
	public interface IFloorDesignParameters
	{
		float FloorTCDeadLoad { get; }

		float FloorBCDeadLoad { get; }

		float FloorTCLiveLoad { get; }

		float FloorBCLiveLoad { get; }
	}
}
