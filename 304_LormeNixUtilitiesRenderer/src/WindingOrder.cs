/*
 * Triangle winding order; None is zero, so an unset value means no winding.
 */
namespace LormeNix.Utilities.Renderer {
	public enum WindingOrder
	{
        None = 0,
		Clockwise = 1,
		CounterClockwise = 2,
	}

}
