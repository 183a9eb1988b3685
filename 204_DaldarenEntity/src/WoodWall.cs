/*
 * Computes and caches the geometry that panel stacking uses for this wall: overall height, length,
 * thickness, manufactured height, an elevation outline and a bounding box that includes
 * factory-fitted sheet overhangs. The cached values are recomputed lazily. RefreshStackingCache
 * clears them and rebuilds length, height and manufactured height in a fixed order. The height and
 * length getters also record how far sheets extend past the outline, and
 * StackableMaxBoundingElevationPolygon reads those values later. The file also stacks blocking-row
 * indicator offsets, supplies auto-dimension and auto-blocking helpers, builds the stacking-mode
 * drawing buffer, and produces the rectangles drawn in a bundle elevation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Geometry;
using LormeNix.Foundation.Utilities.Geometry.Utilities;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.EntityTypes.BusinessEntities;
using LormeNix.EntityTypes.BusinessManagers;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API;
using LormeNix.Materials.BusinessEntities;
using LormeNix.Materials.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledWall.Interface;
using LormeNix.Settings;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.TrussBase.Interfaces;

using Daldaren.BuildingCode.Utilities;
using Daldaren.Core;
using Daldaren.Entity.Component;
using Daldaren.Entity.Conditioned;
using Daldaren.Entity.EntityPlacer;
using Daldaren.Entity.Members;
using Daldaren.Entity.MemberProblem;
using Daldaren.Entity.Panel;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Structural.Member;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Entity.Wall.Plate;
using Daldaren.EntityLabelExtension;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Properties.Wood;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Stacking;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;

using Daldaren.Woodwall.Utilities;

using DaldarenAutomationTrace;
using Stacking = Daldaren.ServiceInterfaces.Stacking;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall,
         ISelectableWithOthers
        ,IWoodWall
        ,ISimpleWall
        ,IContainCreationTagData
        ,IExportTBK
        ,IMergeableWall
        ,IStackableWallPanel
        ,IDragDropMove
        ,IAutoDimensionable
        ,IOptionableEntityHighlight
        ,IWallGlobalStudReference
        ,IProvideProductionNote
        ,IWallPlanCheckerEntity
        ,ILinkToEntity
        ,ICanProvideCuttingList
        ,IPanelMaterialEntity
        ,IRebuildWall
        ,IAttachToLayer
        ,IToolWindowDisplay
        ,IComplexStructuralMaterial
        ,IAutomationTraceOutputEntity
        ,IReviewable
        ,IModelDataProvider
        ,IValidBOMLicensing
        ,IBeamPocketLocation
        ,IElevationViewDisplayer
        ,IModelDataComplexProvider
        ,IModelDataSelectionProvider
        ,IWoodWallShared
        ,IProvideAdditionalBuildingEnvelopeSurfaces
        ,IExposesWeight
        ,IPanelLifting
        , IExposesEngineeredConstruct
        , IProvideNailingRegionComponents
        ,IInteractiveWoodWall
        ,IAutomationXmlWallOutput
        ,IDrawOrthogonalConnections
    {
        // Stacking Stuff

        float IStackable.StackableHeight
        {
            // Lazily computed: a value at or below tolerance, such as the -1 set by
            // RefreshStackingCache, means the cache is empty. It starts from the outline's top and
            // bottom and widens them by every factory-fitted sheet. As a side effect it stores the
            // top and bottom sheet extensions that the max bounding polygon reads.
            get
            {
                if (stackableHeight <= Units.ToleranceDistance)
                {
                    PolygonN stackableElevPoly = (this as IStackable).StackableElevationPolygon;
                    float top = stackableElevPoly.Top();
                    float btm = stackableElevPoly.Bottom();
                    // calc sheet extensions
                    stackingTopSheetExt = stackingBtmSheetExt = 0;
                    foreach (ISheetMember sm in this.GetAllEntitiesOfType(typeof(ISheetMember), true))
                    {
                        // Only sheets that implement IFactoryFitted and report false are skipped.
                        // Sheets without the interface always count.
                        if ((sm is IFactoryFitted) && (!(sm as IFactoryFitted).IsFactoryFitted))
                            continue;

                        PolygonN elevPoly = sm.ElevationViewPolygon;
                        float smTop = elevPoly.Top();
                        float smBtm = elevPoly.Bottom();
                        if (smBtm < btm)
                            stackingBtmSheetExt += (smBtm - btm);
                        if (smTop > top)
                            stackingTopSheetExt += (smTop - top);

                        btm = Math.Min(btm, smBtm);
                        top = Math.Max(top, smTop);
                    }

                    // Outline 0..96 with one sheet spanning -1..97 gives a height of 98.
                    stackableHeight = top - btm;
                }
                return stackableHeight;
            }
        }

        float IStackable.StackableLength
        {
            get
            {
                // Same lazy pattern as the height getter, applied to the horizontal extent. The
                // left extension stays at or below zero and the right extension stays at or above
                // zero.
                if (stackableLength <= Units.ToleranceDistance)
                {
                    PolygonN stackableElevPoly = (this as IStackable).StackableElevationPolygon;
                    float left = stackableElevPoly.Left();
                    float right = stackableElevPoly.Right();

                    stackingLfSheetExt = stackingRtSheetExt = 0;
                    foreach (ISheetMember sm in this.GetAllEntitiesOfType(typeof(ISheetMember), true))
                    {
                        if ((sm is IFactoryFitted) && (!(sm as IFactoryFitted).IsFactoryFitted))
                            continue;

                        PolygonN elevPoly = sm.ElevationViewPolygon;
                        float smLeft = elevPoly.Left();
                        float smRgt = elevPoly.Right();
                        float smTop = elevPoly.Top();
                        float smBtm = elevPoly.Bottom();

                        if (smLeft < left) // stack panel to the right
                            stackingLfSheetExt += (smLeft - left);
                        if (smRgt > right) // stack panel to the left
                            stackingRtSheetExt += (smRgt - right);

                        left = Math.Min(left, smLeft);
                        right = Math.Max(right, smRgt);
                    }

                    // Outline 0..240 with a sheet spanning -0.5..240 gives a length of 240.5 and a
                    // left extension of -0.5.
                    stackableLength = right - left;
                }

                return stackableLength;
            }
        }

        float IStackable.StackableThickness
        {
            get
            {
                // Not cached; it is recomputed on every read. Keying the dictionary by layer means
                // a layer holding many sheets adds its thickness only once.
                Dictionary<MaterialLayer, float> materialLayerThickness = new Dictionary<MaterialLayer, float>();
                float maxStrpngThickness = 0;
                foreach (IWoodWallComponent component in Components)
                {
                    // material layer stacking
                    if (component is ISheetZone)
                    {
                        List<IEntity> elements = new List<IEntity>();
                        elements.AddRange((component as ISheetZone).GetAllEntitiesOfType(typeof(ISheetMember), true));
                        elements.AddRange((component as ISheetZone).GetAllEntitiesOfType(typeof(StrappingEntity), true));

                        foreach (IEntity chld in elements)
                        {
                            // exclude non factory sheets and loose strapping
                            if (!(chld is IFactoryFitted && (chld as IFactoryFitted).IsFactoryFitted) && !((chld is IStrappingEntity) && !(chld as IStrappingEntity).IsLooseEndMember))
                                continue;

                            // Children inside a material layer add that layer's thickness. Any
                            // other kept child adds only the deepest ActualDepth seen, not a sum.
                            if (chld.Parent is MaterialLayer)
                            {
                                MaterialLayer layer = (MaterialLayer)chld.Parent;
                                float thickness = (float)layer.MaterialThickness;
                                if (!materialLayerThickness.ContainsKey(layer))
                                    materialLayerThickness.Add(layer, thickness);
                            }
                            else
                            {
                                maxStrpngThickness = Math.Max(maxStrpngThickness, ((ISheetMember)chld).MaterialSelection.SelectedInstanceMaterial.ActualDepth);
                            }
                        }
                    }
                }

                float materialsThickness = 0;
                foreach (KeyValuePair<MaterialLayer, float> pair in materialLayerThickness)
                    materialsThickness += pair.Value;

                // Thickness 5.5, layers of 0.5 and 0.75, and deepest strapping 0.75 give a total
                // of 7.5.
                return Thickness + materialsThickness + maxStrpngThickness;
            }
        } // invalid data will just return Thickness

        DisplayStackedPanelProperties IStackable.StackedDisplayProperties
        {
            get
            {
                // Built once and cached until RefreshStackingCache clears it, so the name, sizes
                // and weight are a snapshot from when it was built. The browsable flags and the
                // bundle name are reset on every read because Stack and UnStack do not clear this
                // cache.
                if (stackedDisplayProperties == null)
                {
                    StackedWallPanelProperties stackedWallPanelProperties = new StackedWallPanelProperties();
                    stackedWallPanelProperties.Name = EntityName;
                    stackedWallPanelProperties.Length = (this as IStackable).StackableLength;
                    stackedWallPanelProperties.Height = (this as IStackable).StackableHeight;
                    stackedWallPanelProperties.Thickness = (this as IStackable).StackableThickness;
                    stackedWallPanelProperties.ManufacturedHeight = (this as IStackable).StackableManufacturedHeight;
                    stackedWallPanelProperties.Location = Properties.LocationIntExt.ToString();
                    stackedWallPanelProperties.LevelName = ContainingLevel.EntityName;

                    // Since OF does not have a sheathed property, we set it to true if there are any sheeting zones
                    stackedWallPanelProperties.Sheathed = Entities.Contains(typeof(ISheetZone));

                    stackedWallPanelProperties.Weight = this.TotalShippingWeight();
                    stackedDisplayProperties = new DisplayStackedWallPanelProperties(stackedWallPanelProperties);
                }

                stackedDisplayProperties.RefreshBrowsableFlagsToDefaultState();
                stackedDisplayProperties.DisplayBundleName = (IsStacked) ? stackedPanel.ParentBundleEx.EntityName : string.Empty;

                return stackedDisplayProperties;
            }
        }

        LormeNix.DisplayProperties.DisplayPropertiesBase IStackable.StackableDisplayProperties
        {
            get
            {
                // Each read sets ReadOnly to true on whatever object WallDisplayProperties
                // returns.
                stackableDisplayProperties = WallDisplayProperties;
                stackableDisplayProperties.ReadOnly = true;
                return stackableDisplayProperties;
            }
        }

        Polygon4 IStackable.StackablePlanPolygon
        {
            // Not cached; it delegates to GetWallPlanPolygon on every read.
            get { return GetWallPlanPolygon(); }
        }

        PolygonN IStackable.StackableElevationPolygon
        {
            get
            {
                // Cached until RefreshStackingCache sets it to null. When StartsAtRightEnd is set,
                // both the wall outline and each plate polygon are mirrored, so the containment
                // test compares shapes in the same frame.
                if (stackableElevationPolygon == null)
                {
                    PolygonN elevPoly = GetFabricatedWallElevPolygon();
                    if (StartsAtRightEnd)
                        elevPoly = MirrorElevation(elevPoly);

                    // Check if polygons on the plate components are all contained within the wall polygon, 
                    // if this is not the case, then we union the polygons together.
                    foreach (Plates plate in this.Entities.GetAllEntitiesOfType(typeof(Plates)))
                    {
                        foreach(WoodWallMember plateComponent in plate.GetAllEntitiesOfType(typeof(WoodWallMember), true))
                        {
                            PolygonN platePolygon = plateComponent.Poly;
                            if (StartsAtRightEnd)
                                platePolygon = MirrorElevation(platePolygon);

                            if(!elevPoly.CompletelyContains(platePolygon))
                            {
                                // A union is accepted only if it yields exactly one polygon with
                                // valid area that is larger than the current outline. A plate that
                                // would produce disjoint or degenerate pieces is left out of the
                                // outline.
                                ArrayList list = elevPoly + platePolygon;
                                PolygonN poly;
                                if (list != null && list.Count == 1 && (list[0] as PolygonN).ValidateArea(out poly, true) && (list[0] as PolygonN).Area() > elevPoly.Area())
                                    elevPoly = list[0] as PolygonN;
                             }
                         
                        }
                    }
                    // Duplicate points are removed before collinear ones so that near-coincident
                    // vertices do not hide a collinear run from the second pass.
                    elevPoly = elevPoly.RemovedDuplicatePoints2(Units.ToleranceDistance);

                    // then remove collinear so that inputting a wall of length 3 will not have a
                    // dimension with 18' on the top.
                    elevPoly = elevPoly.RemoveCollinearPoints(Units.ToleranceDistance);
                    stackableElevationPolygon = elevPoly;
                }
                return stackableElevationPolygon;
            }
        }

        Polygon4 IStackable.StackableMaxBoundingElevationPolygon
        {
            get
            {
                if (stackableMaxBoundingElevationPolygon == null)
                {
                    // Applies the sheet extensions recorded by the StackableLength and
                    // StackableHeight getters. Those getters must have run since the last refresh,
                    // which RefreshStackingCache does before this cache can be rebuilt. Example:
                    // outline left 0 with a left extension of -1 gives a box left of -1.
                    PolygonN bndPoly = (this as IStackable).StackableElevationPolygon;
                    float left = bndPoly.Left() + stackingLfSheetExt;
                    float right = bndPoly.Right() + stackingRtSheetExt;
                    float btm = bndPoly.Bottom() + stackingBtmSheetExt;
                    float top = bndPoly.Top() + stackingTopSheetExt;
                    stackableMaxBoundingElevationPolygon = new Polygon4(left, btm, left, top, right, top, right, btm);
                }
                return stackableMaxBoundingElevationPolygon;
            }
        }

        void IStackable.Stack(IStackedPanelEx theStackedPanel)
        {
            // Only the panel reference and the labels change here. The cached geometry and display
            // properties are kept as they are.
            stackedPanel = theStackedPanel;
            UpdateLabels();
        }

        void IStackable.UnStack()
        {
            stackedPanel = null;
            UpdateLabels();
        }

        /// <summary>
        /// Passing true shows the property grid by setting ConcealProperties to false.
        /// </summary>
        public void DisplayPropertyGrid(bool shouldDisplay)
        {
            Properties.ConcealProperties = !shouldDisplay;
        }

        public bool IsStacked
        {
            // A panel that has no parent bundle is treated as unstacked.
            get { return stackedPanel != null && stackedPanel.ParentBundleEx != null; }
        }

        public bool IsStackable
        {
            // Field-framed walls cannot be stacked; every other wall can.
            get { return !IsFieldFramed; }
        }

        public IStackedPanelEx AssociatedStackedPanel
        {
            get
            {
                return stackedPanel;
            }
        }


        void IStackable.OnInputModeChanged()
        {
            UpdateLabels();
            // Labels are updated before the cache is rebuilt, so the labels are refreshed while
            // the caches still hold their old values.
            RefreshStackingCache();
        }

        public void RefreshStackingCache()
        {
            // Order matters here. The polygon caches are cleared first because the length and
            // height getters read the elevation outline. The sizes are then set to -1 so that each
            // getter recomputes instead of returning its old value, and the same is done for the
            // manufactured height.
            stackableElevationPolygon = null;
            stackingTopPlatesPolygon = null;
            stackingBtmPlatesPolygon = null;
            stackableMaxBoundingElevationPolygon = null;
            stackedDisplayProperties = null;
            stackableDisplayProperties = null;
            stackableLength = stackableHeight = -1;
            stackableLength = (this as IStackable).StackableLength;
            stackableHeight = (this as IStackable).StackableHeight;
            stackableManufacturedHeight = -1;
            stackableManufacturedHeight = (this as IStackable).StackableManufacturedHeight;
        }

        public Shared.Mask StackingSwitchMask
        {
            get
            {
                // Selects the drawing mask from the current stacked state.
                if (IsStacked)
                    return DrawingMaskCache.StackedPanel;
                else
                    return DrawingMaskCache.UnStackedPanel;
            }
        }

        float IStackable.StackableManufacturedHeight
        {
            get
            {
                // Cached when it is above tolerance. Example: display top 97.125, bottom 0 and
                // loose plate height 1.5 give 95.625.
                if (stackableManufacturedHeight <= Units.ToleranceDistance)
                {
                    Shared.DisplayProperties.WoodWallProperties wallProps = Properties;
                    float wallHeight = wallProps.DisplayTopHeight - wallProps.BottomHeight;
                    stackableManufacturedHeight = wallHeight - wallProps.TotalLoosePlateHeight;
                }
                return stackableManufacturedHeight;
            }
        }

        // Stacking Stuff End

        private void CalculateBlockingRowIndicatorOffsets()
        {
            // Collects the wall's blocking rows and sorts them. Each row starts at the twelve-inch
            // offset and is raised by six times Units.TolInchToInternal while it clashes with an
            // earlier row on the same face whose span overlaps it.
            List<IBlockingRow> connectedBlocking = new List<IBlockingRow>();
            foreach (IBlockingRow blocking in this.GetAllEntitiesOfType(typeof(IBlockingRow), false))
            {
                connectedBlocking.Add(blocking);
            }

            connectedBlocking.Sort(CompareBlockingForIndicatorOffsetSorting);

            float dimensionHeight = Units.TolInchToInternal * 6;

            for (int ii = 0; ii < connectedBlocking.Count; ii++)
            {
                IBlockingRow blocking1 = connectedBlocking[ii];

                blocking1.IndicatorOffset = Units.TolTwelveInchToInternal;

                for (int jj = 0; jj < ii; jj++)
                {
                    IBlockingRow blocking2 = connectedBlocking[jj];

                    if (blocking1.Properties.FaceIsPrimary != blocking2.Properties.FaceIsPrimary)
                        continue;

                    // Spans must overlap by a positive length; rows whose ends only touch do not
                    // conflict.
                    if(blocking2.Start >= blocking1.End)
                        continue;
                        
                    if(blocking2.End <= blocking1.Start)
                        continue;

                    if (Math.Abs(blocking1.IndicatorOffset - blocking2.IndicatorOffset) < Units.ToleranceDistance)
                    {
                        blocking1.IndicatorOffset += dimensionHeight;
                        // Setting jj to -1 restarts the scan after each raise, so a new offset is
                        // checked again against every earlier row. For three overlapping rows A, B
                        // and C, C rises from 12 to 18, clashes with B, and rises again to 24.
                        jj = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Orders rows by the higher Y of each reference segment, with the lower value first. Rows
        /// within tolerance are ordered by their index in the parent wall's InternalEntities. The
        /// same instance compares as 0, and equal indexes return 1.
        /// </summary>
        private static int CompareBlockingForIndicatorOffsetSorting(IBlockingRow blocking1, IBlockingRow blocking2)
        {
            int id = 0;
            if (blocking1 != blocking2)
            {
                //Just to be safe.
                // Note: Assumes horizontal bracing.
                float y1 = Math.Max(blocking1.ReferenceSegment[0].Y, blocking1.ReferenceSegment[1].Y);
                float y2 = Math.Max(blocking2.ReferenceSegment[0].Y, blocking2.ReferenceSegment[1].Y);

                // First sort by Y (highest = left)
                if (y1 < y2 - Units.ToleranceDistance)
                    id = -1;
                else if (y2 < y1 - Units.ToleranceDistance)
                    id = 1;
                // If left-right then sort by left to right in wall entity list
                else if (((IBelongInWall)blocking1).ParentWall.InternalEntities.IndexOf(blocking1) < ((IBelongInWall)blocking2).ParentWall.InternalEntities.IndexOf(blocking2))
                    id = -1;
                // Otherwise first one is the one not found
                else
                    id = 1;
            }
            return id;
        }

        #region auto-dim
        /// <summary>
        /// With the flag set, it offsets the bottom rake segments by the bottom plate's total width
        /// and returns the lowest endpoint Y. If there are no segments it returns float.MaxValue.
        /// Without the flag it defers to the base version.
        /// </summary>
        private float BottomHeightLocal(bool atTopOfBottomPlate)
        {
            // we want dims from the top of the plate to the top of the member
            if (atTopOfBottomPlate)
            {
                float relativeBottomHeight = float.MaxValue;
                IEditablePlates bottomPlate = GetPlateComponent(false);
                foreach (LineSeg seg in CommonWallStructuralHelper.OffsetRakeSegments(BottomRakeSegments, bottomPlate.TotalPlateWidth))
                {
                    float segBtm = Math.Min(seg[0].Y, seg[1].Y);
                    if (segBtm < relativeBottomHeight)
                        relativeBottomHeight = segBtm;
                }
                return relativeBottomHeight;
            }
            else
                return base.BottomHeightLocal();
        }
        #endregion

        #region auto blocking
        private float GetInitialOffset(AutomaticBlockingProperties autoProps, float spacing)
        {
            // Ply width is ActualWidth times the ply count. Middle uses half of it, Left uses 0,
            // Right uses minus half, and any other justification keeps the full width. Example:
            // 1.5 width, 2 plies, Middle, spacing 24 gives 25.5.
            float blockingPlyWidth = ((MaterialSelectionBase)autoProps.RowProps.BlockingMaterialSelector).SelectedInstanceMaterial.ActualWidth * ((MaterialSelectionBase)autoProps.RowProps.BlockingMaterialSelector).SelectedMaterialPly;
            float refDist = blockingPlyWidth;
            switch (autoProps.RowProps.ReferenceSide)
            {
                case BlockingJustification.Middle:
                    refDist = blockingPlyWidth / 2;
                    break;
                case BlockingJustification.Left:
                    refDist = 0;
                    break;
                case BlockingJustification.Right:
                    refDist = -blockingPlyWidth / 2;
                    break;
            }
            return spacing + refDist;
        }

        /// <summary>
        /// Returns the spacing needed to fit evenly, based upon completely filling spacings
        /// EX. 24" rows will give 25% longer spacing on a wall 30" tall.
        /// </summary>
        /// <param name="defaultRowSpacing"></param>
        /// <param name="referenceLength"></param>
        /// <returns></returns>
        private float GetEqualSpacing(float defaultRowSpacing, float referenceLength)
        {
            // Wall 30 with rows of 24 gives ceil(1.25) = 2 spaces of 15. A reference length at or
            // below one spacing yields one space and a result of 0.
            int numSpaces = (int)Math.Ceiling(referenceLength / defaultRowSpacing);

            return numSpaces <= 1 ? 0 : referenceLength / numSpaces;
        }
        #endregion
        #region member problem

        /// <summary>
        /// This is to prevent the recalculate errors.
        /// When WoodWallManager calls this method it is very expensive.
        /// </summary>
        Shared.DrawingPrimitives.DrawingBuffer GetStackingModeDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            // Everything goes into one group primitive keyed by ID, drawn on top and visible when
            // tiny. The stacking mask picks the stacked-line detail or the free-wall detail. Only
            // plan and elevation views add primitives, and only plan adds labels, so any other
            // view returns an empty group.
            Shared.DrawingPrimitives.DrawingBuffer buffer = new Shared.DrawingPrimitives.DrawingBuffer();

            Shared.DrawingPrimitives.GroupPrimitive groupPrim = new Shared.DrawingPrimitives.GroupPrimitive(ID, Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Mask);
            groupPrim.DrawOrderHint = Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Top;
            groupPrim.VisibleWhenTiny = true;

            Mask mask = this.SwitchMask;
            Mask stackingMask;
            if (IsStacked)
                stackingMask = Types.MaskDetail(FamilyType.Stacking, Stacking.StackingLineID.StackingLine);
            else
                stackingMask = Types.MaskDetail(FamilyType.Stacking, Stacking.StackingLineID.FreeWall);

            switch (viewType)
            {
                case ViewType.Plan:
                    DrawStackingPlan(groupPrim, mask, stackingMask, args);

                    (this as IEntityLabel).AddLabelPrimitives(groupPrim, viewType, args);

                    break;

                case ViewType.Elevation:
                    DrawStackingElevation(groupPrim, mask, stackingMask, args);
                    break;
            }

            // The group mask is derived from the primitives after they are added, so an empty
            // group gets its mask from nothing.
            groupPrim.SetMaskFromPrimitives();
            buffer.Add(groupPrim);
            return buffer;
        }

        #endregion
        #region Bundle Elev

        /// <summary>
        /// Builds a list of panels (wall, blocking lines, loose end) for bundle elevation drawing when in stacking mode
        /// </summary>
        public void GetBundlePolygons(out PolygonN wallPoly, out List<PolygonN> sheetPolygons)
        {
            // if panel is stacked then add the elev xform
            float btm = 0;
            // When unstacked, the identity transform and a bottom of 0 are used. When stacked, the
            // panel transform and the bottom of the bundle location are used.
            Transform elevationTransform = new Transform();
            if (IsStacked)
            {
                elevationTransform = stackedPanel.PanelTransform;
                btm = stackedPanel.BundleElevationLocation.Bottom();
            }

            // get the wall panel
            wallPoly = GetWallPolygonForBundleElevation(btm, elevationTransform);

            sheetPolygons = new List<PolygonN>();

            float sheetTop;

            // Every sheet is measured from the wall face at btm plus Thickness, because height is
            // never advanced. Example: btm 10, Thickness 5.5, Offset 0 and sheet thickness 0.5
            // give a strip from 15.5 to 16. Only the x extent comes from the transformed sheet
            // outline.
            float sheetBtm = btm;
            float height = sheetBtm + Thickness;
            foreach (WoodWallComponentEntity wallComponent in Components)
            {
                if (wallComponent is Daldaren.Entity.SheetZones.ISheetZone)
                {
                    sheetTop = sheetBtm;
                    float sheetHeight = height;
                    foreach (ISheetMember sheetMem in (wallComponent as Daldaren.Entity.SheetZones.ISheetZone).GetAllEntitiesOfType(typeof(ISheetMember), true))
                    {
                        if ((sheetMem is IFactoryFitted) && (!(sheetMem as IFactoryFitted).IsFactoryFitted))
                            continue;

                        PolygonN sheetPoly = sheetMem.ElevationViewPolygon;
                        sheetTop = height + sheetMem.Offset;

                        sheetHeight = sheetTop + sheetMem.Thickness;

                        PolygonN translatedSheetPoly = elevationTransform.TransformPolygon(sheetPoly);
                        float left = translatedSheetPoly.Left();
                        float right = translatedSheetPoly.Right();

                        Polygon4 newSheetPoly = new Polygon4(left, sheetTop, left, sheetHeight, right, sheetHeight, right, sheetTop);
                        sheetPolygons.Add(new PolygonN(newSheetPoly));
                    }
                }
            }
        }

        private PolygonN GetWallPolygonForBundleElevation(float btm, Transform transform)
        {
            // At 0 or 180 degrees it returns the bottom-plate or top-plate outline shifted into
            // the bundle. At any other angle it returns a rectangle that spans the transformed x
            // extent and is Thickness high.
            PolygonN stackableElev = (this as IStackable).StackableElevationPolygon;
            PolygonN translated = transform.TransformPolygon(stackableElev);
            float thickness = Thickness;

            float left = translated.Left();
            float right = translated.Right();
            float bottom = btm;
            float top = bottom + thickness;

            PolygonN polygon;

            // We need to assume that these walls are being stacked in either 0 or 180
            // rotation otherwise polygon outline is off by wall thickness
            Units uf = UnitsFactory.DefaultInstance;
            float roation = 0.0f;
            if (IsStacked)
                roation = uf.InternalToAngle(this.stackedPanel.RotationAngle, Units.AngleUnits.Degrees);

            bool rotationIsZero = Math.Abs(roation) <= Units.ToleranceAngle;
            bool rotationIs180 = Math.Abs(roation - 180) <= Units.ToleranceAngle;

            if (rotationIsZero | rotationIs180)
            {
                float xTranslation;
                if (rotationIsZero)
                {
                    // At 0 degrees the total x shift equals left minus the outline's left, so the
                    // plates keep their offset from the wall outline. Example: outline left 0,
                    // plates left 2 and transformed left 100 give a shift of 100, putting the
                    // plates at 102.
                    polygon = new PolygonN(StackingBtmPlatesPolygon);
                    xTranslation = polygon.Left() - stackableElev.Left();
                }
                else
                {
                    // At 180 degrees the mirrored top plates set the shift from the outline's
                    // right edge, which places the plates at the opposite end.
                    polygon = new PolygonN(StackingTopPlatesPolygon);
                    PolygonN polygon2 = MirrorElevation(polygon);
                    xTranslation = stackableElev.Right() - polygon2.Right();
                }

                xTranslation += left - polygon.Left();

                // The plate outline's bottom is moved to btm, so it sits at the panel's bundle
                // height.
                float yTranslation = bottom - polygon.Bottom();

                for (int index = 0; index < polygon.NumPoints; index++)
                {
                    polygon[index] = polygon[index].Translation(xTranslation, yTranslation);
                }
            }
            else
            {
                polygon = new PolygonN(new Polygon4(left, bottom, left, top, right, top, right, bottom));
            }

            return polygon;
        }

        float GetBundleElevationWallDrawingOffset()
        {
            // Sums the thickness of every non-primary material layer found in the wall. The
            // primary layer is skipped, and a wall with no such layers gives 0.
            float offset = 0;
            foreach (var item in this.GetAllEntitiesOfType(typeof(MaterialLayer), true))
            {
                if (((MaterialLayer)item).IsPrimaryLayer)
                    continue;
                offset += ((MaterialLayer)item).MaterialThickness;
            }
            return offset;
        }
        #endregion
        public bool IgnoreRouteCrossLines
        {
            // Write-only; the value is stored straight into Properties.
            set { Properties.IgnoreRouteCrossLines = value; }
        }
    }
}
