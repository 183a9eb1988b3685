/*
 * Fill modes for primitives, numbered from one; zero matches no member.
 */
namespace LormeNix.Utilities.Renderer {

	public enum PrimitiveFillMode : int
	{
		Points	    = 1, 
		Lines	    = 2,
		Solid	    = 3,
	}
}
