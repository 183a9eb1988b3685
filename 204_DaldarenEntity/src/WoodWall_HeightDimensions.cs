/*
 * Builds auto-dimension segments for a wood wall's elevation: wall heights at each end and
 * overall, first cripple spacing for each opening, component positions measured along the bottom
 * from one end, and header, drop-off and sill heights for rough openings. GetDimensionHeightPoints
 * scans the elevation polygon for the lowest and highest Y on its left edge, its right edge and
 * overall, then trims those values for loose outer plates and, under one configuration, a capping
 * plate. AddWallHeightDimensions takes such extremes as its parameters. Each Add method appends
 * AutoDimensionSegment values to the shared AutoDimensionProfile, mostly gated by switches in
 * WallAutoDimensionProperties. When StartsAtRightEnd is set, plan-based X values are passed
 * through MirrorElevation and swapped before use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Linq;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Utilities;
using Daldaren.Shared.DisplayProperties;
using Daldaren.WallCommon.Entity;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Interfaces;
using Daldaren.Plans;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities.EntityService;
using WallLayoutsNamespace;
using Daldaren.ServiceInterfaces.Layers;
using Daldaren.EntityType;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Validation;
using Daldaren.EntityType.BusinessManagers;
using Daldaren.Materials.Model;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Framing.Interfaces;
using Daldaren.Materials.Common;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.ProductionNotes;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.MaterialManagement.BusinessEntities.Wood;
using Daldaren.DB;
using Daldaren.Simpson.BusinessEntities;
using Floorplan.ConflictChecking.Interfaces;
using Daldaren.ModeledWall.Entities;
using Daldaren.WallFabricatedItems;
using Daldaren.ModeledWall.Interface;
using Daldaren.ModeledTruss.Interface;
using Daldaren.Calculation.Common.Interfaces;
using Daldaren.Fastener;
using LormeNix.ServiceManager;
using Daldaren.Utilities.Constants;
using Daldaren.Shared.DisplayProperties.WallProperties;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Linq;
namespace Daldaren.Entity
{
    using Configurations = LormeNix.Settings.Configuration;
    internal partial class WoodWall : CommonWall, ISelectableWithOthers, IWoodWall,  ISelectable
    {
        #region Properties

        

        #endregion

        #region IEntityParent & Children Methods


        /// <summary>
        /// Adds up to three vertical height dimensions from precomputed extremes: the left end, the
        /// right end and the overall span. The left one ignores the settings flags, while the right
        /// and overall ones need their flag or ignoreProgramSettings.
        /// </summary>
        private void AddWallHeightDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps, bool ignoreProgramSettings,
            float minLeft, float maxLeft, float farLeftX, float minRight, float maxRight, float farRightX, float minHeight, float maxHeight)
        {
            // A left edge whose top and bottom are within tolerance, such as a degenerate polygon,
            // has no height worth dimensioning.
            if (maxLeft - minLeft > Units.ToleranceDistance)
            {
                var leftWallHeightStart = new FPoint(farLeftX, minLeft);
                var leftWallHeightEnd = new FPoint(farLeftX, maxLeft);
                result.Add(new AutoDimensionSegment(leftWallHeightStart, leftWallHeightEnd, AutoDimensionOrientation.Vertical, -1, false, DimensionFormat.Inches, true, false, DimensionPurpose.WallHeight));
            }

	        // True when both ends share the same top and the same bottom within tolerance, e.g.
	        // left 0..96 and right 0..96; a right end running 0..120 makes it false.
	        var hasSlope = Math.Abs(maxLeft - maxRight) < Units.ToleranceDistance && Math.Abs(minLeft - minRight) < Units.ToleranceDistance;

            if (ignoreProgramSettings || dimProps.AutodimWallHeightRight)
            {
                // The right height is only added when it differs from the left one, so equal ends
                // get a single end dimension.
                if (!hasSlope)
                {
                    var rightWallHeightStart = new FPoint(farRightX, minRight);
                    var rightWallHeightEnd = new FPoint(farRightX, maxRight);
                    result.Add(new AutoDimensionSegment(rightWallHeightStart, rightWallHeightEnd, AutoDimensionOrientation.Vertical, 1, false, DimensionFormat.Inches, true, false, DimensionPurpose.RightWallHeight));
                }
            }

            if (ignoreProgramSettings || dimProps.AutodimWallHeightOverall)
            {
                // For a four-point polygon whose ends match, the overall span would repeat the
                // left span, so it is only added when the ends differ or the outline has other
                // than four points.
                if (polyElev.NumPoints != 4 || !hasSlope)
                {
                    // The overall dimension shares farLeftX with the left one but passes -2
                    // instead of -1 as the fourth argument.
                    var overallHeightStart = new FPoint(farLeftX, minHeight);
                    var overallHeightEnd = new FPoint(farLeftX, maxHeight);
                    result.Add(new AutoDimensionSegment(overallHeightStart, overallHeightEnd, AutoDimensionOrientation.Vertical, -2, false, DimensionFormat.Inches, true, false, DimensionPurpose.OverallWallHeight));
                }
            }
        }

        /// <summary>
        /// Produces four corner points in elevation coordinates from the fabricated segments: the
        /// top corners come from RightFabricatedSegment and the bottom corners from
        /// LeftFabricatedSegment.
        /// </summary>
        private void TransformPlanPointsToElevationBP(out FPoint bpTopLeft, out FPoint bpBottomLeft, out FPoint bpTopRight, out FPoint bpBottomRight)
        {
            // When the wall starts at its right end, segment indices 0 and 1 trade places between
            // left and right, and each point is also passed through MirrorElevation.
            if (StartsAtRightEnd)
            {
                bpTopLeft = MirrorElevation(PlanViewTransformer.Reverse(RightFabricatedSegment[1]));
                bpTopRight = MirrorElevation(PlanViewTransformer.Reverse(RightFabricatedSegment[0]));
                bpBottomLeft = MirrorElevation(PlanViewTransformer.Reverse(LeftFabricatedSegment[1]));
                bpBottomRight = MirrorElevation(PlanViewTransformer.Reverse(LeftFabricatedSegment[0]));
            }
            else
            {
                // Without mirroring, index 0 gives the left corner and index 1 the right corner,
                // cast straight to FPoint.
                bpTopLeft = ((FPoint)PlanViewTransformer.Reverse(RightFabricatedSegment[0]));
                bpTopRight = ((FPoint)PlanViewTransformer.Reverse(RightFabricatedSegment[1]));
                bpBottomLeft = ((FPoint)PlanViewTransformer.Reverse(LeftFabricatedSegment[0]));
                bpBottomRight = ((FPoint)PlanViewTransformer.Reverse(LeftFabricatedSegment[1]));
            }
        }

        /// <summary>
        /// Finds, in one pass over the elevation points, the index and Y of the lowest and highest
        /// point on the left edge, on the right edge and overall, then lowers or raises those
        /// values by plate widths. Callers read both the indices and the trimmed values.
        /// </summary>
        private static void GetDimensionHeightPoints(PolygonN polyElev, bool includeLoosePlates, WoodWall wall,
            out int indexBottomLeft, out int indexTopLeft, out int indexBottomRight, out int indexTopRight, out int indexBottom, out int indexTop,
            out float minLeft, out float maxLeft, out float minRight, out float maxRight, out float minHeight, out float maxHeight)
        {
            // Sentinels: if no point lies on an edge, that edge's indices stay -1 and its min and
            // max stay at float.MaxValue and float.MinValue.
            indexBottomLeft = indexTopLeft = indexBottomRight = indexTopRight = indexBottom = indexTop = -1;
            minLeft = minRight = minHeight = float.MaxValue;
            maxLeft = maxRight = maxHeight = float.MinValue;
            for (var i = 0; i < polyElev.Points.GetLength(0); i++)
            {
                FPoint point = polyElev.Points[i];
                // A point counts as on the left edge when its X is within tolerance of the
                // polygon's leftmost X; the same holds for the right edge below.
                if (Math.Abs(point.X - polyElev.Left()) < Units.ToleranceDistance)
                {
                    // Strict comparisons keep the first index found when two points share the same
                    // Y.
                    if (point.Y > maxLeft)
                    {
                        indexTopLeft = i;
                        maxLeft = point.Y;
                    }
                    if (point.Y < minLeft)
                    {
                        indexBottomLeft = i;
                        minLeft = point.Y;
                    }
                }
                if (Math.Abs(point.X - polyElev.Right()) < Units.ToleranceDistance)
                {
                    if (point.Y > maxRight)
                    {
                        indexTopRight = i;
                        maxRight = point.Y;
                    }
                    if (point.Y < minRight)
                    {
                        indexBottomRight = i;
                        minRight = point.Y;
                    }
                }
                // Overall extremes consider every point, not only edge points.
                if (point.Y > maxHeight)
                {
                    indexTop = i;
                    maxHeight = point.Y;
                }
                if (point.Y < minHeight)
                {
                    indexBottom = i;
                    minHeight = point.Y;
                }
            }
            // Unless loose plates are to be included, each plate group with a loose outer plate
            // pulls the matching extremes inward by that plate's width.
            if (!includeLoosePlates)
            {
                foreach (Plates plates in ((EntityBase)wall).Entities.GetAllEntitiesOfType(typeof(Plates), true))
                {
                    if (plates.Properties.HasLooseOuterPlate)
                    {
                        // Bottom plates move the minimum values using the bottom indices; top
                        // plates move the maximum values using the top indices.
                        if (plates is BottomPlates)
                        {
                            AlterDimensionHeightPointsForTopOrBottomPlate(plates.OuterPlateMaterialWidth, polyElev, indexBottomLeft, indexBottomRight, ref minLeft, ref minRight, ref minHeight, false);
                        }
                        else if (plates is TopPlates)
                        {
                            AlterDimensionHeightPointsForTopOrBottomPlate(plates.OuterPlateMaterialWidth, polyElev, indexTopLeft, indexTopRight, ref maxLeft, ref maxRight, ref maxHeight, true);
                        }
                    }
                }
            }
            // The capping plate trim runs after the loose plate trim, so the left and right maxima
            // can be reduced twice.
            if (ProgramConfiguration.IsCurrentConfiguration(Configurations.PRESIDIO))
            {
                RemoveCappingPlateWidth(wall, polyElev, indexTopLeft, indexTopRight, ref maxLeft, ref maxRight, ref maxHeight);
            }
        }

        /// <summary>
        /// Shifts the extremes of one wall edge by a plate's width measured along the polygon sides
        /// next to it. dir is +1 for a top plate and -1 for a bottom plate, and the index
        /// arithmetic relies on the order of points around the polygon.
        /// </summary>
        private static void AlterDimensionHeightPointsForTopOrBottomPlate(float plateWidth, PolygonN polyElev, int indexLeft, int indexRight, ref float extremeLeft, 
            ref float extremeRight, ref float extremeHeight, bool isTopPlate)
        {
            // Something to note here, assumes ordering of points going around the polygon
            int dir = isTopPlate ? 1 : -1;
            // For a top plate this takes the point after the right corner and the point before the
            // left corner; for a bottom plate the directions reverse.
            int nextRight = indexRight + dir;
            int prevLeft = indexLeft - dir;
            // Both neighbour indices go through EnsurePointIsWithinPolygon before they index the
            // polygon.
            nextRight = EnsurePointIsWithinPolygon(nextRight, polyElev);
            prevLeft = EnsurePointIsWithinPolygon(prevLeft, polyElev);
            var leftStart = new LineSeg(polyElev[indexLeft], polyElev[prevLeft]);
            var rightStart = new LineSeg(polyElev[indexRight], polyElev[nextRight]);
            // For a top plate, dir is 1, so the left and right maxima drop by the width found
            // along the adjoining sides; for a bottom plate the minima rise by it.
            extremeLeft -= dir * FindWidthOfAngledTopPlate(leftStart, plateWidth);
            extremeRight -= dir * FindWidthOfAngledTopPlate(rightStart, plateWidth);
            // Seeded so that the first qualifying side always wins the comparison below.
            var defaultHeight = isTopPlate ? float.MinValue : float.MaxValue;
            float maxMinHeight = defaultHeight;
            bool shouldApplyPlateWidth = false;
            // The walk goes from the right index toward the left index. For a top plate it only
            // runs when indexRight is below indexLeft; otherwise no side is checked and
            // extremeHeight keeps its incoming value.
            for (int i = indexRight; isTopPlate ? i < indexLeft : i > indexLeft; i += dir)
            {
                // Only the max point is checked here, so a wall whose top slopes towards the left is not handled.
                var side = new LineSeg(polyElev[i], polyElev[i + dir]);
                // Vertical sides are skipped for top plates only; bottom plates check every side
                // in the walk.
                if (!isTopPlate || !side.IsVertical(Units.ToleranceDistance))
                {
                    float widthOfAngle = FindWidthOfAngledTopPlate(side, plateWidth);
                    // Worked case: a top side whose higher end is at 96, with
                    // FindWidthOfAngledTopPlate returning 1.5, gives 94.5. For a bottom plate, dir
                    // is -1, so the lower Y plus the width is used.
                    float height = (isTopPlate ? Math.Max(polyElev[i].Y, polyElev[i + 1].Y) : Math.Min(polyElev[i].Y, polyElev[i - 1].Y)) - dir * widthOfAngle;
                    // Only a value beyond tolerance of the best so far replaces it: the highest
                    // for top plates, the lowest for bottom plates.
                    if (isTopPlate && height.IsGreaterThan(maxMinHeight, Units.ToleranceDistance) || !isTopPlate && height.IsLessThan(maxMinHeight, Units.ToleranceDistance))
                    {
                        maxMinHeight = height;
                        shouldApplyPlateWidth = true;
                    }
                }
            }
            // extremeHeight is replaced with a value computed from the polygon, whereas the left
            // and right extremes are reduced from their incoming values.
            if (shouldApplyPlateWidth)
            {
                extremeHeight = maxMinHeight;
            }
        }

        /// <summary>
        /// Trims the top extremes by the capping plate width, reusing the top plate routine. It
        /// takes the width from the first member in the capping plate row.
        /// </summary>
        private static void RemoveCappingPlateWidth(WoodWall wall, PolygonN polyElev, int indexTopLeft, int indexTopRight, ref float maxLeft, ref float maxRight, ref float maxHeight)
        {
            var plate = wall.GetPlateComponent(true);
            // Nothing changes when there is no plate component, no capping plate, no capping row
            // or no WoodWallMember in that row.
            if (plate != null && plate.HasCappingPlate())
            {
                var row = plate.GetPlateRow(PlateType.CappingPlate);
                if (row != null)
                {
                    var woodWallComponent = row.Entities.FirstOrDefault() as WoodWallMember;
                    if (woodWallComponent != null)
                    {
                        AlterDimensionHeightPointsForTopOrBottomPlate(woodWallComponent.FabricationWidth, polyElev, indexTopLeft, indexTopRight, ref maxLeft, ref maxRight, ref maxHeight, true);
                    }
                }
            }
        }

        /// <summary>
        /// When enabled, adds horizontal first-cripple spacing dimensions for each opening assembly
        /// directly under this wall, one each for left, right and vertical cripple studs.
        /// </summary>
        private void AddFirstCrippleDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps, bool ignoreProgramSettings)
        {
            if (ignoreProgramSettings ||dimProps.AutodimFirstCripple)
            {
                var firstCrippleFrom = dimProps.DimensionFirstCrippleFrom;
                // The false argument limits the search to direct children, unlike the recursive
                // searches elsewhere in this class.
                foreach (OpeningAssembly woodWallEntity in this.GetAllEntitiesOfType(typeof(OpeningAssembly), false))
                {
                    // All three segments share the same reference point setting and the
                    // NonSlopedPanelMeasureFrom side; any of them may come back null.
                    LineSeg leftSeg = woodWallEntity.FirstCrippleDimensionSeg(MemberType.LeftCrippleStud, firstCrippleFrom, dimProps.NonSlopedPanelMeasureFrom);
                    LineSeg rightSeg = woodWallEntity.FirstCrippleDimensionSeg(MemberType.RightCrippleStud, firstCrippleFrom, dimProps.NonSlopedPanelMeasureFrom);
                    LineSeg verticalSeg = woodWallEntity.FirstCrippleDimensionSeg(MemberType.VerticalCrippleStud, firstCrippleFrom, dimProps.NonSlopedPanelMeasureFrom);

                    // Each call filters out null or zero-length segments on its own, so an opening
                    // may contribute zero to three dimensions.
                    AddDimensionToFirstCripple(leftSeg, DimensionPurpose.LeftCrippleSpacing, result);
                    AddDimensionToFirstCripple(rightSeg, DimensionPurpose.RightCrippleSpacing, result);
                    AddDimensionToFirstCripple(verticalSeg, DimensionPurpose.VerticalCrippleSpacing, result);
                }
            }
        }

        private void AddDimensionToFirstCripple(LineSeg dimSeg, DimensionPurpose purpose, AutoDimensionProfile result)
        {
            // A null segment, or one no longer than the tolerance, adds nothing.
            if (dimSeg == null || dimSeg.Length() <= Units.ToleranceDistance)
            {
                return;
            }
            FPoint unorderedStart = dimSeg[0];
            FPoint unorderedEnd = dimSeg[1];
            // The segment's points are passed in their stored order; the AutoDimensionSegment
            // arguments differ from the wall height ones, using 0, true, false, true instead of an
            // offset with false, true, false.
            result.Add(new AutoDimensionSegment(unorderedStart, unorderedEnd, AutoDimensionOrientation.Horizontal, 0, true, DimensionFormat.Inches, false, true, purpose));
        }

        /// <summary>
        /// Converts every major component segment into a horizontal dimension in feet and inches
        /// with fractions.
        /// </summary>
        private void AddMajorComponentDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            foreach (var seg in GetMajorComponentDimensionSegments(polyElev, dimProps.MajorComponentsLocation, dimProps.JuncSideForMajorComponents,
                         dimProps.NonSlopedPanelMeasureFrom, dimProps.AutodimMajorComponentsDimension))
            {
                FPoint unorderedStart = seg[0];
                FPoint unorderedEnd = seg[1];
                result.Add(new AutoDimensionSegment(unorderedStart, unorderedEnd, AutoDimensionOrientation.Horizontal, -1, false, DimensionFormat.FeetAndInchesFraction, true, false, DimensionPurpose.MajorComponent));
            }
        }

        /// <summary>
        /// Returns horizontal segments along the wall bottom, each running from one fixed end of
        /// the wall to an edge of a major component.
        /// </summary>
        private List<LineSeg> GetMajorComponentDimensionSegments(PolygonN polyElev, MajorComponentsMeasurementLocations measurementLoc, 
            MajorComponentsJuncSides juncMeasurementLoc, LeftOrRight measureFrom, OpeningDimension measureOpening)
        {
            var segmentsToCheck = new List<LineSeg>();

            float extremeLeft, extremeRight;
            // The wall's elevation extents set the length of the bottom reference line; its Y is
            // the polygon bottom.
            GetElevationExtents(out extremeLeft, out extremeRight);
            // When measuring from the left, the common start point is the start point of the bottom
            // line. Otherwise it is the end point.
            bool proceedRight = measureFrom == LeftOrRight.Left;
            var seg = new LineSeg(extremeLeft, polyElev.Bottom(), extremeRight, polyElev.Bottom());
            // Measuring from the left anchors every segment at the bottom-left point; any other
            // value anchors them at the bottom-right point.
            FPoint startComponentLocAtBottom = proceedRight ? seg.StartPoint : seg.EndPoint;
            
            // The search is recursive, so nested components are measured too.
            foreach (IWoodWallComponent componentToCheck in this.GetAllEntitiesOfType(typeof(IWoodWallComponent), true))
            {
                float leftExtreme = 0;
                float rightExtreme = 0;
                bool isComponentNeedsCheck = false;
                bool compCanHaveSecondSet = false;
                // Component types not listed here keep isComponentNeedsCheck false and produce no
                // segment.
                switch (componentToCheck.ComponentTypeName)
                {
                    case WoodWallComponent.BeamPocket:
                    case WoodWallComponent.CriticalStud:
                    case WoodWallComponent.Junction:
                        isComponentNeedsCheck = true;
                        break;
                    case WoodWallComponent.Opening:
                    case WoodWallComponent.Subassembly:
                    case WoodWallComponent.ShearPanel:
                    case WoodWallComponent.Portal:
                        isComponentNeedsCheck = true;
                        // Only these types get a second dimension, and only when measuring to the
                        // center.
                        compCanHaveSecondSet = measurementLoc == MajorComponentsMeasurementLocations.center;
                        break;
                }
                // Components with no internal entities are skipped even when their type qualifies.
                if (isComponentNeedsCheck && componentToCheck.InternalEntities.Count > 0)
                {
                    // For openings measured at the rough size, the extents come from the rough
                    // opening's projected elevation polygon instead of the component extents.
                    if (componentToCheck.ComponentTypeName == WoodWallComponent.Opening && measureOpening == OpeningDimension.Rough)
                    {
                        // Find rough opening entities                        
                        if (componentToCheck is OpeningAssembly)
                        {
                            var r = (((OpeningAssembly)componentToCheck).ContainedRoughOpening).CalcOpeningElevProjPolygon(true, this);
                            leftExtreme = r.Left();
                            rightExtreme = r.Right();
                        }
                        else // Closed Panel
                        {
                            // For other containers the extents are the union over all rough
                            // openings. With no openings, both extents stay 0 and the segment runs
                            // to X = 0.
                            var opLoc = componentToCheck as IContainRoughOpenings;
                            if (opLoc != null && opLoc.ContainedRoughOpenings.Count > 0)
                            {
                                leftExtreme = float.MaxValue;
                                rightExtreme = float.MinValue;
                                foreach (var op in opLoc.ContainedRoughOpenings)
                                {
                                    var opProjectedElev = op.CalcOpeningElevProjPolygon(true, this);
                                    if (opProjectedElev.Left() < leftExtreme)
                                    {
                                        leftExtreme = opProjectedElev.Left();
                                    }
                                    if (opProjectedElev.Right() > rightExtreme)
                                    {
                                        rightExtreme = opProjectedElev.Right();
                                    }
                                }
                            }
                        }
                    }
                    else if (componentToCheck.ComponentTypeName == WoodWallComponent.Junction && juncMeasurementLoc == MajorComponentsJuncSides.inner)
                    {
                        // Inner junction sides come from the junction center plus or minus half
                        // the butting panel width; e.g. center 120 with width 3.5 gives 118.25 to
                        // 121.75.
                        var junc = componentToCheck as Junction;
                        float outerJuncLeft = junc.CenterOfAll - (junc.Properties.ButtingPanelWidth / 2);
                        float outerJuncRight = junc.CenterOfAll + (junc.Properties.ButtingPanelWidth / 2);
                        // Mirroring reverses direction, so the mirrored right edge becomes the
                        // left extreme and the mirrored left edge the right extreme.
                        if (StartsAtRightEnd)
                        {
                            leftExtreme = MirrorElevation(outerJuncRight);
                            rightExtreme = MirrorElevation(outerJuncLeft);
                        }
                        else
                        {
                            leftExtreme = outerJuncLeft;
                            rightExtreme = outerJuncRight;
                        }
                    }
                    else
                    {
                        // All other components use their own extents, mirrored and swapped the
                        // same way for walls that start at the right end.
                        componentToCheck.Extents(out leftExtreme, out rightExtreme);
                        if (StartsAtRightEnd)
                        {
                            float temp = leftExtreme;
                            leftExtreme = MirrorElevation(rightExtreme);
                            rightExtreme = MirrorElevation(temp);
                        }
                    }
                    // The first segment reaches the component's far edge: the right edge when
                    // measuring from the left. E.g. wall from 0, opening 36..72: segment 0 to 72.
                    float seg1Dim = proceedRight ? rightExtreme : leftExtreme;
                    // An edge at the anchor point would give a zero-length dimension, so it is
                    // dropped.
                    if (Math.Abs(seg1Dim - startComponentLocAtBottom.X) > Units.ToleranceDistance)
                    {
                        var endPoint = new FPoint(seg1Dim, seg.Start.Y);
                        segmentsToCheck.Add(new LineSeg(startComponentLocAtBottom, endPoint));
                    }
                    // With center measurement the near edge is added too; in the example above
                    // this adds 0 to 36.
                    if (compCanHaveSecondSet)
                    {
                        seg1Dim = proceedRight ? leftExtreme : rightExtreme;
                        if (Math.Abs(seg1Dim - startComponentLocAtBottom.X) > Units.ToleranceDistance)
                        {
                            var endPoint = new FPoint(seg1Dim, seg.Start.Y);
                            segmentsToCheck.Add(new LineSeg(startComponentLocAtBottom, endPoint));
                        }
                    }
                }
            }

            // Segments are returned in component search order, unsorted and possibly with
            // duplicates.
            return segmentsToCheck;
        }

        /// <summary>
        /// For each rough opening under this wall, finds the wall's bottom and top at the opening's
        /// right side, trims loose plate widths, then adds header, drop-off and sill height
        /// dimensions as the settings allow.
        /// </summary>
        private void AddHeaderHeightDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            // Only direct children are searched for opening containers.
            foreach (IContainRoughOpenings opContainer in ((EntityBase)this).Entities.Filter<IContainRoughOpenings>(false))
            {
                foreach (IRoughOpening op in opContainer.ContainedRoughOpenings)
                {
                    var seg = op.CalcOpeningElevProjPolygon(true, this);
                    // An opening with an empty projected polygon is skipped.
                    if (seg.Points.Length == 0)
                    {
                        continue;
                    }
                    // Clamping to the wall's right edge keeps the vertical probe line inside the
                    // wall when an opening sticks out past it.
                    float slopeIntercepRight = Math.Min(seg.Right(), polyElev.Right());
                    // The line equation with coefficients 1, 0, -x describes the vertical line at
                    // that X.
                    var vertEq = new LineEq(1, 0, -slopeIntercepRight);
                    float min = float.MaxValue;
                    float max = float.MinValue;
                    // Crossing points with the wall sides give the wall's bottom (min) and top
                    // (max) at the probe X.
                    for (var j = 0; j < polyElev.NumberOfSides; j++)
                    {
                        FPoint intersectionPoint;
                        if (vertEq.Intersect(polyElev.Side(j), out intersectionPoint))
                        {
                            min = Math.Min(min, intersectionPoint.Y);
                            max = Math.Max(max, intersectionPoint.Y);
                        }
                    }
                    // If no side segment is crossed, the fallback below intersects the infinite
                    // lines through the sides.
                    if (min == float.MaxValue || max == float.MinValue)
                    {
                        // Both distances start at float.MaxValue, so the first crossing always
                        // sets min and max.
                        float minSqDist = float.MaxValue;
                        float maxSqDist = float.MaxValue;
                        for (var j = 0; j < polyElev.NumberOfSides; j++)
                        {
                            FPoint intersectionPoint;
                            var side = polyElev.Side(j);
                            var lineEq = new LineEq(side);
                            // In this fallback the distance values are kept across sides. Only an
                            // intersection closer to its side than earlier ones widens min and max.
                            if (vertEq.Intersect(lineEq, out intersectionPoint))
                            {
                                // Closeness is measured as the squared distance from the crossing
                                // to the nearer end of its side.
                                float closestDist = Math.Min(intersectionPoint.DistanceSq(side.StartPoint),
                                    intersectionPoint.DistanceSq(side.EndPoint));
                                if (closestDist < minSqDist)
                                {
                                    minSqDist = closestDist;
                                    min = Math.Min(min, intersectionPoint.Y);
                                }
                                if (closestDist < maxSqDist)
                                {
                                    maxSqDist = closestDist;
                                    max = Math.Max(max, intersectionPoint.Y);
                                }
                            }
                        }
                    }

                    // With a loose bottom plate, the bottom reference rises by that plate's actual
                    // width; likewise the top falls for a loose top plate.
                    if (Properties.BottomPlateProps.HasLooseOuterPlate)
                    {
                        min += ((WoodWallMaterialProperties)MaterialsBase).VeryBottomPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
                    }
                    if (Properties.TopPlateProps.HasLooseOuterPlate)
                    {
                        max -= ((WoodWallMaterialProperties)MaterialsBase).VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
                    }

                    // Header dimensions are skipped entirely when the header height type is None.
                    if (dimProps.AutodimHeaderHeightType != AutoDimHeaderHeight.None)
                    {
	                    var opdoic = opContainer as IContainHeaderInfo;
	                    // The top-of-header mode needs header info with both a header and a header
	                    // polygon; without them it falls back to the opening top.
	                    bool hasValidHeader = opdoic != null && opdoic.Header != null && opdoic.HeaderPoly != null;
                        if (dimProps.AutodimHeaderHeightType == AutoDimHeaderHeight.topOfHeader && hasValidHeader)
                        {
			                float minHeaderY = float.MaxValue;
			                // The lowest Y of the header polygon is taken as the bottom of the
			                // header.
			                foreach (FPoint point in opdoic.HeaderPoly)
			                {
				                minHeaderY = Math.Min(minHeaderY, point.Y);
			                }
			                // The dimension sits AdditionalDimensionOffset inside the opening's
			                // right edge and runs from the trimmed wall bottom to the header
			                // bottom.
			                float dimHeaderX = seg.Right() - AdditionalDimensionOffset;
			                var headerStart = new FPoint(dimHeaderX, min);
			                var headerEnd = new FPoint(dimHeaderX, minHeaderY);
			                result.Add
			                (
				                new AutoDimensionSegment
				                (
					                headerStart,
					                headerEnd,
					                AutoDimensionOrientation.Vertical,
					                0,
					                true,
					                DimensionFormat.Inches,
					                false,
					                true,
					                DimensionPurpose.HeaderHeight
				                )
			                );
		                }
		                else
                        {
                            // Fallback: from the trimmed wall bottom to the top of the rough
                            // opening, at the same X.
                            float dimHeaderX = seg.Right() - AdditionalDimensionOffset;
                            var headerStart = new FPoint(dimHeaderX, min);
                            var headerEnd = new FPoint(dimHeaderX, seg.Top());
                            result.Add(new AutoDimensionSegment(headerStart, headerEnd, AutoDimensionOrientation.Vertical, 0, true, DimensionFormat.Inches, false, true, DimensionPurpose.HeaderHeight));
                        }
                    }

                    // Drop-off and sill dimensions are placed beside the owning component: the
                    // container itself when it is a component, otherwise its nearest component
                    // parent. No component means neither is added.
                    if (dimProps.AutodimOpeningDropOffHeight || dimProps.AutodimWindowSillHeight)
                    {
                        IWoodWallComponent component = (opContainer as IWoodWallComponent) ?? ((IEntity)opContainer).FindParent<IWoodWallComponent>();
						if (component != null)
						{
							IFindExtents casted2 = component;
							float xLeft, xRight;
							casted2.Extents(out xLeft, out xRight);
							// Only xRight is used below, so only the mirrored left extent is
							// assigned for walls that start at the right end.
							if (StartsAtRightEnd)
							{
								xRight = MirrorElevation(xLeft);
							}
							if (dimProps.AutodimOpeningDropOffHeight)
							{
								// The drop-off runs from the trimmed wall top down to the opening
								// top, AdditionalDimensionOffset to the right of the component.
								float dimDropOffX = xRight + AdditionalDimensionOffset;
								var dropOffStart = new FPoint(dimDropOffX, max);
								var dropOffEnd = new FPoint(dimDropOffX, seg.Top());
								result.Add(new AutoDimensionSegment(dropOffStart, dropOffEnd, AutoDimensionOrientation.Vertical, 0, true, 
									DimensionFormat.FeetAndInchesDecimal, false, true, DimensionPurpose.DropOffHeight));
							}
							// Doors never get a sill dimension.
							if (dimProps.AutodimWindowSillHeight && op.Type != OpeningType.Door)
							{
								if (op.Type == OpeningType.Window)
								{
									// For windows the sill height runs from the trimmed wall
									// bottom to the opening bottom.
									float dimSillX = xRight + AdditionalDimensionOffset;
									var sillStart = new FPoint(dimSillX, min);
									var sillEnd = new FPoint(dimSillX, seg.Bottom());
									result.Add(new AutoDimensionSegment(sillStart, sillEnd, AutoDimensionOrientation.Vertical, 0, true, 
										DimensionFormat.FeetAndInchesDecimal, false, true, DimensionPurpose.WindowSillHeight));
								}
								else
								{
									// For other opening types, the first polygon point strictly
									// between the opening bottom and top, beyond tolerance, is
									// used as the sill. A polygon with no such point adds no sill
									// dimension.
									foreach (var fPoint in seg.Points)
									{
										// First found hopefully sill
										if (fPoint.Y > seg.Bottom() + Units.ToleranceDistance && fPoint.Y < seg.Top() - Units.ToleranceDistance)
										{
											float dimSillX = xRight + AdditionalDimensionOffset;
											var sillStart = new FPoint(dimSillX, min);
											var sillEnd = new FPoint(dimSillX, fPoint.Y);
											result.Add(new AutoDimensionSegment(sillStart, sillEnd, AutoDimensionOrientation.Vertical, 0, true, 
												DimensionFormat.FeetAndInchesDecimal, false, true, DimensionPurpose.WindowSillHeight));
											// Only the first qualifying point is dimensioned.
											break;
										}
									}
								}
							}
						}
					}
                }
            }
        }
       
        #endregion
    }
}
