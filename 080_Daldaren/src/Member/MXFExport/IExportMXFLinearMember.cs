using System.Collections.Generic;

using Daldaren.Member;

namespace Member.MXFExport
{
	/// <summary>
	/// Interface for a "Member" object
	/// </summary>
	public interface IExportMXFLinearMember
	{
		#region properties

		/// <summary>
		/// Underlying engine object of the particular member type
		/// </summary>
		Daldaren.Member.IMember Member
		{
			// Each member exposes the engine member it wraps.
			get;
		} // Member
		
		/// <summary>
		/// True if the truss-level export should create timbers for this member / in this case this 
		/// might be extraneous.
		/// </summary>
		bool CreateTimber
		{
			get;
		} // CreateTimber

		/// <summary>
		/// Absolute Length of the member
		/// </summary>
		float Length
		{
			get;
		} // Length

		/// <summary>
		/// Adjustment for the height of the particular member (could be negative) to the based on the
		/// center of the member.
		/// </summary>
		float HeightAdjustment
		{
			get;
		} // HeightAdjustment

		/// <summary>
		/// Offset of the end of the member out from the center of the wall.
		/// </summary>
		float FaceOffset
		{
			get;
		} // FaceOffset

		/// <summary>
		/// Material info override
		/// </summary>
		LinearMemberExportMaterialInfo MaterialInfo
		{
			get;
		} // MaterialInfo

		#endregion
	} // interface IExportMXFLinearMember

	/// <summary>
	/// Base interface for Custom linear member containers for MXF export
	/// </summary>
	public interface IExportMXFLinearMemberContainer : Daldaren.ServiceInterfaces.IExportMXF
	{
		#region properties

		/// <summary>
		/// Name of the "wall" - can be null
		/// </summary>
		string Name
		{
			// Callers must handle a null Name.
			get;
		} // Name

		/// <summary>
		/// Center point in job space of the start of the custom linear member
		/// </summary>
		Daldaren.Geometry.FPoint CenterStartPoint
		{
			get;
		} // CenterStartPoint

		/// <summary>
		/// Uniquesplit/level height of the custom linear member to the right
		/// </summary>
		float LevelHeight
		{
			get;
		} // LevelHeight

		/// <summary>
		/// True top of the stuff in this thing with relative member adjustments
		/// </summary>
		float JobTopHeight
		{
			get;
		} // JobTopHeight

		/// <summary>
		/// True bottom of the stuff in this thing with relative member adjustments
		/// </summary>
		float JobBottomHeight
		{
			get;
		} // JobBottomHeight

		/// <summary>
		/// Underlying engine object of the particular member type
		/// </summary>
		IMember Member
		{
			get;
		} // Member

		/// <summary>
		/// List of the contained members
		/// </summary>
		List<IExportMXFLinearMember> ContainedMembers
		{
			// These are the members that are exported for this container.
			get;
		}
		#endregion
	} // interface IExportMXFLinearMemberContainer
} // namespace Member.MXFExport
