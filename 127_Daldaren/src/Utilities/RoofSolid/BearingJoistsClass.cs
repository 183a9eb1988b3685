/*
 * Plain holder for joists, a plan segment and a top height.
 */
namespace Daldaren.Utilities.RoofSolid
{
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;

	public class BearingJoistsClass
	{
		public EntityCollection joists;
		public LineSeg segment;
		public float topHeight;
	}
}
