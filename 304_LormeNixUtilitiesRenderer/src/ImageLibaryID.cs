/*
 * Identifies images in a library; its only entry is zero.
 */
namespace LormeNix.Utilities.Renderer {

	public enum  ImageLibaryID : int
	{
		LormeNixLogo = 0,
	}
}
