/*
 * A ceiling block's extent, given as a begin X and an end X.
 */
namespace LormeNix.ModeledTruss
{
	public interface IHangingBeamCeilingBlockData
	{
		float BeginX { get; }

		float EndX { get; }
	}
}
