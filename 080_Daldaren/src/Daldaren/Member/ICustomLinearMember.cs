using System;
using Daldaren.ServiceInterfaces;

using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Member
{
	/// <summary>
	/// face type for CustomLinearMember, which indicates the "face" of the LinearMember where the trimming
	/// is performed
	/// </summary>
	public	enum FaceType
	{
		/// <summary>
		/// EndStart must remain 0, because the Saw routines use it as the default face and compare
		/// against it.
		/// </summary>
		EndStart=0, EndEnd, Side, Top, Bottom, Front, Back, CutStart, CutEnd, NotDefined,
		// A roof member's lower and upper end (part 127).
		Low, High,
		// Part 006's names for the start and end faces.
		Start = EndStart, End = EndEnd
	} // FaceType

	/// <summary>
	/// ICustomLinearMember objects are defined to become the core of linear members in the
	/// context of trusses and components.
	/// 
	/// A ICustomLinearMember can only have vertical or horizontal orientations which means that
	/// their local coordinate systems can only be aligned with global axes in specific ways.
	/// </summary>
	public interface ICustomLinearMember : 
		IReportInMaterialTakeoff, 
		IReportInMaterialTakeoffArea,
		IEntity,
		IReportInMaterialTakeoffLinear,
		IMemberReportableBase,
		IEntityLabel,
		IEntityParent
	{
		/// <summary>
		/// The projection primitives are appended to the group that is passed by reference.
		/// </summary>
		void AddProjectionPrimitives(ref GroupPrimitive primitives, Mask switchMask, Mask coreColorMask);
		// --- Trimming ---
				
		/// <summary>
		/// Trims the member so that the ends are the intersection of the member with these lines.
		/// Returns the bevel lines if there is a bevel.
		/// </summary>
		/// <param name="trimLine1"></param>
		/// <param name="trimLine2"></param>
		/// <returns></returns>
		bool TrimMemberToLines(LineEq trimLine1, LineEq trimLine2, FaceType theFaceToBevel);

		
		/// <summary>
		/// Trims this member to the given line.
		/// </summary>
		/// <param name="trimToLine"></param>
		/// <returns></returns>
		bool TrimMemberToLine(LineEq trimToLine, FaceType extendEnd);

		/// <summary>
		/// Clips the end of a member at a given plane and the resulting cut will have a
		/// given material remaining on the respective face.
		/// </summary>
		/// <param name="thePlane">
		/// the plane the member is clipped to
		/// </param>
		/// <param name="planeID">
		/// the ID of the grid plane.  This will be use to look up the cut when
		/// updating it to a new plane.
		/// </param>
		/// <param name="materialDepth">
		/// The thickness of the cut.  Specifies how far along the normal node vector the
		/// resulting cut plane will be resulting in the material remaining thickness.
		/// </param>
		/// <param name="theFace">
		/// Which end of the member the cut will be on.
		/// </param>
		/// <param name="plumbStart">
		/// When clipping the start, should the clipping plane be plumb?
		/// </param>
		/// <param name="plumbEnd">
		/// When clipping the end, should the clipping plane be plumb?
		/// </param>
		/// <param name="errorMessageID"></param>
		/// <returns></returns>
		bool ClipMemberToPlane(Plane3D thePlane, System.Guid planeID, float materialDepth, 
			FaceType theFace, bool plumbStart, bool plumbEnd, 
			ref Daldaren.LocalizedStrings.Strings.ID errorMessageID);
		
		/// <summary>
		/// Return the length of the member.
		/// </summary>
		/// <returns></returns>
		
		float Length { get; }


		/// <summary>
		/// Return the type of the member, either HORIZONTAL or VERTICAL.
		/// </summary>
		/// <returns></returns>
		MemberType Type { get; }
		

		/// <summary>
		/// TrimExtends the member by the specified end by a given distance.
		/// </summary>
		/// <param name="distance"></param>
		/// <param name="theFace">Tells which end to extend.</param>
		/// <returns></returns>
		bool TrimExtendMemberByDistance(float distance, FaceType theFace);
		
		/// <summary>
		/// Performs a geometric transformation ie translate, rotate, scale on the member
		/// </summary>
		/// <param name="transform"></param>
		/// <returns>true if transformation was allowed and successfully applied</returns>
		new bool GeometricTransform(ITransform transform);
		
		/// <summary>
		/// Reapplies the end cuts to the custom linear. This is useful in cases
		/// where the longest linear member was replaced by a structural
		/// link piece and its end cuts need to be restored.
		/// </summary>
		/// <param name="clipPlaneEqs">
		/// The clipping planes from which to recreate the cuts.
		/// </param>
		/// <param name="clipPlaneIDs">
		/// The IDs of the clipping planes.
		/// </param>
		/// <param name="endIndex"></param>
		/// <param name="faceType">
		/// The end of the member to which to apply the cut.
		/// </param>
		void ReapplyEndCuts(System.Collections.Generic.List<Daldaren.Geometry.Plane3D> clipPlaneEqs, System.Collections.Generic.List<System.Guid> clipPlaneIDs,
			int endIndex, FaceType faceType);

		/// <summary>
		/// Gets the underlying engine member (for the cases where it is guaranteed)
		/// </summary>
		IMember Member
		{
			// Callers should rely on this only where the comment above says it is guaranteed.
			get;
		} // Member

		bool IsValidCustomLinearMemberToLabel
		{
			get;
		} // IsValidCustomLinearMemberToLabel
		/// <summary>
		/// The new keyword hides the inherited SetLabelMasks.
		/// </summary>
		new void SetLabelMasks();
	} // ICustomLinearMember
} // namespace Daldaren.Member
