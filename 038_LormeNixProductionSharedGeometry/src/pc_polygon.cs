/*
 * Holds contour vertex lists; set num_contours first, then setup_contours allocates the array and
 * fills it with empty lists.
 */
namespace LormeNix.ProductionShared.Geometry
{
	/* Polygon Handling: Polygon */
	internal class pc_polygon
	{
		public int[] hole = new int[1];
		public int num_contours;
		public pc_vertex_list[] contour;

		public void setup_contours()
		{
			contour = new pc_vertex_list[num_contours];

			for (int i = 0; i < num_contours; i++)
				this.contour[i] = new pc_vertex_list();
		}
	}
}
