/*
 * One hanging beam end's butt cut and cut pitch.
 */
namespace LormeNix.ModeledTruss
{
	public interface IHangingBeamEndData
	{
		float ButtCut { get; }

		float CutPitch { get; }
	}
}
