/*
 * Geometric queries and edits over a frame's members (_members), joints (_joints) and notches,
 * used by the rest of the Shape class. They order wall members left to right, intersect lines with
 * member outlines, resolve joint members and their end points, classify edges and flip chord
 * types. The methods read the shared _members and _joints lists in their stored order, so when
 * several candidates qualify, that order usually decides which one wins. Member ids are matched
 * ignoring case, while notches are matched to a member id with exact string equality. Members are
 * placed at a joint through their end values. The end-specific code takes polygon points before
 * End0Points for end 1 and from End0Points on for end 2.
 */
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageRenderer.Common.Output;
using LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Fixing;
using LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Labels;
using LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Wood;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Shape : ILoggable
    {
        /// <summary>
        /// Collects the vertical Wall and WallFrameVent members and orders them by the X of their
        /// leftmost extremity, smallest first. Members whose leftmost X values differ by 0.5 or
        /// less count as level and keep their relative order.
        /// </summary>
        private bool TryFindWallMembers(out List<Member> wallMembers)
        {
            wallMembers = new List<Member>();

            bool wallFound = false;

            foreach (Member member in _members)
            {
                if (member.MemberType == CutMemberType.Wall ||
                    member.MemberType == CutMemberType.WallFrameVent)
                {
                    if (member.IsVertical(false))
                    {
                        wallMembers.Add(member);
                    }
                }
            }

            bool isSwap = false;

            if (wallMembers.Count > 0)
            {
                // Each pass scans adjacent pairs from the start. The first out-of-order pair is
                // swapped, which ends the scan, and the do-while starts a fresh pass until one
                // reaches the end with no swap. Example: leftmost X values 10, 3, 7 become 3, 10,
                // 7 on the first pass and 3, 7, 10 on the second, and the third pass finds nothing
                // to swap.
                do
                {
                    int numberOfWallMembers = wallMembers.Count;
                    int swapIndex = 0;
                    int controlIndex = 1;
                    isSwap = false;

                    while (swapIndex < numberOfWallMembers && (controlIndex < numberOfWallMembers && !isSwap))
                    {
                        double wallOneX = wallMembers[swapIndex].GetExtremity(ExtremityType.Leftmost, true).X;
                        double wallTwoX = wallMembers[controlIndex].GetExtremity(ExtremityType.Leftmost, true).X;

                        // Only a lead greater than 0.5 triggers a swap, so a pair at 3.2 and 3.0
                        // stays as it is.
                        if (wallOneX - wallTwoX > 0.5)
                        {
                            isSwap = true;
                        }

                        if (isSwap)
                        {
                            Member swapMember = wallMembers[swapIndex];
                            wallMembers[swapIndex] = wallMembers[controlIndex];
                            wallMembers[controlIndex] = swapMember;
                        }
                        else
                        {
                            // Advancing both indices by one moves the scan to the next adjacent
                            // pair.
                            swapIndex = controlIndex;
                            controlIndex = swapIndex + 1;
                        }
                    }
                }
                while (isSwap);
            }

            return wallFound;
        }

        /// <summary>
        /// Walks every joint that holds the member at end 1 or 2. When start or end is a point of
        /// that joint, it is replaced with the extension the joint computes from the opposite
        /// point. Both points are passed by ref and may be replaced at several joints in turn.
        /// </summary>
        private void FindEdgeExtension(string memberId, ref Vector2 start, ref Vector2 end)
        {
            foreach (Joint joint in _joints)
            {
                int endId;
                int jointId = joint.ContainsJoint(memberId, out endId);

                if (jointId >= 0)
                {
                    // Only end values 1 and 2 are handled; a joint where the member has end value
                    // 0 leaves both points as they are.
                    if (endId == 1 || endId == 2)
                    {
                        int contactId;

                        // The start check runs first, so if start is replaced, the end check below
                        // extends from the new start rather than the one passed in.
                        joint.IsPointPresent(start, endId, jointId, out contactId);

                        // A non-negative contactId means start was found at this joint.
                        if (contactId >= 0)
                        {
                            joint.FindExtension(end, out start);
                        }

                        joint.IsPointPresent(end, endId, jointId, out contactId);

                        if (contactId >= 0)
                        {
                            joint.FindExtension(start, out end);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds pointMember to members and reports whether it was added. In the isExtreme case the
        /// list must already be sorted by MemberPointComparator: BinarySearch finds the slot, and
        /// an entry the comparator treats as equal is rejected with false. Otherwise the member is
        /// appended with no ordering or duplicate check.
        /// </summary>
        private bool InsertPointMember(List<PointMember> members, PointMember pointMember, bool isExtreme)
        {
            if (isExtreme)
            {
                int hitIndex = members.BinarySearch(pointMember, MemberPointComparator.Instance);

                if (hitIndex < 0)
                {
                    // A miss returns the bitwise complement of the insertion index, so ~hitIndex
                    // restores it; for example -3 becomes 2, which keeps the list sorted.
                    members.Insert(~hitIndex, pointMember);
                    return true;
                }
            }
            else
            {
                members.Add(pointMember);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts in place with MemberPolygonComparator; List.Sort is not stable, so members the
        /// comparator ranks equal may change their relative order.
        /// </summary>
        private void SortLeftRight(List<Member> members)
        {
            members.Sort(MemberPolygonComparator.Instance);
        }

        /// <summary>
        /// Convenience overload that runs the full search and drops the id of the member that
        /// supplied the point.
        /// </summary>
        private bool TryFindPolygonIntersect(
            LineEquation2 line,
            CutMemberType memberType,
            bool useHighestPoint,
            bool useHighestMember,
            out Vector2 intersect)
        {
            string union;

            return TryFindPolygonIntersect(
                line,
                memberType,
                useHighestPoint,
                useHighestMember,
                out intersect,
                out union);
        }

        /// <summary>
        /// Intersects line with every edge of each non-vertical member of memberType, including the
        /// closing edge, and reports whether any edge was crossed. With useHighestPoint false the
        /// crossing with the largest Y is kept. With it true the smallest Y is kept, so the code
        /// treats smaller Y as higher. memberId is empty when nothing was crossed. Otherwise it
        /// names the member of the first crossing or, when both flags are set, the member whose
        /// crossing last lowered the kept Y.
        /// </summary>
        public bool TryFindPolygonIntersect(
            LineEquation2 line,
            CutMemberType memberType,
            bool useHighestPoint,
            bool useHighestMember,
            out Vector2 intersectPoint,
            out string memberId)
        {
            // found2 stays true until the first crossing on any member; foundpoint2 is reset for
            // each member and marks that member's first crossing.
            bool found = false;
            bool found2 = true;
            string id = string.Empty;
            intersectPoint = Vector2.Origin;

            foreach (Member member in _members)
            {
                if (member.MemberType == memberType && !member.IsVertical(false))
                {
                    Vector2 intersectPoint2 = Vector2.Origin;
                    bool foundpoint2 = true;
                    for (int i = 0; i < member.Points.Count; i++)
                    {
                        Vector2 p = member.Points[i];
                        // Wrapping next to 0 closes the polygon, so a member with four points
                        // yields four edges.
                        int next = i + 1;
                        if (next >= member.NumberOfPoints)
                        {
                            next = 0;
                        }
                        Vector2 q = member.Points[next];
                        Vector2 point = new Vector2();
                        // IntersectLineLseg reports whether line meets the edge p-q and, when it
                        // does, writes the meeting point into point.
                        bool found3 = Legacy.IntersectLineLseg(ref point, p, q, line);
                        if (found3)
                        {
                            // The very first crossing seeds both the kept point and this member's
                            // secondary point, and fixes id.
                            if (found2)
                            {
                                found2 = false;
                                foundpoint2 = false;
                                intersectPoint = point;
                                intersectPoint2 = point;
                                id = member.Id;
                            }
                            else if (foundpoint2)
                            {
                                foundpoint2 = false;
                                intersectPoint2 = point;

                                if (!useHighestPoint)
                                {
                                    if (point.Y > intersectPoint.Y)
                                    {
                                        intersectPoint = point;
                                    }
                                }
                                else
                                {
                                    if (!useHighestMember)
                                    {
                                        if (point.Y < intersectPoint.Y)
                                        {
                                            intersectPoint = point;
                                        }
                                    }
                                    else
                                    {
                                        if (point.Y < intersectPoint.Y)
                                        {
                                            intersectPoint = point;
                                            id = member.Id;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!useHighestPoint)
                                {
                                    if (point.Y > intersectPoint.Y)
                                    {
                                        intersectPoint = point;
                                    }
                                }
                                else
                                {
                                    if (!useHighestMember)
                                    {
                                        if (point.Y < intersectPoint.Y)
                                        {
                                            intersectPoint = point;
                                        }
                                    }
                                    else
                                    {
                                        if (point.Y < intersectPoint.Y)
                                        {
                                            intersectPoint = point;
                                            id = member.Id;
                                        }

                                        // With both flags set, intersectPoint2 tracks this
                                        // member's crossing with the largest Y.
                                        if (point.Y > intersectPoint2.Y)
                                        {
                                            intersectPoint2 = point;
                                        }
                                    }
                                }
                            }
                            found = true;
                        }
                    }

                    // When this member supplied the kept point, the kept point is swapped for the
                    // member's tracked secondary crossing. Example: a member crossed at Y 10 and
                    // then Y 30 first keeps 10 with id set, tracks 30 in intersectPoint2, and ends
                    // with intersectPoint at Y 30. Later members are compared against this
                    // replaced value.
                    if (useHighestMember)
                    {
                        if (String.Compare(id, member.Id, true) == 0)
                        {
                            intersectPoint = intersectPoint2;
                        }
                    }
                }
            }

            memberId = id;

            return found;
        }

        /// <summary>
        /// Draws each notch whose MemberId equals memberId; the comparison is case-sensitive,
        /// unlike the member lookups elsewhere in this class.
        /// </summary>
        private void DrawNotches(OutputContext output, string memberId)
        {
            foreach (Notch notch in _notches)
            {
                if (notch.MemberId == memberId)
                {
                    notch.Draw(output);
                }
            }
        }

        /// <summary>
        /// Returns true only when some member at the joint is a Bloc with end value 0 and no member
        /// at the joint is a TopChord or BottomChord. Each joint member id is resolved to the first
        /// member in _members with that id, ignoring case.
        /// </summary>
        private bool IsVerticalWebDominant(Joint joint)
        {
            bool hasWeb = false;
            bool hasVerticalWeb = false;
            bool hasVerticalBloc = false;

            for (int index = 0; index < joint.NumberOfMembers; index++)
            {
                string id = joint.MemberIds[index];

                foreach (Member member in _members)
                {
                    if (String.Compare(member.Id, id, true) == 0)
                    {
                        if (member.MemberType == CutMemberType.TopChord)
                        {
                            hasWeb = true;
                            break;
                        }
                        else if (member.MemberType == CutMemberType.BottomChord)
                        {
                            hasVerticalWeb = true;
                            break;
                        }
                        else if (member.MemberType == CutMemberType.Bloc && joint.MemberEnds[index] == 0)
                        {
                            hasVerticalBloc = true;
                            break;
                        }

                        // Any other type still ends the search, so only the first member with a
                        // matching id is examined.
                        break;
                    }
                }
            }

            return !hasWeb && !hasVerticalWeb && hasVerticalBloc;
        }

        /// <summary>
        /// Picks a member id at the joint whose member has memberType, or any type when memberType
        /// is None, following stacked members to their master id. A BottomChord or None request
        /// stops at the first match. A TopChord request stops at the first match that is neither
        /// horizontal nor vertical. Other matches are kept but overwritten by later ones, so the
        /// last of them is returned. Returns false and an empty id when nothing matches.
        /// </summary>
        private bool TryFindMemberId(Joint joint, CutMemberType memberType, out string memberId, out bool isVertical)
        {
            bool foundWeb = false;
            bool foundBlocking = false;
            isVertical = false;
            memberId = string.Empty;

            for (int index = 0; index < joint.NumberOfMembers; index++)
            {
                string id = joint.MemberIds[index];
                bool isWeb = false;
                bool finished = false;

                for (int memberIndex = 0; memberIndex < _members.Count; memberIndex++)
                {
                    Member member = _members[memberIndex];

                    if (String.Compare(member.Id, id, true) == 0)
                    {
                        if (member.MemberType == memberType || memberType == CutMemberType.None)
                        {
                            // A stacked member whose master is another member redirects the
                            // lookup. memberIndex becomes 0 after the loop increment, so the scan
                            // restarts for the master id, and the master must also have the
                            // requested type to be accepted.
                            if (member.IsStacked && String.Compare(member.MasterMemberId, id, true) != 0)
                            {
                                memberIndex = -1;
                                id = member.MasterMemberId;
                            }
                            else
                            {
                                finished = true;
                                memberId = id;
                                // isWeb is true for a member that is neither horizontal nor
                                // vertical; isVertical reaches the caller and reflects the last
                                // accepted match.
                                isWeb = !(member.IsHorizontal() || member.IsVertical(false));
                                isVertical = member.IsVertical(false);
                                break;
                            }
                        }
                    }
                }

                if (finished)
                {
                    if (memberType == CutMemberType.BottomChord ||
                        (memberType == CutMemberType.TopChord && isWeb) ||
                        memberType == CutMemberType.None)
                    {
                        foundWeb = true;
                        break;
                    }
                    else
                    {
                        foundBlocking = true;
                    }
                }
            }

            return foundWeb || foundBlocking;
        }

        /// <summary>
        /// Classifies the single entry of externalEdges as a Left or Right edge by comparing its
        /// EdgePoint X with the midpoint of the X span covered by all Bloc members. The list must
        /// hold at least one entry, and only index 0 is read and written. Example: Bloc members
        /// spanning X 100 to 900 give a midpoint of 500, so an edge point at X 120 is Left and one
        /// at X 500 is Right.
        /// </summary>
        private void SingleEVEdgeCheck(List<EndVerticalInfo> externalEdges)
        {
            bool first = true;
            double min = 0.0d;
            double max = 0.0d;

            foreach (Member member in _members)
            {
                if (member.MemberType == CutMemberType.Bloc)
                {
                    if (first)
                    {
                        // The first Bloc sets min from its leftmost X and max from its rightmost X.
                        min = member.GetExtremity(ExtremityType.Leftmost, true).X;
                        max = member.GetExtremity(ExtremityType.Rightmost, true).X;
                        first = false;
                    }
                    else
                    {
                        min = Math.Min(min, member.GetExtremity(ExtremityType.Leftmost, true).X);
                        max = Math.Max(max, member.GetExtremity(ExtremityType.Rightmost, true).X);
                    }
                }
            }

            // With no Bloc members min and max stay 0, so the midpoint is 0 and only edge points
            // with negative X become Left.
            double avgX = (max + min) / 2.0;

            EndVerticalInfo info = externalEdges[0];

            if (info.EdgePoint.X < avgX)
            {
                info.EdgeType = ExternalEdge.Left;
            }
            else
            {
                info.EdgeType = ExternalEdge.Right;
            }

            // The updated copy is stored back into the list, which is what makes the change
            // visible when EndVerticalInfo is a value type.
            externalEdges[0] = info;
        }

        /// <summary>
        /// Tests the end values of the members at the joint with jointId. AllTerminate is false
        /// when any end value is 0, while AtLeastOneThrough is true only when one is. When no joint
        /// has jointId, or for any other check value, the result is true.
        /// </summary>
        private bool CheckMemberTermination(int jointId, MemberTerminationCheck terminationCheck)
        {
            if (terminationCheck == MemberTerminationCheck.AllTerminate)
            {
                foreach (Joint joint in _joints)
                {
                    if (joint.Id == jointId)
                    {
                        foreach (int i in joint.MemberEnds)
                        {
                            if (i == 0)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else if (terminationCheck == MemberTerminationCheck.AtLeastOneThrough)
            {
                foreach (Joint joint in _joints)
                {
                    if (joint.Id == jointId)
                    {
                        foreach (int i in joint.MemberEnds)
                        {
                            if (i == 0)
                            {
                                return true;
                            }
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies matrix to each member in place through Member.Transform, in list order.
        /// </summary>
        private static void TransformMembers(List<Member> members, Legacy.TransformationMatrix2 matrix)
        {
            foreach (Member member in members)
            {
                member.Transform(matrix);
            }
        }

        /// <summary>
        /// Swaps chord roles in place: a non-vertical TopChord becomes BottomChord, a BottomChord
        /// becomes TopChord, and WebRev becomes TopChord; vertical top chords and other types stay.
        /// The branches are exclusive, so a renamed member is not changed again in the same pass.
        /// Running the method twice does not restore WebRev members: they become TopChord and then
        /// BottomChord.
        /// </summary>
        private void InvertMemberType(List<Member> members)
        {
            foreach (Member member in members)
            {
                if (member.MemberType == CutMemberType.TopChord)
                {
                    if (!member.IsVertical(false))
                    {
                        member.MemberType = CutMemberType.BottomChord;
                    }
                }
                else if (member.MemberType == CutMemberType.BottomChord)
                {
                    member.MemberType = CutMemberType.TopChord;
                }
                else if (member.MemberType == CutMemberType.WebRev)
                {
                    member.MemberType = CutMemberType.TopChord;
                }
            }
        }

        /// <summary>
        /// Builds the unbounded line through the member's FindLineEnd points for index 0 and 1 with
        /// true. Among vertices of other members within 0.5 of that line, the one with the largest
        /// Y is returned. Vertices anywhere along the line count, not only those between the two
        /// ends. Returns false when no line is built or no vertex lies on it.
        /// </summary>
        private bool TryFindFirstContactPoint(Member member, out Vector2 contactPoint)
        {
            bool found = false;

            contactPoint = Vector2.Origin;

            Vector2 a = member.FindLineEnd(0, true);
            Vector2 b = member.FindLineEnd(1, true);

            LineEquation2 line = new LineEquation2();

            // A result of 0 or less from CalcLinePointPoint2 skips the search entirely.
            if (Legacy.CalcLinePointPoint2(ref line, a, b) > 0)
            {
                contactPoint = Vector2.Origin;

                foreach (Member contactMember in _members)
                {
                    // Vertices of the member itself are skipped by id, ignoring case.
                    if (String.Compare(contactMember.Id, member.Id, true) != 0)
                    {
                        foreach (Vector2 point in contactMember.Points)
                        {
                            if (Legacy.IsPointOnLine(point, line, 0.5))
                            {
                                if (found)
                                {
                                    if (point.Y > contactPoint.Y)
                                    {
                                        contactPoint = point;
                                    }
                                }
                                else
                                {
                                    contactPoint = point;
                                }

                                found = true;
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Finds the joint nearest originalPoint that has at least two members and is not a Splice
        /// or BentSplice. It then returns the closest end point among the members that end there.
        /// Only that single nearest joint is searched, so a closer end point at another joint is
        /// not considered. Returns false when no joint qualifies or every eligible member at it has
        /// end value 0.
        /// </summary>
        private bool TryFindNearestPhysicalPoint(Vector2 originalPoint, bool ignoreTopChord, out Vector2 nearestPoint)
        {
            double shortestDistance = -1.0d;
            Joint currentJoint = null;
            bool nearestFound = false;

            nearestPoint = Vector2.Origin;

            foreach (Joint joint in _joints)
            {
                if (joint.NumberOfMembers > 1 && joint.Style != JointType.Splice && joint.Style != JointType.BentSplice)
                {
                    double distance = Legacy.GetDistPointPoint(originalPoint, joint.Centre);

                    // -1 serves as no distance yet, and the strict less-than keeps the first joint
                    // on a tie.
                    if (shortestDistance < 0.0d || distance < shortestDistance)
                    {
                        shortestDistance = distance;
                        currentJoint = joint;
                    }
                }
            }

            if (currentJoint != null)
            {
                shortestDistance = -1.0d;

                for (int memberIndex = 0; memberIndex < currentJoint.NumberOfMembers; ++memberIndex)
                {
                    Member member = currentJoint.Polygons[memberIndex];
                    int jointEnd = currentJoint.MemberEnds[memberIndex];

                    // With ignoreTopChord set, TopChord members are left out; members with end
                    // value 0 at the joint are skipped as well.
                    if (!ignoreTopChord || member.MemberType != CutMemberType.TopChord)
                    {
                        if (jointEnd != 0)
                        {
                            member.FindEndPoints(jointEnd, out Vector2 start, out Vector2 end);

                            double distance = Legacy.GetDistPointPoint(start, originalPoint);

                            // The start point seeds the search for the first eligible member; the
                            // end point is then compared against whatever is kept, so it needs no
                            // -1 check.
                            if (distance < shortestDistance || shortestDistance < 0.0d)
                            {
                                nearestPoint = start;
                                shortestDistance = distance;
                            }

                            distance = Legacy.GetDistPointPoint(end, originalPoint);

                            if (distance < shortestDistance)
                            {
                                shortestDistance = distance;
                                nearestPoint = end;
                            }

                            nearestFound = true;
                        }
                    }
                }
            }

            return nearestFound;
        }

        /// <summary>
        /// Returns the id of the first top or bottom chord whose segment between its FindLineEnd
        /// ends with true, or else with false, passes within 0.1 of point. Returns an empty string
        /// when none does.
        /// </summary>
        private string LocateChord(Vector2 point)
        {
            foreach (Member member in _members)
            {
                if (member.MemberType == CutMemberType.TopChord || member.MemberType == CutMemberType.BottomChord)
                {
                    Vector2 a = member.FindLineEnd(0, true);
                    Vector2 b = member.FindLineEnd(1, true);

                    bool isSimilar = Legacy.IsPointOnLseg(point, a, b, 0.1);

                    // The second edge is tested only when the first one misses.
                    if (!isSimilar)
                    {
                        a = member.FindLineEnd(0, false);
                        b = member.FindLineEnd(1, false);

                        isSimilar = Legacy.IsPointOnLseg(point, a, b, 0.1);
                    }

                    if (isSimilar)
                    {
                        return member.Id;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds to labelledPoints both points of each consecutive pair on the member polygon whose
        /// X values are within 0.1, which are the near-vertical edges. With isEnd0 the pairs start
        /// before index numberOfPoints - 1; otherwise they run from End0Points up to the last
        /// point. Neither branch tests the closing edge, and Add is called twice for a point shared
        /// by two such edges. Example: (5, 0) and (5.05, 40) differ by 0.05 in X, so both are added
        /// with the member id.
        /// </summary>
        private void AddDoubleCut(bool isEnd0, int numberOfPoints, LabelledPointList labelledPoints, Member member)
        {
            if (isEnd0)
            {
                for (int index = 0; index < numberOfPoints - 1; index++)
                {
                    if (Tolerance.IsNearEqual(member.Points[index].X, (member.Points[index + 1].X), 0.1))
                    {
                        labelledPoints.Add(member.Points[index], member.Id);
                        labelledPoints.Add(member.Points[index + 1], member.Id);
                    }
                }
            }
            else
            {
                int max = member.NumberOfPoints - 1;

                for (int index = member.End0Points; index < max; index++)
                {
                    if (Tolerance.IsNearEqual(member.Points[index].X, member.Points[index + 1].X, 0.1))
                    {
                        labelledPoints.Add(member.Points[index], member.Id);
                        labelledPoints.Add(member.Points[index + 1], member.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first member whose id matches ignoring case, or false with member set to
        /// null.
        /// </summary>
        internal bool TryFindMemberById(string memberId, out Member member)
        {
            foreach (Member checkMember in _members)
            {
                if (String.Compare(checkMember.Id, memberId, true) == 0)
                {
                    member = checkMember;
                    return true;
                }
            }

            member = null;
            return false;
        }

        /// <summary>
        /// Starts from the member's own start and end joint ids. Where the joint style is
        /// StackSplice, the id is replaced with the end joint of the other splice member. Only one
        /// hop is taken per end.
        /// </summary>
        private void GetExtendedJoints(Member member, out int startJoint, out int endJoint)
        {
            startJoint = member.StartJointId;
            endJoint = member.EndJointId;

            if (FindJointStyle(startJoint) == JointType.StackSplice)
            {
                FindExtendedJoint(member, ref startJoint);
            }

            if (FindJointStyle(endJoint) == JointType.StackSplice)
            {
                FindExtendedJoint(member, ref endJoint);
            }
        }

        /// <summary>
        /// Only the first joint with the id is used. Because endJoint is passed as an out argument,
        /// it takes whatever the callee writes even if that lookup fails; when no joint has the id,
        /// it is left unchanged.
        /// </summary>
        private void FindExtendedJoint(Member member, ref int endJoint)
        {
            foreach (Joint joint in _joints)
            {
                if (joint.Id == endJoint)
                {
                    joint.TryGetOtherSpliceMemberEndJoint(member, out endJoint);
                    break;
                }
            }
        }

        /// <summary>
        /// Picks whichever of the member's two edges lies farther from _apex, measured as an
        /// absolute distance, and writes that edge to start and end. With found lines the edges are
        /// MemberLines[0] and MemberLines[1], and true means MemberLines[0] is farther. Otherwise
        /// they come from FindLineEnd, and true means the edge built with the true flag is farther.
        /// A tie selects the other edge and returns false.
        /// </summary>
        private bool FindFurthestEdgeFromApex(Member member, out Vector2 start, out Vector2 end)
        {
            bool firstEdgeIsFurthest = true;

            if (member.HasFoundLines)
            {
                double dist1 = Math.Abs(Legacy.GetLineDistAbovePoint(member.MemberLines[0].Line, _apex));
                double dist2 = Math.Abs(Legacy.GetLineDistAbovePoint(member.MemberLines[1].Line, _apex));

                if (dist1 > dist2)
                {
                    start = member.MemberLines[0].Segment.Start;
                    end = member.MemberLines[0].Segment.End;
                    firstEdgeIsFurthest = true;
                }
                else
                {
                    start = member.MemberLines[1].Segment.Start;
                    end = member.MemberLines[1].Segment.End;
                    firstEdgeIsFurthest = false;
                }
            }
            else
            {
                Vector2 first0 = member.FindLineEnd(0, false);
                Vector2 first1 = member.FindLineEnd(1, false);
                Vector2 second0 = member.FindLineEnd(0, true);
                Vector2 second1 = member.FindLineEnd(1, true);

                double dist1 = Math.Abs(Legacy.GetLsegDistAbovePoint(second0, second1, _apex));
                double dist2 = Math.Abs(Legacy.GetLsegDistAbovePoint(first0, first1, _apex));

                if (dist1 > dist2)
                {
                    start = second0;
                    end = second1;
                    firstEdgeIsFurthest = true;
                }
                else
                {
                    start = first0;
                    end = first1;
                    firstEdgeIsFurthest = false;
                }
            }

            return firstEdgeIsFurthest;
        }

        /// <summary>
        /// Returns the midpoint of the widest gap between consecutive joint base points along the
        /// member. Base points come from joints that IsOfType matches to the member's type and id
        /// and that have found points. They are projected onto the member's line and placed along
        /// it, then sorted. The origin is returned when fewer than two points are found.
        /// </summary>
        private Vector2 FindCentreOfLargestPanel(Member member)
        {
            // The capacity of two per joint is only a starting size; at most one point is added
            // per joint.
            List<Vector2> points = new List<Vector2>(_joints.Count * 2);

            Vector2 result = Vector2.Origin;

            foreach (Joint joint in _joints)
            {
                if (joint != null)
                {
                    if (joint.IsOfType(member.MemberType, member.Id))
                    {
                        if (joint.FoundPoints)
                        {
                            points.Add(joint.FindBasePoint(FrameImageHelper.Settings.JointPoint.OriginalBase));
                        }
                    }
                }
            }

            if (points.Count > 1)
            {
                Vector2 lineStart = member.FindLineEnd(0, true);
                Vector2 lineEnd = member.FindLineEnd(1, true);
                LineEquation2 lineEq1 = new LineEquation2();
                LineEquation2 lineEq2 = new LineEquation2();

                // Points are projected only when CalcLinePointPoint returns a non-zero result.
                if (Legacy.CalcLinePointPoint(ref lineEq1, lineStart, lineEnd, 0.0) != 0)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        points[i] = Legacy.PerpendicularProjectionOntoLine(points[i], lineEq1);
                    }
                }

                List<PointDistancePair> pointDistPairs = new List<PointDistancePair>();

                foreach (Vector2 point in points)
                {
                    // Each point's position along the member is taken from the Distance of the
                    // perpendicular line CalcLinePerpPointD computes through it.
                    Legacy.CalcLinePerpPointD(ref lineEq2, lineEq1, point, 0.0);
                    pointDistPairs.Add(new PointDistancePair(lineEq2.Distance, point));
                }

                pointDistPairs.Sort();

                Vector2 mostvert = Vector2.Origin;
                double bestvdist = -1.0;
                bool reject = true;
                PointDistancePair lastV = new PointDistancePair();

                // The first entry only seeds lastV. Each later entry is paired with its
                // predecessor and the gap between their absolute distances is measured, and the
                // midpoint of the largest gap wins, the first one on a tie. Example: distances 0,
                // 100, 350 and 400 give gaps 100, 250 and 50, so the result lies halfway between
                // the points at 100 and 350.
                foreach (PointDistancePair vdist in pointDistPairs)
                {
                    if (reject == true)
                    {
                        reject = false;
                        lastV = vdist;
                        continue;
                    }

                    Vector2 testVert = (vdist.Point + lastV.Point) / 2.0;
                    double tdist = Math.Abs(Math.Abs(vdist.Distance) - Math.Abs(lastV.Distance));
                    if (bestvdist < 0.0 || tdist > bestvdist)
                    {
                        mostvert = testVert;
                        bestvdist = tdist;
                    }

                    lastV = vdist;
                }

                result = mostvert;
            }

            return result;
        }

        /// <summary>
        /// For a TopChord (edge from FindLineEnd with true) or a BottomChord (with false), adds one
        /// outline point for each end whose joint is not a Splice, end point first, then start
        /// point. An end already cut against another member is added as is; otherwise
        /// FindInteriorPoint picks a point on the edge toward the other end. Other member types add
        /// nothing.
        /// </summary>
        private void FindMemberInteriorPoints(Member member, LabelledPointList outlines)
        {
            switch (member.MemberType)
            {
                case CutMemberType.TopChord:
                    Vector2 start = member.FindLineEnd(0, true);
                    Vector2 end = member.FindLineEnd(1, true);
                    Vector2 testPoint = end;

                    if (FindJointStyle(member.Id, testPoint) != JointType.Splice)
                    {
                        if (!MemberHasEndCutAtPoint(member, end))
                        {
                            testPoint = FindInteriorPoint(member, end, start);
                        }

                        outlines.Add(testPoint, member.Id);
                    }

                    testPoint = start;
                    if (FindJointStyle(member.Id, testPoint) != JointType.Splice)
                    {
                        if (!MemberHasEndCutAtPoint(member, start))
                        {
                            testPoint = FindInteriorPoint(member, start, end);
                        }

                        outlines.Add(testPoint, member.Id);
                    }
                    break;
                case CutMemberType.BottomChord:
                    start = member.FindLineEnd(0, false);
                    end = member.FindLineEnd(1, false);
                    testPoint = end;

                    if (FindJointStyle(member.Id, testPoint) != JointType.Splice)
                    {
                        if (!MemberHasEndCutAtPoint(member, end))
                        {
                            testPoint = FindInteriorPoint(member, end, start);
                        }

                        outlines.Add(testPoint, member.Id);
                    }

                    testPoint = start;
                    if (FindJointStyle(member.Id, testPoint) != JointType.Splice)
                    {
                        if (!MemberHasEndCutAtPoint(member, start))
                        {
                            testPoint = FindInteriorPoint(member, start, end);
                        }

                        outlines.Add(testPoint, member.Id);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true when point is within 0.1 of a vertex of the member's end edge at a joint it
        /// shares with other members. Both vertices of that end edge must also lie within 0.1 of a
        /// single edge of another member there, closing edge included. End 1 uses points 0 and 1;
        /// end 2 uses points End0Points and End0Points + 1. End value 0 is never checked.
        /// </summary>
        private bool MemberHasEndCutAtPoint(Member member, Vector2 point)
        {
            foreach (Joint joint in _joints)
            {
                int index;

                // ContainsJoint returns -1 when the member is not at the joint, and index receives
                // the member's end value there. Joints with one member have nothing to cut against
                // and are skipped.
                if (joint.ContainsJoint(member.Id, out index) != -1 && joint.NumberOfMembers > 1)
                {
                    bool foundPointOnMember = false;
                    Vector2 edge1 = Vector2.Origin, edge2 = Vector2.Origin;

                    if (index > 0)
                    {
                        int index_start = index == 1 ? 0 : member.End0Points;

                        // Guards against an end edge that would run past the last point.
                        if (index_start + 1 < member.NumberOfPoints)
                        {
                            edge1 = member.Points[index_start];
                            edge2 = member.Points[index_start + 1];

                            if (Legacy.GetDistPointPoint(point, edge1) < 0.1 ||
                                Legacy.GetDistPointPoint(point, edge2) < 0.1)
                            {
                                foundPointOnMember = true;
                            }
                        }
                    }

                    if (foundPointOnMember)
                    {
                        for (int i = 0; i < joint.Polygons.Count; i++)
                        {
                            Member checkMember = joint.Polygons[i];

                            index = joint.MemberEnds[i];

                            if (checkMember != member)
                            {
                                int numberOfPoints = checkMember.NumberOfPoints;

                                for (int j = 0; j + 1 < numberOfPoints; j++)
                                {
                                    Vector2 a = checkMember.Points[j];
                                    Vector2 b = checkMember.Points[j + 1];

                                    if (Legacy.IsPointOnLseg(edge1, a, b, 0.1) && Legacy.IsPointOnLseg(edge2, a, b, 0.1))
                                    {
                                        return true;
                                    }
                                }

                                // The closing edge from the last point back to the first is tested
                                // separately, since the loop above stops before it.
                                if (numberOfPoints > 0)
                                {
                                    Vector2 a = checkMember.Points[0];
                                    Vector2 b = checkMember.Points[numberOfPoints - 1];

                                    if (Legacy.IsPointOnLseg(edge1, a, b, 0.1) && Legacy.IsPointOnLseg(edge2, a, b, 0.1))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the neighbouring member nearest to start, then returns the vertex in its end
        /// region that lies within 0.1 of the segment from start to end and farthest from start.
        /// The neighbour is the horizontal or vertical member, other than member, at any joint
        /// holding member, whose end there lies closest to start. Returns start when no such vertex
        /// exists.
        /// </summary>
        private Vector2 FindInteriorPoint(Member member, Vector2 start, Vector2 end)
        {
            double shortestDistance = double.MaxValue;

            Member shortestMember = null;
            int shortestIndex = -1;

            Vector2 outlinePoint = start;

            // Locate the polygon closest to the original edge
            // and find the actual member edge on that polygon.
            foreach (Joint joint in _joints)
            {
                int index;

                if (joint.ContainsJoint(member.Id, out index) != -1)
                {
                    for (int i = 0; i < joint.Polygons.Count; i++)
                    {
                        Member checkMember = joint.Polygons[i];

                        if (checkMember != member)
                        {
                            if (checkMember.IsHorizontal() || checkMember.IsVertical(false))
                            {
                                // Each candidate is measured from its own end at this joint, as
                                // MemberEnds gives it, to start.
                                double distance = checkMember.CalculateDistanceFromPolyEndToPoint(joint.MemberEnds[i], start);

                                if (distance < shortestDistance)
                                {
                                    shortestMember = checkMember;
                                    shortestIndex = joint.MemberEnds[i];
                                    shortestDistance = distance;
                                }
                            }
                        }
                    }
                }
            }

            // A neighbour found only with end value 0 is not scanned, and start is returned.
            if (shortestMember != null && shortestIndex > 0)
            {
                int index_start = shortestMember.End0Points;
                // shortestDistance is reused as the largest distance so far, starting at
                // double.MinValue so the first qualifying vertex always wins.
                shortestDistance = double.MinValue;

                // End 1 scans the vertices before End0Points and end 2 those from End0Points on.
                // Example: with start (0, 0), end (100, 0) and candidates (12, 0.05) and (30, 0),
                // both lie on the segment and (30, 0) is farther, so it is returned.
                if (shortestIndex == 1)
                {
                    for (int i = 0; i < index_start; i++)
                    {
                        Vector2 point = shortestMember.Points[i];
                        double distance = Legacy.GetDistPointPoint(start, point);

                        if (distance > shortestDistance && Legacy.IsPointOnLseg(point, start, end, 0.1))
                        {
                            outlinePoint = point;
                            shortestDistance = distance;
                        }
                    }
                }
                else
                {
                    for (int i = index_start; i < shortestMember.NumberOfPoints; i++)
                    {
                        Vector2 point = shortestMember.Points[i];
                        double distance = Legacy.GetDistPointPoint(start, point);

                        if (distance > shortestDistance && Legacy.IsPointOnLseg(point, start, end, 0.1))
                        {
                            outlinePoint = point;
                            shortestDistance = distance;
                        }
                    }
                }
            }

            return outlinePoint;
        }

        /// <summary>
        /// Returns true when value falls inside any range, bounds inclusive, so 5 is in a range of
        /// 1 to 5. A null or empty array places no restriction and also returns true.
        /// </summary>
        private static bool IsInRange(int value, IntegerRange[] ranges)
        {
            if (ranges == null || ranges.Length < 1)
            {
                return true;
            }

            foreach (IntegerRange range in ranges)
            {
                if (value >= range.Minimum && value <= range.Maximum)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a Bloc with IsMaterialPosi to EVPosi, and a Special member on layer 1 to Strongback
        /// or on layer -1 to Strut. Every other member gets None, including Special members on
        /// other layers.
        /// </summary>
        private MemberTypeSpecialization FindMemberTypeSpecialization(Member member)
        {
            MemberTypeSpecialization specialization = MemberTypeSpecialization.None;

            switch (member.MemberType)
            {
                case CutMemberType.Bloc:
                    if (member.IsMaterialPosi)
                    {
                        specialization = MemberTypeSpecialization.EVPosi;
                    }
                    break;
                case CutMemberType.Special:
                    if (member.LayerId == 1)
                    {
                        specialization = MemberTypeSpecialization.Strongback;
                    }
                    else if (member.LayerId == -1)
                    {
                        specialization = MemberTypeSpecialization.Strut;
                    }
                    break;
            }

            return specialization;
        }
    }
}
