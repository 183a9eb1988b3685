/*
 * Builds the top-chord members of a floor truss as flat four-corner outlines, and appends each one
 * to a list tagged with the truss details that bound it. BuildTopChords first moves the start
 * point inward with BuildTopChordEndDetail. It then walks the details, where intermediate details
 * add stacked extra chords and paired step details break the main chord. Each step hands the next
 * chord run a new start point and bounding detail through ref parameters. Last, it moves the end
 * point inward with the reversed axis and closes the chord with a final run. Top and bottom start
 * points differ only after a fire-cut end, which makes each ply's ends slope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

using Daldaren.RuleKeys;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Drawing;
using Daldaren.Interfaces;
using Daldaren.Utilities;
using Daldaren.Attributes;
using Daldaren.Behavior;
using System.Linq;
using LormeNix.Geometry.Objects;
using LormeNix.VersionControl.Settings;
using LormeNix.DisplayProperties;

using Daldaren.Design.MemberProblem;
using Daldaren.Design.MemberProblem.BusinessEntities;
using Daldaren.Design.MemberProblem.BusinessManagement;
using Daldaren.Design.Utility;
using Daldaren.Engineering.BusinessEntities;
using Daldaren.Engineering.BusinessManager;
using Daldaren.FabricatedItems.BusinessEntities;
using Daldaren.FabricatedItems.BusinessManager;
using Daldaren.EntityComponent.BusinessEntities;
using Daldaren.EntityComponent.BusinessManager;
using Daldaren.EntityType.BusinessManagers;
using Daldaren.EntityType.BusinessEntities.EntitySearch;
using Daldaren.EntityType.BusinessEntities.EstimationView;

using Daldaren.SteelDesign.BusinessEntities;
using Daldaren.Collections;
using Daldaren.Design.Utility.EngineeringDetails;
using Daldaren.DesignUtility;
using Daldaren.EntityType.BusinessManagers.WoodPlating;
using Daldaren.Estimation;
using Daldaren.Exporting.Interfaces;
using Daldaren.Materials.BusinessEntities;
using Daldaren.Materials.Managers;
using Daldaren.Materials.ModelAccess;
using Daldaren.NestedGui.BusinessEntities;
using Daldaren.NestedGui.BusinessManager;
using Daldaren.Persistence.Utilities.DesignComponents;
using Daldaren.Variable;
using Daldaren.MaterialManagement.BusinessEntities.Plating;
using Daldaren.MaterialManagement.BusinessEntities.Plating.PlyConfigurations.SizeHoleConfiguration;
using Daldaren.Shared.DisplayProperties.Cassette;
using UtilsLib.Extensions;
using Daldaren.Utilities.Extensions;
using Daldaren.ServiceInterfaces.Estimation.LinearEntity;
using EntityFloorContainer.EngineeringTrace;
using LormeNix.DisplayProperties.FramingModel;
using LormeNix.DisplayProperties.Operations;
using LormeNix.DisplayProperties.Operations.CarbonStorage;
using LormeNix.DisplayProperties.Operations.CassetteRepresentation;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation;
using LormeNix.Geometry.Extensions;
using LormeNix.Settings.Interfaces;
using LormeNix.VersionControl.Support;

namespace Daldaren.Entity
{
    using Daldaren.Shared;
    using System;

    internal partial class FloorTruss : EntityBase, IFloorTruss
    {
        #region Private Methods

        /// <summary>
        /// Finds the partner of a step detail: another TopChordStepDetail with a different ID, the
        /// same connection object, and lying farther from RefSegment's start than detail. Only the
        /// first match in list order is returned. The result is null when detail has no connection
        /// object or when detail is itself the farther of the two. Every list element must be a
        /// FloorTrussDetail, or the foreach cast throws.
        /// </summary>
        private FloorTrussDetail GetSecondTopChordStepDetail(FloorTrussDetail detail, List<IFloorTrussDetail> trussDetails)
        {
            // A detail with no connection object cannot be paired, so it is built as a one-sided
            // step.
            if (detail.ConnectionObject != null)
            {
                foreach (FloorTrussDetail d in trussDetails)
                {
                    // The squared-distance test makes only the detail nearer the segment start
                    // find its partner, which gives each pair one fixed orientation.
                    if (d.ID != detail.ID &&
                        d.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail &&
                        d.ConnectionObject != null &&
                        d.ConnectionObject.ID == detail.ConnectionObject.ID &&
                        RefSegment.StartPoint.DistanceSq(detail.Location) < RefSegment.StartPoint.DistanceSq(d.Location))
                    {
                        return d;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns every top-chord member for the truss in build order. The main chord is split
        /// into runs at each step detail, and extra chords come from intermediate and end details.
        /// A null end detail leaves that end at the raw segment endpoint.
        /// </summary>
        private List<FabricationMember> BuildTopChords(List<IFloorTrussDetail> trussDetails, FloorTrussDetail startEndDetail, FloorTrussDetail endEndDetail)
        {
            List<FabricationMember> topChords = new List<FabricationMember>();

            LineSeg refSegment = RefSegment;

            // ptStart is the upper start corner and ptStartBottom the lower one; they differ only
            // when an end detail cuts the chord at a slope.
            FPoint ptStart = refSegment[0];
            FPoint ptStartBottom = refSegment[0];
            FPoint refAxis = TrussAxis;

            //  statup: special case
            if (startEndDetail != null)
            {
                BuildTopChordEndDetail(startEndDetail, refAxis, ref ptStart, ref ptStartBottom, topChords);
            }

            // Holds the detail that bounds the start of the next main chord run; each step detail
            // replaces it.
            FloorTrussDetail previousModifyDetail = startEndDetail;

            // Records step details already built as half of a pair, so the partner is skipped when
            // the loop reaches it.
            ArrayList processed = new ArrayList();

            // The running start points and previousModifyDetail carry from one step to the next in
            // list order.
            foreach (FloorTrussDetail detail in trussDetails)
            {
                switch (detail.DetailType)
                {
                    case FloorTrussDetail.FloorTrussDetailType.TopChordIntermediateDetail:
                    {
                        BuildTopChordIntermediateDetail(topChords, refAxis, detail);
                        break;
                    }
                    case FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail:
                        {
                            if (!processed.Contains(detail))
                            {
                                // When secondDetail is null, BuildTopChordStepDetail treats detail
                                // alone as the left or right side of the step.
                                FloorTrussDetail secondDetail = GetSecondTopChordStepDetail(detail, trussDetails);
                                BuildTopChordStepDetail(detail, secondDetail, refAxis, topChords, ref ptStart, ref ptStartBottom, ref previousModifyDetail, 
                                                          startEndDetail, endEndDetail);
                                if (secondDetail != null)
                                {
                                    processed.Add(secondDetail);
                                }
                                processed.Add(detail);
                            }

                            break;
                        }
                }
            }

            FPoint ptEnd = refSegment[1];
            FPoint ptEndBottom = refSegment[1];
            // The end detail is measured from the far end, so the build direction is the truss
            // axis reversed.
            FPoint refBuildDirection = new FPoint(-refAxis.X, -refAxis.Y);

            //  shutdown: special case
            if (endEndDetail != null)
            {
                BuildTopChordEndDetail(endEndDetail, refBuildDirection, ref ptEnd, ref ptEndBottom, topChords);
            }

            //The top chord is built from top to bottom, so we have to compensate for the checking in BuildTopChordStepDetail
            if (refSegment.RelativeSign(ptEnd, ptStartBottom) < 0 && !ptStartBottom.Equal(ptEnd, Units.ToleranceDistance))
            {
                // Each ply is stacked TopChordDepth lower than the one above and moved back by one
                // end-cut offset. With FireCutOffset 10, TopChordDepth 1.5 and TrussDepth 15, the
                // bottom corner lags the top by 1. Ply 1's top corner then lands where ply 0's
                // bottom corner was, so the sloped cut continues down through the plies.
                for (int ply = 0; ply < Properties.TopChordPly; ply++)
                {
                    FPoint TopStep = ptStart - ptStartBottom;
                    FPoint BottomStep = ptEnd - ptEndBottom;
                    float z = TopHeight - Properties.TopChordDepth * ply;
                    Point3DArray pts = new Point3DArray();
                    pts.Add(new Point3D(ptStart.X - TopStep.X * ply, ptStart.Y - TopStep.Y * ply, z));
                    pts.Add(new Point3D(ptEnd.X - BottomStep.X * ply, ptEnd.Y - BottomStep.Y * ply, z));
                    pts.Add(new Point3D(ptEndBottom.X - BottomStep.X * ply, ptEndBottom.Y - BottomStep.Y * ply, z - Properties.TopChordDepth));
                    pts.Add(new Point3D(ptStartBottom.X - TopStep.X * ply, ptStartBottom.Y - TopStep.Y * ply, z - Properties.TopChordDepth));

                    FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.TopChord, pts);
                    // The closing run is bounded by the last step (or the start end detail) and by
                    // the end end detail.
                    topChords.Add(new FabricationMember(fm, previousModifyDetail, endEndDetail));
                }
            }

            return topChords;
        }
        /// <summary>
        /// Adds the extra chords that a TopChordIntermediateDetail requests below the main top
        /// chord around a support. The detail's Properties must be
        /// TopChordIntermediateDetailProperties. Nothing is added when AddAdditionalTopChord is
        /// false or the ply count is zero.
        /// </summary>
        private void BuildTopChordIntermediateDetail(List<FabricationMember> topChords, FPoint refAxis, FloorTrussDetail detail)
        {
            FloorTrussProperties props = Properties;

            TopChordIntermediateDetailProperties detailProperties = detail.Properties as TopChordIntermediateDetailProperties;
            if (detailProperties.AddAdditionalTopChord)
            {
                float size = props.WebDepth;
                FPoint ptCenter = detail.Location;
                // The span reaches half the detail width plus the bearing gap, then whole
                // verticals of WebDepth on each side. For example, Width 4, BearingGap 0.5, two
                // verticals on the left and WebDepth 3.5 put pt0 at 2 + 0.5 + 7 = 9.5 before the
                // center.
                FPoint pt0 = ptCenter - refAxis * (detail.Width * 0.5f + detailProperties.BearingGap + detailProperties.VerticalsLeftOfSupport * size);
                FPoint pt1 = ptCenter + refAxis * (detail.Width * 0.5f + detailProperties.BearingGap + detailProperties.VerticalsRightOfSupport * size);

                float z;
                Point3DArray pts;
                FloorTrussMember fm;

                for (int ply = 0; ply < detailProperties.AdditionalTopChordPly; ply++)
                {
                    // The height is sampled at pt0 only. Plies start below the full main chord
                    // stack (TotalTopChordDepth) and go down one TopChordDepth each.
                    z = GetTopHeightAtLocation(pt0) - props.TotalTopChordDepth - props.TopChordDepth * ply;
                    pts = new Point3DArray();
                    pts.Add(new Point3D(pt0.X, pt0.Y, z));
                    pts.Add(new Point3D(pt1.X, pt1.Y, z));

                    pts.Add(new Point3D(pt1.X, pt1.Y, z - props.TopChordDepth));
                    pts.Add(new Point3D(pt0.X, pt0.Y, z - props.TopChordDepth));

                    fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.AdditionalTopChord, pts);
                    topChords.Add(new FabricationMember(fm, detail));
                }
            }
        }
        /// <summary>
        /// Sorts one or two step details into the left and right sides of a step using the
        /// LeftDetail flag. Only the first detail's flag is read: a lone detail fills just the side
        /// it names, and in a pair the second detail takes the other side. detail.Properties must
        /// be TopChordStepFloorDetailProperties or the cast throws.
        /// </summary>
        private void GetLeftAndRightStepDetails(FloorTrussDetail detail, FloorTrussDetail secondDetail, out FloorTrussDetail leftDetail, out FloorTrussDetail rightDetail)
        {
            leftDetail = null;
            rightDetail = null;
            if (secondDetail == null)
            {
                if (((TopChordStepFloorDetailProperties)detail.Properties).LeftDetail)
                {
                    leftDetail = detail;
                }
                else 
                {
                    rightDetail = detail;
                }
            }
            else
            {
                if (!((TopChordStepFloorDetailProperties)detail.Properties).LeftDetail)
                {
                    leftDetail = secondDetail;
                    rightDetail = detail;
                }
                else
                {
                    leftDetail = detail;
                    rightDetail = secondDetail;
                }
            }
        }

        /// <summary>
        /// Builds one step in the top chord. It closes the main chord run that ends at the step's
        /// left side, then adds the single lower piece that spans the step. Then it moves the
        /// running start points and the bounding detail past the step's right side. The ref
        /// parameters carry this state back to BuildTopChords for the next run or the closing run.
        /// </summary>
        private void BuildTopChordStepDetail(FloorTrussDetail detail, FloorTrussDetail secondDetail, FPoint refAxis, List<FabricationMember> topChords, 
                                             ref FPoint ptStartTop, ref FPoint ptStartBottom, ref FloorTrussDetail previousModifyDetail, FloorTrussDetail startEndDetail, FloorTrussDetail endEndDetail)
        {
            FloorTrussDetail leftDetail;
            FloorTrussDetail rightDetail;
            GetLeftAndRightStepDetails(detail, secondDetail, out leftDetail, out rightDetail);

            TopChordStepFloorDetailProperties leftProps = leftDetail == null ? null : leftDetail.Properties as TopChordStepFloorDetailProperties;
            TopChordStepFloorDetailProperties rightProps = rightDetail == null ? null : rightDetail.Properties as TopChordStepFloorDetailProperties;
            
            FPoint ptEndTop;

            //this is the upper left of the detached step; need to consider chamling
            if (leftDetail != null)
            {
                ptEndTop = leftDetail.Location;
                if (leftProps.HasRibbon)
                    ptEndTop -= refAxis * leftProps.InnerRibbonWidth;
            }
            else
            {
                ptEndTop = RefSegment.StartPoint;
            }

            // build upper segment: ptStart.. ptEnd
            if (RefSegment.RelativeSign(RefSegment.StartPoint, ptEndTop) > 0 && !ptEndTop.Equal(RefSegment.StartPoint, Units.ToleranceDistance))
            {
                // This is nonzero only when a fire-cut end left top and bottom apart. Ply 0 runs
                // from the lower start corner and each further ply shifts by this offset. After
                // any earlier step both points are equal, so all plies line up.
                FPoint direction = ptStartTop - ptStartBottom;
                for (int ply = 0; ply < Properties.TopChordPly; ply++)
                {
                    float z = TopHeight - Properties.TopChordDepth * ply;
                    Point3DArray pts = new Point3DArray
                    {
                        new Point3D(ptStartBottom.X + direction.X * ply, ptStartBottom.Y + direction.Y * ply, z),
                        new Point3D(ptEndTop.X, ptEndTop.Y, z),
                        new Point3D(ptEndTop.X, ptEndTop.Y, z - Properties.TopChordDepth),
                        new Point3D(ptStartTop.X + direction.X * ply, ptStartTop.Y + direction.Y * ply, z - Properties.TopChordDepth),
                    };

                    FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.TopChord, pts);
                    topChords.Add(new FabricationMember(fm, previousModifyDetail, leftDetail ?? rightDetail));
                }
            }
            
            //build step in top chord
            FPoint ptLeftBottom = ptStartBottom;

            if (leftDetail != null)
            {
                //top chord attached to previous full overlap step
                if (startEndDetail != null && (leftDetail.Location.Distance(startEndDetail.Location)).IsLessThanOrEqual(0f, StepDetailEndTolerance))
                {
                    List<FabricationMember> endDetail = new List<FabricationMember>();

                    FPoint ptS = RefSegment[0];
                    FPoint ptSB = RefSegment[0];

                    BuildTopChordEndDetail(startEndDetail, refAxis, ref ptS, ref ptSB, endDetail);

                    ptLeftBottom = ptS;
                }
                else
                {
                    // Otherwise the piece reaches OuterOverlapDistance beyond the left detail. It
                    // is used only if that point lies past the segment start and not at it.
                    FPoint ptLeftOuter = leftDetail.Location - refAxis * leftProps.OuterOverlapDistance;
                    if (RefSegment.RelativeSign(RefSegment.StartPoint, ptLeftOuter) > 0 && !ptLeftOuter.Equal(RefSegment.StartPoint, Units.ToleranceDistance))
                    {
                        ptLeftBottom = ptLeftOuter;
                    }
                }
            }

            //Get end point bottom
            FPoint ptRightBottom = RefSegment.EndPoint;
            if (rightDetail != null)
            {
                //top chord attached to previous full overlap step
                if (endEndDetail != null && (rightDetail.Location.Distance(endEndDetail.Location)).IsLessThanOrEqual(0f, StepDetailEndTolerance))
                {
                    List<FabricationMember> endDetail = new List<FabricationMember>(); 

                    FPoint ptRB = RefSegment[1];
                    FPoint ptTB = RefSegment[1];
                    FPoint refBuildDirection = new FPoint(-refAxis.X, -refAxis.Y);

                    BuildTopChordEndDetail(endEndDetail, refBuildDirection, ref ptRB, ref ptTB, endDetail); 

                    ptRightBottom = ptRB;
                }
                else
                {
                    // The right overlap extends forward along the axis and is used only if it
                    // stays short of the segment end.
                    FPoint ptRightOuter = rightDetail.Location + refAxis * rightProps.OuterOverlapDistance;
                    if (RefSegment.RelativeSign(RefSegment.EndPoint, ptRightOuter) < 0 && !ptRightOuter.Equal(RefSegment.EndPoint, Units.ToleranceDistance))
                    {
                        ptRightBottom = ptRightOuter;
                    }
                }
            }

            //build modifying detail in top chord
            IStepFloor stepFloor = detail.ConnectionObject as IStepFloor;
            if(stepFloor != null && stepFloor.HasSlopedStep)
            {
                FPoint bottRight = new FPoint(ptRightBottom.X, ptRightBottom.Y);
                FPoint bottLeft = new FPoint(ptLeftBottom.X, ptLeftBottom.Y);
                
                // For a sloped step, the decking used for loading must be an
                // IDefaultFloorSheathing, because its bottom plane sets the piece's slope.
                IDefaultFloorSheathing defaultFloorSheathing = stepFloor.DeckingForCellLoading as IDefaultFloorSheathing;
                
                Plane3D deckBottom = defaultFloorSheathing.GetDeckingBottomSurfacePlane();
                
                // The piece's top corners are the two bottom points projected vertically onto the
                // decking's bottom plane. Its lower corners are projected onto a plane offset from
                // it by TotalTopChordDepth.
                Point3DArray pts = new Point3DArray
                {
                    deckBottom.ProjectPointVertically(bottLeft),
                    deckBottom.ProjectPointVertically(bottRight)
                };

                Plane3D topChordPlane = deckBottom.ParallelPlane(Properties.TotalTopChordDepth);
                pts.Add(topChordPlane.ProjectPointVertically(bottRight));
                pts.Add(topChordPlane.ProjectPointVertically(bottLeft));

                // The step piece is bounded by the left detail and the right detail, either one
                // standing in when the other is missing.
                previousModifyDetail = leftDetail ?? rightDetail;
                FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.AdditionalTopChord, pts);
                topChords.Add(new FabricationMember(fm, previousModifyDetail, rightDetail ?? leftDetail));
            }
            else
            {
                // A flat step piece is one TopChordDepth thick, placed just below the full main
                // chord stack at the truss top height. It is built as one member whatever the ply
                // count.
                float z = TopHeight - Properties.TotalTopChordDepth;

                Point3DArray pts = new Point3DArray
                {
                    new Point3D(ptLeftBottom.X, ptLeftBottom.Y, z),
                    new Point3D(ptRightBottom.X, ptRightBottom.Y, z),
                    new Point3D(ptRightBottom.X, ptRightBottom.Y, z - Properties.TopChordDepth),
                    new Point3D(ptLeftBottom.X, ptLeftBottom.Y, z - Properties.TopChordDepth),
                };

                previousModifyDetail = leftDetail ?? rightDetail;
                FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.AdditionalTopChord, pts);
                topChords.Add(new FabricationMember(fm, previousModifyDetail, rightDetail ?? leftDetail));
            }

            // The next run is bounded by the right side of this step.
            previousModifyDetail = rightDetail ?? leftDetail;
            if (rightDetail != null)
            {
                // The next run starts at the right detail, moved forward by InnerRibbonWidth when
                // it has a ribbon. With no right side it starts at the segment end.
                ptStartTop = rightDetail.Location;
                if (rightProps.HasRibbon)
                    ptStartTop += refAxis * rightProps.InnerRibbonWidth;
            }
            else
            {
                ptStartTop = RefSegment.EndPoint;
            }

            // Equal top and bottom start points give the following run square ends.
            ptStartBottom = ptStartTop;
        }
        /// <summary>
        /// Moves the chord end point inward for an end detail, and sometimes adds extra chords
        /// there. It works from top along buildDirection and updates top and bottom through ref
        /// parameters. Detail types that do not cut the top chord leave both points unchanged.
        /// </summary>
        private void BuildTopChordEndDetail(FloorTrussDetail detail, FPoint buildDirection, ref FPoint top, ref FPoint bottom, List<FabricationMember> topChords)
        {
            FloorTrussDetail.FloorTrussDetailType detailType = detail.DetailType;

            switch (detailType)
            {
                case FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail:
                {
                    TopChordEndDetailProperties detailProperties = detail.Properties as TopChordEndDetailProperties;
                    if (detailProperties.AddAdditionalTopChord)
                    {
                        // The extra chord spans AdditionalTopChordLength from the end point. Its
                        // height is sampled at the far end and its plies stack below the main
                        // chord.
                        FPoint ptMinus = top + buildDirection * detailProperties.AdditionalTopChordLength;
                        for (int ply = 0; ply < detailProperties.AdditionalTopChordPly; ply++)
                        {
                            float z = GetTopHeightAtLocation(ptMinus) - Properties.TotalTopChordDepth - Properties.TopChordDepth * ply;
                            Point3DArray pts = new Point3DArray();
                            pts.Add(new Point3D(top.X, top.Y, z));
                            pts.Add(new Point3D(ptMinus.X, ptMinus.Y, z));
                            pts.Add(new Point3D(ptMinus.X, ptMinus.Y, z - Properties.TopChordDepth));
                            pts.Add(new Point3D(top.X, top.Y, z - Properties.TopChordDepth));

                            FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.AdditionalTopChord, pts);
                            topChords.Add(new FabricationMember(fm, detail));
                        }
                    }
                    break;
                }
                case FloorTrussDetail.FloorTrussDetailType.TopKeyDetail:
                {
                    // A top key detail keeps its top-chord settings inside KeyDetailProperties.
                    TopChordEndDetailProperties detailProperties = (detail.Properties as KeyDetailProperties).TopChordEndDetailProps;

                    // additional top chord
                    FPoint additionalTopChordEnd = top + buildDirection * detailProperties.AdditionalTopChordLength;

                    // The bottom point is set equal to top whether or not extra chords are added;
                    // top itself is not moved.
                    bottom = top;
                    if (detailProperties.AddAdditionalTopChord)
                    {
                        for (int ply = 0; ply < detailProperties.AdditionalTopChordPly; ply++)
                        {
                            float z = GetTopHeightAtLocation(additionalTopChordEnd) - Properties.TotalTopChordDepth - Properties.TopChordDepth * ply;
                            Point3DArray pts = new Point3DArray();
                            pts.Add(new Point3D(top.X, top.Y, z));
                            pts.Add(new Point3D(additionalTopChordEnd.X, additionalTopChordEnd.Y, z));
                            pts.Add(new Point3D(additionalTopChordEnd.X, additionalTopChordEnd.Y, z - Properties.TopChordDepth));
                            pts.Add(new Point3D(top.X, top.Y, z - Properties.TopChordDepth));

                            FloorTrussMember fm = new FloorTrussMember(FloorTrussMember.FloorTrussMemberType.AdditionalTopChord, pts);
                            topChords.Add(new FabricationMember(fm, detail));
                        }
                    }
                    break;
                }
                case FloorTrussDetail.FloorTrussDetailType.BottomChordIntermediateDetail:
                case FloorTrussDetail.FloorTrussDetailType.TopChordIntermediateDetail:
                case FloorTrussDetail.FloorTrussDetailType.StrongbackDetail:
                case FloorTrussDetail.FloorTrussDetailType.ChaseDetail:
                case FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail:
                case FloorTrussDetail.FloorTrussDetailType.WebbingDetail:
                    break;

                case FloorTrussDetail.FloorTrussDetailType.BottomChordEndDetail:
                case FloorTrussDetail.FloorTrussDetailType.CantileverEndDetail:
                case FloorTrussDetail.FloorTrussDetailType.FlushEndDetail:
                case FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail:
                case FloorTrussDetail.FloorTrussDetailType.BlockingFlushEndDetail:
                case FloorTrussDetail.FloorTrussDetailType.BottomChordBearingEndDetail:
                {
                    // A bottom key detail keeps its end settings in BottomChordEndDetailProps;
                    // every other type listed here must carry EndDetailProperties directly.
                    EndDetailProperties detailProperties =  detail.DetailType == FloorTrussDetail.FloorTrussDetailType.BottomKeyDetail ? 
                                                                            ((KeyDetailProperties)detail.Properties).BottomChordEndDetailProps : detail.Properties as EndDetailProperties;

                    EndDetailProperties.EndDetailType endDetail = detailProperties.EndDetail;
                    switch (endDetail)
                    {
                        case EndDetailProperties.EndDetailType.Short:
                        case EndDetailProperties.EndDetailType.Nailed:
                        {
                            // Short and nailed ends move inward by ribbon width times the notch
                            // verticals, plus WebDepth per cut vertical, capped at EndVerticals.
                            // For example, width 1.5 with one notch vertical, WebDepth 3.5 and
                            // min(2, 3) verticals gives 1.5 + 7 = 8.5.
                            float memberSize = ParentFloor.Properties.TrussFramingProps.NonParallelTopRibbonSelection.
                                                    SelectedInstanceMaterial.ActualWidth * detailProperties.FirstNotchShortEndVerticals;
                            float verticalSize = Properties.WebDepth * Math.Min(detailProperties.CutTopChordByVerticals, detailProperties.EndVerticals);
                            top += buildDirection * (memberSize + verticalSize);

                            bottom = top;
                            break;
                        }
                        case EndDetailProperties.EndDetailType.Short2Verticals:
                        {
                            // The cut verticals are split between bottom-chord width and WebDepth;
                            // with no cut verticals the end stays in place.
                            if (detailProperties.CutTopChordByVerticals > 0)
                            {
                                int verticalsInBottomChord, verticalsInTopChord;
                                CalculateNumberOfCutVerticals(detailProperties.CutTopChordByVerticals, detailProperties.FirstNotchShortEndVerticals,
                                                              detailProperties.EndVerticals, out verticalsInBottomChord, out verticalsInTopChord);
                                float memberSize = ParentFloor.Properties.TrussFramingProps.NonParallelTopRibbonSelection.SelectedInstanceMaterial.ActualWidth;
                                float verticalSize = verticalsInBottomChord * memberSize + verticalsInTopChord * Properties.WebDepth;
                                top += buildDirection * verticalSize;
                                bottom = top;
                            }
                            break;
                        }
                        case EndDetailProperties.EndDetailType.FullOverLap:
                        {
                            // A full overlap moves inward only when verticals are cut and there
                            // are no end vertical offsets.
                            if (detailProperties.CutTopChordByVerticals > 0)
                            {
                                float verticalSize = Properties.WebDepth * Math.Min(detailProperties.CutTopChordByVerticals, detailProperties.EndVerticals);

                                if (!detailProperties.HasEndVerticalOffsets)
                                {
                                    top += buildDirection * verticalSize;
                                    bottom = top;
                                }
                            }
                            break;
                        }
                        case EndDetailProperties.EndDetailType.FireCut:
                        {
                            // With no top chord extension, top moves by the full FireCutOffset and
                            // bottom lags it by that offset times TopChordDepth/TrussDepth. This
                            // is the sloped cut that BuildTopChords repeats per ply.
                            if (detailProperties.TopChordExtension < Units.ToleranceDistance)
                            {
                                top += buildDirection * detailProperties.FireCutOffset;
                                bottom = top - buildDirection * (detailProperties.FireCutOffset * Properties.TopChordDepth / Properties.TrussDepth);
                            }
                            else
                            {
                                // With an extension, only the part of the offset beyond it is cut.
                                // Offset 6 with extension 4 moves top by 2, and an extension of 8
                                // moves it by 0.
                                float extraHeight = Math.Max(0.0f, detailProperties.FireCutOffset - detailProperties.TopChordExtension);
                                top += buildDirection * extraHeight;
                                bottom = top;
                            }
                            break;
                        }
                   }
                    break;
                }
                default:
                    break;
            }
        }
        #endregion Private Methods
    }
}
