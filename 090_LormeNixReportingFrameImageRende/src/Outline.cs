/*
 * Builds and edits a truss outline as a list of straight edges, each tagged with a cut member
 * type, then draws it and reports its key points. AddLine joins a new segment onto an existing
 * collinear edge that shares an endpoint, so the list holds merged runs rather than every piece.
 * AddApex can add top chord edges from a peak to the nearest edge ends on each side,
 * ConnectHorizontals stretches level edges out to the edges they meet, and ApplyOffset shifts
 * edges vertically. The Find methods read extremes, the apex, level edge ends and gable vent
 * corners from the same list, so their results depend on which edits ran first.
 */
namespace LormeNix.Reporting.FrameImageRenderer {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using LormeNix.Reporting.FrameImageHelper.FrameData;
    using LormeNix.Reporting.FrameImageHelper.Settings;
    using LormeNix.Reporting.Utilities.GraphicsHelper;
    using LormeNix.Reporting.Utilities.MathHelper;

    internal class Outline : ILoggable {
        #region Attributes

        /// <summary>
        /// Edges are structs, so every method that changes one copies it out, edits the copy and
        /// stores it back at the same index; editing the loop variable alone would leave the list
        /// unchanged.
        /// </summary>
        private List<Edge> _edges;
        /// <summary>
        /// Pen colour for Draw, set only in the constructor and otherwise just written to the log.
        /// </summary>
        private Colour _colour;
        /// <summary>
        /// Apex from the last AddApex call; FindApexPoint returns it only while _isApexUsed is
        /// true.
        /// </summary>
        private Vector2 _apex;
        /// <summary>
        /// True only when that apex lies on the line through at least one edge.
        /// </summary>
        private bool _isApexUsed;

        #endregion Attributes Region
        #region Lifecycle Region

        public Outline() {
            _colour = new Colour(255, 0, 0);
            _edges = new List<Edge>();
            _isApexUsed = false;
            _apex = Vector2.Origin;
        }

        #endregion Lifecycle Region
        #region Methods Region

        /// <summary>
        /// Scans every edge once and keeps the most extreme endpoint for the requested side; with
        /// no edges it returns Vector2.Origin. Comparisons are strict, so on ties the earlier edge
        /// wins.
        /// </summary>
        public Vector2 FindExtremity(ExtremityType extremityType) {
            var extremity = Vector2.Origin;
            // Despite its name, this turns true once the first point has been taken; until then
            // any point is accepted, so Origin never competes.
            var isFirst = false;

            foreach (var edge in _edges) {
                Vector2 point;

                switch (extremityType)
                {
                    case ExtremityType.Leftmost:
                        {
                            point = edge.GetLeftmostPoint();

                            if (false == isFirst) {
                                isFirst = true;
                                extremity = point;
                            }
                            else if (point.X < extremity.X) {
                                extremity = point;
                            }

                            break;
                        }

                        case ExtremityType.Rightmost:
                        {
                            point = edge.GetRightmostPoint();

                            if (false == isFirst) {
                                isFirst = true;
                                extremity = point;
                            }
                            else if (point.X > extremity.X) {
                                extremity = point;
                            }

                            break;
                        }

                        // Topmost wants the smallest Y, matching Edge.GetHighestPoint.
                        case ExtremityType.Topmost:
                        {
                            point = edge.GetHighestPoint();

                            if (false == isFirst) {
                                isFirst = true;
                                extremity = point;
                            }
                            else if (point.Y < extremity.Y) {
                                extremity = point;
                            }

                            break;
                        }

                        // Handles the bottommost request and any other enum value; Y grows
                        // downward, so the largest Y wins.
                        default:
                        {
                            point = edge.GetLowestPoint();

                            if (false == isFirst) {
                                isFirst = true;
                                extremity = point;
                            }
                            else if (point.Y > extremity.Y) {
                                extremity = point;
                            }

                            break;
                        }
                   
                }
            }

            return extremity;
        }

        /// <summary>
        /// When this is true, FindExtremity and FindApexPoint return Origin.
        /// </summary>
        public bool IsEmpty() {
            return _edges.Count < 1;
        }

        /// <summary>
        /// Either appends the segment as a new edge or stretches a collinear edge it touches.
        /// Example: existing (0,0)-&gt;(10,0) and new (10,0)-&gt;(20,0) share an angle, and the
        /// existing End matches the new Start, so the existing edge becomes (0,0)-&gt;(20,0) and
        /// nothing is appended.
        /// </summary>
        public void AddLine(CutMemberType memberType, Vector2 startPoint, Vector2 endStart) {
            var edge = new Edge();
            edge.MemberType = memberType;
            edge.Start = startPoint;
            edge.End = endStart;

            var edgeAngle = Legacy.GetLsegAngle(edge.Start, edge.End);
            var isMerged = false;

            // The loop stops at the first merge, so a segment touching two collinear edges extends
            // only one of them and does not join the two.
            for (var i = 0; i < _edges.Count && !isMerged; i++) {
                var tempEdge = _edges[i];

                // Angles must agree within 0.01 and endpoints within a distance of 1.0. The
                // touching end is replaced by the new segment's far end, so the merged edge spans
                // both.
                if (Tolerance.IsNearEqual(Legacy.GetLsegAngle(tempEdge.Start, tempEdge.End), edgeAngle, 0.01)) {
                    if (Legacy.AreSamePoint(tempEdge.Start, edge.Start, 1.0)) {
                        isMerged = true;
                        tempEdge.Start = edge.End;
                    }
                    else if (Legacy.AreSamePoint(tempEdge.End, edge.Start, 1.0)) {
                        isMerged = true;
                        tempEdge.End = edge.End;
                    }
                    else if (Legacy.AreSamePoint(tempEdge.Start, edge.End, 1.0)) {
                        isMerged = true;
                        tempEdge.Start = edge.Start;
                    }
                    else if (Legacy.AreSamePoint(tempEdge.End, edge.End, 1.0)) {
                        isMerged = true;
                        tempEdge.End = edge.Start;
                    }

                    if (isMerged) {
                        _edges[i] = tempEdge;
                    }
                }
            }

            if (false == isMerged) {
                _edges.Add(edge);
            }
        }

        /// <summary>
        /// The Main pen is selected in the outline colour for the edges, then the stock black pen,
        /// so later drawing by the caller is black.
        /// </summary>
        public void Draw(OutputContext output) {
            output.SelectPen(PenList.Main, _colour);
            DrawGableOutline(output);
            output.SelectStockObject(StockObject.BlackPen);
        }

        /// <summary>
        /// Returns the stored apex when AddApex found it on an edge line; otherwise the highest end
        /// of any edge (smallest Y, earlier edge on ties), or Origin when there are no edges.
        /// </summary>
        public Vector2 FindApexPoint() {
            Vector2 point;

            if (_isApexUsed) {
                point = _apex;
            }
            else {
                var isFirst = true;
                point = Vector2.Origin;

                foreach (var edge in _edges) {
                    var tempPoint = edge.GetHighestPoint();

                    if (isFirst) {
                        isFirst = false;
                        point = tempPoint;
                    }
                    else if (tempPoint.Y < point.Y) {
                        point = tempPoint;
                    }
                }
            }

            return point;
        }

        /// <summary>
        /// Records the apex, and when it lies on the line through some edge, adds top chord edges
        /// from it to the nearest edge end on each side.
        /// </summary>
        public void AddApex(Vector2 apex) {
            _apex = apex;
            _isApexUsed = false;
            var line = new LineEquation2();

            foreach (var edge in _edges) {
                // The point is tested against the infinite line through the edge, not the segment
                // itself; an edge for which CalcLinePointPoint2 returns 0 is skipped.
                if ((0 != Legacy.CalcLinePointPoint2(ref line, edge.Start, edge.End)) && Legacy.IsPointOnLine(_apex, line)) {
                    _isApexUsed = true;
                    break;
                }
            }

            if (_isApexUsed) {
                var leftPoint = apex;
                var rightPoint = apex;
                // A distance near zero (within 0.1) marks a side as not yet found, so the first
                // end on that side is taken unconditionally.
                var minDistanceLeft = 0.0;
                var minDistanceRight = 0.0;
                var isDone = false;

                for (var i = 0; i < _edges.Count && !isDone; i++) {
                    var edge = _edges[i];
                    var distanceToStart = Legacy.GetDistPointPoint(apex, edge.Start);
                    var distanceToEnd = Legacy.GetDistPointPoint(apex, edge.End);
                    var isCloserToStart = distanceToStart < distanceToEnd;

                    // If the apex already coincides with an edge end (within 0.5), the search
                    // stops and no chords are added.
                    if (Tolerance.IsNearZero(distanceToStart, 0.5) || Tolerance.IsNearZero(distanceToEnd, 0.5)) {
                        isDone = true;
                        continue;
                    }

                    // Only the nearer end of each edge competes. Example: apex (50,0) and edge
                    // (20,30)->(40,10) give distances of about 42.4 and 14.1, so (40,10) is this
                    // edge's candidate for the left side.
                    var distance = isCloserToStart ? distanceToStart : distanceToEnd;
                    var extremePoint = isCloserToStart ? edge.Start : edge.End;

                    // Ends strictly left of the apex compete for the left side; ends with the same
                    // or a greater X go to the right side.
                    if (extremePoint.X < apex.X) {
                        if (Tolerance.IsNearZero(minDistanceLeft, 0.1)) {
                            minDistanceLeft = distance;
                            leftPoint = extremePoint;
                        }
                        else if (minDistanceLeft > distance) {
                            minDistanceLeft = distance;
                            leftPoint = extremePoint;
                        }
                    }
                    else {
                        if (Tolerance.IsNearZero(minDistanceRight, 0.1)) {
                            minDistanceRight = distance;
                            rightPoint = extremePoint;
                        }
                        else if (minDistanceRight > distance) {
                            minDistanceRight = distance;
                            rightPoint = extremePoint;
                        }
                    }
                }

                // A side with no end found keeps the apex as its point, so AddLine then gets a
                // zero-length segment. Both chords go through AddLine, so either may merge into a
                // collinear edge it touches instead of being appended.
                if (false == isDone) {
                    AddLine(CutMemberType.TopChord, apex, leftPoint);
                    AddLine(CutMemberType.TopChord, apex, rightPoint);
                }
            }
        }

        /// <summary>
        /// Extends each level edge along its own Y to the nearest point beyond each of its ends
        /// where another edge crosses that level. Example: edge (2,5)-&gt;(8,5), with other edges
        /// crossing Y=5 at X=0, 1 and 10, becomes (1,5)-&gt;(10,5). Edges updated earlier in the
        /// pass are seen by later ones.
        /// </summary>
        public void ConnectHorizontals() {
            for (var outerLoop = 0; outerLoop < _edges.Count; outerLoop++) {
                var edge = _edges[outerLoop];

                // The level test uses IsNearEqual's default tolerance, unlike the 1.0 tolerance in
                // FindHorizontalEnds.
                if (false == Tolerance.IsNearEqual(edge.Start.Y, edge.End.Y)) {
                    continue;
                }

                var leftPoint = Vector2.Origin;
                var rightPoint = Vector2.Origin;
                LineEquation2 line = new LineEquation2();
                Legacy.CalcLineHorz(ref line, edge.Start.Y);
                var isLeftFirst = true;
                var isRightFirst = true;

                for (var innerLoop = 0; innerLoop < _edges.Count; innerLoop++) {
                    if (innerLoop == outerLoop) {
                        continue;
                    }

                    var otherEdge = _edges[innerLoop];
                    Vector2 intersectionPoint = default(Vector2);

                    // Only crossings within the other edge's segment count; crossings between this
                    // edge's own ends are ignored below.
                    if (false == Legacy.IntersectLineLseg(ref intersectionPoint, otherEdge.Start, otherEdge.End, line)) {
                        continue;
                    }

                    if ((intersectionPoint.X < edge.Start.X) && (intersectionPoint.X < edge.End.X)) {
                        if (isLeftFirst) {
                            leftPoint = intersectionPoint;
                            isLeftFirst = false;
                        }
                        else if (intersectionPoint.X > leftPoint.X) {
                            leftPoint = intersectionPoint;
                        }
                    }
                    else if ((intersectionPoint.X > edge.Start.X) && (intersectionPoint.X > edge.End.X)) {
                        if (isRightFirst) {
                            rightPoint = intersectionPoint;
                            isRightFirst = false;
                        }
                        else if (intersectionPoint.X < rightPoint.X) {
                            rightPoint = intersectionPoint;
                        }
                    }
                }

                // The left end is the endpoint with the smaller X. When both ends share an X, End
                // is the one moved, on both sides.
                if (false == isLeftFirst) {
                    if (edge.Start.X < edge.End.X) {
                        edge.Start = leftPoint;
                    }
                    else {
                        edge.End = leftPoint;
                    }
                }

                if (false == isRightFirst) {
                    if (edge.Start.X > edge.End.X) {
                        edge.Start = rightPoint;
                    }
                    else {
                        edge.End = rightPoint;
                    }
                }

                _edges[outerLoop] = edge;
            }
        }

        /// <summary>
        /// Collects both ends of every edge whose ends differ in Y by at most 1.0, in edge order,
        /// keeping duplicates where edges share ends.
        /// </summary>
        public void FindHorizontalEnds(out Vector2Collection points) {
            points = new Vector2Collection();

            foreach (var edge in _edges) {
                if (Tolerance.IsNearEqual(edge.Start.Y, edge.End.Y, 1.0)) {
                    points.Add(edge.Start);
                    points.Add(edge.End);
                }
            }
        }

        /// <summary>
        /// Only gable vent edges count. A corner selection always yields one point: the leftmost or
        /// rightmost of the chosen end across edges, or Origin when there is no gable vent edge.
        /// All yields both ends of each such edge, and any other value yields nothing.
        /// </summary>
        public void FindGableWallPoints(GableWallPoint selectedPoint, out Vector2Collection points) {
            points = new Vector2Collection();

            var foundFirstLeftPoint = Vector2.Origin;
            var foundFirstRightPoint = Vector2.Origin;
            var isFirst = true;

            foreach (var edge in _edges) {
                if (CutMemberType.GableVent != edge.MemberType) {
                    continue;
                }
                else if (GableWallPoint.BottomLeft == selectedPoint) {
                    // Y grows downward in these coordinates (Topmost picks the smallest Y), so
                    // GetLowestPoint here returns the end with larger Y, the lower one on screen.
                    var point = edge.GetLowestPoint();

                    if (isFirst) {
                        isFirst = false;
                        foundFirstLeftPoint = point;
                    }
                    else if (point.X < foundFirstLeftPoint.X) {
                        foundFirstLeftPoint = point;
                    }
                }
                else if (GableWallPoint.BottomRight == selectedPoint) {
                    var point = edge.GetLowestPoint();

                    if (isFirst) {
                        foundFirstRightPoint = point;
                        isFirst = false;
                    }
                    else if (point.X > foundFirstRightPoint.X) {
                        foundFirstRightPoint = point;
                    }
                }
                else if (GableWallPoint.TopLeft == selectedPoint) {
                    var point = edge.GetHighestPoint();

                    if (isFirst) {
                        isFirst = false;
                        foundFirstLeftPoint = point;
                    }
                    else if (point.X < foundFirstLeftPoint.X) {
                        foundFirstLeftPoint = point;
                    }
                }
                else if (GableWallPoint.TopRight == selectedPoint) {
                    var point = edge.GetHighestPoint();

                    if (isFirst) {
                        isFirst = false;
                        foundFirstRightPoint = point;
                    }
                    else if (point.X > foundFirstRightPoint.X) {
                        foundFirstRightPoint = point;
                    }
                }
                else if (GableWallPoint.All == selectedPoint) {
                    points.Add(edge.Start);
                    points.Add(edge.End);
                }
            }

            if ((GableWallPoint.BottomLeft == selectedPoint) || (GableWallPoint.TopLeft == selectedPoint)) {
                points.Add(foundFirstLeftPoint);
            }
            else if ((GableWallPoint.BottomRight == selectedPoint) || (GableWallPoint.TopRight == selectedPoint)) {
                points.Add(foundFirstRightPoint);
            }
        }

        /// <summary>
        /// Adds offset to the Y of every endpoint except gable vent endpoints at Y 0 or above,
        /// which stay put. Example: gable vent (0,-10)-&gt;(0,5) with offset 10 becomes
        /// (0,0)-&gt;(0,5). Always returns true.
        /// </summary>
        public bool ApplyOffset(double offset) {
            for (var i = 0; i < _edges.Count; i++) {
                var edge = _edges[i];
                var isChanged = false;

                if ((CutMemberType.GableVent != edge.MemberType) || (edge.Start.Y < 0.0)) {
                    isChanged = true;
                    edge.Start.Y += offset;
                }

                if ((CutMemberType.GableVent != edge.MemberType) || (edge.End.Y < 0.0)) {
                    isChanged = true;
                    edge.End.Y += offset;
                }

                if (isChanged) {
                    _edges[i] = edge;
                }
            }

            return true;
        }

        /// <summary>
        /// Each edge is drawn as its own move and line, so edges need not join or be ordered.
        /// </summary>
        private void DrawGableOutline(OutputContext output) {
            foreach (var edge in _edges) {
                output.MoveToWorldPosition(edge.Start);
                output.DrawWorldLineTo(edge.End);
            }
        }

        #endregion Methods Region
        #region ILoggable Members

        public string LogId {
            get { return "Truss Outline"; }
        }

        public string ObjectType {
            get { return "Outline"; }
        }

        /// <summary>
        /// Edges are always written; the apex state and colour are written only in verbose mode.
        /// </summary>
        public void DumpState(Log output) {
            output.WriteCollection("Edges", "Edge", _edges);

            if (output.Options.IsVerbose) {
                output.WriteBoolField("Is Apex Used", _isApexUsed);
                output.WritePositionField("Apex", _apex);
                output.WriteColourField("Colour", _colour);
            }
        }

        #endregion ILoggable Members
        #region Embedded Types

        /// <summary>
        /// Each getter below picks an end with a strict comparison, so when the two ends tie it
        /// returns End.
        /// </summary>
        internal struct Edge {
            public CutMemberType MemberType;
            public Vector2 Start;
            public Vector2 End;

            // World Y grows downward: the highest end has the smaller Y.
            public Vector2 GetHighestPoint() {
                return Start.Y < End.Y ? Start : End;
            }

            public Vector2 GetLowestPoint() {
                return Start.Y > End.Y ? Start : End;
            }

            public Vector2 GetLeftmostPoint() {
                return Start.X < End.X ? Start : End;
            }

            public Vector2 GetRightmostPoint() {
                return Start.X > End.X ? Start : End;
            }
        
            /// <summary>
            /// Invariant culture with one decimal keeps the text the same under any locale, for
            /// example "TopChord: (1.0, 2.5) -&gt; (3.0, 4.0)".
            /// </summary>
            public override string ToString() {
                return String.Format(CultureInfo.InvariantCulture, "{0}: ({1:F1}, {2:F1}) -> ({3:F1}, {4:F1})", MemberType, Start.X, Start.Y, End.X, End.Y);
            }
        }

        #endregion Embedded Types
    }
}
