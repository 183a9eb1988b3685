namespace Daldaren.Entity
{
	using Daldaren.Geometry;
	using Daldaren.Member;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// A roof member (beam, joist, fascia) as the roof solid utilities work on it: its reference
	/// line in plan and in 3D, its outline in plan and the member its saw cuts.
	/// </summary>
	public interface IAddinRoofSolid
	{
		LineSeg RefSeg { get; }

		LineSeg3D ReferenceEdge { get; }

		PolygonN PlanPoly { get; }

		IMember EntityMember { get; }

		RoofSolidProperties Properties { get; }

		/// <summary>
		/// The kind of member its material is checked as (shipping length).
		/// </summary>
		MaterialEntityType MaterialType { get; }

		/// <summary>
		/// Sets the end trim line of the given end from the member as trimmed.
		/// </summary>
		void ResetEndTrimLine(FaceType end);
	}
}
