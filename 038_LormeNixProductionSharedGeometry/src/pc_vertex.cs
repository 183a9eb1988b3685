/*
 * Declares a float x/y vertex and a vertex list; set num_vertices first, then setup_vertices
 * allocates that many new vertices.
 */
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
	/* Polygon Handling: Vertex */
	internal class pc_vertex
	{
		public float x;
		public float y;
	}


	/* Polygon Handling: Vertex List */
	internal class pc_vertex_list
	{
		public int num_vertices;
		public pc_vertex[] vertex;

		public void setup_vertices()
		{
			vertex = new pc_vertex[num_vertices];

			for (int i = 0; i < num_vertices; i++)
				vertex[i] = new pc_vertex();
		}
	}
}
