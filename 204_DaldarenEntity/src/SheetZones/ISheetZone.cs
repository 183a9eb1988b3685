using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// Interface for a sheet zone.
    /// </summary>
    public interface ISheetZone : IEntity, IEntityID, IEntityParent, IEntityContainer, ISelectable, IDraw, IModify, IGeometricModifyBase, IWallEntityLabel, ISimpleModify, IWoodWallComponent
    {
        /// <summary>
        /// Determine if a mask is in this zone for purposes of driving auto zone building.
        /// </summary>
        /// <param name="layerProps">The layer properties that are defining the mask.</param>
        /// <returns>The mask of the layer and if it isn't included the according reason.</returns>
        Mask MaterialLayerMask(MaterialLayerProperties layerProps);

        /// <summary>
        /// Determine if a mask is in this zone for purposes of driving auto zone building.
        /// </summary>
        /// <param name="layer">The layer that defines the mask.</param>
        /// <returns>The mask of the layer and if it isn't included the according reason.</returns>
        Mask MaterialLayerMask(IMaterialLayer layer);

        /// <summary>
        /// Gets the properties saved in this zone.
        /// </summary>
        /// <value>The properties.</value>
        SheetZoneProperties Properties { get; }

        /// <summary>
        /// Attaches the short plus members to this zone.
        /// </summary>
        void AttachShortPlusMembers();

        /// <summary>
        /// All four points that make up the sheet zone polygon.
        /// </summary>
        PolygonN ZonePolygon { get; set; }

        /// <summary>
        /// The polygon of sheet zone in elevation view.
        /// </summary>
        PolygonN ElevationViewPolygon { get; }

        /// <summary>
        /// A distance stored to determine where the sheet members in this zone should be places (perpendicular to a edge of ZonePolygon).
        /// </summary>
        float Offset { get; }

        /// <summary>
        /// Gets the overlapped wall.
        /// </summary>
        /// <value>The overlapped wall.</value>
        IWoodWall OverlappedWall { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is system generated.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is system generated; otherwise, <c>false</c>.
        /// </value>
        bool SystemGenerated { get; }

        /// <summary>
        /// Gets a value indicating whether the zone polygon was taken from the calculated polygon.
        /// </summary>
        /// <value>
        /// <c>true</c> if the sheet zone was overridden; otherwise, <c>false</c>.
        /// </value>
        bool ZonePolyUserModified { get; set; }

        /// <summary>
        /// Adjust the polygon of the wall to reflect presence of Strapping
        /// </summary>
        /// <param name="strappingStruct">The Strappings that are overlapping with this polygon</param>
        /// <param name="includeLeftRightStrapping">Whether to include the Strappings overlapping from left and right</param>
        /// <param name="includeTopBottomStrapping">Whether to include the Strappings overlapping from top and bottom</param>
        /// <param name="wallPolygon">The polygon for this sheet zone.</param>
        PolygonN WallAdjustedPolygon(Geometry.PolygonN wallPolygon, StrappingStruct strappingStruct, bool includeLeftRightStrapping, bool includeTopBottomStrapping);

        /// <summary>
        /// When the user edits a sheet member's properties, this is called in order to ensure
        /// that the sheet member is on the proper side of the overlapped wall.
        /// </summary>
        /// <param name="sheetMember">The sheet member that needs to be moved.</param>
        void MemberEdited(ISheetMember sheetMember);

        /// <summary>
        /// A polygon of the sheet zone in plan view. If the plan view is rotated from 0,0, this will take that rotation into account.
        /// </summary>
        /// <returns>A polygon of the sheet zone in plan view.</returns>
        PolygonN CalculatePlanPolygon();
		
		/// <summary>
		/// The polygon of the sheet member as seen in local plan view coordinates.
		/// </summary>
		PolygonN LocalPlanPolygon { get; }

        /// <summary>
        /// A segment through the center of the outside face of the zone for purposes of demoing offset and finding members at a point.
        /// </summary>
        LineSeg PlanOuterSegment { get; }

        /// <summary>
        /// A segment through the center of the inside face of the zone for purposes of demoing offset and finding members at a point.
        /// </summary>
        LineSeg PlanInnerSegment { get; }

        /// <summary>
        /// The 2D LineSeg used for planview calculations.
        /// </summary>
        LineSeg PlanLineSeg { get; }

        /// <summary>
        /// Property detailing the Sheet zones creation order for use in determining primary sheets.
        /// </summary>
        byte InputOrder { get; }

        /// <summary>
        /// Resets the text for the zone, based on its children and/or parent.
        /// </summary>
        void ResetLabels();

        /// <summary>
        /// Flips all sheet zone members to the other side of the wall.
        /// This method isn't tied to Properties.PlacementReferenceSide, to ensure
        /// that user-placed sheeting maintains its intended orientation.
        /// </summary>
        /// <param name="primarySide">True if the primary side is the intended side.</param>
        void FlipPlacementSide(bool primarySide);

        /// <summary>
        /// The side on which the panel should be placed.
        /// </summary>
        ComponentPlacementReferenceSide PlacementReferenceSide { get; }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <param name="adjustWallProperties">Set to <c>true</c> if the wall properties should be checked/updated on delete.</param>
        /// <returns>True if the delete is successful.</returns>
        bool Delete(bool adjustWallProperties);

        /// <summary>
        /// Gets the auto sheet zone properties.
        /// </summary>
        AutoSheetZoneProperties AutoSheetZoneProps { get; }

        /// <summary>
        /// The sheet zone components shear resistance
        /// </summary>
        float ComponentShearResistance { get; }

        /// <summary>
        /// Updates the dims of the material layers per this sheetzone.
        /// </summary>
        void UpdateMaterialLayers();

        /// <summary>
        /// True when the overlap is stepped.
        /// </summary>
        bool IsSteppedOverlap { get; }

        /// <summary>
        /// Retrieves the offset to a layer from the overlapping wall.
        /// </summary>
        /// <param name="layer">The layer to get the offset for.</param>
        /// <returns>The offset for the layer.</returns>
        float GetLayerOffset(IMaterialLayer layer);

        /// <summary>The zone's ID: one ID for IEntity's and IEntityID's (part 283's export reads it
        /// through this interface).</summary>
        new System.Guid ID { get; }
    }
}
