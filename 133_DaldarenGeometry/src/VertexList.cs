/*
 * Holds 2D polygon data as plain arrays: callers set a count field first, then call the matching
 * setup method, which allocates the array and fills every slot with an empty object.
 */
namespace Daldaren.Geometry
{
	class pc_vertex
	{
		public float x;
		public float y;
	}
	class pc_vertex_list
	{
		public int num_vertices;
		public pc_vertex[] vertex;

		public void setup_vertices()
		{
			// Uses whatever num_vertices holds now; zero gives an empty array, a negative count
			// throws.
			vertex = new pc_vertex[num_vertices];
			for (int i = 0; i < num_vertices; i++)
				vertex[i] = new pc_vertex();
		}
	}
	class pc_polygon
	{
		public int num_contours;
		public pc_vertex_list[] contour;
		/// <summary>
		/// Keeps its single slot; setup_contours does not resize it.
		/// </summary>
		public int[] hole = new int[1];

		public void setup_contours()
		{
			contour = new pc_vertex_list[num_contours];
			for (int i = 0; i < num_contours; i++)
				contour[i] = new pc_vertex_list();
		}
	}
	class pc_extpolyset
	{
		public int num_extpolys;
		public pc_vertex_list[] extpolys;
	}
}
