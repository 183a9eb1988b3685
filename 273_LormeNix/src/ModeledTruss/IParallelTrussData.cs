/*
 * Relates a truss to a parallel one by side, orientation, start offset and distance.
 */
namespace LormeNix.ModeledTruss
{	
	public interface IParallelTrussData
	{
		IModeledTruss Truss { get; }
		bool IsOnLeftSide { get; }
		bool SameOrientation { get; }
		float StartPointOffset { get; }
		float ParallelDistance { get; }
	}
}
