/*
 * Multisampling choices coded zero to two; the values are not sample counts.
 */
namespace LormeNix.Utilities.Renderer {

	public enum MultiSamplingMode
	{
		None			= 0,
		TwoSamples	= 1,
		FourSamples	= 2,
	}

}
