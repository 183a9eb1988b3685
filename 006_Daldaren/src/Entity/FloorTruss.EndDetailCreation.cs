/*
 * Chooses and builds the end or intermediate detail a floor truss gets where it meets a supporting
 * or connected object, and fills in that detail's geometry. CreateTrussConnectionDetail reads
 * where the connection sits along and across the truss and compares that with the truss chords.
 * From this it picks a top chord, bottom chord, intermediate, block bearing, strongback or chase
 * detail, starting from a copy of the parent floor's default properties for that detail type. The
 * other methods serve the block bearing and top chord end cases: block heights and lengths, chord
 * extensions past the support, and a bearing gap when a sill plate sits beside the bearing. All
 * work reads the truss's own heights, depth and reference segment.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using LormeNix.BuildingCode;
using LormeNix.DisplayProperties.MemberPropertiesProfile;
using LormeNix.EntityType.Abstractions;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Geometry.Formulas;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Ignition.Editor;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Modeling;
using LormeNix.MCAD;
using LormeNix.Member;
using LormeNix.MemberProblem;
using LormeNix.ModeledTruss.Interface;
using LormeNix.PluginSupport;
using LormeNix.PluginSupport.MaterialsAccess;
using LormeNix.PluginSupport.ModelDataSupport.SearchAndView;
using LormeNix.PluginSupport.MXFExport;
using LormeNix.PluginSupport.OutsidersAccess;
using LormeNix.PluginSupport.OutsidersAccess.Estimation;
using LormeNix.PluginSupport.OutsidersAccess.Estimation.LinearEntity;
using LormeNix.Settings;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Truss.Helper.Properties;
using LormeNix.Defaults.Interfaces;
using Daldaren.Entity.Expanding;
using Daldaren.Entity.Options;
using Daldaren.EntityChange;
using Daldaren.Estimation;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Logger;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.BearingsManager;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Main;
using Daldaren.Shared.Persistence;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.DWG;
using Daldaren.ServiceInterfaces.Estimation;
using Daldaren.ServiceInterfaces.Estimation.LinearEntity;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.Zone;
using Daldaren.FloorContainer.Options;
using System.Windows.Forms;
using LormeNix.DisplayProperties;

using UnitFactory = Daldaren.Shared.UnitsFactory;
using SharedUnits = Daldaren.Shared.Units;

#endregion // Using

namespace Daldaren.Entity
{
    #region FloorTruss Entity Definition

    /// <summary>
    /// This Floor Truss Class defines the behavior and data associated with a Floor Truss member.
    /// </summary>
    internal partial class FloorTruss
    {
        #region Entity specific vars; methods; properties

        #region Methods

        /// <summary>
        /// Create a truss detail based on the conditions.
        /// </summary>
        private bool CreateTrussConnectionDetail(IConnectionObject connection, IStructural connectedObject, bool supportCondition, out FloorTrussDetail detail)
        {
            // The out value is cleared first, so every early or failed path hands back null.
            detail = null;

            // The connection's width, position along the truss and height all come from one query,
            // and everything below depends on them. If that query fails, no detail is made and the
            // method returns false.
            float wCentered, xCentered, zCentered, bottomHeight;
            if (!GetConnectionObjectInformation(connection, out wCentered, out xCentered, out zCentered, out bottomHeight))
            {
                return false;
            }

            if (supportCondition)
            {
                // Both tests allow for tolerance. topSupport is true when zCentered reaches at
                // least a tolerance above the underside of the top chord (TopHeight minus
                // TotalTopChordDepth). bottomSupport is true when zCentered is at least a
                // tolerance above the truss bottom. hasEndSupport is true when the truss length
                // minus (xCentered - wCentered) is under tolerance.
                bool topSupport = !(TopHeight - Properties.TotalTopChordDepth - zCentered > -SharedUnits.ToleranceDistance);
                bool bottomSupport = !(zCentered - BottomHeight < SharedUnits.ToleranceDistance);
                bool hasEndSupport = RefSegment.Length() - (xCentered - wCentered) < SharedUnits.ToleranceDistance;

                // One chord could be at top while other is not.
                bool overrideTopChordMisalign = !HasUserSelectedTopChordEndDetail && TopHeight.IsGreaterThan(connectedObject.TopHeight, SharedUnits.ToleranceDistance) && IsBlockEndCase(topSupport, bottomSupport, hasEndSupport, connectedObject);

                // The chord and intermediate details below apply only when the top chord is not
                // supported and the block bearing override is off. That override instead routes
                // the truss to the block bearing branch further down.
                if (!topSupport && (!bottomSupport || !hasEndSupport) && !overrideTopChordMisalign)
                {
                    // The connection is at an end when wCentered is under tolerance or xCentered
                    // is within tolerance of the truss length. Anywhere else, an intermediate
                    // detail is used.
                    if (wCentered < SharedUnits.ToleranceDistance
                        || Math.Abs(RefSegment.Length() - xCentered) < SharedUnits.ToleranceDistance)
                    {
                        // If the top of the truss is sitting on a structural
                        if (bottomSupport)
                        {
                            // Every detail gets a copy of the floor's template properties, so
                            // later New_ or BearingGap changes on this detail never alter the
                            // floor defaults.
                            detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail);
                            detail.Properties = ParentFloor.Properties.TrussFramingProps.TopChordEndDetailProps.CreateCopy();
                        }
                        else
                        {
                            // The same wCentered test that found the end also picks which end.
                            // When wCentered is under tolerance the start point is used; otherwise
                            // the end point.
                            Geometry.FPoint intersectPoint = wCentered < SharedUnits.ToleranceDistance ? RefSegment.StartPoint : RefSegment.EndPoint;

                            // Detail to use depends if the end support exists at an exterior or interior corner.
                            if (IsInteriorEnd(intersectPoint))
                            {
                                // The InteriorEndDetail overlaps TopChordEndDetail so BottomChordEndDetail can not only be identified by type.
                                detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail, isInteriorEndSupport: true);
                                detail.Properties = ParentFloor.Properties.TrussFramingProps.InteriorBottomChordEndDetailProps.CreateCopy();
                            }
                            else
                            {
                                // The InteriorEndDetail overlaps TopChordEndDetail so BottomChordEndDetail can not only be identified by type.
                                detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail, isInteriorEndSupport: false);
                                detail.Properties = ParentFloor.Properties.TrussFramingProps.BottomChordEndDetailProperties.CreateCopy();
                                // On a non-parallel edge, the bottom chord end detail is rebuilt
                                // with the Custom end type, keeping the rest of the copied
                                // properties.
                                if (edgeFraming == EdgeFramingType.NonParallelEdge)
                                {
                                    detail.Properties = EndDetailProperties.New_EndDetail((EndDetailProperties)detail.Properties, EndDetailProperties.EndDetailType.Custom);
                                }
                            }
                        }
                    }
                    else if (bottomSupport)
                    {
                        // An intermediate bearing under the top chord when the connection is not
                        // at either end.
                        detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordIntermediateDetail);
                        if (Properties.WebbingMethod == FloorTrussProperties.FloorTrussType.Separate)
                        {
                            // For Separate webbing, the defaults are derived in two steps: first
                            // with the additional-top-chord flag set to false, then with the
                            // disable flag set to true. The result is a new properties object
                            // rather than a plain copy.
                            var props = TopChordIntermediateDetailProperties.New_AddAdditionalTopChord(ParentFloor.Properties.TrussFramingProps.TopChordIntermediateDetailProps, false);
                            detail.Properties = TopChordIntermediateDetailProperties.New_DisableAdditionalTopChord(props, true);
                        }
                        else
                        {
                            detail.Properties = ParentFloor.Properties.TrussFramingProps.TopChordIntermediateDetailProps.CreateCopy();
                        }
                    }
                    else
                    {
                        detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail);
                        detail.Properties = ParentFloor.Properties.TrussFramingProps.BottomChordIntermediateDetailProps.CreateCopy();
                    }
                }

                // The block bearing case is reached in two ways. One is both chords supported with
                // no end support on a StrongwallTruss; the other is the misaligned top chord
                // override. In both ways the earlier branch was skipped, so detail is still null
                // here. The detail is built only when the support exposes a bottom flange.
                if ((topSupport && bottomSupport && !hasEndSupport && connectedObject.StructureType == StructuralType.StrongwallTruss) || overrideTopChordMisalign)
                {
                    IContainFlangePacker flangeStand = connectedObject as IContainFlangePacker;
                    if (flangeStand != null && flangeStand.HasBottomFlange)
                    {
                        IFloorTrussDetail oldDetail = null;
                        if (TrussDetails != null)
                        {
                            // A block bearing detail already on this truss, for the same connected
                            // object and floor, supplies its properties for reuse. This lets
                            // user-adjusted block values survive regeneration while the packer
                            // height is unchanged.
                            oldDetail = TrussDetails.FirstOrDefault(d => d.ConnectionObject == connectedObject && d.Parent == this && d.ParentFloor == ParentFloor && d.Properties is BlockBearingEndDetailProperties);
                        }
                        bool useOldProps = oldDetail != null;
                        BlockBearingEndDetailProperties props = useOldProps ? BlockBearingEndDetailProperties.New((BlockBearingEndDetailProperties)oldDetail.Properties) : ParentFloor.Properties.TrussFramingProps.BlockBearingEndDetailProps.CreateCopy();
                        detail = CreateBlockBearingEndDetail(connection, flangeStand, props, useOldProps);
                        if (detail != null)
                        {
                            // After a block bearing detail is made, zCentered is moved to the top
                            // of the blocks (truss bottom plus BlockHeight). CompleteDetailSetup
                            // then places the detail there instead of at the original connection
                            // height.
                            zCentered = BottomHeight + ((BlockBearingEndDetailProperties)detail.Properties).BlockHeight;
                        }
                    }
                }
            }
            else
            {
                // Without a support condition, only strongbacks and chases give a detail. Any
                // other structure type leaves detail null, and the method returns false.
                switch (connectedObject.StructureType)
                {
                    case StructuralType.StrongbackTroussTruss:
                        {
                            detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.StrongbackDetail);
                            detail.Properties = ParentFloor.Properties.TrussFramingProps.StrongbackDetailProps.CreateCopy();
                            // When the strongback belongs to an accessory with a material
                            // selection, that selection is applied. The placement of verticals is
                            // then replaced only when the accessory's option differs from the
                            // copied default.
                            IFloorTrussAccessory parent = connectedObject.FindParent<IFloorTrussAccessory>();
                            if (parent != null && parent.AccessoryProperties.StrongbackSelection != null)
                            {
                                detail.Properties = StrongbackDetailProperties.New_StrongbackMaterialSelection((StrongbackDetailProperties)detail.Properties, parent.AccessoryProperties.StrongbackSelection);
                                var verticalsPlacementOption = GetVerticalsPlacementOptionForStrongbackDetail(parent);
                                if (verticalsPlacementOption != ((StrongbackDetailProperties)detail.Properties).PlacementOfVerticals)
                                {
                                    detail.Properties = StrongbackDetailProperties.New_PlacementOfVerticals((StrongbackDetailProperties)detail.Properties, verticalsPlacementOption);
                                }
                            }
                            break;
                        }

                    case StructuralType.Chase:
                        {
                            detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.ChaseDetail);
                            detail.Properties = ParentFloor.Properties.TrussFramingProps.ChaseDetailProps.CreateCopy();
                            break;
                        }
                }
            }

            if (detail != null && detail.Properties != null)
            {
                // Location and the other common setup are done before the strongback steps,
                // because the search for an existing detail below matches on detail.Location.
                CompleteDetailSetup(detail, connectedObject, wCentered, xCentered, zCentered);
                if (detail.IsStrongbackDetail)
                {
                    // BreakZone starts at the class default but is carried over from a previous
                    // strongback detail at the same connection and location. A user's break zone
                    // choice therefore persists when details are rebuilt.
                    bool breakZone = StrongbackDetailProperties.BreakZoneDefault;
                    FloorTrussDetail oldDetail = FindTrussDetail(TrussDetails, connectedObject, detail.Location, detail.DetailType);
                    if (oldDetail != null && oldDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.StrongbackDetail)
                    {
                        breakZone = ((StrongbackDetailProperties)oldDetail.Properties).BreakZone;
                    }
                    detail.Properties = StrongbackDetailProperties.New_BreakZone((StrongbackDetailProperties)detail.Properties, breakZone);
                    detail.Properties = StrongbackDetailProperties.New_StrongbackID((StrongbackDetailProperties)detail.Properties, connectedObject.ID);

                    // The allowed left and right shifts are copied from the accessory that owns
                    // the connection object, when there is one. Otherwise they stay as copied from
                    // the floor defaults.
                    if (detail.ConnectionObject.Parent is IFloorTrussAccessory parent)
                    {
                        FloorTrussAccessoryProperties properties = parent.AccessoryProperties;

                        detail.Properties = StrongbackDetailProperties.New_StrongbackAllowedLeftShift((StrongbackDetailProperties)detail.Properties, properties.AllowedLeftShift);
                        detail.Properties = StrongbackDetailProperties.New_StrongbackAllowedRightShift((StrongbackDetailProperties)detail.Properties, properties.AllowedRightShift);
                    }

                    float distance = CalculateDistaceToConnectionObject(detail, connectedObject);
                    detail.Properties = StrongbackDetailProperties.New_LocationOnStrongback((StrongbackDetailProperties)detail.Properties, distance);
                }

                IFloorTrussDetail additionalDetail;
                // Top chord end and block bearing details may get a companion detail. When one is
                // made, both details are linked through the user-selected type and
                // alternate-detail flags.
                if (detail.Properties is TopChordEndDetailProperties || detail.Properties is BlockBearingEndDetailProperties)
                {
                    CreateAdditionalDetail(connection, connectedObject, true, detail, out additionalDetail);
                    if (additionalDetail != null)
                    {
                        SetUserSelectedDetailTypeAndAlternateDetailFlag(detail, additionalDetail);
                    }
                }
            }

            // The bearing gap is adjusted last, after the additional detail is linked, and only
            // for top chord end details where a sill plate island lies beside the bearing island.
            if (detail?.Properties is TopChordEndDetailProperties props2
                && CalculateEdgeDistanceBetweenConnectionIslands(props2, connection, out float distance2))
            {
                detail.Properties = TopChordEndDetailProperties.New_BearingGap(props2, distance2);
            }

            // The result reports only whether a detail object exists.
            return detail != null;
        }

        private bool CalculateEdgeDistanceBetweenConnectionIslands(TopChordEndDetailProperties props, IConnectionObject connection, out float distance)
        {
            // Runs only for a wall supporter with a sill plate and exactly two connection islands.
            // One island must be treated as bearing and the other not; if both have the same flag,
            // one of the lookups returns null and the method returns false.
            if (connection?.Supporter is ICommonWallStructural wall && wall.HasSillPlate && connection.Islands?.Count() == 2)
            {
                IConnection bearingIsland = connection.Islands.FirstOrDefault(e => e.TreatAsBearing);
                IConnection sillPlateIsland = connection.Islands.FirstOrDefault(e => !e.TreatAsBearing);
                if (bearingIsland != null && sillPlateIsland != null)
                {
                    // The distances are measured from a line perpendicular to the truss reference
                    // edge (projected to 2D) through its midpoint. This gives how far each island
                    // sits from the middle of the truss, along the truss.
                    LineSeg parallelTo = ReferenceEdge.GetProjectedTo2DLnSeg();
                    LineEq eqToParallelSide = parallelTo.Perpendicular(parallelTo.MidPoint);
                    float bearingIslandDistanceFromSide = GlobalGeometry.DistanceToLine(bearingIsland.PolyThing, eqToParallelSide);
                    float sillPlateIslandDistanceFromSide = GlobalGeometry.DistanceToLine(sillPlateIsland.PolyThing, eqToParallelSide);

                    // A float.MaxValue distance is rejected, so any measurement that produced no
                    // usable value is skipped.
                    if (bearingIslandDistanceFromSide < float.MaxValue
                        && sillPlateIslandDistanceFromSide < float.MaxValue
                        && bearingIslandDistanceFromSide.IsGreaterThan(sillPlateIslandDistanceFromSide, SharedUnits.ToleranceDistance))
                    {
                        // The gap grows by how much farther out the bearing island sits than the
                        // sill plate island, and is capped at MaxAllowableBearingGap. Example:
                        // BearingGap 0.5, bearing island 10 from the midline, sill plate 9.25, so
                        // offset 0.75 and the new gap is 1.25 unless the cap is smaller.
                        float bearingGapOffset = (bearingIslandDistanceFromSide - sillPlateIslandDistanceFromSide);
                        float gapChange = props.BearingGap + bearingGapOffset;
                        distance = Math.Min(gapChange, TopChordEndDetailProperties.MaxAllowableBearingGap);
                        return true;
                    }
                }
            }

            // Every case that fails a check returns false with distance 0.
            distance = 0.0f;
            return false;
        }

        /// <summary>
        /// Create the block bearing end detail.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="endSupportEntity"></param>
        /// <param name="props"></param>
        /// <param name="useOldProps"></param>
        /// <returns></returns>
        private FloorTrussDetail CreateBlockBearingEndDetail(IConnectionObject connection, IContainFlangePacker endSupportEntity, BlockBearingEndDetailProperties props, bool useOldProps = false)
        {
            // Returns null when the connection is null, when the support is not an IStructural,
            // when the blocks would have negative height, or when the blocks would be too short.
            if (connection != null)
            {
                // We are sitting on top of a bottom chord support. Draw the blocks between the support and the bottom flange of the truss.
                if (endSupportEntity is IStructural support)
                {
                    float leftOffset, rightOffset, height;
                    float trussHeight = BottomHeight;
                    // The top of the support's bottom flange, raised by any bottom flange packer
                    // found along the truss center line. bottomPackerHeight is how far that
                    // surface sits above the truss bottom.
                    float supportHeight = support.BottomHeight + endSupportEntity.BottomFlangeDepth;
                    LineSeg centerLine = CenterSegment;
                    if (endSupportEntity.GetBottomFlangePackerData(centerLine, out leftOffset, out rightOffset, out height))
                    {
                        supportHeight += height;
                    }
                    float bottomPackerHeight = supportHeight - trussHeight;
                    // Old properties are reused only while the packer height still matches the
                    // stored BlockHeight within tolerance. If the support geometry changed, block
                    // length and depth are recomputed.
                    if (useOldProps && bottomPackerHeight.IsNotEqual(props.BlockHeight, SharedUnits.ToleranceDistance))
                    {
                        useOldProps = false;
                    }
                    if (bottomPackerHeight.IsGreaterThanOrEqual(0f, SharedUnits.ToleranceDistance))
                    {
                        // New blocks fill the truss depth above the packer. Example: TrussDepth 14
                        // and packer 2 give a block length of 12.
                        float blockLength = useOldProps ? props.BlockLength : Properties.TrussDepth - bottomPackerHeight;

                        if (endSupportEntity.HasTopFlange)
                        {
                            // The underside of the support's top flange, lowered by any top flange
                            // packer. When it is below the truss top, the blocks are shortened by
                            // the difference so they stay under the flange. Example: 1 below the
                            // top turns a length of 12 into 11.
                            float supportTopFlangeHeight = support.TopHeight - endSupportEntity.TopFlangeDepth;
                            if (endSupportEntity.GetTopFlangePackerData(centerLine, ref leftOffset, ref rightOffset, ref height))
                            {
                                supportTopFlangeHeight -= height;
                            }
                            // We are concerned when the support top flange is shallower than the top of this truss.
                            if (supportTopFlangeHeight < TopHeight)
                            {
                                // Make sure that the height of the blocks are shorter than the height of the top flange.
                                // This will prevent the blocks from running through the top flange and keep them perpendicular to this truss.

                                blockLength -= TopHeight - supportTopFlangeHeight;
                            }
                        }

                        // Make sure the block lengths are long enough to report to members.
                        var minBlockLengthDistance = UnitFactory.DefaultInstance.DistanceToInternal(1, UnitFactory.DefaultInstance.MasterUnits.Distance);
                        // The minimum is one master distance unit converted to internal units.
                        // Blocks at or below that length produce no detail.
                        if (blockLength > minBlockLengthDistance)
                        {
                            // The gap from the truss top down to the top of the blocks. With depth
                            // 14, packer 2 and blocks 11, it is 1.
                            float depthAtTopOfBlock = Properties.TrussDepth - bottomPackerHeight - blockLength;

                            // Connection Islands are split by support.
                            // Return the max span from island start points to an external edge.
                            float minIslandDistance = float.MaxValue;
                            float maxIslandDistance = float.MinValue;
                            // Island points are taken into the truss's local coordinates, so X is
                            // a distance along the truss. If no points come back, min stays
                            // float.MaxValue and max stays float.MinValue.
                            foreach (var islandPoint in connection.WorldIntersectionObject())
                            {
                                var pointOnThis = MemberProblem.TransformToLocal(islandPoint);
                                if (pointOnThis.X < minIslandDistance)
                                {
                                    minIslandDistance = pointOnThis.X;
                                }
                                if (pointOnThis.X > maxIslandDistance)
                                {
                                    maxIslandDistance = pointOnThis.X;
                                }
                            }

                            var length = RefSegment.Length();

                            // Use which ever island start point is closer to an external edge.
                            var chordExtension = (minIslandDistance < (0.5f * length) ? maxIslandDistance : length - minIslandDistance);
                            var calculateBottomChord = props.IsBottomChordExtensionNeeded;
                            var chordEndGap = chordExtension + props.ChordEndGap;
                            var tcExtension = DetermineTCorBCextensionForBlockBearingEndDetail(connection, support, endSupportEntity, chordEndGap, true, false);
                            // A top chord extension that is zero or negative becomes 0. A positive
                            // one has the island span and ChordEndGap added on top.
                            tcExtension = (tcExtension.IsLessThanOrEqual(0, 0) ? 0 : tcExtension + chordExtension + props.ChordEndGap);

                            // The bottom chord extension is computed only when the properties ask
                            // for it; otherwise it is 0.
                            var bcExtension = calculateBottomChord
                                ? this.DetermineTCorBCextensionForBlockBearingEndDetail(connection, support, endSupportEntity, chordEndGap, false, true)
                                : 0;

                            // When old properties are reused, their stored depth and block length
                            // are kept. The newly computed packer height, chord end gap and
                            // extensions are always written.
                            var detail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
                            {
                                Properties = BlockBearingEndDetailProperties.New_BlockBearingEndDetailProperties(
                                props.ChordEndGap,
                                props.EndVerticals,
                                props.NumberOfBlocks,
                                bottomPackerHeight,
                                useOldProps ? props.DepthAtTopOfBlock : depthAtTopOfBlock,
                                useOldProps ? props.BlockLength : blockLength,
                                chordEndGap,
                                tcExtension,
                                props.IsBottomChordExtensionNeeded,
                                bcExtension,
                                props.HasAlternateDetail,
                                props.AvailableDetailsList,
                                Strings.Text(Strings.ID.ghi_FloorTruss_TextDetailName_Norm))
                            };
                            return detail;
                        }
                    }
                }
            }
            return null;
        }

        public float DetermineTCorBCextensionForBlockBearingEndDetail(
            IConnectionObject connection,
            IStructural connectedObject,
            IContainFlangePacker containFlangePacker,
            float chordHoldBack,
            bool calculateTopChordExtension,
            bool calculateBottomExtension)
        {
            // Zero is returned whenever neither the top nor the bottom case applies or no suitable
            // line is found.
            float tcExtension = 0.0f;
            var supportTopChordHeight = connectedObject.TopHeight;
            // The support's bottom chord height is measured to the top of its bottom flange,
            // without any packer.
            var supportBottomChordHeight = connectedObject.BottomHeight + containFlangePacker.BottomFlangeDepth;

            var tol = SharedUnits.ToleranceDistance;

            // The top chord case applies when this truss's top chord underside is at or above the
            // support's top (within tolerance). If both flags are set, this case is checked first
            // and returns before the bottom chord case is tried.
            if (calculateTopChordExtension && BottomOfTopChord().IsGreaterThanOrEqual(supportTopChordHeight, tol)) //if its greater than is an obscure overlap case.
            {

                // bottom packer is a concern since its overlapping the support top chord
                var sides = new List<LineSeg>
                {
                    ((ILinearStructural)connectedObject).LeftSide,
                    ((ILinearStructural)connectedObject).RightSide
                };
                // The extension is measured against the support's own left and right sides.
                tcExtension = CalculateExtension(sides);
                return tcExtension;
            }

            // The bottom chord case applies only when the truss bottom is above the support's
            // bottom flange by more than tolerance.
            if (calculateBottomExtension && this.BottomHeight.IsGreaterThan(supportBottomChordHeight, tol))
            {

                var intersectionPointsOnTruss = new List<FPoint>();
                foreach (var intersectionPoint in connection.WorldIntersectionObject())
                {
                    // These points stay in 2D world coordinates; unlike
                    // CreateBlockBearingEndDetail, they are not transformed into the truss's local
                    // frame.
                    Geometry.FPoint intersectionPointOnTruss = intersectionPoint.Point2D();
                    intersectionPointsOnTruss.Add(intersectionPointOnTruss);
                }

                if (intersectionPointsOnTruss.Any())
                {
                    var maxX = intersectionPointsOnTruss.Max(p => p.X);
                    // Find with the same tolerance always succeeds, because the max and min were
                    // taken from this same list.
                    var xMaxPoint = intersectionPointsOnTruss.Find(p => FloatingPointExtensions.IsEqual(p.X, maxX, tol));

                    var minX = intersectionPointsOnTruss.Min(p => p.X);
                    var minXPoint = intersectionPointsOnTruss.Find(p => FloatingPointExtensions.IsEqual(p.X, minX, tol));

                    var sideLineSeg = ((ILinearStructural)connectedObject).LeftSide;
                    // Two candidate lines are made from the support's left side, one at the
                    // lowest-X and one at the highest-X intersection point. These stand in for the
                    // island edges when the extension is measured.
                    LineSeg minXPointPerpLine = sideLineSeg.ParallelPoint(minXPoint);
                    LineSeg maxXPointPerpLine = sideLineSeg.ParallelPoint(xMaxPoint);

                    var sides = new List<LineSeg> { minXPointPerpLine, maxXPointPerpLine };

                    LineSeg intersect = null;
                    // Only the first candidate line that crosses the truss reference segment is
                    // used to decide which truss end is fixed.
                    intersect = sides.Find(s => s.Intersects(RefSegment));
                    if (intersect != null)
                    {

                        bool closestToStart = intersect.Distance(this.RefSegment.StartPoint)
                            .IsLessThan(intersect.Distance(this.RefSegment.EndPoint), tol);
                        // The truss end nearer that line is held, and the point is moved inward
                        // from it by chordHoldBack along X. The Sign toward the midpoint picks the
                        // direction.
                        Geometry.FPoint steadyPoint = closestToStart ? this.RefSegment.StartPoint : this.RefSegment.EndPoint;

                        var sign = steadyPoint.Sign(this.RefSegment.MidPoint);
                        var newEndPointOnTruss = steadyPoint.Translation(chordHoldBack * sign, 0);
                        var maxMinLine = sides.Find(s => s.Contains(newEndPointOnTruss, tol));
                        if (maxMinLine != null)
                        {
                            // The extension is the distance from the candidate line that contains
                            // the held-back point to that point. When no line contains it within
                            // tolerance, the result is 0.
                            tcExtension = maxMinLine.Distance(newEndPointOnTruss);
                            return tcExtension;
                        }
                    }

                }
            }

            return tcExtension;
        }

        public float CalculateExtension(List<LineSeg> sides)
        {
            // Needs one side that crosses the truss reference segment and one that does not. If
            // both sides cross or neither does, the result is 0.
            var referenceLine = sides.Find(s => s.Intersects(this.RefSegment));
            var noIntersectionLine = sides.Find(s => s.Intersects(this.RefSegment) == false);
            if (referenceLine != null && noIntersectionLine != null)
            {
                // The extension is the shorter distance from the non-crossing side to either truss
                // end, which is the end that lies nearer that side.
                return Math.Min(
                    noIntersectionLine.Distance(this.RefSegment.StartPoint),
                    noIntersectionLine.Distance(this.RefSegment.EndPoint));
            }


            return 0.0f;
        }

        #endregion // Methods

        #endregion // Entity specific vars; methods; properties
    }

    #endregion // FloorTruss Entity Definition
}
