/*
 * Texture filtering modes, from Point at zero to Anisotropic at two.
 */
namespace LormeNix.Utilities.Renderer {
	public enum TextureFilteringMode
	{
		Point = 0,
		Linear = 1,
		Anisotropic = 2,

	}

}
