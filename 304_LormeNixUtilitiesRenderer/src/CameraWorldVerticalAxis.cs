/*
 * Names which world axis a camera treats as vertical: X, Y or Z.
 */
namespace LormeNix.Utilities.Renderer {

	public enum CameraWorldVerticalAxis : int
	{
		X = 0,
		Y = 1,
		Z = 2,
	}

}
