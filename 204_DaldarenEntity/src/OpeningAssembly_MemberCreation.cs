/*
 * Builds the framing members of an opening assembly: vertical members placed ply by ply across the
 * assembly's available regions, horizontal members such as headers and sills cut between left and
 * right lines, and plane-bounded members when a top or bottom slopes across the wall thickness.
 * Each vertical creator follows one pattern: get a thinned width from WallMemberProperties, step a
 * strip of that width to the right while it stays inside AvailableRegions and the ply count is not
 * reached, then build a centered reference line plus bottom and top cut lines and pass them to
 * WoodWallMemberFactory before AddEntity. Horizontal creators derive a bottom from top minus
 * member depth and stack plies downward or offset them through the thickness. Helpers locate a
 * lower overlapping opening, shift a cut line to neighbouring member edges and trim header plies
 * to lintel cut segments.
 */
using LormeNix.Defaults.Interfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledWall.Interface;
using LormeNix.SubComponent;
using LormeNix.Common.PropertiesWoodWall.DisplayProperties;
using LormeNix.Common.PropertiesCommonWall.DisplayProperties;
using PropertiesCommonWall.DisplayProperties;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.EntityWoodWall.Utilities;
using LormeNix.DrawingObjects;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Plugins.Interface.FramingModel;
using LormeNix.Plugins.Interface.TrussBase;
using LormeNix.Script;
using LormeNix.ServiceInterfaces.FramingModel;
using LormeNix.ServiceInterfaces.Settings;
using LormeNix.ServiceInterfaces.TrussBase;
using LormeNix.ServiceManager;
using LormeNix.ServiceManager.EntityType;
using LormeNix.ServiceManager.IFramingModel;
using LormeNix.ServiceManager.ITrussBase;
using Modeless.Wall.ModelAccess;
using Daldaren.Entity.MemberProblem;
using Daldaren.Entity.OpeningFabrication;
using Daldaren.Entity.WallEntity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using HitTestDetail = Daldaren.ServiceInterfaces.HitTestDetail;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Utilities.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// Represents a rough opening in a wall.
    /// </summary>
    public partial class OpeningAssembly :
        WoodWallComponentEntity,
        IOpeningAssembly
    {
        /// <summary>
        /// Returns the other opening in the parent wall whose rough opening top is strictly lower
        /// than this one's and whose X extent overlaps this one's, taking the first match in the
        /// order given by OpeningComparerDescendingHeight; returns null when none qualifies.
        /// </summary>
        private OpeningAssembly FindOpeningBelow()
        {
            float myTopHeight = roughOpening.Properties.RoughOpeningTopHeight;
            float myLeft;
            float myRight;
            GetOpeningExtents(out myLeft, out myRight);
            // Both extents are placed on y = 0 so that the overlap test compares only horizontal
            // ranges, not heights.
            LineSeg thisOpeningLine = new LineSeg(new FPoint(myLeft, 0), new FPoint(myRight, 0));

            List<IOpeningAssembly> allOpenings = new List<IOpeningAssembly>();
            foreach (IOpeningAssembly thisOpening in parentWall.GetAllEntitiesOfType(typeof(IOpeningAssembly), false))
            {
                // This opening is excluded so that it can never be returned as its own neighbour
                // below.
                if (thisOpening != this) 
                    allOpenings.Add(thisOpening);
            }
            allOpenings.Sort(new OpeningComparerDescendingHeight());

            foreach (OpeningAssembly thisOpening in allOpenings)
            {
                // The comparison is strict, so an opening whose top is at exactly the same height
                // is not treated as below.
                if (myTopHeight > thisOpening.ContainedRoughOpening.Properties.RoughOpeningTopHeight)
                {
                    float checkLeft;
                    float checkRight;
                    thisOpening.GetOpeningExtents(out checkLeft, out checkRight);
                    LineSeg checkOpeningLine = new LineSeg(new FPoint(checkLeft, 0), new FPoint(checkRight, 0));
                    LineSeg overlapLine;
                    // Check for horizontal overlap.
                    if (thisOpeningLine.Overlap(checkOpeningLine, Units.ToleranceDistance, out overlapLine, 0.0025f))
                        return thisOpening;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates up to ply vertical members side by side from left, each bounded by the bottom
        /// and top of the available regions at its two edges. The out value is the right edge of
        /// the last strip; with left 10, width 1.5 and ply 2 the members span 10–11.5 and 11.5–13
        /// and right is 13.
        /// </summary>
        private void CreateMembers(NonDesignMaterialSelection theMaterial, MemberType type,
                float left, int ply, bool extendToBottomOfWall, out float right)
        {
            IWoodWallMember member;

            WallMemberProductionStyle wallMemberProductionStyle = WallMemberProductionStyle.None;
            wallMemberProductionStyle = this.GetMemberTypeProductionStyle(type);

            // get the width of the wall (thinned width for pb/lvl)
            WallMemberProperties wwmProps = WallMemberProperties.NewInstance(theMaterial, type, MemberReduction.None,
                BuildOnPrimary, OrientationModification.BuildEdgeUp, wallMemberProductionStyle);
            float width = wwmProps.ThinWidth;
            // Set before the loop, so right is left + width even when the first strip falls
            // outside the regions and no member is made.
            right = left + width;

            // first ply
            for (int i = 0; IsInsideXValuesOfRegions(left, width, this.AvailableRegions) && i < ply; i++, left = right)
            {

                right = left + width;

                // Get the top and bottom heights at the left and right points
                float leftBot = AvailableRegions.GetBtmMostPoint(left).Y;
                float leftTop = AvailableRegions.GetTopMostPoint(left).Y;
                float rightBot = AvailableRegions.GetBtmMostPoint(right).Y;
                float rightTop = AvailableRegions.GetTopMostPoint(right).Y;

                if (extendToBottomOfWall)
                {
                    // Uses the fabricated wall end nearest to left; with start 0, end 100 and left
                    // 30, wallX is 0, and both bottom corners take the wall bottom height there,
                    // giving a level bottom.
                    float wallX = (Math.Abs(left - parentWall.FabricatedStartMostX) < Math.Abs(left - parentWall.FabricatedEndMostX)) ?
                                        parentWall.FabricatedStartMostX : parentWall.FabricatedEndMostX;

                    leftBot = rightBot = ((IWall)parentWall).BottomHeightLocal(wallX, true);
                }

                // Calculate the center line for the member
                // and the lines defining the top and bottom of the member
                float memberCenter = (left + right) / 2;
                // The reference line runs up the member's centre, but its vertical span is taken
                // from the right-hand edge heights only.
                LineEq refLine = new LineEq(new FPoint(memberCenter, rightBot), new FPoint(memberCenter, rightTop));
                // startLine is the bottom cut drawn from right to left and endLine the top cut
                // drawn from left to right; the factory receives them in that order after the
                // reference line.
                LineEq startLine = new LineEq(new FPoint(right, rightBot), new FPoint(left, leftBot));
                LineEq endLine = new LineEq(new FPoint(left, leftTop), new FPoint(right, rightTop));

                // Create the member
                member = WoodWallMemberFactory.NewIMemberInstance(this, refLine, startLine, endLine, wwmProps);
                // A null from the factory adds nothing, yet the loop still advances left, so that
                // ply slot stays empty.
                if (member != null)
                    this.AddEntity(member);
            }
        }

        /// <summary>
        /// Shifts lineEq to a neighbouring member edge found along refLine. For the start cut it
        /// takes the highest member top that lies above the current intersection and no higher than
        /// the rough opening's bottom; for the end cut it takes the lowest member underside that
        /// lies below the intersection and no lower than the rough opening's top. If refLine and
        /// lineEq do not intersect, lineEq is left unchanged.
        /// </summary>
        private void TrimLine(bool isStart, EntityCollection members, LineEq refLine, ref LineEq lineEq)
        {
            float wallBottomHeight = 0.0f;
            // Without a parent wall or its properties the wall bottom offset is taken as zero.
            if ((parentWall != null) && (parentWall.Properties != null))
                wallBottomHeight = parentWall.Properties.BottomHeight;

            // With top 80, height 40 and wall bottom 2, the limit is 42 for the start cut and 82
            // for the end cut.
            float superMaxHeight = isStart ? (roughOpening.Properties.RoughOpeningTopHeight - roughOpening.Properties.RoughOpeningHeight) :
                                              roughOpening.Properties.RoughOpeningTopHeight;

            superMaxHeight += wallBottomHeight;

            FPoint refPt;
            bool foundMatch = false;
            if (refLine.Intersect(lineEq, out refPt))
            {
                FPoint point = refPt;
                if (isStart)
                {
                    // Because point is updated on each match and the next top must exceed it, the
                    // loop ends at the highest qualifying top whatever order the members come in.
                    for (int i = 0; i < members.Count; ++i)
                    {
                        IWoodWallMember member = members[i] as IWoodWallMember;
                        float refTop = member.Regions.TopMostY;
                        FPoint intPt;
                        // Only members whose centre segment crosses refLine count, so members
                        // beside the reference line are ignored.
                        if ((((CommonWallMember)member).CenterSegment.Intersect(refLine, out intPt)) && (refTop > point.Y) && (refTop <= superMaxHeight))
                        {
                            point = new FPoint(intPt.X, refTop);
                            foundMatch = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < members.Count; ++i)
                    {
                        if (members[i] is IWoodWallMember)
                        {
                            IWoodWallMember member = members[i] as IWoodWallMember;
                            LineSeg memberCenter = ((CommonWallMember)member).CenterSegment;
                            FPoint intPtR, intPtL;
                            // Starting at float.MaxValue means a member whose sides both miss
                            // refLine fails the below-point test and is skipped.
                            float refTop = float.MaxValue;
                            FPoint int1;

                            if (memberCenter.Intersect(refLine, out int1))
                            {
                                if (((CommonWallMember)member).RightLine.Intersect(refLine, out intPtR))
                                    refTop = intPtR.Y;

                                // The lower of the two side intersections is kept, so a sloped
                                // underside is measured at its lowest point on the reference line.
                                if (((CommonWallMember)member).LeftSegment.Intersect(refLine, out intPtL))
                                {
                                    if (intPtL.Y < refTop)
                                        refTop = intPtL.Y;
                                }

                                // point moves down on each match, so the result is the lowest
                                // qualifying underside regardless of member order.
                                if (refTop < point.Y && refTop >= superMaxHeight)
                                {
                                    point = new FPoint(int1.X, refTop);
                                    foundMatch = true;
                                }
                            }
                        }
                    }
                }
                // The line is rebuilt through the found point with ParallelPoint only when a match
                // moved the point away from the original intersection.
                if (foundMatch && point != refPt)
                    lineEq = lineEq.ParallelPoint(point);
            }
        }

        /// create members from left to right up to a certain height

        private void CreateMembersToTopHeight(NonDesignMaterialSelection theMaterial, MemberType type,
            float left, int ply, float topHeight, bool extendToBottomOfWall, float slopeAngle, out float right)
        {
            // Unlike CreateMembers, a ply of zero returns right equal to left, so the caller's
            // next position does not advance.
            if (ply == 0)
            {
                right = left;
                return;
            }

            IWoodWallMember member;

            WallMemberProductionStyle wallMemberProductionStyle = WallMemberProductionStyle.None;
            wallMemberProductionStyle = this.GetMemberTypeProductionStyle(type);

            // get the width of the wall (thinned width for pb/lvl)
            WallMemberProperties wwmProps = WallMemberProperties.NewInstance(theMaterial, type, MemberReduction.None,
                BuildOnPrimary, OrientationModification.BuildEdgeUp, slopeAngle, wallMemberProductionStyle);
            float width = wwmProps.ThinWidth;
            right = left + width;

            // first ply
            for (int i = 0; IsInsideXValuesOfRegions(left, width, this.AvailableRegions) && i < ply; i++, left = right)
            {

                right = left + width;

                // Get the top and bottom heights at the left and right points
                float leftBot = AvailableRegions.GetBtmMostPoint(left).Y;
                // Tops are level at topHeight on both edges instead of following the available
                // regions.
                float leftTop = topHeight;
                float rightBot = AvailableRegions.GetBtmMostPoint(right).Y;
                float rightTop = topHeight;

                if (extendToBottomOfWall)
                {
                    // Picks the nearer fabricated wall end to left, as in CreateMembers, and uses
                    // the wall bottom there for both bottom corners.
                    float wallX = (Math.Abs(left - parentWall.FabricatedStartMostX) < Math.Abs(left - parentWall.FabricatedEndMostX)) ?
                                        parentWall.FabricatedStartMostX : parentWall.FabricatedEndMostX;

                    leftBot = rightBot = ((IWall)parentWall).BottomHeightLocal(wallX, true);
                }

                // Calculate the center line for the member
                // and the lines defining the top and bottom of the member
                float memberCenter = (left + right) / 2;
                LineEq refLine = new LineEq(new FPoint(memberCenter, rightBot), new FPoint(memberCenter, topHeight));
                LineEq startLine = new LineEq(new FPoint(right, rightBot), new FPoint(left, leftBot));
                LineEq endLine = new LineEq(new FPoint(left, leftTop), new FPoint(right, rightTop));

                // Create the member
                member = CreateMember(wwmProps, startLine, endLine, refLine, left, right, topHeight, 0, slopeAngle, 0);
                if (member != null)
                    this.AddEntity(member);
            }
        }

        /// create members from bottom to top with a specific height

        private void CreateMembersFromBtmHeight(NonDesignMaterialSelection theMaterial, MemberType type,
            float left, int ply, float btmHeight, out float right, float memberMinimumLength = 0)
        {

            // Creates vertical members whose bottoms are level at btmHeight and whose tops follow
            // the available regions at each edge; there is no zero-ply guard, so right becomes
            // left + width even when ply is 0.
            WallMemberProductionStyle wallMemberProductionStyle = this.GetMemberTypeProductionStyle(type);
            WallMemberProperties wwmProps = WallMemberProperties.NewInstance(theMaterial, type, MemberReduction.None,
                BuildOnPrimary, OrientationModification.BuildEdgeUp, wallMemberProductionStyle);
            float width = wwmProps.ThinWidth;
            right = left + width;

            // first ply
            for (int i = 0; IsInsideXValuesOfRegions(left, width, this.AvailableRegions) && i < ply; i++, left = right)
            {

                right = left + width;

                float leftTop = AvailableRegions.GetTopMostPoint(left).Y;
                float rightTop = AvailableRegions.GetTopMostPoint(right).Y;

                float memberCenter = (left + right) / 2f;
                // The reference line ends at the right-edge top, matching the pattern used by
                // CreateMembers.
                LineEq refLine = new LineEq(new FPoint(memberCenter, btmHeight), new FPoint(memberCenter, rightTop));
                LineEq startLine = new LineEq(new FPoint(right, btmHeight), new FPoint(left, btmHeight));
                LineEq endLine = new LineEq(new FPoint(left, leftTop), new FPoint(right, rightTop));

                // A member shorter than memberMinimumLength is skipped but left still advances;
                // with btmHeight 50, tops 52 and 53 and a minimum of 4, the longer side is 3 and
                // no member is made.
                if (IsMemberLengthValid(btmHeight, leftTop, rightTop, memberMinimumLength))
                {
                    IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, refLine, startLine, endLine, wwmProps);
                    if (member != null)
                        this.AddEntity(member);
                }
            }
        }

        //Has a similar routine as the previous routine, but for materials with angled bottom and top members, like timberstrand LSL.
        //It was decided, instead of modifying the original, to add this new routine to not screw up the original   

        private void CreateMembersBtmToTop(NonDesignMaterialSelection theMaterial, MemberType type,
            float left, int ply, float btmHeight, float topHeight, float slopeAngleTop, float slopeAngleBottom, out float right, float memberMinimumLength = 0)
        {
            // Creates up to ply vertical members with level bottom and top cuts at btmHeight and
            // topHeight, passing both slope angles so CreateMember can build plane cuts; ply 0
            // returns right equal to left.
            if (ply == 0)
            {
                right = left;
                return;
            }
            IWoodWallMember member;

            bool buildOnPrimary = BuildOnPrimary;
            // Filler cripples take their build side from the assembly's filler cripple setting;
            // every other type keeps BuildOnPrimary.
            if (type == MemberType.FillerCripple)
            {
                buildOnPrimary = Properties.FabricateFillerCrippleFromPrimarySide;
            }

            WallMemberProductionStyle wallMemberProductionStyle = this.GetMemberTypeProductionStyle(type);
            WallMemberProperties wwmProps = WallMemberProperties.NewInstance(theMaterial, type, MemberReduction.None,
                buildOnPrimary, OrientationModification.BuildEdgeUp, slopeAngleTop, wallMemberProductionStyle);
            float width = wwmProps.ThinWidth;
            right = left + width;

            // first ply
            for (int i = 0; IsInsideXValuesOfRegions(left, width, this.AvailableRegions) && i < ply; i++, left = right)
            {

                right = left + width;

                float memberCenter = (left + right) / 2f;
                LineEq refLine = new LineEq(new FPoint(memberCenter, btmHeight), new FPoint(memberCenter, topHeight));
                LineEq startLine = new LineEq(new FPoint(right, btmHeight), new FPoint(left, btmHeight));
                LineEq endLine = new LineEq(new FPoint(left, topHeight), new FPoint(right, topHeight));

                // topHeight is given for both edges because the top cut is level, so the length
                // checked is topHeight minus btmHeight.
                if (IsMemberLengthValid(btmHeight, topHeight, topHeight, memberMinimumLength))
                {
                    member = CreateMember(wwmProps, startLine, endLine, refLine, left, right, topHeight, btmHeight, slopeAngleTop, slopeAngleBottom);
                    if (member != null)
                        this.AddEntity(member);
                }
            }
        }

        /// <summary>
        /// Compares the longer of the two edge lengths with the minimum using the distance
        /// tolerance. With bottom 10, tops 14 and 15 and minimum 5, the longer length 5 passes; a
        /// top below the bottom gives a negative length that fails the default minimum of 0.
        /// </summary>
        private static bool IsMemberLengthValid(float btmHeight, float leftTop, float rightTop, float memberMinimumLength)
        {
            var lenL = leftTop - btmHeight;
            var lenR = rightTop - btmHeight;
            var memberLength = Math.Max(lenL, lenR);
            bool isValid = memberLength.IsGreaterThanOrEqual(memberMinimumLength, Units.ToleranceDistance);
            return isValid;
        }

        /// <summary>
        /// Uses the plain line overload of the factory when both slopes are within ToleranceAngle;
        /// otherwise wraps the start and end lines in arrays and adds a top or bottom plane only
        /// for each end whose slope exceeds that tolerance.
        /// </summary>
        private IWoodWallMember CreateMember(WallMemberProperties wwmProps, LineEq startLine, LineEq endLine, LineEq refLine, float left, float right, float topHeight, float bottomHeight, float slopeAngleTop, float slopeAngleBottom)
        {
            IWoodWallMember member;
            if (Math.Abs(slopeAngleTop) > Units.ToleranceAngle || Math.Abs(slopeAngleBottom) > Units.ToleranceAngle)
            {
                Plane3DArray topPlanes = new Plane3DArray();
                Plane3DArray bottomPlanes = new Plane3DArray();
                LineEqArray startLineEqs = new LineEqArray();
                LineEqArray endLineEqs = new LineEqArray();
                startLineEqs.Add(new LineEq(startLine));
                endLineEqs.Add(new LineEq(endLine));
                var wallLengthPerpendicularToPoints = ParentWall.Thickness;
                if (Math.Abs(slopeAngleTop) > Units.ToleranceAngle)
                {
                    // The drop across the wall thickness is thickness × tan(angle); a thickness of
                    // 6 and an angle of 0.1 rad give about 0.60.
                    var elevationDifference = wallLengthPerpendicularToPoints * (float)Math.Tan(slopeAngleTop);
                    Plane3D topPlane = null;
                    // The plane holds the given height along one face of the thickness and is
                    // lowered on the other face; StartsAtRightEnd selects which face stays high, y
                    // = 0 when true.
                    if (ParentWall.StartsAtRightEnd)
                    {
                        topPlane = new Plane3D(new Point3D(left, 0, topHeight), new Point3D(right, 0, topHeight), new Point3D(left, wallLengthPerpendicularToPoints, topHeight - elevationDifference));
                    }
                    else
                    {
                        topPlane = new Plane3D(new Point3D(left, wallLengthPerpendicularToPoints, topHeight), new Point3D(right, wallLengthPerpendicularToPoints, topHeight), new Point3D(left, 0, topHeight - elevationDifference));
                    }
                    topPlanes.Add(topPlane);
                }
                if (Math.Abs(slopeAngleBottom) > Units.ToleranceAngle)
                {
                    var elevationDifference = wallLengthPerpendicularToPoints * (float)Math.Tan(slopeAngleBottom);
                    Plane3D bottomPlane = null;
                    if (ParentWall.StartsAtRightEnd)
                    {
                        bottomPlane = new Plane3D(new Point3D(left, 0, bottomHeight), new Point3D(right, 0, bottomHeight), new Point3D(left, wallLengthPerpendicularToPoints, bottomHeight - elevationDifference));
                    }
                    else
                    {
                        // Mirrors the top plane: the bottom height is kept on one face and lowered
                        // by the computed drop on the opposite face.
                        bottomPlane = new Plane3D(new Point3D(left, wallLengthPerpendicularToPoints, bottomHeight), new Point3D(right, wallLengthPerpendicularToPoints, bottomHeight), new Point3D(left, 0, bottomHeight - elevationDifference));
                    }
                    bottomPlanes.Add(bottomPlane);
                }

                member = WoodWallMemberFactory.NewIMemberInstance(this, refLine, startLineEqs, endLineEqs, bottomPlanes, topPlanes, wwmProps);
            }
            else
            {
                member = WoodWallMemberFactory.NewIMemberInstance(this, refLine, startLine, endLine, wwmProps);
            }

            return member;
        }

        /// <summary>
        /// Updates existing horizontal member lengths to match header width
        /// </summary>
        /// <param name="cont">Container to check for existing header members.</param>
        /// <param name="theMaterial">The material of the member.</param>
        /// <param name="type">The type of member.</param>
        /// <param name="left">Left cut for the member.</param>
        /// <param name="right">Right cut for the member.</param>
        /// <param name="top">Top cut/build-to-line for the member.</param>
        /// <param name="onEdge">True if member is to be rotated to be built on edge.</param>
        /// <param name="ply">Number of plys to fabricate for the member.</param>
        private void UpdateHorizontalMembers(IEntityContainer cont, MaterialSelectionBase theMaterial, MemberType type,
            float left, float right, float top, bool onEdge, int ply, float maxWidth)
        {
            // For every member in cont whose material member type matches type, extends its
            // beginning to a vertical line at left and its end to one at right, each spanning the
            // computed bottom to top; other types are left untouched.
            OrientationModification orientationMod = onEdge ? OrientationModification.BuildEdgeUp : OrientationModification.None;
            float memberWidth, actualWidth;
            WallMemberProperties.CalculateThinnedDimensions(theMaterial, orientationMod, out actualWidth, out memberWidth);

            // If max width is set, update header member width depth accordingly. If max width is not set memberWidth value doesn't change.
            memberWidth = Math.Min(maxWidth, memberWidth);

            float bottom = top - memberWidth;

            foreach (IWoodWallMember member in cont.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
            {
                WallMemberProperties properties = (member.MemberDisplayProperties as DisplayWoodWallMemberProperties).WallMemberProperties;

                if (properties.MaterialMemberType != type)
                    continue;

                LineEq leftLine = new LineEq(new FPoint(left, bottom), new FPoint(left, top));
                LineEq rightLine = new LineEq(new FPoint(right, top), new FPoint(right, bottom));

                member.ExtendToLine(leftLine, HitTestDetail.End.Beginning);
                member.ExtendToLine(rightLine, HitTestDetail.End.End);
            }
        }

        /// <summary>
        /// Builds up to ply horizontal members between left and right with their top edge at top,
        /// adds each to cont and returns an array of length ply. left and right never change inside
        /// the loop, so either every ply is attempted or, when the span lies outside the allowed
        /// edges, none is and the array stays all null.
        /// </summary>
        private IWoodWallMember[] CreateHorizontalMembers(OpeningAssembly thisAssembly, IEntityContainer cont, MaterialSelectionBase theMaterial, MemberType type, MemberReduction reductions,
            float left, float right, float top, float offset, bool onEdge, int ply, float maxWidth = float.MaxValue, float slopeAngle = 0f)
        {

            float memberWidth, actualWidth;
            OrientationModification orientationMod = onEdge ? OrientationModification.BuildEdgeUp : OrientationModification.None;
            WallMemberProperties.CalculateThinnedDimensions(theMaterial, orientationMod, out actualWidth, out memberWidth);

            //slope sill if necessary
            if (type == MemberType.Sill)
            {
                if (thisAssembly.Properties.SlopeSill && Math.Abs(thisAssembly.Properties.SillAngle) > 0)
                {
                    // A sloped sill needs more vertical depth: a width of 3.5 at a 0.2 rad angle
                    // becomes 3.5 / cos 0.2 ≈ 3.57.
                    var slopedWidth = memberWidth / (float)Math.Cos(thisAssembly.Properties.SillAngle);
                    memberWidth = slopedWidth;
                }
            }

            // If max width is set, update header member width depth accordingly. If max width is not set memberWidth value doesn't change.
            memberWidth = Math.Min(maxWidth, memberWidth);

            float bottom = top - memberWidth;

            IWoodWallMember[] members = new IWoodWallMember[ply];
            // The allowed span comes from the assembly's available regions, and header extension
            // settings can widen it further.
            float leftEdge = thisAssembly.AvailableRegions.StartMostX;
            float rightEdge = thisAssembly.AvailableRegions.EndMostX;

            bool buildOnPrimary = thisAssembly.BuildOnPrimary;
            if (type == MemberType.Header)
            {
                buildOnPrimary = thisAssembly.Properties.WallHeaderProperties.FabricateHeaderFromPrimarySide;

                // With the ExactLength method each header end may reach past the available region
                // by its configured extension.
                if (thisAssembly.Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExactLength)
                    leftEdge -= thisAssembly.Properties.HeaderStartExtension;
                if (thisAssembly.Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExactLength)
                    rightEdge += thisAssembly.Properties.HeaderEndExtension;
            }

            WallMemberProductionScheme productionScheme = thisAssembly.roughOpening == null ? null :
                thisAssembly.roughOpening.Properties.MemberProductionScheme;

            for (int i = 0; left.IsGreaterThanOrEqual(leftEdge, Units.ToleranceDistance)
                            && right.IsLessThanOrEqual(rightEdge, Units.ToleranceDistance) && i < ply; i++)
            {
                // The member line sits at mid-depth of the current ply, halfway between top and
                // bottom.
                float refPoint = top - memberWidth / 2;
                float nextOffset = actualWidth;

                LineSeg memberLine = new LineSeg(new FPoint(left, refPoint), new FPoint(right, refPoint));
                LineEq leftLine = new LineEq(new FPoint(left, bottom), new FPoint(left, top));
                LineEq rightLine = new LineEq(new FPoint(right, top), new FPoint(right, bottom));

                var member = WallMemberProductionStyle.None;
                member = productionScheme == null ? WallMemberProductionStyle.None : productionScheme.GetWallMemberProductionStyle(type);

                WallMemberProperties memberProps = WallMemberProperties.NewInstance(theMaterial, type, reductions, buildOnPrimary, offset, orientationMod, actualWidth, memberWidth, slopeAngle, member);

                IWoodWallMember member2 = WoodWallMemberFactory.NewIMemberInstance(thisAssembly, memberLine,
                    CommonWallProperties.WallReferenceLine.BottomLine, leftLine, rightLine, memberProps);

                // Header plies are trimmed to the header's lintel cut segments using the ply
                // index, and only when cont is a WoodWallHeader.
                if (type == MemberType.Header)
                {
                    var header = cont as WoodWallHeader;
                    if (header != null)
                    {
                        AddLintelCuts(header, member2, i);
                    }
                }

                // When ripping is enabled, the next ply's offset uses the width returned by
                // ModifyFillerBottomNailer instead of the full actual width.
                if (type == MemberType.Filler_Bottom_Nailer && thisAssembly.Properties.RipFillerBottomNailer)
                {
                    nextOffset = ModifyFillerBottomNailer(member2, thisAssembly, actualWidth);
                }

                if (member2 != null)
                {
                    cont.AddEntity(member2);
                    members[i] = member2;
                }
                // Edge-up plies stack downward: with top 80 and depth 3.5, ply 0 spans 80 to 76.5
                // and ply 1 spans 76.5 to 73. Flat plies keep their heights and are offset through
                // the wall thickness instead.
                if (onEdge)
                {
                    top = bottom;
                    bottom = top - memberWidth;
                }
                else
                {
                    offset += nextOffset;
                }

            }

            return members;

        }

        /// <summary>
        /// Builds the window sill from the start, end and projection side in sillFabricationInfo,
        /// always edge up, and reports the sill's bottom through the out parameter so the caller
        /// can place what lies beneath it.
        /// </summary>
        private static void CreateWindowSillMember(OpeningAssembly openingAssembly, SillFabricationInfo sillFabricationInfo, MaterialSelectionBase sillMaterial,
            MemberReduction reductions, float top, int ply, float slopeAngle, out float bottom)
        {
            float left = sillFabricationInfo.startSill;
            float right = sillFabricationInfo.endSill;
            bool sillProjectionPrimarySide = sillFabricationInfo.sillProjectionPrimarySide;
            MemberType type = MemberType.Sill;

            OrientationModification orientationMod = OrientationModification.BuildEdgeUp;
            float actualWidth, memberWidth;
            WallMemberProperties.CalculateThinnedDimensions(sillMaterial, orientationMod, out actualWidth, out memberWidth);

            // Applies the same sloped-depth enlargement as CreateHorizontalMembers, so the
            // reported bottom includes it.
            if (openingAssembly.Properties.SlopeSill && Math.Abs(openingAssembly.Properties.SillAngle) > 0)
            {
                var slopedWidth = memberWidth / (float)Math.Cos(openingAssembly.Properties.SillAngle);
                memberWidth = slopedWidth;
            }

            bottom = top - memberWidth;

            // memberWidth is passed as the vertical width and actualWidth as the depth of the
            // member.
            CreateHorizontalMember(openingAssembly, ply, left, right, top, bottom, memberWidth, actualWidth,
                sillMaterial, orientationMod, reductions, sillProjectionPrimarySide, slopeAngle, type);

        }

        /// <summary>
        /// Makes a single horizontal member only when left and right lie within the assembly's
        /// available regions, within tolerance; otherwise returns null and adds nothing.
        /// </summary>
        private static IWoodWallMember CreateHorizontalMember(OpeningAssembly openingAssembly, int ply, float left, float right, float top, float bottom, float width, float depth,
            MaterialSelectionBase memberMaterial, OrientationModification orientationModification, MemberReduction reductions, bool memberProjectionPrimarySide, float slopeAngle, MemberType type)
        {
            float adjacentWallStart = openingAssembly.AvailableRegions.StartMostX;
            float adjacentWallEnd = openingAssembly.AvailableRegions.EndMostX;

            WallMemberProductionScheme productionScheme = openingAssembly.roughOpening == null ? null : openingAssembly.roughOpening.Properties.MemberProductionScheme;

            if (left.IsGreaterThanOrEqual(adjacentWallStart, Units.ToleranceDistance) &&
                right.IsLessThanOrEqual(adjacentWallEnd, Units.ToleranceDistance))
            {
                float refPoint = top - width / 2;
                LineSeg memberLine = new LineSeg(new FPoint(left, refPoint), new FPoint(right, refPoint));
                LineEq leftLine = new LineEq(new FPoint(left, bottom), new FPoint(left, top));
                LineEq rightLine = new LineEq(new FPoint(right, top), new FPoint(right, bottom));

                var member = WallMemberProductionStyle.None;
                member = productionScheme == null ? WallMemberProductionStyle.None : productionScheme.GetWallMemberProductionStyle(type);

                // The build side is the opposite of the projection side, so a sill projecting on
                // the primary side is built from the other side; the offset is always zero.
                WallMemberProperties memberProps = WallMemberProperties.NewInstance(memberMaterial, type, reductions,
                    !memberProjectionPrimarySide, 0, orientationModification, depth, width, slopeAngle, member);

                var horizontalMember = WoodWallMemberFactory.NewIMemberInstance(openingAssembly, memberLine,
                    CommonWallProperties.WallReferenceLine.BottomLine, leftLine, rightLine, memberProps);

                if (horizontalMember != null)
                {
                    openingAssembly?.AddEntity(horizontalMember);
                }
                return horizontalMember;
            }

            return null;
        }

        /// <summary>
        /// Trims a header ply at its start and end to that ply's lintel cut segment, when the
        /// header provides one; plies beyond the segment array length, or ends with no array, are
        /// left as they are.
        /// </summary>
        private static void AddLintelCuts(WoodWallHeader header, IWoodWallMember lintel, int plyIndex)
        {
            for (int lintelIndex = 0; lintelIndex < 2; lintelIndex++)
            {
                bool isStart = lintelIndex == 0;
                var lintelCutToSegs = isStart ? header.LintelStartCutToSegs : header.LintelEndCutToSegs;
                if (lintelCutToSegs != null)
                {
                    if (plyIndex < lintelCutToSegs.Length)
                    {
                        LineSeg trimLineSegSeg = lintelCutToSegs[plyIndex];
                        // The second point differs from the first only in its third coordinate, so
                        // the plane contains the cut segment and extends along that axis.
                        Plane3D plane = new Plane3D(
                            new Point3D(trimLineSegSeg.StartPoint, 0),
                            new Point3D(trimLineSegSeg.StartPoint, 10),
                            new Point3D(trimLineSegSeg.EndPoint, 0));
                        lintel.TrimToPlane(plane, isStart);
                    }
                }
            }
        }
    }
}
