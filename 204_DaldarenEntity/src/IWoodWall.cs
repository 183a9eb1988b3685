using System.Collections.Generic;

using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall as its components, managers and reports see it (part 204's <c>WoodWall</c>):
    /// its origin, regions and panel kind, nailing lines, and the automatic blocking, sheathing and
    /// cavity filler it keeps up to date; a wall panel stacks in bundles (part 329 sorts walls by their stack).
    /// </summary>
    public partial interface IWoodWall : IWall, IEntityContainer, IStructural, ICommonWall, Daldaren.ServiceInterfaces.Stacking.IStackable
    {
        Point3D Origin { get; }

        /// <summary>The wall's components: the wall's entities as a parent and as a wall are the same.</summary>
        new IEnumerable<IEntity> Entities { get; }

        WoodWallMaterialProperties Materials { get; }

        Region2DCollection WallRegions { get; }

        bool IsWallPanel { get; }

        bool IsFloorPanel { get; }

        /// <summary>How the wall's end meets the wall there (the common wall tells).</summary>
        WallCornerType GetCornerType(WallInputEnd end);

        /// <summary>True once the wall's header contact surfaces gave one reaching past the wall's
        /// faces (an extended or cantilevered header surface).</summary>
        bool ContainsExtendedHeaderSurface { get; }

        NailingLineCollection GetNailingLines();

        NailingLineCollection GetCombinedNailingLines();

        void UpdateWallCavityFiller();

        IEnumerable<IList<IWoodWallMember>> GetUniqueHeightBlockGroups();

        float GetBlockDimHeight(IWoodWallMember block, float atX, WallAutoDimensionProperties dimProps);

        void UpdateAutomaticBlocking(out bool needRefab);

        void UpdateSeamBlocking(out bool needRefab);

        ISheetZone UpdateAutoSheathing(out bool needRefab, bool formWallEnd = false);

        // What the wall's components, members and helpers read of the wood wall (its settings, the
        // components it holds, its ends, heights and lines), as WoodWall and CommonWall give them.
        WoodWallProperties Properties { get; }
        new CommonWallProperties WallProperties { get; }
        bool IsFieldFramed { get; }
        IEditablePlates GetPlateComponent(bool getTopPlate);
        IWoodWallComponent GetComponentOfType(WoodWallComponent typeName);
        CommonStuds CommonStudsComponent { get; }
        ManuallyAddedPieces ManuallyAddedPiecesComponent { get; }
        ManuallyAddedPieces CreateManuallyAddedPiecesComponent();
        IWoodWallComponent GetEndFramingComponent(WallInputEnd end);
        ISheetZone AutoSheetZone { get; }
        IBrickwork AutoBrickwork { get; }
        void UpdateAutoBrickwork(bool updateConnectingWalls);
        bool UpdateEdgeSheathing();
        float FabricatedStartMostX { get; }
        float FabricatedEndMostX { get; }
        LineSeg LeftFabricatedSegment { get; }
        LineSeg RightFabricatedSegment { get; }
        LineEq SheathingLine { get; }
        LineEq RefLine { get; }
        float WallLength { get; }
        float TopHeight { get; }
        float BottomHeight { get; }
        // The wall's components of a type: one search, as both the wall and the container give it.
        new EntityCollection GetAllEntitiesOfType(System.Type type, bool recursive);
        WallInputEnd LeftEnd { get; }
        IWall GetConnectingWall(WallInputEnd end, out WallInputEnd otherEnd);
        bool IsCollinear(IWall otherWall, ref WallInputEnd thisEnd, ref WallInputEnd otherEnd);
        bool IsCollinear(IWall otherWall, WallInputEnd end, out WallInputEnd otherEnd);
        bool IsCollinear(IWall otherWall, out WallInputEnd sharedEnd);
        bool IsCollinear(IWall otherWall);
        bool IsCollinear(IWoodWall wall, out WallInputEnd thisEnd, out WallInputEnd wallEnd);
        float HeightAtLoc(bool atTop, int end, LineSeg locSeg);
        float HeightAtLoc(bool atTop, float locLeft, float locRight);
        bool SlopedAtLoc(bool atTop, int end, LineSeg locSeg);
        System.Collections.ArrayList BottomRakeSegments { get; }
        float GetSheathingTopHeight(WallInputEnd end);
        float GetSheathingBottomHeight(WallInputEnd end);
        Region2DCollection GetWallRegionsMinusPlates();
        PolygonN CalcSheathingPolygon(float startHoldback, float endHoldback, float btmHoldback, float topHoldback, bool overlapSteppedEdges, IMaterialLayer layer = null);
        PolygonN CalcFullHeightPolygon(float left, float right);
        List<PolygonN> RemoveWallOpeningsVerticallyFromPolygon(PolygonN poly);
        List<IWall> GetWallsAttachedToSheetZone(ISheetZone zone);
        Daldaren.Shared.Mask OpeningHeaderLabelSwitchMask { get; }
        float GetNearestStartStudLocation(float xLocation);
        float GetNearestStartStudLocation(float xLocation, out IWoodWallMember nearestMember);
        bool GetNearestStartStudLocation(float xLocation, out float studLoc);
        float GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe);
        bool GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc);
        bool GetNearestStartStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc, out IWoodWallMember nearestMember, PolygonN region = null);
        float GetNearestEndStudLocation(float xLocation);
        float GetNearestEndStudLocation(float xLocation, out IWoodWallMember nearestMember);
        bool GetNearestEndStudLocation(float xLocation, out float studLoc);
        float GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe);
        bool GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc);
        bool GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc, out IWoodWallMember nearestMember, PolygonN region = null);
        bool IsStacked { get; }
        bool IsStackable { get; }
        IntersectionJobProperties WallIntersectionProps { get; }
        void clearTopPlates(Region2DCollection availableRegions, bool standAlone, float xStart, float xEnd, float yStart, float yEnd);
        float GetAllowedTiePlateHoldback(bool isTop, bool bStart, out float xLocationInWallPoint, out IEditablePlates plate, out Daldaren.Materials.NonDesignMaterialSelection material);
        EntityTypesWallDirectLoadTransferSettings GetLibraryDirectLoadTransferSettings();
        bool IsPrimaryButtedBy(IWall wall);
        bool WallsHaveSameStudHeightAtEnds(IWoodWall otherWall, WallInputEnd thisEnd, WallInputEnd otherEnd);
        bool WallPlatesContainUserModifiedCutting { get; }
        void AlignStuds(IStudAlignmentEntity alignmentEntity);
        float BlockLength { get; }
        void RemoveUserDesignableEntities(List<Daldaren.Shared.DisplayProperties.DesignMembersProperties.MemberType> changedTypes);
        bool UserModifiedDesignableEntitiesExist();
        bool RestudAfterWallBreak { get; }
        CommonStudProperties.StudLayoutDirection StuddingDirection { get; }
        bool RemoveOuterPlateAttribute(ConnectionObject connObj, ref EntityCollection wallsNeedingRefabrication);
        bool RemoveComponentByConnectionObject(ConnectionObject connObj);
    }
}
