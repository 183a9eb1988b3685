/*
 * Computes the points and bounds used to place dimensions on a frame diagram. AddProfilePoints
 * gathers exterior, interior or pitch-break points of one member type and adds a cloned tick for
 * each point to a dimension. Pitch-break points come from walking contact polygons from member to
 * member, starting at the member TryFindLeftMostMemberPoint picks, and
 * ExtractProfilePointsFromContactEdges turns the collected edges into thinned, left-to-right
 * points. DetermineClusters groups vertical members by X, and FindClusterPoints turns those
 * groups, together with panel openings, into labelled points, while FindPolygonPoints does the
 * same for each member. The remaining helpers extend joint rectangles, derive board nail
 * parameters, classify brace styles, map %NAME% tokens to composite-format indexes, apply font
 * style overrides and fold dimension and CAD-object extremities into running bounds.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;
using Enumerations = LormeNix.Reporting.FrameImageHelper.Enumerations;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// Builds one DimPoint template from the dimension options, then re-positions it for each
        /// labelled point and adds a clone to the dimension. Exterior and interior points come from
        /// the main shape, and pitch-break points come from FindProfilePitchBreakPoints. Points are
        /// added in the order they were gathered: exterior, then interior, then pitch.
        /// </summary>
        private void AddProfilePoints(Dimension dimension, FrameData.CutMemberType memberType,
                                     DimensionPointOptions dimensionInfo)
        {
            // add all requested points found in truss or tab shape
            Settings.ProfilePoint profilePoint = dimensionInfo.PointOptions.GetEnumPropertyValue("ProfilePoint",
                Settings.ProfilePoint.Both);
            // When the option is missing it defaults to Both, and Both switches on all three
            // sources. Any single value switches on only its own source; for example, Interior
            // skips exterior and pitch points.
            bool exteriorPoints = (profilePoint == Settings.ProfilePoint.Exterior) ||
                                     (profilePoint == Settings.ProfilePoint.Both);
            bool interiorPoints = (profilePoint == Settings.ProfilePoint.Interior) ||
                                  (profilePoint == Settings.ProfilePoint.Both);
            bool pitchPoints = (profilePoint == Settings.ProfilePoint.Pitch) ||
                               (profilePoint == Settings.ProfilePoint.Both);

            LabelledPointList points = new LabelledPointList();
            if (exteriorPoints)
                points.AddRange(_mainShape.FindTrussExteriorPoints(memberType));
            if (interiorPoints)
                points.AddRange(_mainShape.FindTrussInteriorPoints(memberType));
            if (pitchPoints)
                points.AddRange(FindProfilePitchBreakPoints(memberType));

            // When no source yields a point, the method returns before any tick is built, so the
            // dimension is left untouched.
            if (points == null || points.Count <= 0)
                return;

            // A single tick is set up once and reused as a template for every point, so the shared
            // settings below are applied only once.
            DimPoint tick = new DimPoint(dimensionInfo);

            // update the tick length
            UpdateTickLengths(dimension.Orientation, tick);

            tick.InitialiseData(dimensionInfo);
            // The dimension line angle is stored in radians, but the tick takes degrees.
            tick.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            tick.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
            // Every text location other than CentreOnDimension is treated as an offset dimension,
            // so the text-spot flag and the mid-text toggle are always set as a pair.
            if (dimensionInfo.DistanceTextLocation != Enumerations.DistanceLocation.CentreOnDimension)
            {
                // offset dimension
                tick.TextSpot = true;
                tick.ToggleMidText = 0;
            }
            else
            {
                // centre dimension
                tick.TextSpot = false;
                tick.ToggleMidText = 1;
            }

            foreach (KeyValuePair<Vector2, string> point in points)
            {
                // The raw profile point is kept as the original position, while the drawn position
                // is the same point passed through AlterCoordinate for this dimension's
                // orientation.
                tick.UpdateOriginalPosition(point.Key, true);
                Vector2 newPosition = AlterCoordinate(dimension.Orientation, point.Key);
                // insert the tick mark
                tick.UpdateCoordinatePosition(newPosition);
                // The label of each point is the id of the member it came from, so each tick
                // records which member it measures.
                tick.MemberId = point.Value;
                // A clone is added rather than the template itself, because the same template is
                // moved and relabelled for the next point.
                dimension.AddPoint((DimPoint) tick.Clone());
            }
        }

        /// <summary>
        /// Scans layer-0 members of the requested type that are not in ignoreMembers and keeps the
        /// one whose leftmost extremity has the smallest X; the lowest flag is passed straight to
        /// GetExtremity. Because the comparison is strict, the first member met wins a tie. It
        /// returns false once every candidate has been ignored, which is how the caller's loop
        /// ends.
        /// </summary>
        private bool TryFindLeftMostMemberPoint(FrameData.CutMemberType memberType, bool lowest,
                                                HashSet<string> ignoreMembers, out Member member)
        {
            member = null;
            double extremeX = double.MaxValue;
            foreach (Member m in _mainShape.Members)
                if (m.MemberType == memberType && ignoreMembers.Contains(m.Id) == false && m.LayerId == 0)
                {
                    Vector2 extremity = m.GetExtremity(ExtremityType.Leftmost, lowest);
                    if (member == null || extremity.X < extremeX)
                    {
                        member = m;
                        extremeX = extremity.X;
                    }
                }

            return member != null;
        }

        /// <summary>
        /// Traces the top profile, or the underside for AlternateBottomChord, as chains of members
        /// of one type. Each pass starts at the leftmost member not yet visited and walks its
        /// contact polygon edges from the leftmost edge. When an edge is shared with another member
        /// of the same type, the walk hops into that member's polygon. Every member reached is
        /// added to ignoreMembers, so a chain is walked only once and the outer loop picks the next
        /// unvisited chain.
        /// </summary>
        private LabelledPointList FindProfilePitchBreakPoints(FrameData.CutMemberType memberType)
        {
            LabelledPointList list = new LabelledPointList();
            bool undersidePoints = memberType == FrameData.CutMemberType.AlternateBottomChord;
            var polygons = Contacts;

            HashSet<string> ignoreMembers = new HashSet<string>();
            Member member;
            while (TryFindLeftMostMemberPoint(memberType, undersidePoints, ignoreMembers, out member))
            {
                // The start member is marked before the walk begins, so a hop that leads back to
                // it is seen as a cycle at the ignoreMembers.Add check below.
                ignoreMembers.Add(member.Id);
                ContactPolygon polygon;
                List<ContactEdge> edges = new List<ContactEdge>();
                if (polygons.TryGetPolygonBySource(member, out polygon))
                {
                    // The walk direction flips for the underside. For example, a clockwise polygon
                    // gives ccw true for the top profile and false for the underside.
                    bool ccw = polygon.IsClockwise ^ undersidePoints;
                    int leftMostIndex = polygon.LeftMostEdgeIndex;
                    ContactPolygon current = polygon;
                    ContactEdge edge = polygon.Edges[leftMostIndex];
                    // When the leftmost edge already lies on the opposite face (the lower face for
                    // a top profile, the upper face for the underside), the first edge the walk
                    // yields is passed over instead of ending the walk at once.
                    bool skipPoints = undersidePoints ? edge.IsUpperEdge : edge.IsLowerEdge;
                    // Each pass of this loop walks one polygon. current is cleared first, so the
                    // loop ends unless a hop into a neighbouring member's polygon sets it again.
                    while (current != null)
                    {
                        IList<ContactEdge> edges2 = current.EnumerateEdges(edge, ccw);
                        ContactPolygon previous = current;
                        current = null;
                        foreach (ContactEdge e in edges2)
                        {
                            if (skipPoints)
                            {
                                // Skip edge midpoints as this is the common case where contact edges
                                //  are all cut by another member, we only want the intersection points
                                skipPoints = false;
                                continue;
                            }
                            if (e.SharedEdge != null && e.SharedEdge.EdgeType == ContactEdgeType.Member)
                            {
                                Member m = (Member) e.SharedEdge.Parent.Source;
                                if (m.MemberType == memberType)
                                {
                                    // Add returns false when the neighbouring member was already
                                    // visited. The walk has come back around, which the assert
                                    // expects only for circular polygons. current is still null
                                    // here, so the break ends the whole chain.
                                    if (ignoreMembers.Add(m.Id) == false)
                                    {
                                        Debug.Assert(e.SharedEdge.Parent.IsCircular, "Non-circular polygon cyclic");
                                        break;
                                    }

                                    // handle situation where a polygon has multiple edges in the same member
                                    skipPoints = true;
                                    // The next polygon's direction is chosen so that it keeps the
                                    // same relation to its winding as the previous walk had. For
                                    // example, if the previous polygon is clockwise and ccw is
                                    // true, currentWinding is true; for a counter-clockwise
                                    // neighbour this gives ccw = (false == true) = false.
                                    bool currentWinding = previous.IsClockwise == ccw;
                                    if (polygons.TryGetPolygonBySource(m, out current) == false)
                                        break;
                                    // The neighbour's side of the shared edge becomes the start of
                                    // the next walk, and skipPoints makes that walk pass over its
                                    // first edge. The shared edge e itself is never collected,
                                    // because the break comes before the collection check.
                                    edge = (MemberContactEdge) e.SharedEdge;
                                    ccw = current.IsClockwise == currentWinding;
                                    break;
                                }
                            }

                            // && binds tighter than ||, so this keeps edges that are not on the
                            // opposite face for the side being traced. The first edge that is on
                            // the opposite face ends the walk of this polygon.
                            if (undersidePoints && e.IsUpperEdge == false ||
                                undersidePoints == false && e.IsLowerEdge == false)
                            {
                                edges.Add(e);
                            }
                            else
                                break;
                        }
                    }
                }

                // When no polygon is found for the member, edges is still empty, and the
                // extraction then adds nothing.
                list.AddRange(ExtractProfilePointsFromContactEdges(edges, undersidePoints));
            }

            if (list == null)
                list = new LabelledPointList(0);
            return list;
        }

        /// <summary>
        /// Converts collected edges into profile points labelled with member ids, then thins them.
        /// Every item must be a MemberContactEdge, because the foreach casts each element. Only
        /// edges at their parent member's start or end give points: both segment ends when the edge
        /// touches both, otherwise the matching end. Points closer than 0.1 to the previous point
        /// are dropped, and middle points lying within 1.0 of the line through their neighbours are
        /// dropped. Finally, a first or last segment that is vertical loses its outer point.
        /// </summary>
        private static LabelledPointList ExtractProfilePointsFromContactEdges(IList<ContactEdge> edges,
                                                                              bool undersidePoints)
        {
            LabelledPointList list = new LabelledPointList();
            var orderedPoints = new Vector2[2];
            int orderedPointCount = 0;
            foreach (MemberContactEdge e in edges)
            {
                // The count is reset for every edge, so points from the previous edge are not
                // added again when this edge contributes none.
                orderedPointCount = 0;

                bool start = e.IsAtParentStart;
                bool end = e.IsAtParentEnd;

                Member m = e.Parent.Source as Member;
                if (m != null && (start || end))
                {
                    var seg = e.Segment;
                    // A vertical edge at both ends would give two points, so only one is kept. The
                    // top profile keeps the end with the smaller Y and the underside keeps the end
                    // with the larger Y; for example, when Direction.Y < 0 the end has the smaller
                    // Y, so the top profile drops the start.
                    if (e.IsVertical && start && end)
                    {
                        // Vertical lines have one edge at both the start and end of the line. Need to cull one of them out.
                        if (seg.Direction.Y < 0)
                        {
                            if (undersidePoints)
                                end = false;
                            else
                                start = false;
                        }
                        else
                        {
                            if (undersidePoints)
                                start = false;
                            else
                                end = false;
                        }
                    }

                    if (start)
                    {
                        if (end)
                        {
                            // The two ends are stored in increasing X. For example, a segment from
                            // (10,0) to (0,0) has a negative X direction, so (0,0) is added first
                            // and (10,0) second.
                            if (seg.Direction.X > 0)
                            {
                                orderedPoints[0] = seg.Start;
                                orderedPoints[1] = seg.End;
                                orderedPointCount = 2;
                            }
                            else
                            {
                                orderedPoints[0] = seg.End;
                                orderedPoints[1] = seg.Start;
                                orderedPointCount = 2;
                            }
                        }
                        else
                        {
                            orderedPoints[0] = seg.Start;
                            orderedPointCount = 1;
                        }
                    }
                    else if (end)
                    {
                        orderedPoints[0] = seg.End;
                        orderedPointCount = 1;
                    }
                }

                // When m is null or the edge touches neither end, orderedPointCount stays 0, so
                // m.Id is never read for that edge.
                for (int i = 0; i < orderedPointCount; i++)
                    list.Add(new KeyValuePair<Vector2, string>(orderedPoints[i], m.Id));
            }

            // edgeLine is a unit-length line through the last point kept, pointing along the
            // segment that led into it. While stillTracking is set, each new point is tested
            // against that line.
            bool stillTracking = false;
            LineSegment2 edgeLine = new LineSegment2(Vector2.Origin, Vector2.XAxis);

            // Remove zero-vectors and points in-line with previous points
            for (int index = 1; index < list.Count;)
            {
                var tangent = list[index].Key - list[index - 1].Key;
                // A point within 0.1 of its predecessor is removed. index is not advanced, so the
                // next point is compared against the same predecessor.
                if (Tolerance.IsNearZero(tangent.Magnitude, 0.1))
                {
                    // Zero vector, remove
                    list.RemoveAt(index);
                    continue;
                }
                if (stillTracking)
                {
                    Debug.Assert(index > 0);
                    double _, perpDist;
                    // When the new point lies within 1.0 of the tracked line, the middle point is
                    // redundant and is removed. For example, with (0,0), (10,0), (20,0.5): the
                    // line runs through (10,0) along +X, (20,0.5) is 0.5 from it, and so (10,0) is
                    // removed.
                    if (edgeLine.DeriveParameterFromPerpPoint(list[index].Key, out _, out perpDist) &&
                        Tolerance.IsNearZero(perpDist, 1.0))
                    {
                        list.RemoveAt(index - 1);
                        continue;
                    }
                    else
                    {
                        index++;
                        stillTracking = false;
                    }
                }
                else
                {
                    index++;
                }

                // After a point is kept, a new line is set through it, pointing along the tangent
                // that led into it, so that the next point is tested for lying in line with it.
                if (stillTracking == false)
                {
                    tangent.Normalise();
                    var start = list[index - 1].Key;
                    edgeLine = new LineSegment2(start, start + tangent);
                    stillTracking = true;
                }
            }

            // Clean up vertical points at start and end of data set so pitch and vertical member points don't crash into each other
            var lastIndex = list.Count - 1;

            if (lastIndex > 0)
            {
                var tangent = list[lastIndex].Key - list[lastIndex - 1].Key;
                tangent.Normalise();

                if (Tolerance.IsNearZero(tangent.X, 1e-6))
                {
                    list.RemoveAt(lastIndex);
                    lastIndex--;
                }
            }

            // This check uses the lastIndex left after the end check, so it runs only while at
            // least two points remain.
            if (lastIndex > 0)
            {
                var tangent = list[1].Key - list[0].Key;
                tangent.Normalise();

                if (Tolerance.IsNearZero(tangent.X, 1e-6))
                    list.RemoveAt(0);
            }

            return list;
        }

        /// <summary>
        /// Grows the optional rectangle by the bounding rectangle of every bearing whose master
        /// joint is jointId; a null rectangle is seeded from the first match. When no bearing
        /// matches, the rectangle is returned unchanged and may stay null.
        /// </summary>
        private void ExtendRectangleForBearings(int jointId, ref Rectangle? rectangle)
        {
            foreach (Bearing bearing in _bearings)
            {
                if (bearing.MasterJointId == jointId)
                {
                    Rectangle bearingRectangle = bearing.BoundingRectangle;
                    if (rectangle.HasValue == false)
                        rectangle = bearingRectangle;
                    else
                        rectangle = rectangle.Value.Union(bearingRectangle);
                }
            }
        }

        /// <summary>
        /// When the joint exists and has found points, the rectangle is seeded or extended with the
        /// joint's left and right chord base points. It is then grown by projecting the outline
        /// base point onto the first two member lines of each joint member that has found lines.
        /// </summary>
        private void ExtendRectangleForPrimaryChords(int jointId, ref Rectangle? rectangle)
        {
            Joint joint = _mainShape.FindJoint(jointId);
            Vector2 offset = default(Vector2);
            if (joint != null && joint.FoundPoints)
            {
                // After this branch the rectangle always has a value, so the .Value reads in the
                // member loop are reached only once it is set.
                if (rectangle.HasValue == false)
                    rectangle = new Rectangle(joint.FindBasePoint(Settings.JointPoint.chord_left),
                                              joint.FindBasePoint(Settings.JointPoint.chord_right));
                else
                {
                    rectangle = rectangle.Value.Union(joint.FindBasePoint(Settings.JointPoint.chord_left));
                    rectangle = rectangle.Value.Union(joint.FindBasePoint(Settings.JointPoint.chord_right));
                }

                foreach (Member member in joint.Polygons)
                {
                    if (member.HasFoundLines)
                    {
                        // offset serves as the output of each projection and is overwritten before
                        // each union.
                        Legacy.ProjectPointOnLine(joint.FindBasePoint(Settings.JointPoint.outline), member.MemberLines[0].Line, ref offset);
                        rectangle = rectangle.Value.Union(offset);
                        Legacy.ProjectPointOnLine(joint.FindBasePoint(Settings.JointPoint.outline), member.MemberLines[1].Line, ref offset);
                        rectangle = rectangle.Value.Union(offset);
                    }
                }
            }
        }

        /// <summary>
        /// Groups non-pretend vertical members into clusters ordered by X. Members whose leftmost X
        /// lies within 1.0 of the previous member are dropped as duplicates. A new cluster starts
        /// when a member's left edge is more than 1.0 from the previous member's right edge; for
        /// example, spans 0–45 and 45.5–90 share a cluster, while a member starting at 600 opens a
        /// new one. Empty input gives an empty list, and no cluster is ever empty.
        /// </summary>
        private static void DetermineClusters(List<PolygonContainer> polygonContainers,
                                              out List<MemberCluster> memberClusters)
        {
            memberClusters = new List<MemberCluster>();

            var verticalMembers = new List<Member>();
            foreach (var container in polygonContainers)
            {
                if (!container.IsPretend && container.Member.IsVertical(bypassPretend: false))
                {
                    verticalMembers.Add(container.Member);
                }
            }

            if (verticalMembers.Count > 0)
            {
                verticalMembers.Sort(Member.CompareByX);

                // clean out multiples

                for (int num = 1; num < verticalMembers.Count;)
                {
                    // The comparison is always against the member kept just before, because num is
                    // advanced only when nothing is removed.
                    double previous = verticalMembers[num - 1].GetExtremity(ExtremityType.Leftmost, true).X;
                    double current = verticalMembers[num].GetExtremity(ExtremityType.Leftmost, true).X;

                    if (Tolerance.IsNearEqual(previous, current, 1.0))
                    {
                        verticalMembers.RemoveAt(num);
                    }
                    else
                        num++;
                }

                var memberCluster = new MemberCluster();
                memberCluster.Members.Add(verticalMembers[0]);

                for (int count = 1; count < verticalMembers.Count; count++)
                {
                    // A new cluster starts when a member's left edge is more than 1.0 away from
                    // the previous member's right edge.
                    if (!Tolerance.IsNearEqual(verticalMembers[count - 1].GetExtremity(ExtremityType.Rightmost, true).X,
                                               verticalMembers[count].GetExtremity(ExtremityType.Leftmost, true).X, 1.0)
                        && memberCluster.Members.Count > 0)
                    {
                        memberClusters.Add(memberCluster);
                        memberCluster = new MemberCluster();
                    }

                    memberCluster.Members.Add(verticalMembers[count]);
                }

                if (memberCluster.Members.Count > 0)
                    memberClusters.Add(memberCluster);
            }
        }

        /// <summary>
        /// For each opening, removes in place any OpeningHeaderGabled or OpeningHeaderRaked member
        /// whose left edge lies within 1.0 of the opening's left edge or whose right edge lies
        /// within 1.0 of its right edge. Members of every other type are left in the list. i is not
        /// advanced after a removal, because the next container has shifted into slot i.
        /// </summary>
        private static void RemoveOuterJacks(List<PanelOpening> panelOpenings, List<PolygonContainer> polygonContainers)
        {
            foreach (PanelOpening opening in panelOpenings)
            {
                double xLeft = opening.FindExtremity(ExtremityType.Leftmost).X;
                double xRight = opening.FindExtremity(ExtremityType.Rightmost).X;

                for (int i = 0; i < polygonContainers.Count;)
                {
                    PolygonContainer polygonContainer = polygonContainers[i];

                    double memberXLeft = polygonContainer.Member.GetExtremity(ExtremityType.Leftmost, flatten: true).X;
                    double memberXRight = polygonContainer.Member.GetExtremity(ExtremityType.Rightmost, flatten: true).X;

                    switch (polygonContainer.Member.MemberType)
                    {
                        case FrameData.CutMemberType.OpeningHeaderGabled:
                        case FrameData.CutMemberType.OpeningHeaderRaked:
                            if (Tolerance.IsNearEqual(xLeft, memberXLeft, 1.0) ||
                                Tolerance.IsNearEqual(xRight, memberXRight, 1.0))
                            {
                                polygonContainers.RemoveAt(i);
                                continue;
                            }
                            break;
                    }

                    i++;
                }
            }
        }

        private void CalculateParametersOfSplBoard(IFrameDimensionInfo frameDimensionInfo, out double endDistance,
            out double deltaX,
            out double deltaY, out double thickness, out double stiffness, out int numberOfColumns)
        {
            // These defaults are used when there is no analog design info, or when one of its
            // values is below or equal to -1.
            double horizontalNailSpacing = 40.0;
            double verticalNailSpacing = 25.0;
            double panelThickness = 22.0;
            double nailDiameter = 3.1;
            int columns = 2;

            var panelAnalogInfo = frameDimensionInfo.AnalogDesignInfo;
            if (panelAnalogInfo != null)
            {
                // A value above -1 counts as supplied and is converted from native units to
                // millimetres, so the defaults above are in millimetres too.
                if (panelAnalogInfo.ParallelNailDistanceToGrain > -1)
                    horizontalNailSpacing =
                        Units.NativeUnitsToMillimetres(_options.OutputContext, panelAnalogInfo.ParallelNailDistanceToGrain);
                if (panelAnalogInfo.PerpendicularNailDistanceToGrain > -1)
                    verticalNailSpacing =
                        Units.NativeUnitsToMillimetres(_options.OutputContext, panelAnalogInfo.PerpendicularNailDistanceToGrain);
                if (panelAnalogInfo.BoardThickness > -1)
                    panelThickness = Units.NativeUnitsToMillimetres(_options.OutputContext, panelAnalogInfo.BoardThickness);
                if (panelAnalogInfo.NailDiameter > -1)
                    nailDiameter = Units.NativeUnitsToMillimetres(_options.OutputContext, panelAnalogInfo.NailDiameter);
                // The column count has no sentinel check and replaces the default whenever design
                // info exists.
                columns = panelAnalogInfo.NumberOfColumns;
            }

            // calculate the values
            endDistance = 2 * horizontalNailSpacing;
            deltaX = horizontalNailSpacing;
            deltaY = verticalNailSpacing;
            thickness = panelThickness;
            stiffness = 229.0 * Math.Pow(nailDiameter, 0.8);
            numberOfColumns = columns;
        }

        /// <summary>
        /// Returns true for exactly eleven styles: the nine BlockFlat, BlockHand and BlockVertical
        /// variants and the two Scab styles. Every other style returns false.
        /// </summary>
        private static bool IsBlockBracing(FrameData.BraceStyle braceStyle)
        {
            switch (braceStyle)
            {
                case FrameData.BraceStyle.BlockFlat:
                case FrameData.BraceStyle.BlockFlatConstrained:
                case FrameData.BraceStyle.BlockFlatConstrainedTrunc:
                case FrameData.BraceStyle.BlockHand:
                case FrameData.BraceStyle.BlockHandConstrained:
                case FrameData.BraceStyle.BlockHandConstrainedTrunc:
                case FrameData.BraceStyle.BlockVertical:
                case FrameData.BraceStyle.BlockVerticalConstrained:
                case FrameData.BraceStyle.BlockVerticalConstrainedTrunc:
                case FrameData.BraceStyle.ScabFlat:
                case FrameData.BraceStyle.ScabVertical:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Picks one point for each cluster that contains a member of the requested type, labelled
        /// with the first such member's id. The overall left and right limits come from the first
        /// member of the first cluster and the last member of the last cluster, which relies on the
        /// X order DetermineClusters produces. A cluster touching the left limit gives its leftmost
        /// point, and one touching the right limit gives its rightmost point. A cluster on a panel
        /// opening gives its contact point, and any other cluster gives the panelPoint choice for
        /// its first member.
        /// </summary>
        private static void FindClusterPoints(out SortedLabelledPoints sortedPoints,
                                              List<MemberCluster> clusters,
                                              List<PanelOpening> panelOpenings,
                                              Settings.PanelPoint panelPoint,
                                              FrameData.CutMemberType memberType)
        {
            sortedPoints = new SortedLabelledPoints();

            double xLeft = double.MinValue;
            double xRight = double.MaxValue;
            // With no clusters the loop below adds nothing, so the infinite limits are never
            // compared.
            if (clusters.Count > 0)
            {
                xLeft = clusters[0].Members[0].GetExtremity(ExtremityType.Leftmost, flatten: true).X;
                var lastCluster = clusters[clusters.Count - 1];
                xRight = lastCluster.Members[lastCluster.Members.Count - 1].GetExtremity(ExtremityType.Rightmost,
                    flatten: true).X;
            }

            foreach (var cluster in clusters)
            {
                bool containsRequestedMemberType = false;
                string memberId = string.Empty;
                foreach (Member m in cluster.Members)
                {
                    if (m.MemberType == memberType)
                    {
                        memberId = m.Id;
                        containsRequestedMemberType = true;
                        break;
                    }
                }

                if (!containsRequestedMemberType)
                {
                    continue;
                }

                int index = cluster.Members.Count - 1;
                double clusterXLeft = cluster.Members[0].GetExtremity(ExtremityType.Leftmost, flatten: true).X;
                double clusterXRight =
                    cluster.Members[index].GetExtremity(ExtremityType.Rightmost, flatten: true).X;

                if (Tolerance.IsNearEqual(clusterXLeft, xLeft))
                    sortedPoints.Add(cluster.Members[0].GetExtremity(ExtremityType.Leftmost, flatten: true), memberId);
                else if (Tolerance.IsNearEqual(clusterXRight, xRight))
                    sortedPoints.Add(cluster.Members[index].GetExtremity(ExtremityType.Rightmost, flatten: true), memberId);
                else if (IsClusterOnPanelOpening(cluster, panelOpenings, out var intersectionPnt))
                    sortedPoints.Add(intersectionPnt, memberId);
                else
                {
                    var clusterMember = cluster.Members[0];
                    switch (panelPoint)
                    {
                        case Settings.PanelPoint.leftmost:
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Leftmost, flatten: true),
                                             memberId);
                            break;
                        case Settings.PanelPoint.rightmost:
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Rightmost, flatten: true),
                                             memberId);
                            break;
                        // centre is the middle of the member's extremities; for example, left 100,
                        // right 145, top 0 and bottom 2400 give (122.5, 1200).
                        case Settings.PanelPoint.centre:
                            sortedPoints.Add(new Vector2(
                                                 (clusterMember.GetExtremity(ExtremityType.Leftmost, flatten: true).X +
                                                  clusterMember.GetExtremity(ExtremityType.Rightmost, flatten: true).X) /
                                                 2,
                                                 (clusterMember.GetExtremity(ExtremityType.Topmost, flatten: true).Y +
                                                  clusterMember
                                                      .GetExtremity(ExtremityType.Bottommost, flatten: true).Y) /
                                                 2), memberId);
                            break;
                        // both adds two points for the cluster. A panelPoint value outside the six
                        // cases adds none.
                        case Settings.PanelPoint.both:
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Leftmost, flatten: true), memberId);
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Rightmost, flatten: true),
                                             memberId);
                            break;
                        case Settings.PanelPoint.topmost:
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Topmost, flatten: true), memberId);
                            break;
                        case Settings.PanelPoint.bottommost:
                            sortedPoints.Add(clusterMember.GetExtremity(ExtremityType.Bottommost, flatten: true),
                                             memberId);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds points for every container whose member has the requested type, chosen by
        /// panelPoint in the same way as FindClusterPoints does for its last case, but with no
        /// clustering, end-limit or opening checks.
        /// </summary>
        private static void FindPolygonPoints(out SortedLabelledPoints polygonPoints,
                                              List<PolygonContainer> polygons,
                                              Settings.PanelPoint panelPoint,
                                              FrameData.CutMemberType memberType)
        {
            polygonPoints = new SortedLabelledPoints();

            foreach (var container in polygons)
            {
                Member member = container.Member;
                if (member.MemberType == memberType)
                {
                    string memberId = member.Id;
                    switch (panelPoint)
                    {
                        case Settings.PanelPoint.leftmost:
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Leftmost, flatten: true), memberId);
                            break;
                        case Settings.PanelPoint.rightmost:
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Rightmost, flatten: true), memberId);
                            break;
                        case Settings.PanelPoint.centre:
                            polygonPoints.Add(new Vector2(
                                                  (member.GetExtremity(ExtremityType.Leftmost, flatten: true).X +
                                                   member.GetExtremity(ExtremityType.Rightmost, flatten: true).X) / 2,
                                                  (member.GetExtremity(ExtremityType.Topmost, flatten: true).Y +
                                                   member.GetExtremity(ExtremityType.Bottommost, flatten: true).Y) /
                                                  2), memberId);
                            break;
                        case Settings.PanelPoint.both:
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Leftmost, flatten: true), memberId);
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Rightmost, flatten: true), memberId);
                            break;
                        case Settings.PanelPoint.topmost:
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Topmost, flatten: true), memberId);
                            break;
                        case Settings.PanelPoint.bottommost:
                            polygonPoints.Add(member.GetExtremity(ExtremityType.Bottommost, flatten: true), memberId);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports the first member edge that meets an opening, searching openings first and then
        /// members in order. A member's right edge within 1 of an opening's left edge, or its left
        /// edge within 1 of the opening's right edge, is returned as the intersection point. When
        /// nothing matches, the point is set to the origin and the method returns false.
        /// </summary>
        private static bool IsClusterOnPanelOpening(MemberCluster cluster, List<PanelOpening> panelOpenings,
                                                    out Vector2 intersectionPoint)
        {
            foreach (var opening in panelOpenings)
            {
                double leftLimit = opening.FindExtremity(ExtremityType.Leftmost).X;
                double rightLimit = opening.FindExtremity(ExtremityType.Rightmost).X;

                foreach (var member in cluster.Members)
                {
                    intersectionPoint = member.GetExtremity(ExtremityType.Rightmost, flatten: true);

                    if (Tolerance.IsNearEqual(intersectionPoint.X, leftLimit, 1))
                        return true;

                    intersectionPoint = member.GetExtremity(ExtremityType.Leftmost, flatten: true);

                    if (Tolerance.IsNearEqual(intersectionPoint.X, rightLimit, 1))
                        return true;
                }
            }

            intersectionPoint = Vector2.Origin;
            return false;
        }

        #region Log

        /// <summary>
        /// Parses with the invariant culture, allowing only an optional sign and surrounding white
        /// space. For example, "12" gives 12, while "1,000", "abc" and null give the default.
        /// </summary>
        private static int ParseIntDefault(string text, int defaultValue)
        {
            int parsed;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) == false)
                parsed = defaultValue;
            return parsed;
        }

        /// <summary>
        /// Float allows a decimal point and an exponent but no thousands separator. Under the
        /// invariant culture "1.5" gives 1.5, while "1,5" gives the default.
        /// </summary>
        private static double ParseDoubleDefault(string text, double defaultValue)
        {
            double parsed;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) == false)
                parsed = defaultValue;
            return parsed;
        }

        /// <summary>
        /// Reads the flag as an integer, where any non-zero value is true. For example, "2" gives
        /// true and "0" gives false, while "true" does not parse and gives the default.
        /// </summary>
        private static bool ParseBoolDefault(string text, bool defaultValue)
        {
            int parsed;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) == false)
                parsed = defaultValue ? 1 : 0;
            return parsed != 0;
        }

        #endregion

        /// <summary>
        /// Turns %NAME% tokens into composite-format placeholders {n}, where n is the position of
        /// NAME in tokens and matching ignores case. %% becomes a single %. For example, ("Size
        /// %len% by %W%", "W", "LEN") gives "Size {1} by {0}". Empty format text returns empty, and
        /// no tokens returns the text unchanged.
        /// </summary>
        public static string ReplaceFormattingTokens(string formatText, params string[] tokens)
        {
            if (string.IsNullOrEmpty(formatText))
                return string.Empty;

            if (tokens == null || tokens.Length == 0)
                return formatText;

            SortedDictionary<string, uint> lookup = null;
            StringBuilder result = new StringBuilder();
            int beginCopyIndex = 0;
            int index = beginCopyIndex;
            do
            {
                // copy the current literal text
                index = formatText.IndexOf('%', index);
                // With no further %, index moves to the end, so the remaining literal text is
                // copied and the loop ends.
                if (index < 0)
                    index = formatText.Length;
                if (index > beginCopyIndex)
                {
                    result.Append(formatText, beginCopyIndex, index - beginCopyIndex);
                    beginCopyIndex = index;
                }

                // process tokens
                if (index < formatText.Length)
                {
                    int indexEnd = formatText.IndexOf('%', index + 1);
                    // When a % has no closing %, the loop stops, and the text from that % onward
                    // is copied unchanged after the loop.
                    if (indexEnd < 0)
                        break; // Unterminated format character

                    if (indexEnd == index + 1)
                    {
                        result.Append('%'); // Escaped '%'
                        index += 2;
                        beginCopyIndex = index;
                    }
                    else
                    {
                        string text = formatText.Substring(index + 1, indexEnd - index - 1).ToUpperInvariant();
                        uint tokenIndex;
                        // The lookup is built only when the first named token is met. When a name
                        // appears twice in tokens, the later position wins.
                        if (lookup == null)
                        {
                            // build a look-up table to aid iteration
                            lookup = new SortedDictionary<string, uint>();
                            tokenIndex = 0;
                            foreach (string t in tokens)
                                lookup[t.ToUpperInvariant()] = tokenIndex++;
                        }

                        if (lookup.TryGetValue(text, out tokenIndex))
                        {
                            result.Append('{');
                            result.Append(tokenIndex);
                            result.Append('}');
                            index = indexEnd + 1;
                            beginCopyIndex = index;
                        }
                        else
                        {
                            // Unrecognised format
                            index = indexEnd + 1;
                        }
                    }
                }
            } while (index < formatText.Length);

            // copy remaining text
            if (beginCopyIndex < formatText.Length)
                result.Append(formatText, beginCopyIndex, formatText.Length - beginCopyIndex);

            return result.ToString();
        }

        /// <summary>
        /// Applies the named style override, if one exists, to the font and the text colour. Each
        /// property is changed only when the override supplies it, and with no override nothing
        /// changes. FontWeight is applied before TextStyle, so Bold raises an explicit weight of
        /// 400 to 700 but keeps 900. Normal resets the italic, underline and strike-through flags
        /// but leaves the weight alone. A style outside the four cases leaves the flags as they
        /// were.
        /// </summary>
        private void ApplyFontStyleOverride(string styleOverrideName, Graphics.Font font, ref Colour textColour)
        {
            var style = Enumerations.TextStyle.Normal;
            Colour colour = default(Colour);
            DimensionStyleOverride styleOverride;
            if (_options.TryGetStyleOverride(styleOverrideName, out styleOverride))
            {
                string stringProperty;
                if (styleOverride.TryGetStringProperty("FontName", out stringProperty))
                    font.Name = stringProperty;
                double fontSize;
                if (styleOverride.TryGetSizeProperty("FontSize", out fontSize))
                    font.Height = fontSize * 2834.645669291339;
                double weight;
                if (styleOverride.TryGetDoubleProperty("FontWeight", out weight))
                    font.Weight = weight;
                if (styleOverride.TryGetEnumProperty("TextStyle", ref style))
                {
                    switch (style)
                    {
                        case Enumerations.TextStyle.Normal:
                            font.IsItalic = false;
                            font.IsUnderlined = false;
                            font.IsStrikeThrough = false;
                            break;
                        case Enumerations.TextStyle.Bold:
                            font.IsItalic = false;
                            font.IsUnderlined = false;
                            font.IsStrikeThrough = false;
                            if (font.Weight < 700.0)
                                font.Weight = 700.0;
                            break;
                        case Enumerations.TextStyle.Italics:
                            font.IsItalic = true;
                            font.IsUnderlined = false;
                            font.IsStrikeThrough = false;
                            break;
                        case Enumerations.TextStyle.Underline:
                            font.IsItalic = false;
                            font.IsUnderlined = true;
                            font.IsStrikeThrough = false;
                            break;
                    }
                }

                // textColour is assigned only when the override has a TextColour, so the caller's
                // colour stays otherwise.
                if (styleOverride.TryGetColourProperty("TextColour", _options.ColourParser, ref colour))
                {
                    textColour = colour;
                }
            }
        }


        /// <summary>
        /// Folds the leftmost X of each dimension that has extremities into the caller's running
        /// value, which the caller seeds. An empty collection leaves the value unchanged; the three
        /// methods below follow the same pattern.
        /// </summary>
        private static void UpdateLeftExtremity(DimensionCollection dimensions, ref double extremeLeft)
        {
            foreach (Dimension dimension in dimensions)
                if (dimension.HasExtremities)
                    extremeLeft = Math.Min(dimension.FindExtremity(ExtremityType.Leftmost, true).X, extremeLeft);
        }

        private static void UpdateRightExtremity(DimensionCollection dimensions, ref double extremeRight)
        {
            foreach (Dimension dimension in dimensions)
                if (dimension.HasExtremities)
                    extremeRight = Math.Max(dimension.FindExtremity(ExtremityType.Rightmost, true).X, extremeRight);
        }

        /// <summary>
        /// Top takes the minimum Y and bottom the maximum, so a smaller Y is treated as higher on
        /// the diagram.
        /// </summary>
        private static void UpdateTopExtremity(DimensionCollection dimensions, ref double extremeTop)
        {
            foreach (Dimension dimension in dimensions)
                if (dimension.HasExtremities)
                    extremeTop = Math.Min(dimension.FindExtremity(ExtremityType.Topmost, true).Y, extremeTop);
        }

        private static void UpdateBottomExtremity(DimensionCollection dimensions, ref double extremeBottom)
        {
            foreach (Dimension dimension in dimensions)
                if (dimension.HasExtremities)
                    extremeBottom = Math.Max(dimension.FindExtremity(ExtremityType.Bottommost, true).Y, extremeBottom);
        }

        /// <summary>
        /// Returns the smallest leftmost X over all CAD lines, rectangles, circles and valid
        /// annotations; invalid annotations are skipped. When there are no objects at all,
        /// double.MaxValue is returned.
        /// </summary>
        private double FindLeftExtremityForCadObjects()
        {
            double current = double.MaxValue;
            foreach (CadLine l in _cadLines)
                current = Math.Min(l.FindExtremity(ExtremityType.Leftmost).X, current);
            foreach (CadRectangle r in _cadRectangles)
                current = Math.Min(r.FindExtremity(ExtremityType.Leftmost).X, current);
            foreach (CadCircle c in _cadCircles)
                current = Math.Min(c.FindExtremity(ExtremityType.Leftmost).X, current);
            foreach (CadAnnotation a in _cadAnnotations)
                if (a.IsValid)
                    current = Math.Min(a.FindExtremity(ExtremityType.Leftmost).X, current);
            return current;
        }
    }
}
