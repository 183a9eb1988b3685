/*
 * A hanging beam's left and right ends, each with end cut data and ceiling block data.
 */
namespace LormeNix.ModeledTruss
{
	public interface IHangingBeamData
	{
		IHangingBeamEndData LeftEndData { get; }

		IHangingBeamCeilingBlockData LeftCeilingBlockData { get; }

		IHangingBeamEndData RightEndData { get; }

		IHangingBeamCeilingBlockData RightCeilingBlockData { get; }
	}
}
