/*
 * Texture addressing modes; Default shares value 1 with Wrap, so the two compare equal.
 */
namespace LormeNix.Utilities.Renderer {

	public enum TextureAddressingMode
	{
		Default			= 1,
		Wrap			= 1,
		Clamp			= 2,
		Border			= 3,
		Mirror			= 4,
		MirrorHorizontal = 5,
		MirrorVertical	= 6,
	}

}
