/*
 * Builds, filters and orders the CDT output objects for a wall panel. The sort methods order wood
 * members, plates and components by the writer's converted bounding-box minima. CreateMembers
 * turns member records into wood members or fillers. CreateSheathing wraps a sheathing record and,
 * for predefined sizes, hands it to RedefinedSheathing, which may rewrite its position and size
 * values and returns null to reject it. RoutBeampockets reshapes a perimeter polygon passed by
 * ref, using the polygon helpers below, and returns the pockets it keeps apart from that
 * perimeter.
 */
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        #region SortMember
        /// <summary>
        /// Sorts ascending by converted MinX, then MinY, then MinZ and returns a new list, leaving
        /// the caller's list in its order; a null or empty list comes back as the same reference.
        /// OrderBy is stable, so members tied on all three keys keep their input order.
        /// </summary>
        public static List<CDTWoodMember> SortMember(List<CDTWoodMember> members, CDTWriter writer)
        {
            if (members != null && members.Count > 0)
            {
                // The keys are whatever the writer's ConvertValue returns, so the order follows
                // converted values rather than raw coordinates.
                members = members.OrderBy(m => writer.ConvertValue(m.MinX)).ThenBy(m => writer.ConvertValue(m.MinY)).ThenBy(m => writer.ConvertValue(m.MinZ)).ToList();
            }
            return members;
        }
        /// <summary>
        /// Same as SortBottomPlate except that MinY sorts descending. For two plates with equal
        /// MinX and MinY of 100 and 120, the 120 plate comes first here and last in
        /// SortBottomPlate.
        /// </summary>
        public static List<CDTPlate> SortTopPlate(List<CDTPlate> plateList, CDTWriter writer)
        {
            if (plateList != null && plateList.Count > 0)
            {
                plateList = plateList.OrderBy(m => writer.ConvertValue(m.MinX)).ThenByDescending(m => writer.ConvertValue(m.MinY)).ThenBy(m => writer.ConvertValue(m.MinZ)).ToList();
            }
            return plateList;
        }
        public static List<CDTPlate> SortBottomPlate(List<CDTPlate> plateList, CDTWriter writer)
        {
            if (plateList != null && plateList.Count > 0)
            {
                plateList = plateList.OrderBy(m => writer.ConvertValue(m.MinX)).ThenBy(m => writer.ConvertValue(m.MinY)).ThenBy(m => writer.ConvertValue(m.MinZ)).ToList();
            }
            return plateList;
        }
        /// <summary>
        /// Same ordering as SortMember, applied to components.
        /// </summary>
        public static List<CDTComponent> SortComponent(List<CDTComponent> components, CDTWriter writer)
        {
            if (components != null && components.Count > 0)
            {
                components = components.OrderBy(m => writer.ConvertValue(m.MinX)).ThenBy(m => writer.ConvertValue(m.MinY)).ThenBy(m => writer.ConvertValue(m.MinZ)).ToList();
            }
            return components;
        }
        #endregion

        #region CreateMembers
        /// <summary>
        /// Keeps records whose type is in the scheme's included list, skipping sheathing and
        /// plates. Each kept record becomes a CDTWoodMember, except in Panel assemblies, where a
        /// packer whose XY outline overlaps any header outline becomes a CDTFiller.
        /// </summary>
        public static List<CDTWoodMember> CreateMembers(IEnumerable<IOutputMemberRecord> memberRecords, IOutputWallPanelRecord panelRecord, IOutputAssemblyRecord assemblyRecord, CDTValue spacingValue, CDTScheme scheme, CDTValidator validator)
        {
            var members = new List<CDTWoodMember>();
            foreach (var member in memberRecords)
            {
                if (member.MemberIsOfType(scheme.IncludedMemberList) && !IsSheathing(member) && !IsPlate(member))
                {
                    if (assemblyRecord.AssemblyType == OutputAssemblyType.Panel && IsPacker(member))
                    {
                        // The query is deferred, so the header polygons are rebuilt from all
                        // records, with points cast to float, each time a packer is checked.
                        var header = memberRecords.Where(m => IsHeader(m)).Select(h => new PolygonN((from p in h.Points select new FPoint((float)p.X, (float)p.Y)).ToArray()));
                        var memberPolygon = new PolygonN((from m in member.Points select new FPoint((float)m.X, (float)m.Y)).ToArray());
                        // With no headers in the records, Any is false and the packer stays a
                        // plain wood member.
                        if (header.Any(p => p.Overlaps(memberPolygon)))
                        {
                            members.Add(new CDTFiller(member, panelRecord, spacingValue, validator, scheme));
                            continue; // header上方的packer认为是filler
                        }
                    }
                    members.Add(new CDTWoodMember(member, panelRecord, spacingValue, validator, scheme));
                }
            }
            
            return members;
        }
        #endregion

        #region CreateSheathing
        /// <summary>
        /// Returns null only when the design is None. In every other case a component comes back,
        /// and exclusion is marked by IsIncluded = false, so callers must check that flag as well
        /// as null. Designs other than AsDesigned and PredefinedSizes return the sheathing included
        /// and unchanged.
        /// </summary>
        public static CDTLayerComponent CreateSheathing(IOutputMemberRecord sheathingRecord, IOutputWallPanelRecord panelRecord, double minY, CDTValue spacingValue, CDTScheme scheme, bool isLastWall, int layerIndex, bool isOutside)
        {
            if (scheme.SheathingDesign == CDT.Enums.CDTSheathingDesign.None)
            {
                return null; // SheathingNotUsed
            }
            var sheathing = new CDTLayerComponent(sheathingRecord, spacingValue, scheme, layerIndex, isOutside);
            if (scheme.SheathingDesign == CDT.Enums.CDTSheathingDesign.AsDesigned)
            {
                // When IsIncludeAllSheathing is false, only sheathing that IsFirstRowSheathing
                // accepts against minY stays included.
                if (!scheme.IsIncludeAllSheathing && !IsFirstRowSheathing(sheathing, minY))
                {
                    sheathing.IsIncluded = false; // as default setting: only take the first row sheathing
                }
                return sheathing; // AsDesigned
            }
            // The && short-circuits, so RedefinedSheathing runs only for PredefinedSizes. It can
            // already have changed the sheathing's MinX, Length, MinY or Width values before
            // returning null, so a rejected sheet may carry part of that resize.
            if (scheme.SheathingDesign == CDT.Enums.CDTSheathingDesign.PredefinedSizes && RedefinedSheathing(panelRecord, sheathing, scheme, spacingValue, isLastWall) == null)
            {
                sheathing.IsIncluded = false; // not in redefined predefined list
                return sheathing;
            }
            return sheathing;
        }
        /// <summary>
        /// Fits the sheet to stock sizes, first horizontally and then vertically. Its Length is
        /// matched against SheathingWidths and its Width against SheathingLengths. A dimension that
        /// is not a stock size grows to the smallest stock size that fits, but only at a panel edge
        /// and only within the overhang limit. The method returns the same instance, adjusted, or
        /// null when no fit is allowed.
        /// </summary>
        private static CDTLayerComponent RedefinedSheathing(IOutputWallPanelRecord panelRecord, CDTLayerComponent sheathing, CDTScheme scheme, CDTValue spacingValue, bool isLastWall)
        {
            // Both dimensions are already stock sizes, so the sheet is accepted without change.
            if (scheme.SheathingWidths.Any(w => NumericComparisonHelper.IsEqual(sheathing.Length, w, Tolerance.Distance)) && scheme.SheathingLengths.Any(l => NumericComparisonHelper.IsEqual(sheathing.Width, l, Tolerance.Distance)))
            {
                return sheathing;
            }

            // Panel bounds come from every member of the assembly. Spacing shifts only the X
            // bounds, and a null spacingValue counts as 0.
            var siblingRecords = panelRecord.GetAssemblyAllMemberList();
            double spacing = spacingValue != null ? spacingValue.Value : 0;
            double minX = GetMinX(siblingRecords, true, true) + spacing;
            double maxX = GetMaxX(siblingRecords, true, true) + spacing;
            double minY = GetMinY(siblingRecords, true, true);
            double maxY = GetMaxY(siblingRecords, true, true);
            // Get overhang setting, the maximum acceptable overhang value
            double overhangSetting = DEFAULT_MAXIMUM_OVERHANG;

            // A length that is already a stock width is accepted only if the sheet reaches past
            // the bottom or the top edge, each widened by its holdback. A sheet strictly inside
            // both is rejected.
            if (scheme.SheathingWidths.Any(w => NumericComparisonHelper.IsEqual(sheathing.Length, w, Tolerance.Distance)))
            {
                if (NumericComparisonHelper.IsGreaterThan(sheathing.MinY, minY - panelRecord.BottomEdgeHoldBack, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheathing.MaxY, maxY + panelRecord.TopEdgeHoldBack, Tolerance.Distance))
                {
                    return null; // not shrink horizontal direction for this sheathing
                }
            }
            else
            {
                // Picks the smallest stock width at least as long as the sheet. For example, a
                // length of 1000 with widths {900, 1200, 1220} gives 1200, and with no candidate
                // the sheet is rejected.
                var biggerWidths = scheme.SheathingWidths.Where(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, sheathing.Length, Tolerance.Distance));
                if (!biggerWidths.Any())
                {
                    return null;
                }
                float width = biggerWidths.Min();
                // A sheet at the left edge keeps its MaxX and extends leftward. With MaxX 1000 and
                // width 1200, MinX becomes -200.
                if (NumericComparisonHelper.IsLessThanOrEqual(sheathing.MinX, minX - panelRecord.LeftEdgeHoldBack, Tolerance.Distance))
                {
                    sheathing.MinXValue = CreateValue(sheathing.MaxX - width, scheme);
                    sheathing.LengthValue = CreateValue(width, scheme);
                    double overhang = minX - sheathing.MinX;
                    // if spacing is more than 0 recalculate the overhang
                    if (NumericComparisonHelper.IsNotZero(spacing, Tolerance.Distance))
                    {
                        overhangSetting = scheme.PredefinedOverhangSetting;
                    }
                    // The sheet is rejected if it overhangs the spacing-shifted left bound by more
                    // than the limit.
                    if (NumericComparisonHelper.IsGreaterThan(overhang, overhangSetting, Tolerance.Distance))
                    {
                        return null;
                    }
                }
                else if (NumericComparisonHelper.IsGreaterThanOrEqual(sheathing.MaxX, maxX + panelRecord.RightEdgeHoldBack, Tolerance.Distance))
                {
                    // A sheet at the right edge keeps MinX and only takes the new length, so it
                    // grows rightward.
                    sheathing.LengthValue = CreateValue(width, scheme);
                    double overhang = sheathing.MaxX - maxX;
                    // use the settings overhang if wall is not last wall
                    if (!isLastWall)
                    {
                        overhangSetting = scheme.PredefinedOverhangSetting;
                    }
                    if (NumericComparisonHelper.IsGreaterThan(overhang, overhangSetting, Tolerance.Distance))
                    {
                        return null;
                    }
                }
                else
                {
                    // A sheet touching neither side edge cannot be resized horizontally.
                    return null;// not shrink horizontal direction for this sheathing
                }
            }

            // Mirrors the check at the horizontal pass: a width that is already a stock length
            // needs the sheet to reach past the left or right edge.
            if (scheme.SheathingLengths.Any(l => NumericComparisonHelper.IsEqual(sheathing.Width, l, Tolerance.Distance)))
            {
                if (NumericComparisonHelper.IsGreaterThan(sheathing.MinX, minX - panelRecord.LeftEdgeHoldBack, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheathing.MaxX, maxX + panelRecord.RightEdgeHoldBack, Tolerance.Distance))
                {
                    return null; // not shrink vertical direction for this sheathing
                }
            }
            else
            {
                // Smallest stock length not shorter than the sheet's width, or rejection if none
                // exists.
                var longerLengths = scheme.SheathingLengths.Where(l => NumericComparisonHelper.IsGreaterThanOrEqual(l, sheathing.Width, Tolerance.Distance));
                if (!longerLengths.Any())
                {
                    return null;
                }
                float length = longerLengths.Min();
                // A sheet at the bottom edge keeps MaxY and moves MinY down to give the new
                // length.
                if (NumericComparisonHelper.IsLessThanOrEqual(sheathing.MinY, minY - panelRecord.BottomEdgeHoldBack, Tolerance.Distance))
                {
                    sheathing.MinYValue = CreateValue(sheathing.MaxY - length, scheme);
                    sheathing.WidthValue = CreateValue(length, scheme);
                    // the overhang will same as x direction, maximum overhang depend on the spacing to the first wall
                    double overhang = minY - sheathing.MinY;
                    // If the horizontal pass took the exact-match branch, overhangSetting is still
                    // DEFAULT_MAXIMUM_OVERHANG here.
                    if (NumericComparisonHelper.IsGreaterThan(overhang, overhangSetting, Tolerance.Distance))
                    {
                        return null;
                    }
                }
                else if (NumericComparisonHelper.IsGreaterThanOrEqual(sheathing.MaxY, maxY + panelRecord.TopEdgeHoldBack, Tolerance.Distance))
                {
                    // A sheet at the top edge keeps MinY, so setting the width extends it upward.
                    sheathing.WidthValue = CreateValue(length, scheme);
                    double overhang = sheathing.MaxY - maxY;
                    // the overhang will same as x direction, maximum overhang depend on the spacing to the first wall
                    if (NumericComparisonHelper.IsGreaterThan(overhang, overhangSetting, Tolerance.Distance))
                    {
                        return null;
                    }
                }
                else
                {
                    return null; // not shrink vertical direction for this sheathing
                }
            }
            // Both passes succeeded, and the same instance is returned with its adjusted values.
            return sheathing;
        }
        #endregion

        #region Rout python transplant
        /// <summary>
        /// Repeatedly merges intersecting pairs from a copy of the input. When result[index] meets
        /// a later polygon, both are removed and the merged pieces are appended, and index is not
        /// advanced, so the polygon now at that slot is checked next. For example, [A,B,C] with A
        /// meeting C becomes [B, AC].
        /// </summary>
        public static List<PolygonN> MergePolygons(IEnumerable<PolygonN> polygonList)
        {
            // This is needed because on an empty list Count - 1 is -1, which index 0 would never
            // reach.
            if (!polygonList.Any())
            {
                return new List<PolygonN>();
            }
            // merge inter-sect polygons, use index-based loop to avoid "enumerator event" by adding item into enumerable
            int index = 0;
            var result = new List<PolygonN>(polygonList);
            // The loop ends once index sits on the last polygon, which has no later partner to
            // test.
            while (index != result.Count - 1)
            {
                bool merged = false;
                for (var i = index + 1; i < result.Count; i++)
                {
                    if (IsIntersect(result[index], result[i]))
                    {
                        result.AddRange(Merge2Polygons(result[index], result[i]));
                        // The higher index i is removed first so that index still points at the
                        // right item.
                        result.RemoveAt(i);
                        result.RemoveAt(index);
                        merged = true;
                        break;
                    }
                }
                if (!merged)
                {
                    index++;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns nothing when the two polygons do not intersect. Otherwise both are inflated by
        /// Tolerance.Distance so edge-touching shapes overlap, combined with the + operator, and
        /// stripped of collinear points. Each first remaining piece then removes every piece it
        /// completely contains or equals, and it is kept, deflated back by the tolerance, unless
        /// another remaining piece contains it.
        /// </summary>
        public static List<PolygonN> Merge2Polygons(PolygonN basePolygon, PolygonN checkPolygon)
        {
            if (!IsIntersect(basePolygon, checkPolygon))
            {
                return new List<PolygonN>();
            }
            // inflate the polygons in case they are connected tangentially
            basePolygon.Inflate(Tolerance.Distance, out PolygonN basePolygonInflate);
            checkPolygon.Inflate(Tolerance.Distance, out PolygonN checkPolygonInflate);
            var polyList = (from o in (basePolygonInflate + checkPolygonInflate).ToArray()
                            select (o as PolygonN).RemoveCollinearPoints(Tolerance.Distance)).ToList();
            var unionList = new List<PolygonN>();
            var current = polyList.First();
            while (polyList.Any())
            {
                var currentPolygon = polyList.First();
                // This drops pieces swallowed by, or duplicating, the current piece within the
                // tolerance.
                polyList.RemoveAll(p => currentPolygon.CompletelyContains(p) || currentPolygon.Equals(p, Tolerance.Distance));
                if (!polyList.Any() || !polyList.Any(p => p.CompletelyContains(currentPolygon)))
                {
                    // The negative inflate undoes the tolerance added at the start.
                    currentPolygon.Inflate(-Tolerance.Distance, out PolygonN res);
                    unionList.Add(res);
                }
            }
            return unionList;
        }
        /// <summary>
        /// Works on a copy of the perimeter and copies of each pocket, and ignores pockets with no
        /// point inside or touching the current shape. Pockets judged separate are returned as
        /// their original polygons and leave the perimeter untouched. Every other pocket's rout
        /// polygon is subtracted from the shape, and perimeterPolygon is always replaced by the
        /// result, even when no pocket applies.
        /// </summary>
        public static List<PolygonN> RoutBeampockets(ref PolygonN perimeterPolygon, List<PolygonN> beampocketPolygonList, double topPlateMaxY)
        {
            List<PolygonN> separateBeampocketPolygonList = new List<PolygonN>();
            PolygonN base_poly = new PolygonN(perimeterPolygon);
            foreach (PolygonN poly in beampocketPolygonList)
            {
                PolygonN part_poly_to_rout = new PolygonN(poly);
                // The check runs against the shape as already reduced by earlier pockets, so the
                // order of beampocketPolygonList can change the result.
                if (base_poly.IsAnyPointInsideOrTouching(part_poly_to_rout))
                {
                    PolygonN add_poly_to_defaults = GetBeampocketRoutPolygon(base_poly, part_poly_to_rout);
                    if (IsRoutBeampocketSeparate(part_poly_to_rout, add_poly_to_defaults, perimeterPolygon, topPlateMaxY))
                    {
                        // this FilledRout should separate, doesn't effect the whole perimeter
                        separateBeampocketPolygonList.Add(part_poly_to_rout);
                        continue;
                    }
                    // 20150106 USA ACE
                    // JSON *.mi filled rout
                    //      Different with MD, the pockets in MD is closed polygon, but in *.mi/*.almedex file, DXF/CDT, the pocket polygon is always open, because we don't have 
                    // the plate genString from XMLParser, the beampocket expression always "LINE(-WL, 142, -WL+1700, 142), MXU(WALL:0), MXD(WALL:-6.35), MYU(COMP:156.45), MYD(COMP:232.41)"
                    // the beampocket polygon will always like:
                    //                                    _______________                            ________ (0, t)
                    //                                    |                   \_____    _____________|_______ (0, 0)
                    //                                    |                         ___
                    //                                    |___ (-d, 0)          ____|   |____ (l+d, 0)
                    //                                            |           |             |
                    //                                            |___________|_____________|
                    //                                       (-d, -c)                        (l+d, -c)
                    //                                      -d is big gap distance, l is pocket length, t for pocket top, c for pocket bottom 
                    // if we use the pocket polygon to minus the default polygon, the result polygon will always broken, even twosoftened polygon, then we can't get the correct default polygon
                    // so we keep the base polygon, if the part's polygon is not fit in the base polygon, we will try to minus the part polygon.
                    AdjustMinusPolygons(ref base_poly, ref add_poly_to_defaults);
                    // it's not equal() for the holes need to check
                    IEnumerable<PolygonN> result = (base_poly - add_poly_to_defaults).Cast<PolygonN>();
                    // Only the first piece of the subtraction is kept, and an empty result leaves
                    // base_poly unchanged.
                    if (result.Any())
                    {
                        var both_poly_inter_points = new List<FPoint>();
                        foreach (var point in result.First().Points)
                        {
                            // Keeps points outside the rout polygon or lying on one of its
                            // vertices, and drops points strictly inside it.
                            if (!PolygonN.IsPointInside(point, add_poly_to_defaults.Points) || add_poly_to_defaults.Points.Any(p => p.Equal(point, Tolerance.Distance)))
                            {
                                both_poly_inter_points.Add(point);
                            }
                        }
                        base_poly = new PolygonN(both_poly_inter_points);
                    }
                }
            }
            // final result
            perimeterPolygon = base_poly;
            return separateBeampocketPolygonList;
        }

        /// <summary>
        /// A pocket is separate only when the perimeter completely contains its polygon and the
        /// rout polygon's Top() lies at least 38.1 mm, converted to internal units, above
        /// topPlateMaxY. A Top 40 mm above passes, while 30 mm above does not.
        /// </summary>
        private static bool IsRoutBeampocketSeparate(PolygonN beampocketBasePolygon, PolygonN beampocketRoutPolygon, PolygonN perimeterPolygon, double topPlateMaxY)
        {
            // check if the perimter contains the base polygon first, pieces not contained by the perimeter are not separate
            if (!perimeterPolygon.CompletelyContains(beampocketBasePolygon))
            {
                return false;
            }

            // beampocheck is up-side-down
            double maxGapDistanceVentilationComp = OutputUnits.GetInternalValue(38.1, LormeNix.Foundation.Units.LengthMeasurementUnit.Millimeter);
            if (NumericComparisonHelper.IsGreaterThanOrEqual(beampocketRoutPolygon.Top() - topPlateMaxY, maxGapDistanceVentilationComp, Tolerance.Distance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Builds the distinct X and Y values of the bigger polygon only and passes both polygons
        /// through AdjustPolygon with those lists. Both ref arguments are replaced by the returned
        /// polygons.
        /// </summary>
        private static void AdjustMinusPolygons(ref PolygonN biggerPoly, ref PolygonN smallerPoly)
        {
            var xValueList = Union(biggerPoly.Points.Select(p => p.X));
            var yValueList = Union(biggerPoly.Points.Select(p => p.Y));
            biggerPoly = AdjustPolygon(biggerPoly, xValueList, yValueList);
            smallerPoly = AdjustPolygon(smallerPoly, xValueList, yValueList);
        }
        /// <summary>
        /// Keeps the first of any values within Tolerance.Distance of each other and preserves
        /// input order. For example, 0, 0.0001 and 50 give [0, 50] when the tolerance exceeds
        /// 0.0001. Each value is compared with every kept one, so the cost grows quadratically.
        /// </summary>
        private static List<float> Union(IEnumerable<float> values)
        {
            var union = new List<float>();
            foreach (var value in values)
            {
                if (!union.Any(v => NumericComparisonHelper.IsEqual(value, v, Tolerance.Distance)))
                {
                    union.Add(value);
                }
            }
            return union;
        }
        #endregion
    }
}
