/*
 * Multisample levels as ordinal codes, not counts: MultiSample4 is 2 and MultiSample16 is 4.
 */
namespace LormeNix.Utilities.Renderer {

	public enum ImageOutputMultiSamples
	{
		None = 0,
		MultiSample2 = 1,
		MultiSample4 = 2,
		MultiSample8 = 3,
		MultiSample16 = 4,
	}
}
