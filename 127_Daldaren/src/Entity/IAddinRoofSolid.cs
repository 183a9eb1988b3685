namespace Daldaren.Entity
{
	using Daldaren.Geometry;
	using Daldaren.Member;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// A roof member (beam, joist, fascia) as the roof solid utilities work on it: its reference
	/// line in plan and in 3D, its outline in plan and the member its saw cuts. It is an entity of
	/// the model with a label (part 088's gable end bracing labels and adds the members it makes).
	/// </summary>
	public interface IAddinRoofSolid : IEntity, IEntityLabel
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

		/// <summary>
		/// The plane of the member's top face (part 088's gable end bracing sets it, level across
		/// the member); the member is built square to it on the next Rebuild.
		/// </summary>
		Plane3D TopSurfacePlane { get; set; }

		/// <summary>
		/// Makes the member's outline, 3D line and member again from its reference line.
		/// </summary>
		void Rebuild();

		/// <summary>
		/// How the member is made (its properties' fabrication type); part 185's framing model reads it.
		/// </summary>
		Daldaren.ServiceInterfaces.FabricatedType FabricationType { get; }
	}
}
