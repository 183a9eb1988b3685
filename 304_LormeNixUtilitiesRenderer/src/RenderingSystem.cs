/*
 * Rendering back ends, with Default first at value zero.
 */
namespace LormeNix.Utilities.Renderer {

	public enum RenderingSystem
	{
		Default,
		Direct3D,
		OpenGL,
		Software,
	}
}
