/*
 * Lists depth buffer formats by bit depth, with Unspecified at zero.
 */
namespace LormeNix.Utilities.Renderer {

	public enum DepthBufferFormat
	{
		Unspecified = 0,
		Depth16,
		Depth24,
	}
}
