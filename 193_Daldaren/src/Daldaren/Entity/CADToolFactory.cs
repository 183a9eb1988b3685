namespace Daldaren.Entity
{
	using Daldaren.Geometry;

	/// <summary>
	/// Makes the CAD tools' entities, whose classes are internal to this assembly (written from
	/// part 193's callers; no part declares it).
	/// </summary>
	public static class CADToolFactory
	{
		/// <summary>
		/// A copy of the prism (its properties and view) on a new 3D segment.
		/// </summary>
		public static ICADPrism NewCADPrism(ICADPrism cadPrism, LineSeg3D newSeg)
		{
			return new CADPrismEntity(cadPrism, newSeg);
		}
	}
}
