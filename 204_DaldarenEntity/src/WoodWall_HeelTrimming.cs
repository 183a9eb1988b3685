/*
 * Regenerates the wall's automatic blocking, trims plates where sloped members meet horizontal
 * plates, builds cavity data behind members for a WallCavityFiller, and inserts components in
 * fabrication order. Plate trimming runs in two stages. First, each heel end collects its members:
 * GetHeelMembers calls GetPlatesAtHeels and then AddAllTouchingPlates, and TrimHeelMembers cuts
 * them to the end vertical and a second line. Then TrimSlopedToNonSloped trims every remaining
 * overlapping sloped and horizontal pair against each other. For cavities,
 * FabricateSubComponentCavityFiller carves member regions out of the wall regions and records X
 * ranges with top and bottom lines, which DetermineCavitiesBehindMembers turns into polygons
 * appended to the filler's ListOfBehindMemberCavities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Geometry.Utilities;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Wall;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using FPoint = Daldaren.Geometry.FPoint;
using FRect = Daldaren.Geometry.FRect;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, ISelectable, IWoodWall
	{
        /// <summary>
        /// Update the automatic blocking portion of the wall
        /// </summary>
        /// <param name="componentCollections">Wall Component Collection</param>
        /// <returns>True if blocking changed models, excluding models being added or removed</returns>
        private bool UpdateAutoBlockingComponent(EntityCollection componentCollections)
        {
            // Becomes true as soon as one existing automatic blocking is deleted, or when the
            // regeneration reports a change; it stays false only if there was no blocking to
            // delete and nothing changed.
            var modelChanged = false;
            // Every AutomaticBlocking found under this wall, searched recursively, is taken out of
            // the caller's collection and deleted before regeneration, so old blocking never sits
            // beside the new.
            foreach (var blocking in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(Daldaren.Entity.Wall.Blocking.AutomaticBlocking), true).Cast<Daldaren.Entity.Wall.Blocking.AutomaticBlocking>())
            {
                componentCollections.Remove(blocking);
                blocking.Delete();
                modelChanged = true;
            }

            ((IWoodWall)this).UpdateAutomaticBlocking(out var componentChanged);
            modelChanged |= componentChanged;

            // The regenerated blocking is added back to the caller's collection, so that
            // collection again matches what the wall now holds.
            foreach (var blocking in Components.Filter<AutomaticBlocking>(true).Cast<Daldaren.Entity.Wall.Blocking.AutomaticBlocking>())
            {
                componentCollections.Add(blocking);
            }
            return modelChanged;
        }
        /// <summary>
        /// Both lists are changed in place through the members' Trim calls; the second stage reads
        /// geometry the first stage has already cut.
        /// </summary>
        private void TrimSlopedPlates(List<IWoodWallMember> horizPlateMembers, List<IWoodWallMember> nonHorizPlateMembers)
        {
            TrimHeels(horizPlateMembers, nonHorizPlateMembers);
            //We need to do this because when determining a coplanar plate cut at the top,
            //We are testing the bottom line of the top plate, we can not do that until
            //We have trimmed the heels.
            TrimSlopedToNonSloped(horizPlateMembers, nonHorizPlateMembers);
        }
        /// <summary>
        /// The left and right ends are handled independently, each with its own member lists and
        /// end vertical.
        /// </summary>
        private void TrimHeels(List<IWoodWallMember> horizPlateMembers, List<IWoodWallMember> nonHorizPlateMembers)
        {
            GetHeelMembers(horizPlateMembers, nonHorizPlateMembers, out var leftHorizontalPlates, out var leftNonHorizontalPlates,
                    out var rightHorizontalPlates, out var rightNonHorizontalPlates,
                    out var leftEndVertical, out var rightEndVertical);
            TrimHeelMembers(leftHorizontalPlates, leftNonHorizontalPlates, leftEndVertical);
            TrimHeelMembers(rightHorizontalPlates, rightNonHorizontalPlates, rightEndVertical);
        }
        /// <summary>
        /// Does nothing unless both lists are non-empty. It relies on GetHeelMembers sorting the
        /// lists in ascending height, so Last means the highest member.
        /// </summary>
        private void TrimHeelMembers(List<IWoodWallMember> horizontalPlates, List<IWoodWallMember> nonHorizontaPlates,
            LineEq endVertical)
        {
            // Takes the polygon side nearest a point one unit above the centre, that is, the upper
            // side, as a line; the side index is discarded.
            LineEq TopLine(IWoodWallMember member)
            {
                var topSide = 0;
                return new LineEq(member.Poly.ClosestSideToPoint(member.Poly.Centre() + new FPoint(0, 1), out topSide));
            }

            // Mirror of TopLine: the side nearest a point one unit below the centre gives the
            // lower side.
            LineEq BottomLine(IWoodWallMember member)
            {
                var btmSide = 0;
                return new LineEq(member.Poly.ClosestSideToPoint(member.Poly.Centre() - new FPoint(0, 1), out btmSide));
            }

            if (horizontalPlates.Any() && nonHorizontaPlates.Any())
            {
                //HACK: We have been seeing wall templates that use a SlopedPlate AND V blocking when cutting at the heels
                var last = nonHorizontaPlates.LastOrDefault(p => p.Type != MemberType.VBlocking);
                var first = nonHorizontaPlates.FirstOrDefault(p => p.Type == MemberType.VBlocking);
                var secondTrimLine = last != null
                    ? TopLine(last)
                    : BottomLine(first);

                // The top of the highest horizontal plate, used to cut the sloped plates that are
                // not V blocking.
                var nonHorizTrimLine = TopLine(horizontalPlates.Last());

                foreach (var p in horizontalPlates)
                {
                    //trim to end vertical to make region split cleanly at heel
                    var trimStart = endVertical.DistanceSq(p.Start) < endVertical.DistanceSq(p.End);
                    p.TrimToLine(endVertical, trimStart);
                    // After the square cut, the same end of each horizontal plate is cut again to
                    // the top of the highest sloped plate, or to the bottom of the lowest V
                    // blocking.
                    p.TrimToSecondLine(secondTrimLine, trimStart);
                }

                foreach (var p in nonHorizontaPlates)
                {
                    var trimStart = endVertical.DistanceSq(p.Start) < endVertical.DistanceSq(p.End);
                    p.TrimToLine(endVertical, trimStart);
                    // V blocking gets the same second line as the horizontal plates; other sloped
                    // plates stop at the top of the highest horizontal plate.
                    var secondLine = p.Type == MemberType.VBlocking ? secondTrimLine : nonHorizTrimLine;
                    p.TrimToSecondLine(secondLine, trimStart);
                }
            }
        }
        private void GetHeelMembers(List<IWoodWallMember> horizPlateMembers, List<IWoodWallMember> nonHorizPlateMembers,
            out List<IWoodWallMember> leftHorizontalPlates, out List<IWoodWallMember> leftNonHorizontalPlates,
            out List<IWoodWallMember> rightHorizontalPlates, out List<IWoodWallMember> rightNonHorizontalPlates,
            out LineEq leftEndVertical, out LineEq rightEndVertical)
        {
            // Vertical members are dropped only from this local copy; ToList builds a new list, so
            // the caller's list still holds them and TrimSlopedToNonSloped later sees them.
            var veritcalNonHorizMembers = nonHorizPlateMembers.Where(p => p.IsVertical).ToList();
            nonHorizPlateMembers = nonHorizPlateMembers.Except(veritcalNonHorizMembers).ToList();
            leftHorizontalPlates = new List<IWoodWallMember>();
            leftNonHorizontalPlates = new List<IWoodWallMember>();
            rightHorizontalPlates = new List<IWoodWallMember>();
            rightNonHorizontalPlates = new List<IWoodWallMember>();
            // When the wall StartsAtRightEnd, EndMostX is taken as the left end and StartMostX as
            // the right end; otherwise the reverse.
            var leftOfWall = StartsAtRightEnd ? EndMostX : StartMostX;
            var rightOfWall = StartsAtRightEnd ? StartMostX : EndMostX;
            // Two points at the same x define a vertical line through that end, used for distance
            // tests and for the sort intersections below.
            var leftVertical = new LineEq(new FPoint(leftOfWall, 0), new FPoint(leftOfWall, 100));
            var rightVertical = new LineEq(new FPoint(rightOfWall, 0), new FPoint(rightOfWall, 100));
            // Each heel starts 300 mm wide in internal units; GetPlatesAtHeels may widen either
            // side through its ref arguments.
            var leftHeelWidth = UnitsFactory.DefaultInstance.DistanceToInternal(300, Units.LengthUnits.MM);
            var rightHeelWidth = UnitsFactory.DefaultInstance.DistanceToInternal(300, Units.LengthUnits.MM);

            GetPlatesAtHeels(horizPlateMembers, nonHorizPlateMembers, leftHorizontalPlates,
                leftNonHorizontalPlates, rightHorizontalPlates, rightNonHorizontalPlates,
                leftOfWall, rightOfWall, ref leftHeelWidth, ref rightHeelWidth);

            // The widened heel widths then let plates touching the pairs already found join each
            // end's group.
            AddAllTouchingPlates(horizPlateMembers, leftHorizontalPlates, leftOfWall, leftHeelWidth, Location.Left);
            AddAllTouchingPlates(nonHorizPlateMembers, leftNonHorizontalPlates, leftOfWall, leftHeelWidth, Location.Left);
            AddAllTouchingPlates(horizPlateMembers, rightHorizontalPlates, rightOfWall, rightHeelWidth, Location.Right);
            AddAllTouchingPlates(nonHorizPlateMembers, rightNonHorizontalPlates, rightOfWall, rightHeelWidth, Location.Right);
            // Horizontal plates are sorted by polygon top, and non-horizontal ones by the height
            // where their centre line crosses the end vertical; TrimHeelMembers depends on this
            // ascending order.
            leftHorizontalPlates = leftHorizontalPlates.OrderBy(m => m.Poly.Top()).ToList();
            leftNonHorizontalPlates = leftNonHorizontalPlates.OrderBy(m => m.CenterLine.Intersect(leftVertical).Y).ToList();
            rightHorizontalPlates = rightHorizontalPlates.OrderBy(m => m.Poly.Top()).ToList();
            rightNonHorizontalPlates = rightNonHorizontalPlates.OrderBy(m => m.CenterLine.Intersect(rightVertical).Y).ToList();
            leftEndVertical = leftVertical;
            rightEndVertical = rightVertical;
        }
        /// <summary>
        /// Calls to this method are compiled only when the DEBUG symbol is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugHeelPlates(List<IWoodWallMember> plates, string labelPrefix, LineEq endVertical)
        {
            for (var p = 0; p < plates.Count; p++)
            {
                var plate = plates[p];
            }
        }
        /// <summary>
        /// Repeats a full pairwise scan until a pass adds no new pair, because a heel width widened
        /// in one pass can make overlaps seen earlier in that pass qualify.
        /// </summary>
        private void GetPlatesAtHeels(List<IWoodWallMember> horizPlateMembers, List<IWoodWallMember> nonHorizPlateMembers,
            List<IWoodWallMember> leftHorizontalPlates, List<IWoodWallMember> leftNonHorizontalPlates,
            List<IWoodWallMember> rightHorizontalPlates, List<IWoodWallMember> rightNonHorizontalPlates,
            float leftOfWall, float rightOfWall, ref float leftHeelWidth, ref float rightHeelWidth)
        {
            bool haveAddedPlate;
            do
            {
                haveAddedPlate = false;
                foreach (var horizPlate in horizPlateMembers)
                {
                    foreach (var nonHorizPlate in nonHorizPlateMembers)
                    {
                        // Only top and bottom plates are paired, and only with sloped plates,
                        // right plates or V blocking.
                        var horizPlateCondition = horizPlate.Type == MemberType.TopPlate || horizPlate.Type == MemberType.BottomPlate;
                        var nonHorizPlateCondition = nonHorizPlate.Type == MemberType.SlopedPlate
                            || nonHorizPlate.Type == MemberType.RightPlate
                            || nonHorizPlate.Type == MemberType.VBlocking;
                        if (horizPlateCondition && nonHorizPlateCondition && nonHorizPlate.Poly.Overlaps(horizPlate.Poly))
                        {
                            // GenericClip gives the intersection pieces; pairs whose overlap
                            // splits into several pieces, or into none, are ignored.
                            var overlap = PolygonN.GenericClip(nonHorizPlate.Poly, horizPlate.Poly);
                            if (overlap.Count == 1)
                            {
                                var overlapPoly = (PolygonN)overlap[0];
                                // The overlap's left edge must lie within the heel width of the
                                // wall's left end. The left test runs first, so an overlap near
                                // both ends counts only for the left heel.
                                if (overlapPoly.Left().IsEqual(leftOfWall, leftHeelWidth))
                                {
                                    // The flag is set only when either member is new to its list.
                                    // AddUnique keeps the lists free of duplicates, so the do loop
                                    // ends once a pass finds nothing new.
                                    haveAddedPlate |= !leftHorizontalPlates.Contains(horizPlate) || !leftNonHorizontalPlates.Contains(nonHorizPlate);
                                    leftHorizontalPlates.AddUnique(horizPlate);
                                    leftNonHorizontalPlates.AddUnique(nonHorizPlate);
                                    // For example, with a 300 mm heel and an overlap whose right
                                    // edge lies 450 mm from the left end, the heel grows to 450 mm
                                    // for later checks.
                                    leftHeelWidth = Math.Max(leftHeelWidth, overlapPoly.Right() - leftOfWall);
                                }
                                else if (overlapPoly.Right().IsEqual(rightOfWall, rightHeelWidth))
                                {
                                    haveAddedPlate |= !rightHorizontalPlates.Contains(horizPlate) || !rightNonHorizontalPlates.Contains(nonHorizPlate);
                                    rightHorizontalPlates.AddUnique(horizPlate);
                                    rightNonHorizontalPlates.AddUnique(nonHorizPlate);
                                    rightHeelWidth = Math.Max(rightHeelWidth, rightOfWall - overlapPoly.Left());
                                }
                            }
                        }
                    }
                }
            } while (haveAddedPlate);
        }
        /// <summary>
        /// Grows touchingPlates with plates whose edge lies within heelWidth of wallEnd and that
        /// touch a plate already in the set, repeating so that chains of touching plates are
        /// collected. If the set starts empty, Any is false and nothing is added.
        /// </summary>
        private static void AddAllTouchingPlates(List<IWoodWallMember> plates,
            List<IWoodWallMember> touchingPlates, float wallEnd, float heelWidth, Location heel)
        {
            bool haveAddedPlate = true;
            while (haveAddedPlate)
            {
                haveAddedPlate = false;
                // Plates already in the set are skipped, so each plate is added at most once.
                foreach (var plate in plates.Except(touchingPlates))
                {
                    // The left heel compares each plate's left edge with the wall end, and the
                    // right heel compares its right edge.
                    var distToWallEnd = heel == Location.Left ? plate.Poly.Left() : plate.Poly.Right();
                    if (distToWallEnd.IsEqual(wallEnd, heelWidth)
                        && touchingPlates.Any(m => plate.Poly.IsAnyPointInsideOrTouching(m.Poly)))
                    {
                        touchingPlates.Add(plate);
                        haveAddedPlate = true;
                    }
                }
            }
        }
        /// <summary>
        /// For every overlapping pair, including vertical non-horizontal members, the sloped member
        /// is cut to a side line of the horizontal plate, and the horizontal plate may be cut to a
        /// side line of the sloped member.
        /// </summary>
        private void TrimSlopedToNonSloped(List<IWoodWallMember> horizPlateMembers, List<IWoodWallMember> nonHorizPlateMembers)
        {
            foreach (var horizPlate in horizPlateMembers)
            {
                foreach (var nonHorizPlate in nonHorizPlateMembers)
                {
                    if (nonHorizPlate.Poly.Overlaps(horizPlate.Poly))
                    {
                        ((ILinearModify)horizPlate).GetSideLines(out var topLine, out var btmLine);
                        ((ILinearModify)nonHorizPlate).GetSideLines(out var topSlantLine, out var bottomSlantLine);
                        // The selector returns 0 for Start and otherwise End, and slantEnd becomes
                        // that end of the sloped member.
                        var endType = FindEndFurthestFromMember(horizPlate, nonHorizPlate.Start, nonHorizPlate.End);
                        var slantEnd = endType == 0 ? nonHorizPlate.Start : nonHorizPlate.End;
                        var diststopLine = topLine.DistanceSq(slantEnd);
                        var distbtmLine = btmLine.DistanceSq(slantEnd);
                        // Whichever horizontal side line lies nearer the selected end becomes the
                        // cut line for the sloped member.
                        var trimLine = (diststopLine < distbtmLine ? topLine : btmLine);

                        var horizEndType = FindEndFurthestFromMember(nonHorizPlate, horizPlate.Start, horizPlate.End);
                        // slantEnd is reused here to hold the selected end of the horizontal
                        // plate.
                        slantEnd = horizEndType == 0 ? horizPlate.Start : horizPlate.End;
                        var diststopSlantLine = topSlantLine.DistanceSq(slantEnd);
                        distbtmLine = bottomSlantLine.DistanceSq(slantEnd);
                        // The comparison is reversed here: the sloped side line farther from the
                        // horizontal plate's selected end is chosen.
                        var trimSlantLine = (diststopSlantLine > distbtmLine ? topSlantLine : bottomSlantLine);
                        // True is passed when the selected end is End, so the opposite end is cut,
                        // matching the start/end flag used in TrimHeelMembers.
                        nonHorizPlate.TrimToLine(trimLine, endType == 1);

                        //I added this IF to handle intersections of non-horizontal plates with themselves, but it adds 
                        //complexity that doesn't solve another issue that equal newLines are still resulting in REgionCut failures.
                        //HOWEVER, it fixes the phone-gap issue that does seem to be Garbage In (consts?), Garbage Out (entity).
                        var trackSlantEnd = horizEndType == 0 ? horizPlate.EndLine1 : horizPlate.StartLine1;
                        // The horizontal plate is cut only if its own end line at the opposite end
                        // is nearer the selected point than the chosen slant line, or if that end
                        // line is vertical.
                        var diststopSlantLine2 = trimSlantLine.DistanceSq(slantEnd);
                        distbtmLine = trackSlantEnd.DistanceSq(slantEnd);
                        var trimSlantLineToTrimSlantLine = (diststopSlantLine2 > distbtmLine || trackSlantEnd.IsVertical());
                        if (trimSlantLineToTrimSlantLine)
                        {
                            horizPlate.TrimToLine(trimSlantLine, horizEndType == 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the wall regions left after removing the regions of plates, openings, beam
        /// pockets, custom components and every member. It also resets ListOfBehindMemberCavities
        /// at the start and fills it again, so each call replaces the previous cavity list.
        /// </summary>
        private Region2DCollection FabricateSubComponentCavityFiller(WallCavityFiller wallCavityFiller)
        {
            var allCavitiesInModel = new Region2DCollection(WallRegions);
            var components = new EntityCollection(Components);
            wallCavityFiller.ListOfBehindMemberCavities = new List<CavityBehindMember>();
            // The loop walks backwards so that RemoveAt does not skip the next item. Sheet zones
            // and cavity fillers take no part in carving cavities.
            for (var i = components.Count() - 1; i >= 0; i--)
            {
                if (components[i] is Daldaren.Entity.SheetZones.SheetZone || components[i] is WallCavityFiller)
                    components.RemoveAt(i);
            }
            foreach (IWoodWallComponent component in components)
            {
                switch (component)
                {
                    // These component types remove their whole component regions, not only their
                    // member regions.
                    case Plates _:
                    case OpeningAssembly _:
                    case BeamPocket _:
                    case CustomComponent _:
                    {
                        foreach (var regions in component.Regions)
                        {
                            allCavitiesInModel.Remove(regions);
                        }

                        break;
                    }
                }

                // The plan polygon is taken back through PlanViewTransformer; it is rebuilt once
                // for each component.
                var polygon = PlanViewTransformer.Reverse(PlanPolygon);
                var cavityBehindMemberList = new List<CavityBehindMember>();
                var cavityBehindMemberProperties = new CavityBehindMember();
                cavityBehindMemberProperties.Initialize();
                // These are sentinels: the first Math.Min and Math.Max calls replace them with
                // real X values.
                cavityBehindMemberProperties.MaxX = float.MinValue;
                cavityBehindMemberProperties.MinX = float.MaxValue;
                foreach (
                    var memberRegion in
                        component.InternalEntities.Filter(true, typeof(IWoodWallMember)).Cast<IWoodWallMember>())
                {
                    switch (component)
                    {
                        // Common studs, and opening members that are not blocking, restart the X
                        // range for each member so that every member yields its own range.
                        case CommonStuds _:
                        case OpeningAssembly _
                            when memberRegion.Type != MemberType.Blocking:
                        {
                            cavityBehindMemberProperties.MaxX = float.MinValue;
                            cavityBehindMemberProperties.MinX = float.MaxValue;
                            break;
                        }
                    }

                    foreach (var region in memberRegion.Regions)
                    {
                        allCavitiesInModel.Remove(region);
                        cavityBehindMemberProperties.MemberPolygons.Add(memberRegion.LocalPlanPolygon);
                        // End studs span the whole component's material X range; every other
                        // member uses its own region's extent.
                        if (component is EndStuds)
                        {
                            cavityBehindMemberProperties.MinX =
                                Math.Min(cavityBehindMemberProperties.MinX, component.MaterialRegions.StartMostX);
                            cavityBehindMemberProperties.MaxX =
                                Math.Max(cavityBehindMemberProperties.MaxX, component.MaterialRegions.EndMostX);
                        }
                        else
                        {
                            cavityBehindMemberProperties.MinX =
                                Math.Min(cavityBehindMemberProperties.MinX, region.XStart);
                            cavityBehindMemberProperties.MaxX =
                                Math.Max(cavityBehindMemberProperties.MaxX, region.XEnd);
                        }

                        CavityTopAndBottomLines(cavityBehindMemberProperties.TopLines,
                            cavityBehindMemberProperties.BottomLines, region);

                        // Consider the opening regions so each independent cavity is processed appropriately.
                        if (component is OpeningAssembly || component is CustomComponent)
                        {
                            // Blocking and untyped members of openings and custom components are
                            // grouped: if both MinX and MaxX match an existing record within
                            // tolerance, the data is merged into that record; otherwise a new
                            // record is added.
                            if (memberRegion.Type == MemberType.Blocking || memberRegion.Type == MemberType.None)
                            {
                                var cavityFound = false;
                                for (var c = 0; c < cavityBehindMemberList.Count; c++)
                                {
                                    var existingCavity = cavityBehindMemberList[c];
                                    if (Math.Abs(existingCavity.MaxX -
                                                 cavityBehindMemberProperties.MaxX) < Units.ToleranceDistance &&
                                        Math.Abs(existingCavity.MinX -
                                                 cavityBehindMemberProperties.MinX) < Units.ToleranceDistance)
                                    {
                                        cavityBehindMemberProperties.MaxX =
                                            Math.Max(existingCavity.MaxX, cavityBehindMemberProperties.MaxX);
                                        cavityBehindMemberProperties.MinX =
                                            Math.Min(existingCavity.MinX, cavityBehindMemberProperties.MinX);
                                        existingCavity.MemberPolygons.AddRange(
                                            cavityBehindMemberProperties.MemberPolygons);
                                        CavityTopAndBottomLines(existingCavity.TopLines,
                                            existingCavity.BottomLines, region);
                                        cavityFound = true;
                                        break;
                                    }
                                }

                                if (!cavityFound)
                                {
                                    cavityBehindMemberList.Add(cavityBehindMemberProperties);
                                }
                                cavityBehindMemberProperties.Initialize();
                                continue;
                            }
                        }

                        // Stud-like components and the remaining opening or custom members are
                        // turned into cavities at once, region by region, and then reset.
                        if (component is CommonStuds || component is OpeningAssembly || component is CustomComponent || component is CriticalStuds)
                        {
                            DetermineCavitiesBehindMembers(wallCavityFiller, polygon, cavityBehindMemberProperties);
                            cavityBehindMemberProperties.Initialize();
                        }
                    }
                }

                // Grouped records are processed only after all members are seen. Start studs, end
                // studs and junctions without grouped records are processed once, with their
                // accumulated range.
                if (cavityBehindMemberList.Any())
                {
                    foreach (var cavityProp in cavityBehindMemberList)
                    {
                        DetermineCavitiesBehindMembers(wallCavityFiller, polygon, cavityProp);
                    }
                }
                else if (component is EndStuds || component is StartStuds || component is Junction)
                {
                    // Junction included
                    DetermineCavitiesBehindMembers(wallCavityFiller, polygon, cavityBehindMemberProperties);
                }
            }

            return allCavitiesInModel;
        }
        /// <summary>
        /// Adds the region's top and bottom segments as lines only when no stored top line is
        /// parallel to it within tolerance. The two lists therefore stay index-aligned, which
        /// DetermineCavitiesBehindMembers relies on.
        /// </summary>
        private void CavityTopAndBottomLines(
            List<LineEq> topLines,
            List<LineEq> bottomLines,
            Daldaren.Woodwall.Utilities.Region2D memberRegion)
        {
            var foundTop = false;
            foreach (var topLine in topLines)
            {
                if (topLine.ParallelDist(new LineEq(memberRegion.TopSeg)) < Units.ToleranceDistance)
                {
                    foundTop = true;
                    break;
                }
            }

            if (foundTop == false)
            {
                topLines.Add(new LineEq(memberRegion.TopSeg));
                bottomLines.Add(new LineEq(memberRegion.BtmSeg));
            }
        }
        private void DetermineCavitiesBehindMembers(
            WallCavityFiller wallCavityFiller,
            PolygonN poly,
            CavityBehindMember cavity)
        {
            // If nothing of the wall polygon lies between MinX and MaxX, no cavity is recorded.
            var sectionedPolygon = PlanPolygonSectionOverComponent(poly, cavity.MaxX, cavity.MinX);
            if (sectionedPolygon == null)
            {
                return;
            }

            ArrayList cavityPolygons = new ArrayList();

            // Each member polygon is subtracted in turn, the first from the section and later ones
            // from every piece so far. With no member polygons, the list stays empty and nothing
            // is recorded.
            foreach (var m in cavity.MemberPolygons)
            {
                if (cavityPolygons.Count == 0)
                {
                    cavityPolygons.AddRange(sectionedPolygon - m);
                }
                else
                {
                    var newCavityPolygons = new ArrayList();
                    foreach (PolygonN cp in cavityPolygons)
                    {
                        newCavityPolygons.AddRange(cp - m);
                    }

                    cavityPolygons = newCavityPolygons;
                }
            }

            // remove small polygons
            for (var i = cavityPolygons.Count - 1; i > -1; i--)
            {
                // Slivers whose area is below the square of the tolerance are dropped; for
                // example, a tolerance of 0.01 discards pieces under 0.0001.
                if ((cavityPolygons[i] as PolygonN).Area() < Math.Pow(Units.ToleranceDistance, 2))
                {
                    cavityPolygons.RemoveAt(i);
                }
            }

            if (cavityPolygons.Count > 0)
            {
                // One record is added for each top/bottom line pair, and each record carries the
                // full set of cavity polygons.
                for (var i = 0; i < cavity.TopLines.Count(); i++)
                {
                    CavityBehindMember polys = new CavityBehindMember();
                    polys.Initialize();
                    polys.TopLines.Add(cavity.TopLines[i]);
                    polys.BottomLines.Add(cavity.BottomLines[i]);
                    polys.MemberPolygons.AddRange((PolygonN[])cavityPolygons.ToArray(typeof(PolygonN)));
                    wallCavityFiller.ListOfBehindMemberCavities.Add(polys);
                }
            }
        }
        /// <summary>
        /// Removes two large rectangles bounded at minX and maxX from the wall polygon and returns
        /// the first non-empty piece that remains; it returns null if none remains.
        /// </summary>
        private PolygonN PlanPolygonSectionOverComponent(PolygonN wallPolygon, float maxX, float minX)
        {
            var leftOpen = new PolygonN(new FRect(-999, 999, minX, -999));
            var rightOpen = new PolygonN(new FRect(maxX, 999, 999, -999));
            var leftMemberRegion = wallPolygon - leftOpen;

            if (null != leftMemberRegion)
            {
                foreach (var item in leftMemberRegion)
                {
                    var rightMemberRegion = (PolygonN)item - rightOpen;
                    if (null != rightMemberRegion && rightMemberRegion.Count > 0)
                    {
                        return (PolygonN)rightMemberRegion[0];
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Removing the component first prevents a duplicate and any comparison with itself. It is
        /// inserted before the first component the fabrication sorter ranks after it, or appended
        /// if there is none, which keeps an already sorted collection sorted.
        /// </summary>
        private void InsertComponentBasedOnFabricationOrder(
            IWoodWallComponent component,
            EntityCollection componentColl)
        {
            var inserted = false;
            componentColl.Remove(component);
            var comp = new ComponentSorter(SortType.Fabrication);
            for (var i = 0; i < componentColl.Count; i++)
            {
                var compToCompare = componentColl[i] as IWoodWallComponent;
                if (comp.Compare(compToCompare, component) > 0)
                {
                    componentColl.Insert(component,i);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
            {
                componentColl.Add(component);
            }
        }

		/// <summary>
		/// Returns true at the first opening whose strap blocking flag is set, and false for an
		/// empty collection. The typed foreach casts every element, so an element that is not an
		/// OpeningAssembly throws InvalidCastException.
		/// </summary>
		private static bool HaveOpeningStrapBlocking(EntityCollection openingComponents)
		{
			foreach (OpeningAssembly opening in openingComponents)
			{
				if (opening.Properties.OpeningStrapBlockingProperties.OpeningStrapBlocking)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// CommonStudsFabricated is set in every case. The header is adjusted, and supports are
		/// built on the studs returned by the check, only when the header extends to the nearest
		/// stud and the user has not modified the opening.
		/// </summary>
		private static void AdjustHeaderToNearestStud(OpeningAssembly opening)
		{
			opening.CommonStudsFabricated = true;

			if (opening.IsHeaderExtendedToNearestStud(out var startStud, out var endStud) == true && opening.UserModified == false)
			{
				opening.AdjustHeaderHorizontalMembers();

				opening.FabricateHeaderSupports(startStud, endStud);
			}
		}
	}
}
