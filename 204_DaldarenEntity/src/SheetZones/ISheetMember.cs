using System;

using Daldaren.Geometry;
using LormeNix.DisplayProperties;

using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Materials;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// Interface for a sheet zone member.
    /// </summary>
    public interface ISheetMember :  IEntity, IEntityID, IDisplayInWallCutList, ILooseMemberReporting, IManagementAttachable
    {
        /// <summary>
        /// Writable polygon of the sheet. ValidateSheetPolygon checks it.
        /// </summary>
        Geometry.PolygonN SheetPolygon { get; set; }

        /// <summary>
        /// Read-only polygon of the sheet as seen in elevation, kept separate from SheetPolygon.
        /// </summary>
        Geometry.PolygonN ElevationViewPolygon { get; }

		/// <summary>
		/// The display properties for an entity that implementes ISheetMember as per its member type.
		/// </summary>
		DisplayPropertiesBase SheetMemberDisplayProps { get; set; }

        /// <summary>
        /// Gets the type of the member.
        /// </summary>
        /// <value>The type of the member.</value>
        MemberType MemberType { get; }
        
		/// <summary>
        /// The distance from the member's offset point to the side of the member's polygon.
        /// </summary>
        float Offset { get; }

        /// <summary>
        /// The distance along the main axis from the offset point to the sheet side.
        /// </summary>
        float Thickness { get; }

        /// <summary>
        /// Gets the value indication whether it is loose member
        /// </summary>
        bool IsLooseMember { get; set; }

        /// <summary>
        /// Gets orientation of the Sheet entity with respect to the wall. Returns horizontal if it's
        /// oriented horizontally, vertical otherwise. Horizontally includes single horizontal,
        /// double horizontal, and quad horizontal.
        /// </summary>
        SheetZoneProperties.SheetOrientationType Orientation { get; }

        /// <summary>
        /// A segment through the center of the side from the plan. For a horizontal member, it would be from
        /// the center of the outward facing side on the left end to the center of the outward facing
        /// side on the right end.
        /// </summary>
        LineSeg PlanOuterSheetSegment { get; }

        /// <summary>
        /// Moves the sheet side named by the hit detail using the given transform. It reports
        /// success as a bool.
        /// </summary>
        bool MoveSheetSide(HitTestDetail detail, Geometry.ITransform transform);

        /// <summary>
        /// Returns whether SheetPolygon is valid.
        /// </summary>
        bool ValidateSheetPolygon();

        /// <summary>
        /// Gets the material instance for the sheet member.
        /// </summary>
        IMaterial SheetMaterial { get; }

        /// <summary>
        /// Gets the material selection for the sheet member.
        /// </summary>
        NonDesignMaterialSelection MaterialSelection { get; }

        /// <summary>
        /// Gets the name of material for the sheet member.
        /// </summary>
        string SheetMaterialName { get; }

        /// <summary>
        /// Primitives to represent the member as it would be viewed flat down on floor.
        /// </summary>
        GroupPrimitive FootprintViewPrimitives { get; }

        /// <summary>
        /// Determines if the sheet member is a full sheet or not based on the member's offset and the sheet zone that owns the member.
        /// </summary>
        /// <returns>Returns true if the width of the zone polygon (in the sheet member) is equal to double of its offset, otherwise returns false.</returns>
        bool IsFullSheet { get; }

		/// <summary>
		/// Gets the plan polygon of the sheet member in local coordinates.
		/// This is the polygon of sheet member as seen in plan view.
		/// </summary>
		PolygonN LocalPlanPolygon { get; }

		/// <summary>
		/// Gets the Bottom Plate polygon region, i.e. if the sheet zone is on the primary side of the wall
		/// returns the position to be used to determine the bottom plate nailing region
		/// (opposite of elevation) and vice versa
		/// </summary>
		[Obsolete("Use BottomPlateViewPoly or BottomPoly(BottomPlateViewSide) to ensure you are getting the polygon you need.", true)]
		PolygonN BottomPoly { get; }

		/// <summary>
		/// Returns the bottom polygon with the specified perspective.
		/// </summary>
		PolygonN BottomPolygon(BottomPlateViewSide perspective);

		/// <summary>
		/// Polygon of the side of the sheet zone that is used to determine nailing to the bottom plate. i.e. if we
		/// are looking at the wall from the primary side, this would be the polygon that was used to determine
		/// nailing locations for sheets placed on the secondary side.
		/// </summary>
		PolygonN BottomPlateViewPolygon { get; }

		/// <summary>
		/// Gets the nailing region property object - use for NailingLines construction
		/// </summary>
		NailingRegionProperties NailingRegionProperties { get; }

		/// <summary>
		/// Supporting polygons for the nailing region evaluations.
		/// </summary>
		NailingRegionPolygonComponents NailingRegionSupportPolygons { get; }

		/// <summary>
		/// The collection of nailing lines that exist for this sheet
		/// </summary>
		NailingLineCollection NailingLines { get; set; }

		/// <summary>
		/// Gets the name of the containing sheet zone.
		/// </summary>
		/// <value>The name of the containing component.</value>
		string ParentComponentName { get; }

		/// <summary>
		/// For sheet members derived from sheet zones this method functions as the control method for updating sheet properties (e.g. polygon)
		/// and update the associated NailingLines.
		/// </summary>
		void RefreshNailingLines();

		/// <summary>
		/// True when the sheet is fitted on the panel in the factory (not shipped loose beside it).
		/// </summary>
		bool IsFactoryFitted { get; }

		/// <summary>
		/// The sheet's identity (IEntity's and IEntityID's are one).
		/// </summary>
		new System.Guid ID { get; }
	}
}
