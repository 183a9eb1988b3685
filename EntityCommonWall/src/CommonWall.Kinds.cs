using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;
using DaldarenTypes = Daldaren;

namespace Daldaren.Entity
{
    /// <summary>
    /// What each kind of wall gives of its own (part 204's wood wall overrides these): its
    /// settings, drawing, connections, heights, breaking and merging, plates, labels, reports and
    /// exports.
    /// </summary>
    public abstract partial class CommonWall
    {
        protected abstract void AddWallBreakPrimitives(GroupPrimitive gp);
        protected abstract void AddPanelEndIndicator(GroupPrimitive gp);
        public abstract bool IsConnectionOverOpeningWithoutHeader(IConnection connection);
        public abstract bool IsConnectionFromTrussOnHeaderSide(IConnection conn);
        public abstract bool IsSupportingTrussOnHeaderSide(IConnection conn);
        public abstract bool IsSupporterOnHeaderSide(IConnection conn);
        public abstract bool IsSupporterOnHeaderSide(IStructural supported, IStructural supporter, Point3D[] connectionPolygon);
        public abstract void SetLabel(ILabel l, ILabelSettings labelSettings, IJobPortalEx jobPortal);
        public abstract bool IsHeaderWithUnderStudAtConnection(IConnection conn);
        public abstract bool UpdateWallEndGaps(IWall otherWall);
        protected abstract void UpdateWallComponentsForWallStartChange(float extendLength);
        protected abstract void UpdateWallComponentsForWallEndChange(float extendLength);
        protected abstract float MaxGapBetweenOpeningAndTopOfWallForBearingIslands { get; }
        public abstract Mask HatchingMask { get; }
        public abstract bool GetOptimumBrickworkOpeningLocation(FPoint refPoint, float brickworkReveal, ref float openingLeftEdge, ref float openingRightEdge);
        public abstract void UpdatePlateMarkups();
        public abstract void ApplyDesignResults();
        public abstract bool IsSupportedByBeamPocket(IConnection conn);
        public abstract IEnumerable<IEntity> EntitiesSupportedByBeamPockets { get; }
        public abstract DrawingBuffer GetTypedDrawingBuffer(ViewType viewType, DrawingBufferArgs args);
        public abstract RuntimeResourceBuffer RegisterResources();
        public abstract CommonWallProperties WallProperties { get; }
        public abstract LineSeg LeftFabricatedSegment { get; }
        public abstract LineSeg RightFabricatedSegment { get; }
        public abstract Shared.Mask GetEstimationFormulaVisibilityMask();
        public abstract Shared.Mask OpeningHeaderLabelSwitchMask { get; }
        public abstract Shared.Mask OpeningLabelSwitchMask { get; }
        public abstract Shared.Mask ReferenceLineSwitchMask { get; }
        public abstract Shared.Mask DoorSwingSwitchMask { get; }
        public abstract Shared.Mask SheathingLineSwitchMask { get; }
        public abstract Shared.Mask CladdingLineSwitchMask { get; }
        public abstract Shared.Mask PrimarySideSwitchMask { get; }
        public abstract Shared.Mask BottomPlateViewColorMask { get; }
        public abstract DisplayPropertiesBase WallDisplayProperties { get; set; }
        public abstract void PerformWallReplacementSpecifics(IWall wall);
        public abstract IWall CreateCopy();
        public abstract bool Create(LineSeg refSeg, CommonWallProperties props);
        public abstract bool ConfirmInterferenceOverlapsFraming(Point3D[] interferencePts);
        public abstract bool HandleConnections(ConnectionObjectList connections);
        public abstract bool HandleRaking();
        public abstract bool Break(Single breakPoint);
        public abstract bool CanExtendToLocation(LineSeg tempRef, int end);
        public abstract void DistributeWallEntitiesFromBrokenWall(ref IWall rightWall, LineEq refLine, FPoint breakPoint);
        public abstract IWall Merge(Daldaren.Geometry.LineSeg refSeg, IWall[] walls, IWall mergedWall);
        public abstract bool CanMergeHeaders(Daldaren.ServiceInterfaces.EntityCollection openings);
        public abstract bool InitElevationLabel(ILabel templateLabel);
        public abstract LocationLabel SetElevationLabelPosition(ILabel lbl, PointF placementPoint);
        public abstract void PrepareElevationLabels(ILabel lbl);
        public abstract void CleanUpOnAddFromOption(IEntity toAdd);
        public abstract float ShippingWeight { get; }
        public abstract float WallStudSpacing { get; }
        public abstract ServiceInterfaces.IWallLoadApplicator GetWallLoadApplicator();
        public abstract void ResetWallLoadApplicator();
        public abstract IEnumerable<LormeNix.ModeledWall.IMemberContactArea> GetMemberContactAreas();
        public abstract IEnumerable<LormeNix.ModeledWall.IWallTieDown> GetWallPanelTieDowns();
        public abstract IEnumerable<PolygonN> GetSheetBracingPolygons();
        public abstract IEnumerable<LormeNix.ModeledWall.IWallDesignGrouping> GetNotRequiringDesignGroupings();
        public abstract IEnumerable<LormeNix.ModeledWall.IWallDesignGrouping> CalculateGroupsNotRequiringDesign();
        public abstract LormeNix.Engineering.Loading.MaterialLoadingProperties WallMaterialLoadingProperties { get; }
        public abstract float NotchForBracing { get; }
        public abstract float CappingPlateThickness { get; }
        public abstract IEnumerable<LormeNix.ModeledWall.IModeledWallMember> GetBottomPlatePackers();
        public abstract Mask GetLabelSwitchMask();
        public abstract Mask GetLabelDesignTagSwitchMask();
        public abstract void ClearUserModifiedDesignableEntities();
        public abstract float HitTest(ref HitTestDetail detail);
        public abstract Mask GetSelectableTrussLines();
        public abstract StructuralType StructureType { get; }
        public abstract void RunPDSChecks(IStructureCheckSettings structureSettings);
        public abstract bool SmartMoveEdit(SmartMoveEditInfo info);
        public abstract int GetAutoCriticalPlies(IStructural s);
        public abstract string XMLTag { get; }
        public abstract String XMLPlaneCutAttribute(Enum lineID);
        public abstract float MinimumWidthOfTopPlates { get; }
        public abstract float TotalDepthOfTopPlates { get; }
        public abstract bool CappingPlateChangesWallTopHeight { get; }
        public abstract IInventoryMaterial CappingPlateMaterial { get; }
        public abstract IInventoryMaterial TopPlateMaterial { get; }
        public abstract NonDesignMaterialSelection TopPlateMaterialSelection { get; }
        public abstract IInventoryMaterial VeryTopPlateMaterial { get; }
        public abstract NonDesignMaterialSelection VeryTopPlateMaterialSelection { get; }
        public abstract bool SupportedByBearingAssembly(IStructural supported, out bool supportedByVerticalMember, out List<IMaterial> bearingMaterials);
        public abstract Mask GetSelectableHipInfillTopExtentLines();
        public abstract Mask GetSelectableHipInfillBottomExtentLines();
        public abstract float ElevationReferenceHeight { get; }
        public abstract List<IslandData> GetIslandsForSupportingLedgerLocations(Point3D[] polygon, float defaultSpacing, float supportWidth, float startOffset, float endOffset);
        public abstract Mask GetSelectableLedgerLines();
        public abstract bool SelectableElevationReferenceObject { get; }
        public abstract Geometry.PolygonN EntityPlanPolygon { get; }
        public abstract Mask GetSelectablePlaneLines();
        public abstract Daldaren.ServiceInterfaces.ExportObjectType ExportType { get; }
        public abstract IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, Guid viewedEntityID);
        public abstract IMaterial SupporterMaterialForTieDown(IBearing bearing);
        public abstract bool RemoveComponentByConnectionObject(ConnectionObject connObj);
        protected abstract bool Butt(WallInputEnd end, IWall otherWall, bool wallInput, bool reverseCorner);
        public abstract LineEq SheathingLine { get; }
        protected abstract bool Overlap(WallInputEnd end, IWall otherWall);
        public abstract Mask GetDimensionContainerMask(IEntity entity);
        public abstract Dictionary<Guid, string> GetDimensionContainerList();
        public abstract LineEq BrickworkOuterLine { get; }
        public abstract void RemoveTopCappingPlate();
        public abstract bool ContactSurfaceIsPhysical(bool wallTop, Point3DArray points);
        public abstract FabricationType WallFabricationType { get; }
        public abstract WallTypeCorneringPriority WallCorneringPriority { get; }
        public abstract ReportTableCollection GetReportData();
        public abstract IAllowLedgerInput LinkingParent { get; }
        public abstract ComponentShape[] PlanComponentShapes { get; }
        public abstract IShearPanelComponent CreateShearPanelComponent(ShearPanelProperties props, ref string message);
        public abstract List<ReportMetafileData> ReportMetafileData { get; }
        public abstract IOpeningInformation[] WallOpenings { get; }
        public abstract WallMemberProductionScheme MemberProductionScheme { get; }
    }
}
