/*
 * Holds a count alongside an array of pc_vertex_list objects.
 */
namespace LormeNix.ProductionShared.Geometry
{
	internal class pc_extpolyset
	{
		public int num_extpolys;
		public pc_vertex_list[] extpolys;
	}
}
