/*
 * Answers geometry queries about a truss shape's members, joints, plates, outline segments and
 * moment connections, and draws and measures several kinds of labels. The segment form of
 * TryFindMemberLine picks an edge of a member. Its line-equation form converts that edge.
 * FindStackSegments and TryFindParallelMemberSegment compare members through these lines. Outline
 * segments recorded by AddOutlineSegment are what FindTrussExteriorPoints later reads, so they
 * must be added first. The remaining members draw the jig reference cross, place jack variant
 * labels without overlap, filter member labels by type and add a member's length to a label when
 * it fits.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageRenderer {
    using MathHelper = LormeNix.Reporting.Utilities.MathHelper;
    internal partial class Shape : ILoggable {
        /// <summary>
        /// Collects labelled points for moment connectors. The bottom chord's start and end always
        /// come first, then points from each moment connection whose first two points form a line,
        /// meaning CalcLinePointPoint2 returns above zero. ExactTruss mode and the other mode treat
        /// points off that line differently.
        /// </summary>
        public bool TryFindMomentConnectionPoints(MomentConnectorPoints selectedPoints, out SortedLabelledPoints momentConnectionPoints) {
            bool found = false;
            momentConnectionPoints = new SortedLabelledPoints();
            // The two bottom-chord ends are added in both modes, before any moment connection is
            // examined.
            TryFindPoint(out Vector2 point, out string memberId, TrussPoint.StartOfBottomChord, 2);
            momentConnectionPoints.Add(point, memberId);
            TryFindPoint(out point, out memberId, TrussPoint.EndOfBottomChord, 2);
            momentConnectionPoints.Add(point, memberId);
            if (selectedPoints == MomentConnectorPoints.ExactTruss) {
                foreach (MomentConnection momentConnection in _momentConnections) {
                    // found is set before the line check, so a connection skipped below still
                    // makes the method return true; it is false only when _momentConnections is
                    // empty.
                    found = true;
                    // Indexes 0 and 1 are read before any check, so each connection needs at least
                    // two points.
                    Vector2 start = momentConnection.ConnectionPoints[0];
                    Vector2 end = momentConnection.ConnectionPoints[1];
                    LineEquation2 equation = default(LineEquation2);
                    if (MathHelper.Legacy.CalcLinePointPoint2(ref equation, start, end) <= 0) {
                        continue;
                    }
                    // Points are taken in list order and the loop stops at the first one
                    // IsPointOnLine rejects at tolerance 1.0. Example: with points A, B, C, D and
                    // C off the line, only A and B are added, even if D lies on it.
                    foreach (Vector2 connectionPoint in momentConnection.ConnectionPoints) {
                        if (!MathHelper.Legacy.IsPointOnLine(connectionPoint, equation, 1.0)) {
                            break;
                        }
                        momentConnectionPoints.Add(connectionPoint, momentConnection.MemberId);
                    }
                }
                return found;
            }
            foreach (MomentConnection momentConnection in _momentConnections) {
                found = true;
                Vector2 start = momentConnection.ConnectionPoints[0];
                Vector2 end = momentConnection.ConnectionPoints[1];
                LineEquation2 equation = default(LineEquation2);
                if (MathHelper.Legacy.CalcLinePointPoint2(ref equation, start, end) <= 0) {
                    continue;
                }
                // allPoints records whether every point lies on the line through the first two. On
                // the first miss, end becomes that point so the line can be rebuilt from start to
                // it.
                bool allPoints = true;
                foreach (Vector2 connectionPoint in momentConnection.ConnectionPoints) {
                    if (!MathHelper.Legacy.IsPointOnLine(connectionPoint, equation, 1.0)) {
                        allPoints = false;
                        end = connectionPoint;
                        break;
                    }
                }
                if (!allPoints) {
                    // The rebuilt line runs from the first point to the first off-line point, and
                    // every point on it is added, skipping rather than stopping at misses.
                    // Example: points A, B, C with C off line AB rebuild line AC; A and C are
                    // added, and B only if it lies near AC.
                    if (MathHelper.Legacy.CalcLinePointPoint2(ref equation, start, end) > 0) {
                        foreach (Vector2 connectionPoint in momentConnection.ConnectionPoints) {
                            if (!MathHelper.Legacy.IsPointOnLine(connectionPoint, equation, 1.0)) {
                                continue;
                            }
                            momentConnectionPoints.Add(connectionPoint, momentConnection.MemberId);
                        }
                    }
                } else if (momentConnection.ConnectionPoints.Count > 0) {
                    momentConnectionPoints.Add(momentConnection.ConnectionPoints[0], momentConnection.MemberId);
                }
            }
            return found;
        }

        /// <summary>
        /// Converts the edge segment chosen by the segment overload into a line equation. Success
        /// needs a found segment and any nonzero CalcLinePointPoint2 result.
        /// </summary>
        public bool TryFindMemberLine(string memberId, ObjectLine lineType, out LineEquation2 memberLine) {
            bool output = false;
            memberLine = default(LineEquation2);
            if (TryFindMemberLine(memberId, lineType, out LineSegment2 segment)) {
                output = MathHelper.Legacy.CalcLinePointPoint2(ref memberLine, segment.Start, segment.End) != 0;
            } else {
                // On a failed lookup, memberLine is set to a newly constructed LineEquation2.
                memberLine = new LineEquation2();
            }

            return output;
        }

        /// <summary>
        /// Chooses one straight edge of a member from its outline points, split at End0Points. Any
        /// ObjectLine value other than the four long and short cases returns false with an empty
        /// segment.
        /// </summary>
        public bool TryFindMemberLine(string memberId, ObjectLine lineType, out LineSegment2 segment) {
            segment = new LineSegment2();
            bool found = false;
            Member member = null;
            if (TryFindMemberById(memberId, out member)) {
                switch (lineType) {
                    case ObjectLine.LongTop:
                    case ObjectLine.LongBottom: {
                        // Indexes End0Points - 1 and End0Points must exist, so End0Points has to
                        // be at least 1 and below NumberOfPoints.
                        Vector2 startA = member.Points[0];
                        Vector2 endA = member.Points[member.NumberOfPoints - 1];
                        LineEquation2 lineA = default(LineEquation2);
                        // Candidate A joins the first and last points, and candidate B joins
                        // points End0Points - 1 and End0Points. Both must form valid lines or
                        // nothing is found. LongTop takes the candidate with the smaller line
                        // Distance and LongBottom the larger. On equal distances both pick B.
                        if (MathHelper.Legacy.CalcLinePointPoint2(ref lineA, startA, endA) > 0) {
                            Vector2 startB = member.Points[member.End0Points - 1];
                            Vector2 endB = member.Points[member.End0Points];
                            LineEquation2 lineB = default(LineEquation2);
                            if (MathHelper.Legacy.CalcLinePointPoint2(ref lineB, startB, endB) > 0) {
                                found = true;
                                if (lineType == ObjectLine.LongTop) {
                                    if (lineA.Distance < lineB.Distance) {
                                        segment = new LineSegment2(startA, endA);
                                    } else {
                                        segment = new LineSegment2(startB, endB);
                                    }
                                } else if (lineA.Distance > lineB.Distance) {
                                    segment = new LineSegment2(startA, endA);
                                } else {
                                    segment = new LineSegment2(startB, endB);
                                }
                            }
                        }
                        break;
                    }
                    case ObjectLine.ShortTop:
                    case ObjectLine.ShortBottom: {
                        // Side A runs from point 0 to End0Points - 1 and side B from End0Points to
                        // the last point. Each side is ranked by the larger Y of its two ends.
                        Vector2 startA = member.Points[0];
                        Vector2 endA = member.Points[member.End0Points - 1];
                        Vector2 startB = member.Points[member.End0Points];
                        Vector2 endB = member.Points[member.NumberOfPoints - 1];
                        double topMax = Math.Max(startA.Y, endA.Y);
                        double bottomMax = Math.Max(startB.Y, endB.Y);
                        // ShortTop switches to B when B's maximum Y is lower, and ShortBottom when
                        // it is higher; equal maxima keep A. Example: A ends at Y 10 and 40 (max
                        // 40), B at 5 and 20 (max 20). ShortTop picks B and ShortBottom keeps A.
                        // The chosen segment is not checked for being a valid line.
                        if ((bottomMax < topMax && lineType == ObjectLine.ShortTop) || (bottomMax > topMax && lineType == ObjectLine.ShortBottom)) {
                            startA = startB;
                            endA = endB;
                        }
                        segment = new LineSegment2(startA, endA);
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// For each stacked member, builds a segment from the midpoint of its own edge to the point
        /// where a perpendicular through that midpoint meets the master member's edge line.
        /// Segments are keyed by the pair of joints from GetExtendedJoints. Only the longest
        /// segment per pair is kept. The return value counts distinct pairs and so equals
        /// stackSegments.Count.
        /// </summary>
        public int FindStackSegments(out List<LineSegment2> stackSegments) {
            int count = 0;
            SortedDictionary<JointPair, LineSegment2> segments = new SortedDictionary<JointPair, LineSegment2>();
            ObjectLine primaryObjectLine = ObjectLine.LongTop;
            ObjectLine secondaryObjectLine = ObjectLine.LongBottom;
            int primaryJointId;
            // Both joint ids start at -1 and are overwritten by GetExtendedJoints for every
            // stacked member.
            int secondaryJointId = primaryJointId = -1;
            foreach (Member member in _members) {
                // The line types are reset each iteration so one top chord's swap does not carry
                // into the next member. By default the master's LongTop is matched with the
                // member's LongBottom.
                primaryObjectLine = ObjectLine.LongTop;
                secondaryObjectLine = ObjectLine.LongBottom;
                if (!member.IsStacked) {
                    continue;
                }
                GetExtendedJoints(member, out primaryJointId, out secondaryJointId);
                JointPair pair = new JointPair(primaryJointId, secondaryJointId);
                // The existing entry is looked up before the geometry is computed. pairedSegment
                // is used only when pairExists is true.
                bool pairExists = segments.TryGetValue(pair, out LineSegment2 pairedSegment);
                if (member.MemberType == CutMemberType.TopChord) {
                    primaryObjectLine = ObjectLine.LongBottom;
                    secondaryObjectLine = ObjectLine.LongTop;
                }
                if (TryFindMemberLine(member.MasterMemberId, primaryObjectLine, out LineEquation2 primaryLine) && TryFindMemberLine(member.Id, secondaryObjectLine, out LineSegment2 secondarySegment)) {
                    Vector2 startPoint = secondarySegment.GetParameterPoint(0.5);
                    LineEquation2 primaryEquation = default(LineEquation2);
                    if (MathHelper.Legacy.CalcLinePointPoint2(ref primaryEquation, secondarySegment.Start, secondarySegment.End) != 0) {
                        LineEquation2 perpendicular = default(LineEquation2);
                        // Builds the line through the member edge's midpoint, perpendicular to
                        // that edge. Its intersection with the master's line is the far end; when
                        // the lines do not intersect, the member is skipped.
                        MathHelper.Legacy.CalcLinePerpPoint(ref perpendicular, primaryEquation, startPoint, 0.0);
                        Vector2 endPoint = default(Vector2);
                        if (MathHelper.Legacy.IntersectLines(ref endPoint, perpendicular, primaryLine)) {
                            LineSegment2 stackSegment = new LineSegment2(startPoint, endPoint);
                            // Example: if a pair holds a segment of length 40 and this member
                            // gives 55, the entry is replaced. A segment of 30 would be discarded.
                            // Replacing an entry does not change count.
                            if (pairExists) {
                                double newLength = MathHelper.Legacy.GetDistPointPoint(stackSegment.Start, stackSegment.End);
                                double existingLength = MathHelper.Legacy.GetDistPointPoint(pairedSegment.Start, pairedSegment.End);
                                if (newLength > existingLength) {
                                    segments[pair] = stackSegment;
                                }
                            } else {
                                segments.Add(pair, stackSegment);
                                count++;
                            }
                        }
                    }
                }
            }
            // Values come out in JointPair key order, since SortedDictionary enumerates by sorted
            // key.
            stackSegments = new List<LineSegment2>(segments.Values);
            return count;
        }

        /// <summary>
        /// Returns true as soon as the first joint with the id is found, whatever FindPrimaryMember
        /// writes to the outputs. Without a match, the outputs keep their empty defaults.
        /// </summary>
        public bool TryFindJointMember(int jointId, out string memberId, out CutMemberType memberType, out Member member) {
            memberId = string.Empty;
            memberType = CutMemberType.Unspecified;
            member = null;
            foreach (Joint joint in _joints) {
                if (joint.Id == jointId) {
                    joint.FindPrimaryMember(out memberId, out memberType, out member);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Considers the plate's own joint plus any joint whose centre lies inside the plate
        /// polygon. Keeps the primary member with the greatest length reported by
        /// FindPrimaryMember.
        /// </summary>
        public bool TryFindPlateMember(Plate plate, out string memberId, out CutMemberType memberType, out Member member) {
            memberId = string.Empty;
            memberType = CutMemberType.Unspecified;
            member = null;
            // Starting at int.MinValue lets the first successful joint win. Later joints replace
            // it only with a strictly greater length, so ties keep the earlier member.
            int parentMemberLength = int.MinValue;
            foreach (Joint joint in _joints) {
                if (joint.Id != plate.JointId && !MathHelper.Legacy.IsPointInPolygon(joint.Centre, plate.PolygonPoints, plate.PolygonPoints.Count)) {
                    continue;
                }
                if (joint.FindPrimaryMember(out string jointMemberId, out CutMemberType jointMemberType, out Member jointMember, out int memberLength) && memberLength > parentMemberLength) {
                    memberId = jointMemberId;
                    memberType = jointMemberType;
                    member = jointMember;
                    parentMemberLength = memberLength;
                }
            }
            return member != null;
        }

        /// <summary>
        /// Linear search returning the first joint with the id, or null when none matches.
        /// </summary>
        public Joint FindJoint(int jointId) {
            foreach (Joint joint in _joints) {
                if (joint.Id == jointId) {
                    return joint;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first colon-terminated name in the first joint's member list that also
        /// occurs in the second joint's list, with the colon included. Example: "M1:M2:" and
        /// "M2:M3:" give "M2:". A missing joint leaves its list empty, so the result is empty.
        /// </summary>
        public string FindCommonMember(int firstJointId, int secondJointId) {
            string commonName = string.Empty;
            string firstString = string.Empty;
            string secondString = string.Empty;
            // If several joints share an id, the names of the last one in _joints are kept.
            foreach (Joint memberJoint in _joints) {
                if (memberJoint.Id == firstJointId) {
                    memberJoint.FindAllMemberNames(out firstString);
                }

                if (memberJoint.Id == secondJointId) {
                    memberJoint.FindAllMemberNames(out secondString);
                }
            }

            int startPos = 0;
            int nextPos = firstString.IndexOf(':', startPos);
            // Each pass cuts the text between startPos and the next colon and re-appends the
            // colon. Setting nextPos to -1 ends the loop on the first match, and text after the
            // final colon is never tested.
            while (nextPos >= 0) {
                string memberName = firstString.Substring(startPos, nextPos - startPos) + ":";
                startPos = nextPos + 1;
                if (secondString.IndexOf(memberName) >= 0) {
                    commonName = memberName;
                    nextPos = -1;
                } else {
                    nextPos = firstString.IndexOf(':', startPos);
                }
            }

            return commonName;
        }

        /// <summary>
        /// Returns the first member in _members order whose type matches and whose chosen edge is
        /// parallel to originalSegment within 0.1. The original is rejected when CalcLinePointPoint
        /// returns -1, and a member edge is skipped when it returns 0.
        /// </summary>
        public bool TryFindParallelMemberSegment(CutMemberType memberType, ObjectLine lineType, LineSegment2 originalSegment, bool mustOverlap, out LineSegment2 parallelSegment) {
            LineEquation2 originalEquation = default(LineEquation2);
            if (MathHelper.Legacy.CalcLinePointPoint(ref originalEquation, originalSegment.Start, originalSegment.End, 0.0) != -1) {
                Vector2 originalMid = originalSegment.GetParameterPoint(0.5);
                foreach (Member member in _members) {
                    LineEquation2 memberEquation = default(LineEquation2);
                    if (member.MemberType != memberType || !TryFindMemberLine(member.Id, lineType, out LineSegment2 segment) || MathHelper.Legacy.CalcLinePointPoint(ref memberEquation, segment.Start, segment.End, 0.0) == 0 || !MathHelper.Legacy.AreLinesParallel(originalEquation, memberEquation, 0.1)) {
                        continue;
                    }
                    bool flag = false;
                    // With mustOverlap, the foot of the perpendicular from the original midpoint
                    // onto the member line must lie on the member segment within 0.1. Example:
                    // original from (0,50) to (100,50) has midpoint (50,50) and foot (50,0). A
                    // member from (60,0) to (200,0) fails; one from (0,0) to (80,0) passes.
                    if (mustOverlap) {
                        LineEquation2 perpendicular = default(LineEquation2);
                        MathHelper.Legacy.CalcLinePerpPoint(ref perpendicular, memberEquation, originalMid, 0.0);
                        Vector2 result = default(Vector2);
                        if (MathHelper.Legacy.IntersectLines(ref result, perpendicular, memberEquation) && MathHelper.Legacy.IsPointOnLseg(result, segment.Start, segment.End, 0.1)) {
                            flag = true;
                        }
                    } else {
                        flag = true;
                    }
                    if (flag) {
                        parallelSegment = segment;
                        return true;
                    }
                }
            }
            // Reached when the original segment gives no line or no member qualifies.
            parallelSegment = new LineSegment2();
            return false;
        }
        /// <summary>
        /// Records an outline edge against the member named by data.MemberName. Edges naming an
        /// unknown member are dropped without notice.
        /// </summary>
        public void AddOutlineSegment(IOutline data, Vector2 outlineStartPoint, Vector2 outlineEndPoint) {
            if (TryFindMemberById(data.MemberName, out Member member)) {
                OutlineSegment segment = new OutlineSegment {
                    Member = member,
                    Start = outlineStartPoint,
                    End = outlineEndPoint
                };
                _outlineSegments.Add(segment);
            }
        }
        /// <summary>
        /// Collects both ends of every recorded outline segment whose member type matches, labelled
        /// with that member's id.
        /// </summary>
        public LabelledPointList FindTrussExteriorPoints(CutMemberType memberType) {
            LabelledPointList labelledPoints = new LabelledPointList();
            foreach (OutlineSegment outlineSegment in _outlineSegments) {
                if (outlineSegment.Member.MemberType != memberType) {
                    continue;
                }
                if (memberType == CutMemberType.BottomChord) {
                    // Bottom-chord segments whose ends are near-equal in X at tolerance 0.1 are
                    // left out, so vertical bottom-chord edges add no points.
                    if (!MathHelper.Tolerance.IsNearEqual(outlineSegment.Start.X, outlineSegment.End.X, 0.1)) {
                        labelledPoints.Add(outlineSegment.Start, outlineSegment.Member.Id);
                        labelledPoints.Add(outlineSegment.End, outlineSegment.Member.Id);
                    }
                }
                else {
                    labelledPoints.Add(outlineSegment.Start, outlineSegment.Member.Id);
                    labelledPoints.Add(outlineSegment.End, outlineSegment.Member.Id);
                }
            }
            // For top chords, a bottom-chord segment with near-equal Y ends (tolerance 0.05) is
            // also added when either end lies within 0.05 of some top-chord segment. Its points
            // carry the bottom chord's id.
            if (memberType == CutMemberType.TopChord) {
                foreach (OutlineSegment segment in _outlineSegments) {
                    if (segment.Member.MemberType != CutMemberType.BottomChord || !MathHelper.Tolerance.IsNearEqual(segment.Start.Y, segment.End.Y, 0.05)) {
                        continue;
                    }
                    foreach (OutlineSegment segment2 in _outlineSegments) {
                        if (segment2.Member.MemberType == CutMemberType.TopChord && (MathHelper.Legacy.GetLsegDistFromPoint(segment2.Start, segment2.End, segment.Start) < 0.05 || MathHelper.Legacy.GetLsegDistFromPoint(segment2.Start, segment2.End, segment.End) < 0.05)) {
                            labelledPoints.Add(segment.Start, segment.Member.Id);
                            labelledPoints.Add(segment.End, segment.Member.Id);
                            // Stopping at the first touching top-chord segment adds each
                            // bottom-chord segment at most once here.
                            break;
                        }
                    }
                }
            }
            return labelledPoints;
        }
        /// <summary>
        /// Only bottom and top chords have interior points; any other type returns an empty list.
        /// FindMemberInteriorPoints appends every matching member's points to one shared list.
        /// </summary>
        public LabelledPointList FindTrussInteriorPoints(CutMemberType memberType) {
            LabelledPointList labelledPoints = new LabelledPointList();
            if (memberType != CutMemberType.BottomChord && memberType != CutMemberType.TopChord) {
                return labelledPoints;
            }
            foreach (Member member in _members) {
                if (member.MemberType == memberType) {
                    FindMemberInteriorPoints(member, labelledPoints);
                }
            }
            return labelledPoints;
        }
        /// <summary>
        /// Draws an X at _jigReference whose arms reach the radius at 45 degrees from the centre.
        /// The offset is converted from points to world units through LogicalUnitsPerPoint and
        /// WorldUnitsScale. Size, colour and pen thickness default to _jigRefPointSize, black and
        /// null, and the "Jig reference marker" style override can replace each.
        /// </summary>
        public void DrawJigReferencePoint(OutputContext output) {
            double diameter = _jigRefPointSize;
            Colour colour = Colour.Black;
            double? penThickness = null;
            if (_options.TryGetStyleOverride("Jig reference marker", out DimensionStyleOverride styleOverride)) {
                if (styleOverride.TryGetSizeProperty("FontSize", out double fontSize)) {
                    // Override sizes are multiplied by the fixed factor 2834.645669291339, here
                    // and for LineThickness below.
                    diameter = fontSize * 2834.645669291339;
                }
                if (styleOverride.TryGetColourProperty("LineColour", _options.ColourParser, out Colour lineColour)) {
                    colour = lineColour;
                }
                if (styleOverride.TryGetSizeProperty("LineThickness", out double lineThickness)) {
                    penThickness = lineThickness * 2834.645669291339;
                } else {
                    // Without LineThickness, thickness follows the font weight. An explicit
                    // FontWeight is used first; otherwise Bold gives 700 and anything else 400.
                    // The weight is divided by 400 and converted to points, so 400 gives one
                    // logical unit and 700 gives 1.75.
                    if (!styleOverride.TryGetDoubleProperty("FontWeight", out double fontWeight)) {
                        if (styleOverride.TryGetEnumProperty("TextStyle", out TextStyle textStyle) && textStyle == TextStyle.Bold) {
                            fontWeight = 700.0;
                        }
                        else {
                            fontWeight = 400.0;
                        }
                    }
                    penThickness = OutputContext.ConvertLogicalUnitsToPoints(fontWeight / 400.0);
                }
            }
            // penThickness is passed as null when no style override exists.
            output.SelectPen(PenList.Main, colour, penThickness);
            double angle = Angle.DegreeToRadian(45.0);
            // Example: a diameter of 10 gives radius 5, so each arm ends about 3.54 away in both X
            // and Y before unit scaling.
            double radius = diameter * 0.5;
            Vector2 extent1 = new Vector2(Math.Cos(angle), Math.Sin(angle)) * OutputContext.LogicalUnitsPerPoint * radius / output.WorldUnitsScale;
            Rectangle markerBounds = new Rectangle(_jigReference - extent1, _jigReference + extent1);
            output.MoveToWorldPosition(markerBounds.Origin);
            output.DrawWorldLineTo(markerBounds.Extreme);
            output.MoveToWorldPosition(markerBounds.X, markerBounds.ExtremeY);
            output.DrawWorldLineTo(markerBounds.ExtremeX, markerBounds.Y);
            // Selecting the null pen afterwards leaves no marker pen selected for later drawing.
            output.SelectStockObject(StockObject.NullPen);
        }
        /// <summary>
        /// Returns the centre of the box spanned by the four extremities. Example: leftmost X 0,
        /// rightmost X 1000, topmost Y 200 and bottommost Y 800 give (500, 500).
        /// </summary>
        public Vector2 FindTrussCentre() {
            Vector2 lowest = FindExtremity(ExtremityType.Bottommost);
            Vector2 highest = FindExtremity(ExtremityType.Topmost);
            Vector2 outermost = FindExtremity(ExtremityType.Rightmost);
            Vector2 innermost = FindExtremity(ExtremityType.Leftmost);
            double x = innermost.X + (outermost.X - innermost.X) / 2.0;
            double y = highest.Y + (lowest.Y - highest.Y) / 2.0;
            return new Vector2(x, y);
        }

        /// <summary>
        /// Lays out one label per jack variant, built from _options.VariantText with the quantity
        /// and upper-case name. Each label is rotated along the line from a member line end to the
        /// variant's first point. Text is drawn only when drawText is true, so a false call just
        /// measures. The result starts at VariantTextSize and grows by VariantTextSize for every
        /// overlap shift.
        /// </summary>
        private double CheckVariantText(OutputContext output, Member member, bool drawText) {
            double variantTextSize = _options.VariantTextSize;
            bool past90D = true;
            output.SelectPen(PenList.Main, Colour.Black);
            Vector2 textPosition;
            string text = string.Empty;
            Vector2Collection polygon = null;
            Vector2Collection lastPolygon = null;
            // Bottom chords measure from FindLineEnd(0, false), all other members from
            // FindLineEnd(0, true).
            if (member.MemberType != CutMemberType.BottomChord) {
                past90D = false;
            }
            Vector2 start = past90D ? member.FindLineEnd(0, false) : member.FindLineEnd(0, true);
            bool first = true;
            foreach (JackVariant variant in member.JackVariantPoints) {
                string name = variant.Name.ToUpperInvariant();
                int quantity = variant.Quantity;
                text = string.Format(Diagram.ReplaceFormattingTokens(_options.VariantText, "Quantity", "Name"), quantity, name);
                Vector2 end = !past90D ? variant.Points[0] : variant.Points[0];
                if (!first) {
                    lastPolygon = polygon;
                }
                // Angles strictly between 90 and 270 are turned by 180 before the sign flip, so
                // the label direction always lies in the right half. Example: 120 becomes -300,
                // the same direction as 60, while 30 becomes -30.
                double angle = Angle.RadiansToDegrees(MathHelper.Legacy.GetLsegAngle(start, end));
                if (angle > 90.0 && angle < 270.0) {
                    angle += 180.0;
                    angle *= -1.0;
                }
                else {
                    angle *= -1.0;
                }
                output.GetFont(out Font font, FontList.Standard);
                font.Angle = output.AlterOrientation(angle);
                font.Height = _options.VariantTextSize;
                Font font2 = font.Clone() as Font;
                output.CurrentFont = font2;
                uint alignment;
                // IsInside takes precedence over the bottom-chord case. The chosen flags are used
                // for measuring, shifting and drawing alike.
                if (DefaultMemberTextSettings.IsInside) {
                    alignment = 0x1A;
                } else if (past90D) {
                    alignment = 0xA;
                } else {
                    alignment = 0x2;
                }
                output.TextAlign = alignment;
                output.CalculateTextExtent(text);
                textPosition = end;
                double angleInRadians = angle;
                output.CalculateTextSpace(text, out polygon, textPosition, alignment, angleInRadians);
                if (!first) {
                    // Only the previous label's box is tested. Each overlap moves the position
                    // along the alignment by the distance between the box's second and third
                    // corners, then the box is recomputed.
                    while (MathHelper.Legacy.PolygonOverlap(polygon, lastPolygon)) {
                        output.ShiftPoint(ref textPosition, alignment, angleInRadians, MathHelper.Legacy.GetDistPointPoint(polygon[1], polygon[2]), true);
                        output.CalculateTextSpace(text, out polygon, textPosition, alignment, angleInRadians);
                        variantTextSize += _options.VariantTextSize;
                    }
                }
                if (drawText) {
                    output.DrawWorldText(textPosition.X, textPosition.Y, text);
                }
                // The system font is restored after every label, drawn or not.
                output.SelectStockObject(StockObject.SystemFont);
                first = false;
            }
            output.SelectStockObject(StockObject.NullPen);
            return variantTextSize;
        }

        /// <summary>
        /// Returns true when the filter admits the member's type. All admits every member.
        /// ClosingsOnly, JacksOnly and JoistsOnly admit one type each, and the Mekor and Gabling
        /// filters combine types. Example: JacksWithMekorOnly admits closings and jacks but not
        /// joists. GablingInform3XDwellingsOnly also admits the listed gabling, diagonal, chord,
        /// beam and joist types.
        /// </summary>
        private static bool SuppressMemberLabelForType(Member member, ShowMemberFilter memberTypeFilter) {
            bool showLabel = false;
            bool includesClosings = memberTypeFilter == ShowMemberFilter.ClosingsOnly
                || memberTypeFilter == ShowMemberFilter.JacksWithMekorOnly
                || memberTypeFilter == ShowMemberFilter.JoistsWithMekorOnly
                || memberTypeFilter == ShowMemberFilter.GablingInform6XDwellingsOnly;
            bool includesJacks = memberTypeFilter == ShowMemberFilter.JacksOnly
                || memberTypeFilter == ShowMemberFilter.JacksWithMekorOnly
                || memberTypeFilter == ShowMemberFilter.GablingInform3XDwellingsOnly
                || memberTypeFilter == ShowMemberFilter.GablingInform6XDwellingsOnly;
            bool includesJoists = memberTypeFilter == ShowMemberFilter.JoistsOnly
                || memberTypeFilter == ShowMemberFilter.JoistsWithMekorOnly
                || memberTypeFilter == ShowMemberFilter.GablingInform3XDwellingsOnly
                || memberTypeFilter == ShowMemberFilter.GablingInform6XDwellingsOnly;
            if (includesClosings && member.MemberType == CutMemberType.Closing) {
                showLabel = true;
            } else if (memberTypeFilter == ShowMemberFilter.All) {
                showLabel = true;
            } else if (includesJacks && member.MemberType == CutMemberType.Jack) {
                showLabel = true;
            } else if (includesJoists && member.MemberType == CutMemberType.Joist) {
                showLabel = true;
            } else if (memberTypeFilter == ShowMemberFilter.GablingInform3XDwellingsOnly) {
                CutMemberType type = member.MemberType;
                if (type == CutMemberType.VerticalGabling || type == CutMemberType.Diagonal || type == CutMemberType.GablingStud
                    || type == CutMemberType.Joist || type == CutMemberType.Chord || type == CutMemberType.BeamStud
                    || type == CutMemberType.BeamDiagonal || type == CutMemberType.Strongback || type == CutMemberType.CentreJoist
                    || type == CutMemberType.ExtendedDiagonal) {
                    showLabel = true;
                }
            }
            return showLabel;
        }
        /// <summary>
        /// Appends the member's formatted total length to text when text, a space and the length
        /// together fit within availableLength. Otherwise it tries the length alone, prefixed by
        /// the depth when ShowJustDepth or ShowMemberSize is set. If that does not fit either, text
        /// stays unchanged.
        /// </summary>
        private void AdjustTextForLength(OutputContext output, ref string text, double availableLength, Member member, MemberTextSettings textSettings) {
            FrameOutputContext outputContext = _options.OutputContext;
            // CalculateTotalLength is treated as millimetres and converted to native units before
            // formatting.
            double totalLength = Units.MillimetresToNativeUnits(outputContext, member.CalculateTotalLength());
            string totalLengthText = outputContext.FormatMeasurementValue(totalLength);
            output.GetFont(out Font font, FontList.Standard);
            font.Angle = 0.0;
            font.Height = textSettings.TextSize;
            Font oldFont = output.CurrentFont;
            // Widths are measured in the standard font at angle 0 and TextSize, and the previous
            // current font is restored after each measurement.
            output.CurrentFont = font;
            Size existingSize = output.CalculateTextExtent(text);
            Size spaceSize = output.CalculateTextExtent(" ");
            Size totalLengthSize = output.CalculateTextExtent(totalLengthText);
            output.CurrentFont = oldFont;
            // Example: widths 30 for the text, 2 for the space and 20 for the length sum to 52.
            // With WorldUnitsScale 1 and availableLength 60 the length is appended; at 50 the
            // shorter replacement is tried instead.
            totalLengthSize.Width += existingSize.Width + spaceSize.Width;
            if (totalLengthSize.Width / output.WorldUnitsScale < availableLength) {
                text = text + " " + totalLengthText;
            }
            else {
                string pieceLengthText;
                if (textSettings.ShowJustDepth || textSettings.ShowMemberSize) {
                    string depth = Units.FormatDistance(outputContext, member.Depth);
                    pieceLengthText = $"{depth} {totalLengthText}";
                }
                else {
                    pieceLengthText = totalLengthText;
                }

                output.CurrentFont = font;
                totalLengthSize = output.CalculateTextExtent(pieceLengthText);
                output.CurrentFont = oldFont;
                // Both fit tests are strict, so a width exactly equal to availableLength does not
                // fit.
                if (totalLengthSize.Width / output.WorldUnitsScale < availableLength) {
                    text = pieceLengthText;
                }
            }
        }
    }
}
