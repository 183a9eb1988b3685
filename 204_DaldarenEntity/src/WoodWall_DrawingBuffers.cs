/*
 * Builds the drawing buffers for a wood wall, one per view type, as a single group primitive
 * tagged with the wall's name and ID whose mask is set from its children before it is returned.
 * GetTypedDrawingBuffer first checks plate editor mode and then panel stacking mode, and hands off
 * to a separate buffer builder for either; otherwise it fills the group according to the view.
 * Elevation view is the richest case: component and material primitives, footprint primitives,
 * sloped plate markings, wall design groupings, load cells, supported truss labels and nailing
 * lines are all added. Truss labels are spread apart by a recursive overlap check that shares a
 * dictionary of already placed label polygons. The file also supplies an orthogonal view
 * orientation and overrides that decide when the base class draws cladding and sheathing lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using PathGeometry;
using Daldaren.Engineering;
using Daldaren.Framing;
using Daldaren.Geometry;
using Daldaren.Graphics3D;
using Daldaren.Interfaces;
using Daldaren.Licensing;
using Daldaren.LicenseSecurityManager;
using Daldaren.Member;
using Daldaren.Members;
using Daldaren.Overlay_Interfaces;
using Daldaren.Plate;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Framing;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
// Units are the suite's (LormeNix.Defaults has a class of the same name).
using Units = Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using Daldaren.SheetZones;
using Daldaren.Transformer;
using Daldaren.Transformers;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using DashBuilder;
using LormeNix.BuildingCode;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Interface;
using LormeNix.Defaults;
using LormeNix.EntityType.BusinessInterfaces;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces;
using LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessEntities.Interface;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledWall;
using LormeNix.ModeledWall.Interface;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces.FabricationView;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, ISelectableWithOthers, ISelectable, IWoodWall, IWall, IEntity, ICloneable, ISupportedModes, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {
        #region Instance Methods

        /// <summary>
        /// In plan view this draws the editable plate component and then every WoodWallMember
        /// inside each IWoodWallComponent, storing each sub-buffer in that entity's
        /// LastDrawnPrimitives for the view so the recorded primitives match what was drawn.
        /// Footprint view yields an empty buffer, and any other view yields a group holding only
        /// what AddImageToPrimitive added.
        /// </summary>
        private DrawingBuffer GetPlateEditorModeDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer retVal = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(this.ID);

            // The icon goes in before the switch, so it is present in every view except footprint,
            // where the group is discarded.
            this.AddImageToPrimitive(gp, "wall.woodWall.ico");
            gp.VisibleWhenTiny = true;
            switch (viewType)
            {
                case ViewType.PlanView:
                    IEditablePlates editablePlates = this.GetPlateComponent(true);
                    DrawingBuffer plateBuffer = ((Daldaren.ServiceInterfaces.IDraw)editablePlates).GetDrawingBuffer(viewType, args);
                    ((EntityBase)editablePlates).LastDrawnPrimitives.SetBuffer(viewType, plateBuffer);
                    gp.Primitives.AddRange(plateBuffer);
                    foreach (IWoodWallComponent component in this.GetAllEntitiesOfType(typeof(IWoodWallComponent), false))
                    {
                        foreach (WoodWallMember woodwallMember in component.GetAllEntitiesOfType(typeof(WoodWallMember), true))
                        {
                            EntityBase entityBase = (EntityBase)woodwallMember;
                            DrawingBuffer drawingBuffer = entityBase.GetDrawingBuffer(viewType, args);
                            entityBase.LastDrawnPrimitives.SetBuffer(viewType, drawingBuffer);
                            // Members that produced no primitives add nothing to the group.
                            if (drawingBuffer.Count > 0)
                                gp.Primitives.AddRange(drawingBuffer);

                        }
                    }
                    break;
                case ViewType.FootprintView:
                    // Returns before the group is added, so the buffer stays empty.
                    return retVal; //don't draw plate edit mode on footing view
            }
            // The mask is set only after all children are in, so it reflects every primitive added
            // above.
            gp.SetMaskFromPrimitives();
            retVal.Add(gp);
            return retVal;
        }

        /// <summary>
        /// Structural family with the disabled engineering line, used as the outline mask in
        /// pictorial and presentation views when InactiveManager is true.
        /// </summary>
        private Mask InactiveColorMask()
        {
            return Types.MaskDetail(FamilyType.Structural, EngineeringLineID.Disabled);
        }

        /// <summary>
        /// Plate editor mode is tested before panel stacking, so a wall in plate editor mode draws
        /// the plate buffer even while stacking input is valid.
        /// </summary>
        public override DrawingBuffer GetTypedDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {

            if (InPlateEditorMode)
            {
                return GetPlateEditorModeDrawingBuffer(viewType, args);
            }
            else if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            {
                return GetStackingModeDrawingBuffer(viewType, args);
            }

            DrawingBuffer retVal = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(this.EntityName, this.ID);
            // Portal cripple walls get the cripple component draw order; every other wall is
            // ordered as an interior common wall.
            if (Properties.IsPortalCrippleWall)
            {
                gp.DrawOrderHint = Primitive.DrawingOrderHint.CrippleComponentType;
            }
            else
            {
                gp.DrawOrderHint = Primitive.DrawingOrderHint.CommonWallsInterior;
            }
            gp.VisibleWhenTiny = true;
            switch (viewType)
            {
                case ViewType.PlanView:
                    // Blocking row indicator offsets are recomputed on every plan draw, before any
                    // plan primitives are added.
                    this.CalculateBlockingRowIndicatorOffsets();
                    this.AddWallPlanPrimitive(ref gp, this.InactiveManager);

                    this.AddWallEndGapPrimitives(ref gp);

                    this.AddComponentPrimitives(ref gp, viewType, args);

                    AddPlanViewIndicators(ref gp);

                    ServiceInterfaces.EntityLabelExtensions.AddLabelPrimitives(this, gp, viewType, args);
                    break;
                case ViewType.ElevationView:
                    // Elevation label settings are cleared and identifiers regenerated on each
                    // elevation draw rather than reused from the last one.
                    this.elevPartLabelSettings = null;
                    this.GenerateElevationViewIdentifiers(true);
                    this.AddComponentPrimitives(ref gp, viewType, args);
                    this.AddMaterialListDrawingPrimitives(ref gp, args);
                    //draw the footprint view primitives
                    foreach (var primitive in FootprintViewPrimitives.Primitives)
                    {
                        gp.Primitives.Add(primitive);
                    }
                    // The elevation cache flag is cleared once the footprint primitives have been
                    // copied into the group.
                    ElevationDrawingCacheNeedsUpdated = false;
                    //draw the sloped plate markings
                    if (this.AutoDimensionProps.SlopedTopPlateMarkingVisibility)
                    {
                        // Sloped plate markings are drawn once for the wall itself (null layer)
                        // and once more for each material layer, separately for top and sill
                        // plates.
                        this.AddSlopedPlateDimensions(gp, MemberType.TopPlate, null);
                        foreach (MaterialLayerProperties materialLayerProperties in this.Properties.MaterialLayersPropertiesList)
                            this.AddSlopedPlateDimensions(gp, MemberType.TopPlate, materialLayerProperties);
                    }
                    if (this.AutoDimensionProps.SlopedBottomPlateMarkingVisibility)
                    {
                        this.AddSlopedPlateDimensions(gp, MemberType.SillPlate, null);
                        foreach (MaterialLayerProperties materialLayerProperties in this.Properties.MaterialLayersPropertiesList)
                            this.AddSlopedPlateDimensions(gp, MemberType.SillPlate, materialLayerProperties);
                    }
                    // Draw Wall Design Element when enabled
                    if (ProgramConfiguration.IsWallDesignSupported() && WallDesignEngineUtility.EngineExists)
                    {
                        // Designed groupings are drawn with their solution's status, or
                        // NotDesigned when they have no solution. Non-design groupings are drawn
                        // only when a solution reports an analysis failure, and then as Blocked.
                        IMemberProblemWall memberProblemWall = (IMemberProblemWall)this.MemberProblem;
                        foreach (WallDesignGrouping designGrouping in memberProblemWall.DesignGroupings)
                        {
                            this.DrawDesignGrouping(designGrouping, GetWallDesignGroupingStatus(designGrouping), gp);
                        }
                        foreach (WallDesignGrouping designGrouping in memberProblemWall.NonDesignGroupings)
                        {
                            if (designGrouping.DesignGroupingSolution != null && designGrouping.DesignGroupingSolution.HasAnalysisFailure)
                            {
                                this.DrawDesignGrouping(designGrouping, LormeNix.Defaults.DesignStatus.Blocked, gp);
                            }
                        }
                        DrawNonStructuralMembers((IModeledWall)MemberProblem, gp);
                    }
                    // Display Wall Design Load Cell Values if Enabled
                    if (CellDrawingUtility.IsLoadCellDisplayEnabled && CellDrawingUtility.IsWallDesignTestEnabled && WallDesignEngineUtility.EngineExists)
                    {
                        this.DrawDefaultWallDesignLoadCells(gp);
                    }
                    // connection lists
                    IConnectionList connectionList = ContainingJob.ConnectionManager.GetAllConnectionInvolvingIStructural(this);
                    DrawElevationTrussLabels(connectionList, ref gp, args, retVal);

                    //Draw Auto Nailing lines
                    DrawAllNailingLines(ref gp, viewType);

                    break;

                case ViewType.PictorialView:
                case ViewType.PresentationView:
                    this.AddComponentPrimitives(ref gp, viewType, args);

                    // The outline is skipped entirely when the wall holds a standalone shear
                    // component. When the manager is inactive, the inactive mask replaces the
                    // outline mask in both mask arguments.
                    if (!this.Properties.ContainsStandaloneShearComponent)
                    {
                        Mask outlineMask = DrawingMaskCache.WoodWallOutline;
                        if (InactiveManager == true)
                            outlineMask = InactiveColorMask();
                        this.AddOutlinePrimitives(ref gp, outlineMask, outlineMask);
                    }
                    break;
                case ViewType.SheetLayout:
                case ViewType.BOM:
                    // Sheet layout and BOM draw only the wall plan primitive, with false passed
                    // where plan view passes InactiveManager, and return straight away.
                    this.AddWallPlanPrimitive(ref gp, false);
                    gp.SetMaskFromPrimitives();
                    retVal.Add(gp);
                    return retVal;
            }
            gp.SetMaskFromPrimitives();
            retVal.Add(gp);
            return retVal;
        }

        /// <summary>
        /// Combined nailing lines are built in a temporary group and run through
        /// TransformMemberPrimitives for the view before being moved into gp, so the transform
        /// touches only the nailing lines and not the primitives already in gp.
        /// </summary>
        private void DrawAllNailingLines(ref GroupPrimitive gp, ViewType viewType)
        {
            NailingLineCollection nailingLines = this.GetCombinedNailingLines();

            var hidden = new GroupPrimitive(EntityName, ID);

            foreach (var nl in nailingLines)
            {
                nl.AddElevationPrimitives(hidden, DrawingMaskCache.SheetNailingElevation_Switch);
            }

            TransformMemberPrimitives(viewType, hidden);

            gp.Primitives.AddRange(hidden.Primitives);
        }

        /// <summary>
        /// For each connection where this wall is the supporter and the supported entity is a truss
        /// with a Label, this adds a vertical SupportedTrussLabel above the top plate at the
        /// connection's position along the wall. A leader line joins the label to that position,
        /// and each placed label's text polygon is recorded so later labels move clear of it.
        /// </summary>
        private void DrawElevationTrussLabels(IConnectionList connectionList, ref GroupPrimitive gp, DrawingBufferArgs args, DrawingBuffer buffer)
        {
            // The labels' baseline is the top of the first elevation polygon, that is, the top
            // plate height in elevation coordinates.
            var topPlateYCoordinate = GetWallElevPolygon(0).Top();
            // A quarter turn (π/2) makes the label text and the leader line run vertically.
            var angle = (float)Math.PI / 2.0f;
            var labelPolyAndLabel = new Dictionary<PolygonN, ILabel>();
            foreach (IConnection connection in connectionList)
            {
                IStructural connectedEntity = connection.SupportedEntity;
                IEntityLabel entityLabel = connectedEntity as IEntityLabel;
                Label label = null;
                if (entityLabel != null)
                {
                    label = entityLabel.Label as Label;
                }
                IBasicTruss truss = connectedEntity as IBasicTruss;
                if (connection.Supporter.Equals(this) && entityLabel != null && truss != null && label != null && this.ContainingJob != null)
                {
                    var hintMask = connectedEntity.StructureType == StructuralType.FloorTruss ? DrawingMaskCache.ObjectsAbove_FloorTrussLabels : DrawingMaskCache.ObjectsAbove_RoofTrussLabels;
                    FPoint pointConnectorPoint = connection.WorldCentroid().Point2D();
                    // Reversing the plan view transform turns the connection's world centroid into
                    // wall-local coordinates. When the wall starts at its right end the X is
                    // mirrored so it matches the elevation drawing.
                    var point = (FPoint)this.PlanViewTransformer.Reverse(pointConnectorPoint);
                    if (StartsAtRightEnd)
                    {
                        point = new FPoint(this.MirrorElevation(point.X), topPlateYCoordinate);
                    }
                    else
                    {
                        point = new FPoint(point.X, topPlateYCoordinate);
                    }

                    var perpLine = new LineEq(point, angle);
                    // A half-inch segment is taken along the vertical line, and whichever of its
                    // end and the base point is higher becomes the label origin. With the top
                    // plate at Y = T, an end at T + half inch is used, while an end at T − half
                    // inch leaves the origin at T, so the label always sits on or above the plate.
                    var textLocation = perpLine.GetASegment(point, Units.TolInchHalfInchToInternal).EndPoint;
                    Label displayLabel = new SupportedTrussLabel(label, this, this.ContainingJob);
                    displayLabel.Text = entityLabel.Label.Text;
                    displayLabel.Parent = (IEntityParent)entityLabel;
                    displayLabel.ViewTypeCreatedIn = ViewType.ElevationView;
                    displayLabel.HJust = LabelProperties.HJustification.Left;
                    displayLabel.VJust = LabelProperties.VJustification.Bottom;
                    displayLabel.TextAngle = angle;
                    displayLabel.Mask = hintMask;
                    displayLabel.ColorMask = entityLabel.Label.ColorMaskDrawn;
                    var origin = textLocation.Y > point.Y ? textLocation : point;
                    displayLabel.Location = origin;
                    // A null offset means no overlap, and the leader runs from the top plate
                    // point. Otherwise it starts from the returned point, the top of the label
                    // stacked beneath, up to the moved label.
                    var overlapOffSet = CalculateNewLocationForOverLappingLabels(displayLabel, labelPolyAndLabel, angle, origin);
                    Line line = overlapOffSet == null
                        ? new Line(displayLabel.Mask, displayLabel.ColorMask, point, displayLabel.Location)
                        : new Line(displayLabel.Mask, displayLabel.ColorMask, overlapOffSet, displayLabel.Location);
                    gp.Primitives.Add(line);
                    LabelUtilities.AttachLabelPrimitives(gp, displayLabel.Mask, displayLabel.ColorMask, displayLabel.LabelSettings, displayLabel.Text, angle, displayLabel.Location, displayLabel.HJust, displayLabel.VJust);
                    var poly = new PolygonN(displayLabel.TextPoly);
                    // Labels whose text polygon already appears as a key are not recorded again,
                    // which keeps Dictionary.Add from meeting a duplicate key.
                    if (labelPolyAndLabel.Keys.Contains(poly) == false)
                    {
                        labelPolyAndLabel.Add(poly, displayLabel);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an orthogonal view of the connection related to this entity.
        /// </summary>
        public ViewOrientation GetOrthogonalViewOrientation()
        {
            // The view looks along the normalized reference edge and uses world Z as up. For walls
            // that start at the right end, the direction is reversed and the local origin
            // mirrored. The origin is the wall-local origin moved into world coordinates, with Z
            // set to BottomHeight.
            FPoint localWallOrigin = new FPoint();
            Vector3DStruct viewKPrime = Vector3DStruct.Normalize(this.ReferenceEdge.ToVector3D());
            if (StartsAtRightEnd)
            {
                viewKPrime = -viewKPrime;
                localWallOrigin = MirrorElevation(localWallOrigin);
            }
            PointF p = this.PlanViewTransformer.Move(localWallOrigin);
            Vector3DStruct viewOrigin = new Vector3DStruct(p.X, p.Y, BottomHeight);

            ViewOrientation viewOrientation = new ViewOrientation(viewKPrime, Vector3D.UnitZ);
            viewOrientation.ViewOrigin = viewOrigin;

            return viewOrientation;
        }

        #endregion Instance Methods

        #region InteractiveWoodWall members (Inter-Assembly)

        /// <summary>
        /// Enumerates the structural types that belong to connection types that should
        /// have their top view orthogonal display drawn.
        /// PERFORMANCE: the order of the enumeration should be optimized. Elements that
        /// appear later in the enumeration cause the caller to run into other checks before
        /// it is known that the element should not be drawn.
        /// </summary>
        public IEnumerable<StructuralType> SupportedConnectionViewTypes
        {
            get
            {
                // Exactly two types are yielded, in this order.
                yield return StructuralType.SlabOnGrade;
                yield return StructuralType.FoundationWall;
            }
        }

        #endregion InteractiveWoodWall members (Inter-Assembly)

        #region Other methods

        /// <summary>
        /// Finds the placed label polygons that overlap this label's text polygon, takes the
        /// highest top among them, and moves the label to that top plus the height of the highest
        /// label plus half an inch. For example, a top of 100 with a label height of 6 moves it to
        /// 106 plus half an inch. It returns (new X, highest top) only when an overlapping label
        /// shares loc's X within ten times the distance tolerance. Whenever the label rose, it
        /// recurses to test the new spot, and a non-null result from that call replaces the return
        /// value. It returns null when nothing overlaps.
        /// </summary>
        private FPoint CalculateNewLocationForOverLappingLabels(ILabel label, Dictionary<PolygonN, ILabel> labelPolyAndLabel, float angle, FPoint loc)
        {
            FPoint labelTop = null;
            var poly = new PolygonN(label.TextPoly);
            var aggregatedOverlapPolys = labelPolyAndLabel.Keys.ToList().FindAll(p => p.Overlaps(poly));
            var overlappingLabels = new List<ILabel>();
            if (aggregatedOverlapPolys.Any())
            {
                // Starting at float.MinValue makes any overlapping polygon's top replace it on the
                // first comparison.
                float yCoordinate = float.MinValue;
                ILabel largestLabel = null;
                foreach (PolygonN overlapPoly in aggregatedOverlapPolys)
                {
                    ILabel overlappingLabel;
                    // Polygons without a stored label are ignored and do not count toward the
                    // highest top.
                    labelPolyAndLabel.TryGetValue(overlapPoly, out overlappingLabel);
                    if (overlappingLabel != null)
                    {
                        overlappingLabels.Add(overlappingLabel);
                        var yCoor = overlapPoly.Top();
                        if (yCoor > yCoordinate)
                        {
                            yCoordinate = yCoor;
                            largestLabel = overlappingLabel;
                        }
                    }
                }

                if (largestLabel != null)
                {
                    // The Y before the move is kept so the method can tell whether the label
                    // actually rose and needs another overlap pass.
                    var nextY = label.Location.Y;
                    var labelSize = SizeF.Empty;
                    // This call is used only to fill labelSize; its Height measures the highest
                    // overlapping label for the stacking gap.
                    LabelUtilities.CalculateJustifiedLocation(largestLabel.Font, false, largestLabel.Text, angle, largestLabel.Location,
                                                              largestLabel.HJust, largestLabel.VJust, ref labelSize);
                    label.SetLocation(new FPoint(label.Location.X, yCoordinate + labelSize.Height + Units.TolInchHalfInchToInternal));
                    if (overlappingLabels.Find(l => l.Location.X.IsEqual(loc.X, 10 * Units.ToleranceDistance)) != null)
                    {
                        labelTop = new FPoint(label.Location.X, yCoordinate);
                    }
                    // If the label did not rise beyond tolerance, there is no recursion and the
                    // current labelTop is returned.
                    if (label.Location.Y.IsGreaterThan(nextY, Units.ToleranceDistance))
                    {
                        var calculatedNewOffset = CalculateNewLocationForOverLappingLabels(label, labelPolyAndLabel, angle, loc);
                        if (calculatedNewOffset != null)
                        {
                            labelTop = calculatedNewOffset;
                        }
                    }
                    return labelTop;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the first elevation polygon of each non-structural wood wall member and removes
        /// duplicate polygons. The sides of each polygon are then passed through
        /// RemoveOverlapFromSegmentList against the sides of every other polygon, and whatever
        /// segments remain are drawn as lines with the non-structural mask and draw order tag.
        /// </summary>
        private void DrawNonStructuralMembers(IModeledWall modeledWall, GroupPrimitive gp)
        {
            List<PolygonN> allNonStructuralMemberPolys = new List<PolygonN>();

            foreach (IModeledWallMember modeledWallMember in modeledWall.NonStructuralMembers)
            {
                // Members that are not IWoodWallMember, or that return no elevation polygons,
                // contribute nothing.
                if (modeledWallMember is IWoodWallMember)
                {
                    var polyList = ((IWoodWallMember)modeledWallMember).GetElevationPolys(true);
                    if (polyList.Count > 0)
                    {
                        PolygonN poly = polyList[0] as PolygonN;
                        allNonStructuralMemberPolys.Add(poly);
                    }
                }
            }
            var mask = DrawingMaskCache.WallDesignNonStructural;
            var listOfPolyLists = new List<ArrayList>();
            foreach (PolygonN poly in allNonStructuralMemberPolys.Distinct())
            {
                listOfPolyLists.Add(new ArrayList(poly.Sides.ToList()));
            }
            for (int i = 0; i < listOfPolyLists.Count; ++i)
            {
                // Overlap removal starts from this polygon's full side list and is narrowed by
                // each other polygon's sides in turn.
                var removedOverlap = listOfPolyLists[i];
                for (int j = 0; j < listOfPolyLists.Count; ++j)
                {
                    if (i != j)
                    {
                        foreach (LineSeg lineSeg in listOfPolyLists[j])
                        {
                            removedOverlap = lineSeg.RemoveOverlapFromSegmentList(removedOverlap, Units.ToleranceDistance);
                            if (removedOverlap.Count == 0)
                            {
                                // Once nothing remains of this polygon, further comparisons are
                                // skipped and it draws no lines.
                                j = listOfPolyLists.Count; // cause outer loop to iterate to next poly
                                break;
                            }
                        }
                    }
                }
                foreach (LineSeg lineSeg in removedOverlap)
                {
                    Line nonStructuralMemberLine = new Line(mask, lineSeg.StartPoint, lineSeg.EndPoint);
                    nonStructuralMemberLine.DrawOrderHint = Primitive.DrawingOrderHint.NonStructuralMembersTag;
                    gp.Primitives.Add(nonStructuralMemberLine);
                }
            }
        }

        /// <summary>
        /// Collects the first elevation polygon of each wood wall member in the grouping and hands
        /// the list, with the status to draw, to the grouping's own primitive builder.
        /// </summary>
        private void DrawDesignGrouping(WallDesignGrouping grouping, DesignStatus drawingDesignStatus, GroupPrimitive gp)
        {
            List<PolygonN> allDesignGroupingMemberPolys = new List<PolygonN>();

            foreach (IModeledWallMember modeledWallMember in grouping.Members)
            {
                if (modeledWallMember is IWoodWallMember)
                {
                    var polyList = ((IWoodWallMember)modeledWallMember).GetElevationPolys(true);
                    if (polyList.Count > 0)
                    {
                        PolygonN poly = polyList[0] as PolygonN;
                        allDesignGroupingMemberPolys.Add(poly);
                    }
                }
            }
            grouping.AddWallDesignGroupingDrawingPrimitives(gp, allDesignGroupingMemberPolys, drawingDesignStatus);
        }

        /// <summary>
        /// A grouping without a solution is reported as NotDesigned.
        /// </summary>
        private DesignStatus GetWallDesignGroupingStatus(WallDesignGrouping grouping)
        {
            if (grouping.DesignGroupingSolution != null)
                return grouping.DesignGroupingSolution.DesignStatus;
            else
                return LormeNix.Defaults.DesignStatus.NotDesigned;
        }

        /// <summary>
        /// ORs the mask into every primitive below gp, depth first through nested groups; gp's own
        /// mask is left unchanged.
        /// </summary>
        private void AddToAllChildMasks(ref GroupPrimitive gp, Mask mask)
        {
            foreach (Primitive primitive in gp.Primitives)
            {
                primitive.Mask = primitive.Mask | mask;
                if (primitive is GroupPrimitive)
                {
                    GroupPrimitive childGp = primitive as GroupPrimitive;
                    AddToAllChildMasks(ref childGp, mask);
                }
            }
        }

        /// <summary>
        /// Base cladding lines are drawn only when the wall has no AutoBrickwork.
        /// </summary>
        protected override void AddCladdingLinePrimitives(GroupPrimitive gp)
        {
            if (AutoBrickwork == null)
                base.AddCladdingLinePrimitives(gp);
        }

        protected override void AddSheathingLinePrimitives(GroupPrimitive gp)
        {

            // Base sheathing lines are drawn when there is no AutoSheetZone, or when the wall has
            // no material layers and the AutoSheetZone has no primary material picker.
            if (AutoSheetZone == null || (this.Properties.MaterialLayersPropertiesList.Any() == false && (AutoSheetZone != null && AutoSheetZone.Properties.PrimaryMaterialPicker == null)))// this is done to provide a way to show things like stair stringer wall labels
            {
                base.AddSheathingLinePrimitives(gp);
            }
        }

        /// <summary>
        /// Draws exactly what the base class draws, with no added condition.
        /// </summary>
        protected override void AddSecondarySheathingLinePrimitives(GroupPrimitive gp)
        {
            base.AddSecondarySheathingLinePrimitives(gp);
        }
        #endregion Other methods
    }
}
