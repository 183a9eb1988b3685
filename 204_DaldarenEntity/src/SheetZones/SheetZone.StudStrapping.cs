using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.Entity.EntityWoodWallUtilities;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledWall.Interface;
using LormeNix.Persistence.Utilities;
using LormeNix.Common.BusinessEntities;
using Daldaren.BuildingCode;
using Daldaren.Defaults.Interfaces;
using Daldaren.Entity;
using Daldaren.Entity.Detail;
using Daldaren.Entity.EntityWallUtilities;
using Daldaren.Entity.SheetZones;
using Daldaren.EntityType.Interface;
using Daldaren.Fabrication.Interfaces;
using Daldaren.Geometry;
using Daldaren.Geometry.Objects;
using Daldaren.Geometry.Utilities;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ModeledTruss.Interface;
using Daldaren.PropertiesOverride;
using Daldaren.ServiceInterfaces;
using Daldaren.Service.Shared.Common;
using Daldaren.Service.Shared.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Trusses.Shared.Assembles.Commands;
using Daldaren.TrussEntity;
using Daldaren.Truss.Helper.Interfaces;
using Daldaren.TrussBase.Interfaces;
using Daldaren.TrussFrameDisplay;
using Daldaren.Woodwall.Utilities;
using Daldaren.FabricatedItems.Interfaces;
using Daldaren.FramingModel.Interfaces;
using Daldaren.MaterialManagement.BusinessEntities;
using Daldaren.MaterialManagement.BusinessInterfaces;
using Daldaren.Analytics;
using Daldaren.Materials.Common;
using Daldaren.Entity.Common;

namespace Daldaren.Entity.SheetZones
{
  /// <summary>
  /// Represents the definition of a SheetZone.
  /// </summary>
  internal partial class SheetZone : WoodWallComponentEntity, ISheetZone
  {    
    /// <summary>
    /// Adjusts a polygon point if strappings are present.
    /// </summary>
    /// <param name="point">The point to adjust.</param>
    /// <param name="strappingStruct">The strapping properties.</param>
    /// <param name="layer">The layer the strappings will be fabricated over.</param>
    /// <param name="polygon">The polygon that the point lies on.</param>
    /// <param name="includeLeftRightStrapping">a flag to determine whether in elevation view we need to adjust for left & right strapping</param>
    /// <param name="includeTopBottomStrapping">a flag to determine whether in elevation view we need to adjust for top & bottom strapping</param>
    /// <returns>The adjusted point.</returns>
    private FPoint AdjustPolygonPoint(StrappingStruct strappingStruct, FPoint point, PolygonN polygon, bool includeLeftRightStrapping, bool includeTopBottomStrapping)
    {
        // Collects the two polygon sides that meet at this point; the corner is moved only when
        // exactly two are found.
        List<LineSeg> intersectingSegs = new List<LineSeg>();
        foreach (var seg in polygon.Sides)
        {
            if (seg.EndPoint == point || seg.StartPoint == point)
            {
                intersectingSegs.Add(seg);
            }
        }

        // Each value is a strap stack depth (strap count times strap width), not a count; it stays
        // zero when that pair of sides is excluded for this view.
        float topStrapCount = includeTopBottomStrapping ? strappingStruct.TopStrapping.Count() * strappingStruct.Width : 0;
        float bottomStrapCount = includeTopBottomStrapping ? strappingStruct.BottomStrapping.Count() * strappingStruct.Width : 0;
        float leftStrapCount = includeLeftRightStrapping ? strappingStruct.LeftStrapping.Count() * strappingStruct.Width : 0;
        float rightStrapCount = includeLeftRightStrapping ? strappingStruct.RightStrapping.Count() * strappingStruct.Width : 0;

        var parallelLines = new List<LineEq>();
        if (intersectingSegs.Count() == 2)
        {
            foreach (var lineSeg in intersectingSegs)
            {
                if (lineSeg.IsVertical(Units.ToleranceDistance))
                {
                    if (lineSeg.IsVertical(Units.ToleranceDistance))
                    {
                        if (IsRightFacingSide(lineSeg, polygon))
                        {
                            // A right-facing side moves inward (left) by the right strap stack
                            // plus holdback; e.g. 2 straps of width 1.5 and holdback 0.25 shift it
                            // 3.25.
                            FPoint parallelPoint = new FPoint(lineSeg.MidPoint.X - rightStrapCount - strappingStruct.RightStrappingHoldBack, lineSeg.MidPoint.Y);
                            parallelLines.Add(new LineEq(lineSeg.ParallelPoint(parallelPoint)));
                        }
                        else if (IsLeftFacingSide(lineSeg, polygon))
                        {
                            // A left-facing side moves inward (right) by the left strap stack plus
                            // holdback.
                            FPoint parallelPoint = new FPoint(lineSeg.MidPoint.X + leftStrapCount + strappingStruct.LeftStrappingHoldBack, lineSeg.MidPoint.Y);
                            parallelLines.Add(new LineEq(lineSeg.ParallelPoint(parallelPoint)));
                        }
                    }
                }
                else
                {
                    if (IsTopFacingSide(lineSeg, polygon))
                    {
                        float lineSegAngle = lineSeg.FindAngleToHorizontal();
                        // Dividing by |cos| turns a perpendicular strap depth into a vertical
                        // offset on a sloped side; e.g. depth 3 on a 60 degree rake gives 6, plus
                        // holdback.
                        float topStrapOffsetDistance = (float)(topStrapCount / Math.Abs(Math.Cos(lineSegAngle)) + strappingStruct.TopStrappingHoldBack);
                        FPoint parallelPoint = new FPoint(lineSeg.MidPoint.X, lineSeg.MidPoint.Y - topStrapOffsetDistance);
                        parallelLines.Add(new LineEq(lineSeg.ParallelPoint(parallelPoint)));
                    }
                    else if (IsBottomFacingSide(lineSeg, polygon))
                    {
                        float lineSegAngle = lineSeg.FindAngleToHorizontal();
                        // The same slope correction applies to the bottom side, but the offset
                        // moves the line upward.
                        float bottomStrapOffsetDistance = (float)(bottomStrapCount / Math.Abs(Math.Cos(lineSegAngle)) + strappingStruct.BottomStrappingHoldBack);
                        FPoint parallelPoint = new FPoint(lineSeg.MidPoint.X, lineSeg.MidPoint.Y + bottomStrapOffsetDistance);
                        parallelLines.Add(new LineEq(lineSeg.ParallelPoint(parallelPoint)));
                    }
                }
            }
        }

        // The new corner is where the two offset sides meet; when either side was not offset, or
        // the sides are parallel, the point is returned unchanged.
        if (parallelLines.Count() == 2)
        {
            if (!parallelLines[0].IsParallel(parallelLines[1]))
            {
                return parallelLines[0].Intersect(parallelLines[1]);
            }
        }

        return point;
    }

    /// <summary>
    /// We need to create strapping entities through RoughOpenings. This method creates them and then determines which parts of the strapping entities need
    /// to be deleted.
    /// </summary>
    /// <param name="layer">The Sheet layer</param>
    /// <param name="strappingStruct">The strapping properties container</param>
    /// <param name="poly">The Polygon of the Sheeting zone</param>
    private void CheckStrappingsThroughOpenings(StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps, PolygonN regionPolygon, IMaterialLayer layer, float offset)
    {
        // openingPolygons hold the bare openings, used to cut top and bottom straps;
        // modifiedOpeningPolygons are grown by the strapping around the opening and the gap
        // holdback, and are used to cut internal straps.
        var openingPolygons = new List<PolygonN>();
        var modifiedOpeningPolygons = new List<PolygonN>();
        // first we need to determine where all the openings are
        var openings = parentWall.GetAllEntitiesOfType(typeof(IContainRoughOpenings), false);

        foreach (IContainRoughOpenings opening in openings)
        {
            foreach (IRoughOpening ro in opening.ContainedRoughOpenings)
            {
                var poly = GetOpeningPolygon(ro, openingSheetZoneProps);
                poly = AdjustOpeningPolygon(true, opening, poly);
                openingPolygons.Add(poly);
                float topStrappingHeight = 0;
                float bottomStrappingHeight = 0;
                float leftStrappingWidth = 0;
                float rightStrappingWidth = 0;
                if (strappingStruct.IsStrappingAroundOpening)
                {
                    topStrappingHeight = strappingStruct.Width * strappingStruct.TopOpeningStrapping.Count();
                    bottomStrappingHeight = strappingStruct.Width * strappingStruct.BottomOpeningStrapping.Count();
                    leftStrappingWidth = strappingStruct.Width * strappingStruct.LeftOpeningStrapping.Count();
                    rightStrappingWidth = strappingStruct.Width * strappingStruct.RightOpeningStrapping.Count();
                }

                float left = poly.Left() - leftStrappingWidth;
                float right = poly.Right() + rightStrappingWidth;
                float top = poly.Top() + topStrappingHeight;
                // An opening whose bottom sits at zero, such as a door at floor level, is not
                // extended downward by bottom opening strapping.
                float bottom = poly.Bottom().IsZero(Units.ToleranceDistance) ? poly.Bottom() : poly.Bottom() - bottomStrappingHeight;

                // The holdback applies only across the strap run: horizontal straps stop short
                // above and below the opening, vertical straps stop short to the left and right,
                // and diagonal and top-and-bottom layouts do both.
                switch (strappingStruct.StrappingDirection)
                {
                    case StrappingDirectionOption.Horizontal:
                        top += openingSheetZoneProps.OpeningGapHoldback;
                        bottom -= openingSheetZoneProps.OpeningGapHoldback;
                        break;
                    case StrappingDirectionOption.Vertical:
                        left -= openingSheetZoneProps.OpeningGapHoldback;
                        right += openingSheetZoneProps.OpeningGapHoldback;
                        break;
                    case StrappingDirectionOption.Diagonal:
                    case StrappingDirectionOption.TopAndBottom:
                        top += openingSheetZoneProps.OpeningGapHoldback;
                        bottom -= openingSheetZoneProps.OpeningGapHoldback;
                        left -= openingSheetZoneProps.OpeningGapHoldback;
                        right += openingSheetZoneProps.OpeningGapHoldback;
                        break;
                }

                var modifiedOpeningPolygon = new PolygonN();
                modifiedOpeningPolygon.AddPoint(new FPoint(left, bottom));
                modifiedOpeningPolygon.AddPoint(new FPoint(left, top));
                modifiedOpeningPolygon.AddPoint(new FPoint(right, top));
                modifiedOpeningPolygon.AddPoint(new FPoint(right, bottom));
                modifiedOpeningPolygons.Add(modifiedOpeningPolygon);
            }            
        }

        // Gap cutting and strap removal run only when the layer has region polygons; with none,
        // even opening cutting is skipped.
        var layerRegionPolygons = layer.LayerRegionPolygons;
        if (layerRegionPolygons.Any())
        {
            var regionWindowPolygons = new List<PolygonN>();
            
            var transformer = ((ServiceInterfaces.IElevationViewCommonWall)ParentWall).PlanViewTransformer;
            var plyMargin = 0f;
            // Each pair of neighbouring sheathing regions adds a cutting strip that covers the gap
            // between them. Regions are taken back out of plan view so the x values match the
            // strap polygons.
            for (var i = 1; i < layerRegionPolygons.Count; i++)
            {
                PolygonN lastPoly = transformer.Reverse(layerRegionPolygons[i]);
                PolygonN thisPoly = transformer.Reverse(layerRegionPolygons[i - 1]);
                var x = lastPoly.Left();
                var x2 = thisPoly.Right();
                // When the wall starts at its right end, the regions run in reverse order, so the
                // edges that bound the gap swap roles.
                if (((ServiceInterfaces.IElevationViewCommonWall)parentWall).StartsAtRightEnd)
                {
                    x2 = lastPoly.Right();
                    x = thisPoly.Left();
                }
                // With loose ends, the gap is narrowed to the space between the last strap in one
                // region and the first strap in the next. When those straps meet or overlap, no
                // strip is added.
                if(strappingStruct.IsLooseEnds)
                {
                    if (i == 1)
                    {
                        plyMargin = regionPolygon.Left();
                    }
                    GetLastStrappingLocation(((ServiceInterfaces.IElevationViewCommonWall)parentWall).StartsAtRightEnd ? lastPoly : thisPoly, strappingStruct, plyMargin, out _, out float lastRightStrappingLocation);
                    x2 = lastRightStrappingLocation;
                    x2 += strappingStruct.Width;
                    GetLastStrappingLocation(((ServiceInterfaces.IElevationViewCommonWall)parentWall).StartsAtRightEnd ? thisPoly : lastPoly, strappingStruct, plyMargin, out float lastLeftStrappingLocation, out _);
                    x = lastLeftStrappingLocation;
                    if (x < x2 + Units.ToleranceDistance)
                    {
                        continue;
                    }
                }

                // The strip spans from -99 to 99 in y, which is meant to cover the full wall
                // height.
                var octopus = new FRect(x2, 99, x, -99);
                regionWindowPolygons.Add(new PolygonN(octopus));
            }
            
            modifiedOpeningPolygons.AddRange(regionWindowPolygons);

            if (modifiedOpeningPolygons.Any())
            {
                // The loop walks backward because straps are deleted and sub-straps are added to
                // the same collection while it iterates.
                for (int i = layer.Entities.Count() - 1; i > -1; i--)
                {
                    var strapping = layer.Entities.ElementAt(i) as StrappingEntity;

                    // Loose members are never cut here.
                    if (strapping == null || strapping.IsLooseMember)
                    {
                        continue;
                    }

                    bool deleteStrapping = false;
                   
                    var clippedpolys = new List<PolygonN>();                    

                    if (strapping.StrappingType == StrappingEntity.StrappingLocation.Internal ||
                        strapping.StrappingType == StrappingEntity.StrappingLocation.LeftAtTee ||
                        strapping.StrappingType == StrappingEntity.StrappingLocation.RightAtTee)
                    {
                        // Internal and tee straps are cut by the grown openings and the region
                        // gaps; top and bottom straps are cut only by the bare openings.
                        clippedpolys = SubtractPolygons(strapping.Polygon, modifiedOpeningPolygons, strappingStruct.Width, strapping.IsHorizontal);
                        deleteStrapping = clippedpolys.Count > 0;
                    }
                    else if (strapping.StrappingType == StrappingEntity.StrappingLocation.Top ||
                        strapping.StrappingType == StrappingEntity.StrappingLocation.Bottom)
                    {
                        clippedpolys = SubtractPolygons(strapping.Polygon, openingPolygons, strappingStruct.Width, strapping.IsHorizontal);
                        deleteStrapping = clippedpolys.Count > 0;
                    }

                    // When the subtraction returns the original polygon, nothing was cut and the
                    // strap is kept as it is.
                    if (clippedpolys.Count() == 1 && clippedpolys[0] == strapping.Polygon)
                        continue;

                    if (deleteStrapping)
                    {
                        // The strap is removed and rebuilt as one new strap for each remaining
                        // piece. Pieces that are empty or too short are dropped, so a strap can
                        // vanish entirely.
                        strapping.Delete();

                        for (int j = 0; j < clippedpolys.Count; j++)
                        {
                            var thisPoly = clippedpolys[j];
                            if (thisPoly.Points.Count() == 0)
                                continue;

                            if (ValidStrappingPolygon(thisPoly, autoSheetZoneProps))
                            {
                                var subStrapping = new StrappingEntity();
                                layer.AddEntity(subStrapping);
                                subStrapping.Fabricate(thisPoly, strappingStruct.StrappingMaterial, offset, strapping.StrappingType, layer.IsPrimaryLayer, strapping.IsLooseEndMember, strapping.IsLooseMember ? Attachment.LedgerBoard : Attachment.Nail, true);
                            }
                        }
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// A piece is valid only with at least four points and when both its longest side and the
    /// opposite side reach MinStrappingLength.
    /// </summary>
    private bool ValidStrappingPolygon(PolygonN poly, AutoSheetZoneProperties autoSheetZoneProps)
    {
        if (poly.Points.Count() < 4 || poly.iIndexStartOfSideOppLongest() < 0)
        {
            return false;
        }

        int longestSide = poly.iIndexStartOfLongestSide();
        if (longestSide > -1)
        {
            if (poly.Side(longestSide).Length() < autoSheetZoneProps.SheetZoneProps.MinStrappingLength + Units.ToleranceDistance)
            {
                return false;
            }

            int sideOpLonSid = poly.iIndexStartOfSideOppLongest();
            if (sideOpLonSid > -1 && poly.Side(sideOpLonSid).Length() < autoSheetZoneProps.SheetZoneProps.MinStrappingLength + Units.ToleranceDistance)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Strappings can be locatted on every other stud within the wall. This is accomplished by first collecting all of the studs that can have strapping
    /// applied to and then determining each studs distance to the other studs. For each stud found, we apply a strap and then move to the next stud that is
    /// beyond the strapping spacing. At this point 90% of the time, the next stud found will be in-line with the last stud we applied strapping to, so we skip
    /// to the next one. Apart from this difficulty, we also have to account for grouped studs (studs that are spaced sufficiently close together) since we do not
    /// want to apply strapping to these studs.
    /// </summary>
    /// <param name="strappingStruct">The strapping properties that we are using.</param>
    /// <param name="layer">Layer the strapping is being fabricated on.</param>
    /// <param name="adjustedWallPoly">Poly of the entire wall adjusted for zones.</param>
    /// <param name="offset">walls thickness.</param>
    /// <param name="autoSheetZoneProps">a class to hold the sheetZoneStrapping properties which the code should always use when validating polygons to avoid a strapping which is too small</param>
    private void DoStrappingsStudLocation(StrappingStruct strappingStruct, IMaterialLayer layer, PolygonN adjustedWallPoly, float offset, AutoSheetZoneProperties autoSheetZoneProps, SheetZoneProperties openingSheetZoneProps)
    {
        var woodWall = ParentWall as WoodWall;

        // find all the studs to fabricate strapped studs through.
        List<KeyValuePair<IWoodWallMember, PolygonN>> topAndBottomStuds = (GetStudsToStrap(strappingStruct, layer, adjustedWallPoly, openingSheetZoneProps))
            .OrderBy(kvp => kvp.Key.Poly.Left()).ToList();
            
        WoodWallMember lastStrappedStud = null;

        // the idea here is to go through each stud and add strapping to it until the spacing distance has been met, (handled in this section just below the comment).
        // Then we need to move to the next stud and attempt the same thing. This can be hella greasy so we need to skip to the next stud if it's in line with the
        // one we just strapped (because strapping just one stud looks weird). this will happen often, and so that's why the next part of the code exists.
        // the next part will move to the next studif it is in-line with the last one we worked with but not before checking to see if the next stud is 4'6"
        // (or the spacing setting) beyond the last stud, the way we originally move to another stud by way of the section labeled "did we meet the spacing"
        // This creates a nice hop distance.
        float distanceToNextStrappingSpacing = strappingStruct.StrappingSpacing;

        for (int i = 0; i < topAndBottomStuds.Count(); i++)
        {
            var currentStud = (WoodWallMember)topAndBottomStuds[i].Key;
            var firstPoly = topAndBottomStuds[i].Value;

            var currentStudToNextStudDist = 0f;
            var lastStudToCurrentStudDist = 0f;

            // The first stud measures its distance back to x = 0, so it is strapped once its own
            // left edge is already past the spacing. When it is the only stud, it measures to the
            // right edge of the elevation polygon instead of to a next stud.
            if (i == 0)
            {
                currentStudToNextStudDist = i + 1 < topAndBottomStuds.Count()
                    ? ((WoodWallMember)topAndBottomStuds[i + 1].Key).Poly.Left() - currentStud.Poly.Left()
                    : ElevationViewPolygon.Right() - (currentStud.Poly.Right());
                lastStudToCurrentStudDist = currentStud.Poly.Left();
            }
            else if(i + 1 == topAndBottomStuds.Count())
            {
                // The last stud measures to the right edge of the elevation polygon rather than to
                // a next stud.
                currentStudToNextStudDist = ElevationViewPolygon.Right() - (currentStud.Poly.Right());
                // lastStrappedStud is set at the end of every pass, so after the first stud it is
                // never null, even when that stud got no strap.
                lastStudToCurrentStudDist = currentStud.Poly.Left() - lastStrappedStud.Poly.Left();
            }
            else
            {
                currentStudToNextStudDist = ((WoodWallMember)topAndBottomStuds[i + 1].Key).Poly.Left() - currentStud.Poly.Left();
                lastStudToCurrentStudDist = currentStud.Poly.Left() - lastStrappedStud.Poly.Left();
            }


            // lets check if we've run beyond the max distance required.            
            distanceToNextStrappingSpacing -= lastStudToCurrentStudDist;
            int j;
            // A next stud at zero distance is in line with this one. The loop scans forward until
            // it finds a stud at a real distance, and stops at the wall's right edge when none
            // remains.
            for (j = i + 1; currentStudToNextStudDist.IsZero(Units.ToleranceDistance) && j < topAndBottomStuds.Count(); j++)
            {
                var studAhead = (WoodWallMember)topAndBottomStuds[j].Key;

                if (j + 1 == topAndBottomStuds.Count())
                {
                    currentStudToNextStudDist = ElevationViewPolygon.Right() - (currentStud.Poly.Right());
                    lastStudToCurrentStudDist = currentStud.Poly.Left() - lastStrappedStud.Poly.Left();
                    distanceToNextStrappingSpacing -= lastStudToCurrentStudDist;
                }
                else
                {
                    currentStudToNextStudDist = studAhead.Poly.Left() - currentStud.Poly.Left();
                }                
            }

            // A strap goes on when the spacing has run out, or when the hop to the next stud would
            // overshoot it. A strap that lands on the current stud resets the spacing.
            if (distanceToNextStrappingSpacing.IsLessThan(0, Units.ToleranceDistance) ||  (distanceToNextStrappingSpacing - currentStudToNextStudDist).IsLessThan(0, Units.ToleranceDistance))
            {
                CreateStrappingOnStud(currentStud, strappingStruct, layer, firstPoly, offset, autoSheetZoneProps);
                distanceToNextStrappingSpacing = strappingStruct.StrappingSpacing;

                // handle studs directly beside (grouped)
                if (i + 1 < topAndBottomStuds.Count())
                {
                    var nextStud = (WoodWallMember)topAndBottomStuds[i + 1].Key;
                    firstPoly = topAndBottomStuds[i + 1].Value;
                    // When the neighbouring stud shares the same left edge, it gets a strap too
                    // and is skipped, so the pair is strapped as a group.
                    if (nextStud.Poly.Left().IsEqual(currentStud.Poly.Left(), Units.ToleranceDistance))
                    {
                        CreateStrappingOnStud(nextStud, strappingStruct, layer, firstPoly, offset, autoSheetZoneProps);
                        currentStud = nextStud;
                        i++;
                    }
                }
            }
            lastStrappedStud = currentStud;
        }
        woodWall.EntityChanged(layer, EntityChangeType.UPDATE);
    }

    /// <summary>
    /// Get all the studs that strapping can live on.
    /// </summary>
    /// <param name="strappingStruct">The strappingProperties being used for fabrication.</param>
    /// <param name="layer">The layer the strapping should live on.</param>
    /// <param name="adjustedWallPoly">The polygon of the zone.</param>
    /// <param name="openingSheetZoneProps">a class to hold the sheetZoneStrapping properties which the code should always use when validating polygons to avoid a strapping which is too small</param>
    /// <returns></returns>
    private List<KeyValuePair<IWoodWallMember, PolygonN>> GetStudsToStrap(StrappingStruct strappingStruct, IMaterialLayer layer, PolygonN adjustedWallPoly, SheetZoneProperties openingSheetZoneProps)
    {
        var woodWall = ParentWall as WoodWall;

        // find all the studs to fabricate strapped studs through.
        var topAndBottomStudsResult = new List<KeyValuePair<IWoodWallMember, PolygonN>>();

        foreach (IWoodWallComponent appComponent in woodWall.InternalEntities.Filter(true, typeof(IWoodWallComponent)))
        {
            // Common and critical studs, studs taken from openings, and only trimmers from
            // junctions can carry strapping. Members without a polygon are skipped.
            if (appComponent is CommonStuds || appComponent is CriticalStuds)
            {
                foreach (IWoodWallMember member in appComponent.InternalEntities.Filter(true, typeof(IWoodWallMember)))
                {
                    if (member.Poly != null)
                    {
                        topAndBottomStudsResult.Add(new KeyValuePair<IWoodWallMember, PolygonN>(member, adjustedWallPoly));
                    }
                }
            }
            else if (appComponent is OpeningAssembly)
            {
                GetStudsToStrapFromOpening(strappingStruct, (OpeningAssembly)appComponent, topAndBottomStudsResult, adjustedWallPoly, layer, openingSheetZoneProps);
            }
            else if (appComponent is Junction)
            {
                foreach (IWoodWallMember member in appComponent.InternalEntities.Filter(true, typeof(IWoodWallMember)))
                {
                    if (member.Type == MemberType.Trim && member.Poly != null)
                    {
                        topAndBottomStudsResult.Add(new KeyValuePair<IWoodWallMember, PolygonN>(member, adjustedWallPoly));
                    }
                }
            }
        }

        return topAndBottomStudsResult;
    }

    /// <summary>
    /// Creates strapping on a particular stud.
    /// </summary>
    /// <param name="stud">The WoodWallMember to create the strapping on.</param>
    /// <param name="strappingStruct">The strappingProperties being used for fabrication.</param>
    /// <param name="layer">The layer the strapping should live on.</param>
    /// <param name="regionPolygon">Polygon of the zone.</param>
    /// <param name="wallOffset">offset of the wall.</param>
    /// <param name="autoSheetZoneProps">a class to hold the sheetZoneStrapping properties which the code should always use when validating polygons to avoid a strapping which is too small</param>
    /// <param name="shift">a shift.</param>
    private void CreateStrappingOnStud(WoodWallMember stud, StrappingStruct strappingStruct, IMaterialLayer layer, PolygonN regionPolygon, float wallOffset, AutoSheetZoneProperties autoSheetZoneProps, float shift = 0f)
    {
        var leftStudLine = new LineEq(stud.LeftLine);
        leftStudLine = leftStudLine.ParallelDis(shift);
        var rightStudLine = new LineEq(stud.RightLine);
        rightStudLine = rightStudLine.ParallelDis(shift);

        List<LineSeg> clipddedLinesL = new List<LineSeg>();
        List<LineSeg> clipddedLinesR = new List<LineSeg>();
        // Both stud edges must cross the region, and the pieces are paired by index. When the
        // edges are cut into different numbers of pieces, no strap is made.
        if (ClipLineToPolygon(leftStudLine, regionPolygon, out clipddedLinesL) && ClipLineToPolygon(rightStudLine, regionPolygon, out clipddedLinesR))
        {
            var polys = CreatePolygonsFromList(clipddedLinesL, clipddedLinesR);
            foreach (var poly in polys)
            {
                if (ValidStrappingPolygon(poly, autoSheetZoneProps))
                {
                    var strapping = new StrappingEntity();
                    layer.AddEntity(strapping);
                    strapping.Fabricate(poly, strappingStruct.StrappingMaterial, wallOffset, StrappingEntity.StrappingLocation.Internal, layer.IsPrimaryLayer, false, layer.Attachment, true);
                }
            }
        }
    }

    /// <summary>
    /// Method to apply strappings to an end stud. Instead of handling them in "DoStrappingPattern", we handle them here so transition studs can apply their
    /// height's to their strappings.
    /// </summary>
    /// <param name="strappingStruct">The StrappingProperties being currently used.</param>
    /// <param name="layer">The layer the strapping is being fabricated on.</param>
    /// <param name="adjustedWallPolygon">The wall polygon adjusted for zones.</param>
    /// <param name="offset">The wall offset.</param>
    /// <param name="autoSheetZoneProps">a class to hold the sheetZoneStrapping properties which the code should always use when validating polygons to avoid a strapping which is too small</param>
    private void ApplyStrappingToEndStuds(StrappingStruct strappingStruct, IMaterialLayer layer, PolygonN adjustedWallPolygon, float offset, AutoSheetZoneProperties autoSheetZoneProps)
    {
        var woodWall = ParentWall as WoodWall;
        var wallPoly = woodWall.CalcSheathingPolygon(0, 0, 0, 0, false, layer);

        // get all the end studs and pitch breaks, then clip their strappings to the wall polygon.
        foreach (IWoodWallComponent appComponent in woodWall.InternalEntities.Filter(true, typeof(IWoodWallComponent)))
        {
            if (appComponent is EndStuds || appComponent is PitchBreak)
            {
                foreach (var region in appComponent.AvailableRegions)
                {
                    // End studs and pitch breaks get a strap only when a full strap width fits to
                    // the left of the wall's left edge. The strap is centred on the start line of
                    // the region.
                    if ((region.StartSeg[0].X - strappingStruct.Width).IsGreaterThanOrEqual(adjustedWallPolygon.Left(), Units.ToleranceDistance))
                    {
                        var offsetDistance = strappingStruct.Width / 2;

                        var firstLine = new LineSeg(new FPoint(region.StartSeg[0].X - offsetDistance, region.StartSeg[0].Y), new FPoint(region.StartSeg[1].X - offsetDistance, region.StartSeg[1].Y));
                        var secondLine = new LineSeg(new FPoint(firstLine[0].X + strappingStruct.Width, firstLine[0].Y), new FPoint(firstLine[1].X + strappingStruct.Width, firstLine[1].Y));

                        var poly = CreateStrappingPolygonFromLineSegs(firstLine, secondLine);
                        poly = ClipStrappingToWallPolygon(poly, wallPoly, strappingStruct, true, true);
                        AddStrappingEntityToLayer(poly, layer, strappingStruct, StrappingEntity.StrappingLocation.Internal, autoSheetZoneProps);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clips a line to the points on the inside of a region.
    /// </summary>
    /// <param name="line">LineEq.</param>
    /// <param name="polygon">Polygon.</param>
    /// <param name="clipddedLinesL">The clipped lines.</param>
    /// <returns>Bool value to tell whether clipping succeeded.</returns>
    private bool ClipLineToPolygon(LineEq line, PolygonN polygon, out List<LineSeg> clipddedLinesL)
    {
        clipddedLinesL = new List<LineSeg>();
        FPoint startPoint;
        FPoint endPoint;
        FPoint[] points = polygon.GetIntersectPoints(line);
        if (line.IsVertical())
        {
            // Intersection points are sorted along the line so that each consecutive pair bounds
            // one candidate piece. Only pieces whose midpoint lies inside the polygon are kept, so
            // concave outlines give several pieces.
            points = points.OrderBy(point => point.Y).ToArray();
        }
        else
        {
            points = points.OrderBy(point => point.X).ToArray();
        }

        if (points.Length >= 2)
        {
            for (int i = 0; i < points.Length - 1; i++)
            {
                if (!line.IsHorizontal())
                {
                    if (points[i].Y.IsLessThan(points[i + 1].Y, Units.ToleranceDistance))
                    {
                        startPoint = points[i];
                        endPoint = points[i + 1];
                    }
                    else
                    {
                        startPoint = points[i + 1];
                        endPoint = points[i];
                    }
                }
                else
                {
                    if (points[i].X.IsLessThan(points[i + 1].X, Units.ToleranceDistance))
                    {
                        startPoint = points[i];
                        endPoint = points[i + 1];
                    }
                    else
                    {
                        startPoint = points[i + 1];
                        endPoint = points[i];
                    }
                }

                var seg = new LineSeg(startPoint, endPoint);
                if (polygon.IsPointInside(seg.MidPoint))
                {
                    clipddedLinesL.Add(seg);
                }
            }
        }

        if (clipddedLinesL.Any())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Loops through each line and converts them to polygons.
    /// </summary>
    /// <param name="lineSegs1">First set of line segments.</param>
    /// <param name="lineSegs2">Second set of line segments.</param>
    /// <returns>A list of polygons from the provided line segs.</returns>
    private List<PolygonN> CreatePolygonsFromList(List<LineSeg> lineSegs1, List<LineSeg> lineSegs2)
    {
        var polyList = new List<PolygonN>();
        // Lists of different lengths produce no polygons.
        if (lineSegs1.Count == lineSegs2.Count)
        {
            for (int i = 0; i < lineSegs1.Count; i++)
            {
                polyList.Add(CreateStrappingPolygonFromLineSegs(lineSegs1[i], lineSegs2[i]));
            }
        }

        return polyList;
    }
  }
}
