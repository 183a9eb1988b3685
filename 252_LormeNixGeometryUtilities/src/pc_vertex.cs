/*
 * Mutable x, y coordinate pair for one clipper polygon vertex.
 */
namespace LormeNix.Geometry.Utilities
{
	internal class pc_vertex
	{
		public float x;

		public float y;
	}
}
