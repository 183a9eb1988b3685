/*
 * Builds the strapping polygons for a sheet zone. The code picks out opening members that lie
 * under strap regions above or below each opening, finds a start line and step for the remaining
 * straps by strapping direction, and then builds and hands the strap polygons to the
 * member-generation and layer-adding routines. RemainingStrappings must run first among the layout
 * methods: it mirrors the angled direction when the parent wall starts at its right end and writes
 * the result back into strappingStruct. The start-location helpers and AddRemainingStrappings then
 * read StrappingDirection from that struct, so they depend on this write-back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity.Common.Utilities;
using Daldaren.EntityType.BusinessEntities.Components;
using Daldaren.Geometry;
using Daldaren.Material;
using Daldaren.Member;
using Daldaren.ModeledWall.Interface;
using Daldaren.Settings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ModeledAssembly.Interface;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone : WoodWallComponentEntity, ISheetZone
    {
        #region Private Methods

        /// <summary>
        /// Builds a four-point polygon from two roughly parallel segments. Both segments are first
        /// turned the same way: left to right when both are horizontal, otherwise bottom to top.
        /// The points then go out along lineSeg1 and back along lineSeg2, so the outline does not
        /// cross itself. For example, (0,10)-(5,10) and (5,0)-(0,0) give (0,10),(5,10),(5,0),(0,0)
        /// after the second segment is reversed.
        /// </summary>
        private PolygonN CreateStrappingPolygonFromLineSegs(LineSeg lineSeg1, LineSeg lineSeg2)
        {
            PolygonN poly = new PolygonN();

            // The horizontal branch runs only when both segments are horizontal within tolerance;
            // any other pair, including a mix, takes the bottom-to-top branch.
            if (lineSeg1.IsHorizontal(Units.ToleranceDistance) && lineSeg2.IsHorizontal(Units.ToleranceDistance))
            {
                if (lineSeg1[0].X > lineSeg1[1].X)
                {
                    lineSeg1 = lineSeg1.GetReversedSegment();
                }

                if (lineSeg2[0].X > lineSeg2[1].X)
                {
                    lineSeg2 = lineSeg2.GetReversedSegment();
                }

                // Swaps the segments so that lineSeg1 is the one with the higher or equal start Y.
                if (lineSeg1[0].Y < lineSeg2[0].Y)
                {
                    LineSeg temp = lineSeg1;
                    lineSeg1 = lineSeg2;
                    lineSeg2 = temp;
                }
            }
            else
            {
                if (lineSeg1[0].Y > lineSeg1[1].Y)
                {
                    lineSeg1 = lineSeg1.GetReversedSegment();
                }

                if (lineSeg2[0].Y > lineSeg2[1].Y)
                {
                    lineSeg2 = lineSeg2.GetReversedSegment();
                }

                // Swaps the segments unless lineSeg2's start point lies to the left of lineSeg1
                // according to IsLeft.
                if (!lineSeg1.IsLeft(lineSeg2.StartPoint))
                {
                    LineSeg temp = lineSeg1;
                    lineSeg1 = lineSeg2;
                    lineSeg2 = temp;
                }
            }

            poly.AddPoint(lineSeg1[0]);
            poly.AddPoint(lineSeg1[1]);
            poly.AddPoint(lineSeg2[1]);
            poly.AddPoint(lineSeg2[0]);

            return poly;
        }

        /// <summary>
        /// Appends to studsToStrap one pair for each match of a jack, cripple or king member of the
        /// opening with a strap region above or below a rough opening. A member that matches
        /// several regions is added once per region. A null opening returns at once and leaves the
        /// list unchanged.
        /// </summary>
        private void GetStudsToStrapFromOpening(StrappingStruct strappingStruct, OpeningAssembly opening, List<KeyValuePair<IWoodWallMember, PolygonN>> studsToStrap, PolygonN adjWallPoly, IMaterialLayer layer, SheetZoneProperties openingSheetZoneProps)

        {
            if (opening == null)
            {
                return;
            }

            bool isDoor = false;
            List<PolygonN> openingPolygons = new List<PolygonN>();
            List<bool> doorFlags = new List<bool>();
            foreach (IRoughOpening opng in opening.ContainedRoughOpenings)
            {
                PolygonN openingPoly = GetOpeningPolygon(opng, openingSheetZoneProps);
                // Each rough-opening polygon is adjusted before it is measured, so every gap
                // computed below is taken from the adjusted outline.
                openingPoly = AdjustOpeningPolygon(true, opening, openingPoly);

                // isDoor is read from opng and kept per polygon for the bottom-region test below.
                isDoor = opng.Type == OpeningType.Door;
                doorFlags.Add(isDoor);
                // When straps go around the opening, the outline becomes its bounding rectangle
                // grown by one strap width for each entry in the top and bottom strapping lists.
                // For example, Width 1.5 with two top entries raises the top by 3. Doors are not
                // grown downward.
                if (strappingStruct.IsStrappingAroundOpening)
                {
                    float extendTop = strappingStruct.Width * strappingStruct.TopOpeningStrapping.Count();
                    float extendBottom = strappingStruct.Width * strappingStruct.BottomOpeningStrapping.Count();

                    float left = openingPoly.Left();
                    float right = openingPoly.Right();
                    float top = openingPoly.Top() + extendTop;
                    float bottom = isDoor ? openingPoly.Bottom() : openingPoly.Bottom() - extendBottom;

                    PolygonN poly = new PolygonN();
                    poly.AddPoint(new FPoint(left, bottom));
                    poly.AddPoint(new FPoint(left, top));
                    poly.AddPoint(new FPoint(right, top));
                    poly.AddPoint(new FPoint(right, bottom));
                    openingPoly = poly;
                }
                openingPolygons.Add(openingPoly);
            }

            List<PolygonN> polysToStrapTop = new List<PolygonN>();
            List<PolygonN> polysToStrapBottom = new List<PolygonN>();
            int polyIndex = 0;
            // doorFlags is filled in the same order as openingPolygons, so polyIndex pairs each
            // polygon with its own door flag.
            foreach (PolygonN poly in openingPolygons)
            {
                isDoor = doorFlags[polyIndex++];
                float difTop = adjWallPoly.Top() - poly.Top();
                float difBottom = poly.Bottom() - adjWallPoly.Bottom();
                float left = poly.Left();
                float right = poly.Right();

                // A top region is made only when the gap between the opening top and the wall top
                // is nonzero and at least MinStrappingLength. For example, wall top 120, opening
                // top 100 and minimum 12 give a region from 100 to 120 across the opening's width.
                if (FloatingPointExtensions.IsNotZero(difTop, Units.ToleranceDistance) && FloatingPointExtensions.IsGreaterThanOrEqual(difTop, openingSheetZoneProps.MinStrappingLength, Units.ToleranceDistance))
                {
                    float adjWallTop = adjWallPoly.Top();
                    float polyTop = poly.Top();

                    PolygonN adjTopPoly = new PolygonN();
                    adjTopPoly.AddPoint(new FPoint(left, polyTop));
                    adjTopPoly.AddPoint(new FPoint(left, adjWallTop));
                    adjTopPoly.AddPoint(new FPoint(right, adjWallTop));
                    adjTopPoly.AddPoint(new FPoint(right, polyTop));

                    // The region is clipped to the adjacent wall outline, and it is kept only when
                    // the clip gives exactly one polygon. An empty or split result adds nothing.
                    ArrayList clip = PolygonN.GenericClip(adjTopPoly, adjWallPoly);

                    if (clip.Count == 1 && (clip[0] as PolygonN) != null)
                    {
                        polysToStrapTop.Add(clip[0] as PolygonN);
                    }
                }

                // Doors get no region below them; for other openings the gap down to the wall
                // bottom must pass the same two tests as the top gap.
                if (!isDoor && FloatingPointExtensions.IsNotZero(difBottom, Units.ToleranceDistance) && FloatingPointExtensions.IsGreaterThanOrEqual(difBottom, openingSheetZoneProps.MinStrappingLength, Units.ToleranceDistance))
                {
                    float polyBottom = poly.Bottom();
                    float wallBottom = adjWallPoly.Bottom();
                    PolygonN adjBottomPoly = new PolygonN();
                    adjBottomPoly.AddPoint(new FPoint(left, wallBottom));
                    adjBottomPoly.AddPoint(new FPoint(left, polyBottom));
                    adjBottomPoly.AddPoint(new FPoint(right, polyBottom));
                    adjBottomPoly.AddPoint(new FPoint(right, wallBottom));

                    ArrayList clip = PolygonN.GenericClip(adjBottomPoly, adjWallPoly);

                    if (clip.Count == 1 && (clip[0] as PolygonN) != null)
                    {
                        polysToStrapBottom.Add(clip[0] as PolygonN);
                    }
                }
            }

            foreach (IEntity entity in opening.InternalEntities)
            {
                IWoodWallMember wwmem = entity as IWoodWallMember;
                if (wwmem != null)
                {
                    if (wwmem.Type == MemberType.Jack || wwmem.Type == MemberType.Cripple || wwmem.Type == MemberType.King)
                    {
                        // Cripple members are matched against the regions below openings, and jack
                        // and king members against the regions above.
                        List<PolygonN> tempLst = wwmem.Type == MemberType.Cripple ? polysToStrapBottom : polysToStrapTop;
                        LineSeg leftLineSeg = wwmem.LeftSegment;
                        LineSeg rightLineSeg = wwmem.RightSegment;

                        foreach (PolygonN poly in tempLst)
                        {
                            float left = poly.Left();
                            float right = poly.Right();

                            // A member matches when a region spans the X of its left edge (left <=
                            // x < right) or the X of its right edge (left < x <= right), each
                            // compared within tolerance.
                            if (FloatingPointExtensions.IsLessThanOrEqual(left, leftLineSeg.StartPoint.X, Units.ToleranceDistance) && FloatingPointExtensions.IsGreaterThan(right, leftLineSeg.StartPoint.X, Units.ToleranceDistance) ||
                                FloatingPointExtensions.IsLessThan(left, rightLineSeg.StartPoint.X, Units.ToleranceDistance) && FloatingPointExtensions.IsGreaterThanOrEqual(right, rightLineSeg.StartPoint.X, Units.ToleranceDistance))
                            {
                                // When strapping goes around the opening, a match is dropped if
                                // the region's left side lines up with the member's left edge or
                                // its right side lines up with the member's right edge.
                                if (!strappingStruct.IsStrappingAroundOpening || (!FloatingPointExtensions.IsEqual(left, leftLineSeg.StartPoint.X, Units.ToleranceDistance) && !FloatingPointExtensions.IsEqual(right, rightLineSeg.StartPoint.X, Units.ToleranceDistance)))
                                {
                                    studsToStrap.Add(new KeyValuePair<IWoodWallMember, PolygonN>(wwmem, poly));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out where the remaining field straps start and how far apart they are, then passes
        /// the result to AddRemainingStrappings. dist starts as StrappingSpacing and only the
        /// vertical and angled helpers replace it; the horizontal helper leaves it as is.
        /// </summary>
        private void RemainingStrappings(StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, PolygonN regionPolygon, IMaterialLayer layer, List<PolygonN> openingPolygons)
        {
            float offset = GetLayerOffset(layer);

            // The wall-adjusted outline supplies the centre point that the horizontal and vertical
            // center layouts use.
            var wallPoly = WallAdjustedPolygon(regionPolygon, strappingStruct, true, true);
            var center = wallPoly.Centre();
            var line = new LineEq();
            float dist = strappingStruct.StrappingSpacing;
            var direction = strappingStruct.StrappingDirection;

            //Mirror the strapping direction if started at the right end.
            if (parentWall.StartsAtRightEnd)
            {
                if (direction == StrappingDirectionOption.ForwardAngled)
                {
                    direction = StrappingDirectionOption.BackwardAngled;
                }
                else if (direction == StrappingDirectionOption.BackwardAngled)
                {
                    direction = StrappingDirectionOption.ForwardAngled;
                }

                // The mirrored direction is written back into the struct because the helpers
                // called below read the direction from it and not from the local variable.
                strappingStruct.StrappingDirection = direction;
            }

            // The helpers below read strappingStruct.StrappingDirection, which holds the
            // mirrored value as well.
            switch (direction)
            {
                case StrappingDirectionOption.Vertical:
                    GetVerticalStrappingsStartLoc(strappingStruct, regionPolygon, out line, out dist);
                    break;

                case StrappingDirectionOption.Horizontal:
                    GetHorizontalStrappingsInfo(strappingStruct, wallPoly, ref center, out line);
                    break;

                // Every direction other than vertical and horizontal takes the angled path.
                default:
                    GetAngleStrappingsStartLoc(strappingStruct, regionPolygon, out line, out dist);
                    break;
            }

            // The wall-adjusted polygon is passed as adjPoly and the raw region polygon as
            // wallPoly, so AddRemainingStrappings applies the wall adjustment again to the raw
            // region.
            AddRemainingStrappings(layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, line, wallPoly, regionPolygon, center, dist, offset, openingPolygons);
        }

        /// <summary>
        /// Builds a 45-degree start line through one corner of the region's bounding box, because
        /// the second point steps the same distance in X and Y. dist2 shifts the line by half the
        /// width of the center straps. For example, a count of 2 and Width 1.5 give 1.5, and with
        /// the Both option 1.5 - 3 = -1.5. Any other diagonal option leaves line at its default
        /// value.
        /// </summary>
        private void GetAngleStrappingsStartLoc(StrappingStruct strappingStruct, PolygonN regionPolygon, out LineEq line, out float dist)
        {
            line = new LineEq();
            dist = strappingStruct.StrappingSpacing;
            var poly = regionPolygon.BoundingBox();
            var left = poly.Left();
            var right = poly.Right();
            var top = poly.Top();
            var bottom = poly.Bottom();
            float dist2 = (strappingStruct.CenterStrapping.Count() * strappingStruct.Width / 2);
            dist2 -= (strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.Both ? (strappingStruct.CenterStrapping.Count() * strappingStruct.Width) : 0);
            switch (strappingStruct.StrappingDirection)
            {
                case StrappingDirectionOption.BackwardAngled:
                    if (strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.TopLeftBottomRight)
                    {
                        // Backward angled uses a rising line: through the top-left corner for
                        // TopLeftBottomRight, or through the bottom-right corner for Both, with
                        // the shift reversed.
                        line = new LineEq(new FPoint(left, top), new FPoint(left + Units.TolTwelveInchToInternal, top + Units.TolTwelveInchToInternal));
                        line = line.ParallelDis(-dist2);
                    }
                    else if (strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.Both)
                    {
                        line = new LineEq(new FPoint(right, bottom), new FPoint(right - Units.TolTwelveInchToInternal, bottom - Units.TolTwelveInchToInternal));
                        line = line.ParallelDis(dist2);
                    }

                    break;

                case StrappingDirectionOption.ForwardAngled:
                    if (strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.TopLeftBottomRight)
                    {
                        // Forward angled uses a falling line: through the bottom-left corner, or
                        // through the top-right corner for Both.
                        line = new LineEq(new FPoint(left, bottom), new FPoint(left + Units.TolTwelveInchToInternal, bottom - Units.TolTwelveInchToInternal));
                        line = line.ParallelDis(-dist2);
                    }
                    else if (strappingStruct.DiagonalStrappingOption == DiagonalStrappingOptions.Both)
                    {
                        line = new LineEq(new FPoint(right, top), new FPoint(right - Units.TolTwelveInchToInternal, top + Units.TolTwelveInchToInternal));
                        line = line.ParallelDis(dist2);
                    }

                    break;
            }
        }

        /// <summary>
        /// Places a vertical start line one spacing in from the chosen side of the wall-adjusted
        /// outline. Other options, such as StudLocation, leave line at its default and dist at
        /// StrappingSpacing.
        /// </summary>
        private void GetVerticalStrappingsStartLoc(StrappingStruct strappingStruct, PolygonN regionPolygon, out LineEq line, out float dist)
        {
            line = new LineEq();
            dist = strappingStruct.StrappingSpacing;
            var poly = WallAdjustedPolygon(regionPolygon, strappingStruct, true, true);

            VerticalStrappingOptions option = strappingStruct.VerticalStrappingOption;

            var leftVert = strappingStruct.Width / 2;
            switch (option)
            {
                case VerticalStrappingOptions.Left:
                    // For example, left 0, Width 1.5 and spacing 16 put the line at x = 0 - 2.25 +
                    // 16 = 13.75.
                    line = new LineEq(new FPoint(poly.Left() - 1.5f * strappingStruct.Width + dist, poly.Bottom()), new FPoint(poly.Left() - 1.5f * strappingStruct.Width + dist, poly.Top()));
                    break;

                case VerticalStrappingOptions.Right:
                    // The line sits at right + Width/2 - spacing, and dist is made negative so
                    // that later straps step toward the left.
                    line = new LineEq(new FPoint(poly.Right() + strappingStruct.Width - dist - leftVert, poly.Bottom()), new FPoint(poly.Right() + strappingStruct.Width - dist - leftVert, poly.Top()));
                    dist = -dist;
                    break;
            }
        }

        /// <summary>
        /// Sets the horizontal start line and can return it through line. For the Left, Tripled and
        /// Terminated cases the line sits 1.5 widths below the bottom of the outline. center is
        /// passed by ref, but this method does not change it.
        /// </summary>
        private void GetHorizontalStrappingsInfo(StrappingStruct strappingStruct, PolygonN adjPoly, ref FPoint center, out LineEq line)
        {
            line = new LineEq();
            float dist = strappingStruct.StrappingSpacing;
            HorizontalLineOption option = strappingStruct.HorizontalLineOption;
            switch (option)
            {
                case HorizontalLineOption.Left:
                    line = new LineEq(new FPoint(adjPoly.Left(), adjPoly.Bottom() - 1.5f * strappingStruct.Width), new FPoint(adjPoly.Right(), adjPoly.Bottom() - 1.5f * strappingStruct.Width));
                    break;

                case HorizontalLineOption.Center:
                    {
                        // The Center option starts half a width below the centre and any other
                        // option starts a full width below.
                        int val = strappingStruct.CenterStrapping == CenterStrappingOptions.Center ? 2 : 1;
                        float lineVal = center.Y - strappingStruct.Width / val;
                        // Steps down by the spacing until the value is at or below the bottom,
                        // then goes back up one step, which gives the lowest grid line above the
                        // bottom. For example, centre 48, Width 1.5, spacing 16 and bottom 0 go
                        // 47.25, 31.25, 15.25, -0.75 and end at 15.25. StrappingSpacing must be
                        // positive for this loop to end.
                        while (adjPoly.Bottom() < lineVal)
                        {
                            lineVal -= dist;
                        }
                        lineVal += dist;
                        line = new LineEq(new FPoint(adjPoly.Left(), lineVal), new FPoint(adjPoly.Right(), lineVal));

                        if (strappingStruct.HorizontalStrappingOption == HorizontalStrappingOptions.Terminated)
                        {
                            line = new LineEq(new FPoint(adjPoly.Left(), adjPoly.Bottom() - 1.5f * strappingStruct.Width), new FPoint(adjPoly.Right(), adjPoly.Bottom() - 1.5f * strappingStruct.Width));
                        }
                    }
                    break;

                case HorizontalLineOption.UserDefined:
                    {
                        // The user-defined polygons are built twice. When there are any, the line
                        // ends up at the bottom of the last one, which is the lower strip in the
                        // TopAndBottom case.
                        if (CreateUserDefinedHoriontalPolygons(strappingStruct, center, adjPoly).Any())
                        {
                            foreach (var item in CreateUserDefinedHoriontalPolygons(strappingStruct, center, adjPoly))
                            {
                                line = new LineEq(new FPoint(item.Left(), item.Bottom()), new FPoint(item.Right(), item.Bottom()));
                            }
                        }
                        else
                        {
                            line = new LineEq(new FPoint(adjPoly.Left(), adjPoly.Bottom() - 1.5f * strappingStruct.Width), new FPoint(adjPoly.Right(), adjPoly.Bottom() - 1.5f * strappingStruct.Width));
                        }
                    }
                    break;
                case HorizontalLineOption.Top:
                    {
                        // Same stepping as the Center case, but it starts half a width above the
                        // top of the outline.
                        float lineVal = adjPoly.Top() + strappingStruct.Width / 2;
                        while (adjPoly.Bottom() < lineVal)
                        {
                            lineVal -= dist;
                        }
                        lineVal += dist;
                        line = new LineEq(new FPoint(adjPoly.Left(), lineVal), new FPoint(adjPoly.Right(), lineVal));
                        break;
                    }
                case HorizontalLineOption.Tripled:
                    line = new LineEq(new FPoint(adjPoly.Left(), adjPoly.Bottom() - 1.5f * strappingStruct.Width), new FPoint(adjPoly.Right(), adjPoly.Bottom() - 1.5f * strappingStruct.Width));
                    break;
            }
        }

        /// <summary>
        /// Makes the center strap polygons for the current direction and calls the member
        /// generators on them. It then adds each polygon to the layer as an internal strapping
        /// entity. On the StudLocation path polys stays empty, so straps come only from the
        /// stud-location and end-stud routines.
        /// </summary>
        private void AddRemainingStrappings(IMaterialLayer layer, StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps,
            LineEq line, PolygonN adjPoly, PolygonN wallPoly, FPoint center, float dist, float offset, List<PolygonN> openingPolygons)
        {
            List<PolygonN> polys = new List<PolygonN>();
            // The wallPoly parameter receives the raw region from RemainingStrappings, so this
            // outline is the region adjusted once more with the same flags.
            var poly = WallAdjustedPolygon(wallPoly, strappingStruct, true, true);

            switch (strappingStruct.StrappingDirection)
            {
                case StrappingDirectionOption.Vertical:
                    {
                        if (strappingStruct.VerticalStrappingOption != VerticalStrappingOptions.StudLocation)
                        {
                            polys = CreateVerticalCenterPolygons(strappingStruct, center, poly);
                            GenerateStrappingMembers(layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, line, adjPoly, wallPoly, center, dist, offset, polys);
                        }
                        else
                        {
                            DoStrappingsStudLocation(strappingStruct, layer, adjPoly, offset, autoSheetZoneProps, openingSheetZoneProps);
                            ApplyStrappingToEndStuds(strappingStruct, layer, adjPoly, offset, autoSheetZoneProps);
                        }
                    }
                    break;

                case StrappingDirectionOption.Horizontal:
                    {
                        if (strappingStruct.HorizontalLineOption != HorizontalLineOption.UserDefined)
                        {
                            polys = CreateHoriontalCenterPolygons(strappingStruct, center, poly);
                        }
                        else
                        {
                            polys = CreateUserDefinedHoriontalPolygons(strappingStruct, center, poly);
                        }

                        // User-defined horizontal strapping runs both generators on the same
                        // polygons: first the user-defined one, then the common one.
                        if (strappingStruct.HorizontalLineOption == HorizontalLineOption.UserDefined)
                        {
                            GenerateStrappingMembersUserDefined(layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, line, adjPoly, wallPoly, center, dist, offset, polys);
                        }

                        GenerateStrappingMembers(layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, line, adjPoly, wallPoly, center, dist, offset, polys);
                    }
                    break;

                case StrappingDirectionOption.ForwardAngled:
                case StrappingDirectionOption.BackwardAngled:
                    {
                        polys = CreateAngledCenterPolygons(strappingStruct, center, poly);
                        GenerateStrappingMembers(layer, strappingStruct, autoSheetZoneProps, openingSheetZoneProps, line, adjPoly, wallPoly, center, dist, offset, polys);
                    }
                    break;
            }

            foreach (PolygonN lr in polys)
            {
                AddStrappingEntityToLayer(lr, layer, strappingStruct, StrappingEntity.StrappingLocation.Internal, autoSheetZoneProps);
            }
        }

        /// <summary>
        /// SpecificDistance is used as an absolute Y value, and each strip spans the full width of
        /// tempPoly. TopAndBottom makes two strips of one width each that meet at that Y; the other
        /// case makes one strip centred on it. For example, 48 with Width 1.5 gives 47.25 to 48.75.
        /// Any strip that reaches past the top or bottom of tempPoly makes the whole result an
        /// empty list.
        /// </summary>
        private List<PolygonN> CreateUserDefinedHoriontalPolygons(StrappingStruct strappingStruct, FPoint center, PolygonN tempPoly)
        {
            var w = strappingStruct.Width;
            if (strappingStruct.UserDefinedStrapping == UserDefinedStrappingOptions.TopAndBottom)
            {
                FPoint P1 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance);
                FPoint P2 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance);
                FPoint P3 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance + w);
                FPoint P4 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance + w);
                FPoint P5 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance - w);
                FPoint P6 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance - w);
                FPoint P7 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance);
                FPoint P8 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance);
                PolygonN topHorizontalPolygon = new PolygonN(P1, P2, P3, P4);
                PolygonN bottomHorizontalPolygon = new PolygonN(P5, P6, P7, P8);
                if (tempPoly.Bottom() > topHorizontalPolygon.Bottom() ||
                   tempPoly.Top() < topHorizontalPolygon.Top() ||
                   tempPoly.Bottom() > bottomHorizontalPolygon.Bottom() ||
                   tempPoly.Top() < bottomHorizontalPolygon.Top())
                {
                    return new List<PolygonN>();
                }
                else
                {
                    return new List<PolygonN>() { topHorizontalPolygon, bottomHorizontalPolygon };
                }
            }
            else
            {
                FPoint P1 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance - w / 2);
                FPoint P2 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance - w / 2);
                FPoint P3 = new FPoint(tempPoly.Right(), strappingStruct.SpecificDistance + w / 2);
                FPoint P4 = new FPoint(tempPoly.Left(), strappingStruct.SpecificDistance + w / 2);
                PolygonN horizontalPolygon = new PolygonN(P1, P2, P3, P4);

                if (tempPoly.Bottom() > horizontalPolygon.Bottom() ||
                   tempPoly.Top() < horizontalPolygon.Top())
                {
                    return new List<PolygonN>();
                }
                else
                {
                    return new List<PolygonN>() { horizontalPolygon };
                }
            }
        }

        /// <summary>
        /// Makes full-height vertical strips of tempPoly at center.X. The Tripled option gives two
        /// strips of one width each, meeting at the centre, with the right strip listed first. Any
        /// other option gives one strip centred on center.X.
        /// </summary>
        private List<PolygonN> CreateVerticalCenterPolygons(StrappingStruct strappingStruct, FPoint center, PolygonN tempPoly)
        {
            var w = strappingStruct.Width;
            if (strappingStruct.CenterStrapping == CenterStrappingOptions.Tripled)
            {
                FPoint P1 = new FPoint(center.X, tempPoly.Bottom());
                FPoint P2 = new FPoint(center.X, tempPoly.Top());
                FPoint P3 = new FPoint(center.X + w, tempPoly.Top());
                FPoint P4 = new FPoint(center.X + w, tempPoly.Bottom());
                FPoint P5 = new FPoint(center.X - w, tempPoly.Bottom());
                FPoint P6 = new FPoint(center.X - w, tempPoly.Top());
                FPoint P7 = new FPoint(center.X, tempPoly.Top());
                FPoint P8 = new FPoint(center.X, tempPoly.Bottom());
                PolygonN rightVerticalPolygon = new PolygonN(P1, P2, P3, P4);
                PolygonN leftVerticalPolygon = new PolygonN(P5, P6, P7, P8);
                return new List<PolygonN>() { rightVerticalPolygon, leftVerticalPolygon };
            }
            else
            {
                FPoint P1 = new FPoint(center.X - w / 2, tempPoly.Bottom());
                FPoint P2 = new FPoint(center.X - w / 2, tempPoly.Top());
                FPoint P3 = new FPoint(center.X + w / 2, tempPoly.Top());
                FPoint P4 = new FPoint(center.X + w / 2, tempPoly.Bottom());
                PolygonN verticalPolygon = new PolygonN(P1, P2, P3, P4);
                return new List<PolygonN>() { verticalPolygon };
            }
        }

        #endregion Private Methods
    }
}
