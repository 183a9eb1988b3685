namespace Daldaren.Entity
{
	using Daldaren.Estimation;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;

	/// <summary>
	/// Maps a CAD entity's 2D segments between the view it was created in and the view a hit test
	/// asks about (written from part 193's callers; no part declares it).
	/// </summary>
	internal static class CADEntityHelper
	{
		/// <summary>
		/// The segment, given in the coordinates of the view the entity was created in, in the
		/// coordinates of viewType: an elevation's segment asked for in plan goes through the
		/// elevation that holds the entity; otherwise the two views share the coordinates.
		/// </summary>
		public static LineSeg GetLineSegUsingCoordsFromViewCreatedIn(EntityBase entity, ViewType viewType, LineSeg segment)
		{
			if (entity.ViewTypeCreatedIn == ViewType.Elevation && viewType == ViewType.Plan)
			{
				IEstimateCadElevation elevation = entity.FindParent<IEstimateCadElevation>();
				if (elevation != null)
					return elevation.TransformToPlanViewLineSeg(segment, false);
			}
			return segment;
		}
	}
}
