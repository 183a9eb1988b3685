/*
 * Plain mutable containers for PolygonClipper input and output: a polygon holds an array of
 * contours, each a vertex list, and the setup methods allocate those arrays from the count fields,
 * so counts must be set first.
 */
namespace LormeNix.Geometry.Utilities
{
	internal class pc_vertex_list
	{
		public int num_vertices;

		public pc_vertex[] vertex;

		public void setup_vertices()
		{
			vertex = new pc_vertex[num_vertices];
			for (int i = 0; i < num_vertices; i++)
			{
				vertex[i] = new pc_vertex();
			}
		}
	}
	internal class pc_polygon
	{
		public int num_contours;

		public pc_vertex_list[] contour;

		public int[] hole = new int[1];

		public void setup_contours()
		{
			contour = new pc_vertex_list[num_contours];
			for (int i = 0; i < num_contours; i++)
			{
				contour[i] = new pc_vertex_list();
			}
		}
	}
	internal class pc_extpolyset
	{
		public int num_extpolys;

		public pc_vertex_list[] extpolys;
	}
}
