/*
 * Primitive kinds whose values equal the vertex count of each: one, two or three.
 */
namespace LormeNix.Utilities.Renderer {

	public enum PrimitiveType : int
	{
		Point			= 1,
		Line	    	= 2,
		Triangle		= 3,
	}

}
