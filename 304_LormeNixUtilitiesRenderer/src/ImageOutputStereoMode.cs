/*
 * Stereo output mode: zero is the default, one a red-cyan anaglyph.
 */
namespace LormeNix.Utilities.Renderer {

	public enum ImageOutputStereoMode
	{
		Default				= 0,
		RedCyanAnaglyph	    = 1,
	}
}
