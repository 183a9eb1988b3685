/*
 * Floor live and dead loads plus ceiling and wall dead loads for a simple attic.
 */
namespace LormeNix.ModeledTruss
{
	public interface ISimpleAtticLoadingInformation
	{
		float FloorLiveLoad { get; }
		float FloorDeadLoad { get; }
		float CeilingDeadLoad { get; }
		float WallDeadLoad { get; }
	}
}
