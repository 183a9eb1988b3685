/*
 * Selects a camera projection, with Orthographic as zero, the value an unset field holds.
 */
using LormeNix.Utilities.Renderer;

namespace LormeNix.Utilities.Renderer {
	public enum CameraProjectionType : int
	{
		Orthographic    = 0,
		Perspective     = 1,
	}
}
