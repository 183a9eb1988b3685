/*
 * Divides a polygon's outline into bottom, right, top and left sides, each a run of consecutive
 * vertices in point order. The constructor uses the polygon's orientation and bounding box to find
 * the vertex where each side starts, and keeps those four indices. The range and Get…Segments
 * methods turn the indices into start and end pairs, then walk forward with NextPoint to collect
 * edges. The Is… methods test whether both vertices of a segment fall inside such an index range,
 * wrapping past the last point. Vertices are matched to indices by exact equality, so segments
 * must be built from the polygon's own points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry {
    /// <summary>
    /// The four index fields are assigned only in ProcessPolygon during construction; every later
    /// call reads them without changing them.
    /// </summary>
    public class DirectedPolygon {
        #region Fields

        [ReadOnly(true)]
        private readonly PolygonN _polygon;

        /// <summary>
        /// Index of the vertex where the bottom side starts, or -1 if the computed start point
        /// equals no vertex exactly.
        /// </summary>
        [ReadOnly(true)]
        private int _bottomIndex;

        [ReadOnly(true)]
        private int _rightIndex;

        [ReadOnly(true)]
        private int _topIndex;

        [ReadOnly(true)]
        private int _leftIndex;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Orientation is computed once here for the index search, while the IsClockwise property
        /// recomputes it on each call.
        /// </summary>
        public DirectedPolygon(PolygonN polygon) {
            _polygon = polygon;
            ProcessPolygon(polygon, polygon.IsClockwise());
        }

        #endregion Constructors

        #region Properties

        public PolygonN Polygon => _polygon;

        public int BottomIndex => _bottomIndex;

        public int RightIndex => _rightIndex;

        public int TopIndex => _topIndex;

        public int LeftIndex => _leftIndex;

        public bool IsClockwise => _polygon.IsClockwise();

        #endregion Properties

        #region Methods

        /// <summary>
        /// Collects the vertices lying on each bounding line, then picks one of them per side as
        /// that side's start, choosing the end opposite for clockwise and counterclockwise order.
        /// </summary>
        private void ProcessPolygon(PolygonN polygon, bool isClockwise) {
            Interval bottomXRange = Interval.Empty;
            Interval rightYRange = Interval.Empty;
            Interval topXRange = Interval.Empty;
            Interval leftYRange = Interval.Empty;

            var bottomY = polygon.Bottom();
            var rightX = polygon.Right();
            var topY = polygon.Top();
            var leftX = polygon.Left();

            // For the bottom and top lines the X values of matching vertices are gathered; for the
            // left and right lines the Y values are gathered.
            foreach (var point in polygon.Points) {
                // Because of the else-if, a vertex within tolerance of both the bottom and top
                // lines (a flat polygon) counts only toward the bottom; likewise left wins over
                // right.
                if (NumericComparisonHelper.IsLessThanOrEqual(point.Y, bottomY, Tolerance.Distance)) {
                    bottomXRange = bottomXRange.Add(point.X);
                } else if (NumericComparisonHelper.IsGreaterThanOrEqual(point.Y, topY, Tolerance.Distance)) {
                    topXRange = topXRange.Add(point.X);
                }
                if (NumericComparisonHelper.IsLessThanOrEqual(point.X, leftX, Tolerance.Distance)) {
                    leftYRange = leftYRange.Add(point.Y);
                } else if (NumericComparisonHelper.IsGreaterThanOrEqual(point.X, rightX, Tolerance.Distance)) {
                    rightYRange = rightYRange.Add(point.Y);
                }
            }

            // With left-edge vertices at Y 0 and 5, clockwise order picks (leftX, 0) and
            // counterclockwise order picks (leftX, 5).
            var leftPoint = new FPoint(leftX, (float)(isClockwise ? leftYRange.Min : leftYRange.Max));
            _leftIndex = GetPointIndex(leftPoint);

            var rightPoint = new FPoint(rightX, (float)(isClockwise ? rightYRange.Max : rightYRange.Min));
            _rightIndex = GetPointIndex(rightPoint);

            FPoint bottomStartPoint;
            // A bottom line with no width (one vertex, or several at the same X) falls back to the
            // lowest vertex on the right edge when clockwise, or on the left edge otherwise.
            if (NumericComparisonHelper.IsZero(bottomXRange.Range, Tolerance.Distance)) {
                var startX = isClockwise ? rightX : leftX;
                var startY = (float)(isClockwise ? rightYRange.Min : leftYRange.Min);
                bottomStartPoint = new FPoint(startX, startY);
            } else {
                // With bottom vertices at X 2 and 8, clockwise order starts the bottom at (8,
                // bottomY) and counterclockwise order starts it at (2, bottomY).
                bottomStartPoint = new FPoint((float)(isClockwise ? bottomXRange.Max : bottomXRange.Min), bottomY);
            }
            _bottomIndex = GetPointIndex(bottomStartPoint);

            FPoint topStartPoint;
            // A top line with no width falls back to the highest vertex on the left edge when
            // clockwise, or on the right edge otherwise.
            if (NumericComparisonHelper.IsZero(topXRange.Range, Tolerance.Distance)) {
                var startX = isClockwise ? leftX : rightX;
                var startY = (float)(isClockwise ? leftYRange.Max : rightYRange.Max);
                topStartPoint = new FPoint(startX, startY);
            } else {
                topStartPoint = new FPoint((float)(isClockwise ? topXRange.Min : topXRange.Max), topY);
            }
            _topIndex = GetPointIndex(topStartPoint);
        }

        /// <summary>
        /// Walks forward from startIndex through NextPoint, adding one edge per step until the
        /// current point matches the end point.
        /// </summary>
        private List<LineSeg> GetSegmentsBetweenIndexes(int startIndex, int endIndex) {
            FPoint startPoint = _polygon.Points[startIndex];
            FPoint endPoint = _polygon.Points[endIndex];

            var segs = new List<LineSeg>();
            var nextIndex = NextPoint(startIndex);
            var nextPoint = _polygon.Points[nextIndex];
            // The match uses tolerance, so the walk stops at the first vertex close to the end
            // point, which can come before endIndex. Equal start and end give an empty list. A
            // start of -1 throws from the array indexer.
            while (!startPoint.Equal(endPoint, Tolerance.Distance)) {
                segs.Add(new LineSeg(startPoint, nextPoint));
                startPoint = nextPoint;
                startIndex = nextIndex;
                nextIndex = NextPoint(startIndex);
                nextPoint = _polygon.Points[nextIndex];
            }

            return segs;
        }

        /// <summary>
        /// Clockwise, the bottom runs from the foot of the right edge to LeftIndex;
        /// counterclockwise, from the foot of the left edge to RightIndex. The boundOnly call
        /// returns before any range lookup, so these methods do not recurse into each other.
        /// </summary>
        public void GetBottomSegmentsRange(out int startPointIndex, out int endPointIndex) {
            if (IsClockwise) {
                var rightSegs = GetRightSegments(true);
                if (rightSegs.Count > 0) {
                    // Of the end points of the vertical sides on the right line, the lowest
                    // becomes the start, so the bottom begins where the right edge reaches its
                    // lowest point.
                    var rightPoints = rightSegs.Select(s => s.EndPoint);
                    startPointIndex = GetPointIndex(rightPoints.OrderBy(p => p.Y).First());
                } else {
                    startPointIndex = RightIndex;
                }

                endPointIndex = LeftIndex;
            } else {
                var leftSegs = GetLeftSegments(true);
                if (leftSegs.Count > 0) {
                    var leftPoints = leftSegs.Select(s => s.EndPoint);
                    startPointIndex = GetPointIndex(leftPoints.OrderBy(p => p.Y).First());
                } else {
                    startPointIndex = LeftIndex;
                }

                endPointIndex = RightIndex;
            }
        }

        /// <summary>
        /// Clockwise, the top runs from the highest end point of the vertical left-line sides to
        /// RightIndex; counterclockwise, from the highest end point on the right line to LeftIndex.
        /// </summary>
        public void GetTopSegmentsRange(out int startPointIndex, out int endPointIndex) {
            if (IsClockwise) {
                var leftSegs = GetLeftSegments(true);
                if (leftSegs.Count > 0) {
                    var leftPoints = leftSegs.Select(s => s.EndPoint);
                    startPointIndex = GetPointIndex(leftPoints.OrderBy(p => p.Y).Last());
                } else {
                    startPointIndex = LeftIndex;
                }

                endPointIndex = RightIndex;
            } else {
                var rightSegs = GetRightSegments(true);
                if (rightSegs.Count > 0) {
                    var rightPoints = rightSegs.Select(s => s.EndPoint);
                    startPointIndex = GetPointIndex(rightPoints.OrderBy(p => p.Y).Last());
                } else {
                    startPointIndex = RightIndex;
                }

                endPointIndex = LeftIndex;
            }
        }

        /// <summary>
        /// Linear scan using Equals, not tolerance; returns the first matching index, or -1 when no
        /// vertex matches.
        /// </summary>
        public int GetPointIndex(FPoint point) {
            for (int i = 0; i < _polygon.Points.Length; i++) {
                if (_polygon.Points[i].Equals(point)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// With boundOnly, returns every side of the polygon whose two ends share the bottom start
        /// point's Y within tolerance, in side order and not as a connected run.
        /// </summary>
        public List<LineSeg> GetBottomSegments(bool boundOnly = false) {
            if (boundOnly) {
                var bottomStartPoint = _polygon.Points[_bottomIndex];
                return _polygon.Sides.Where(
                    s => NumericComparisonHelper.IsEqual(s.StartPoint.Y, bottomStartPoint.Y, Tolerance.Distance) &&
                         NumericComparisonHelper.IsEqual(s.EndPoint.Y, bottomStartPoint.Y, Tolerance.Distance)
                ).ToList();
            }
            // Otherwise the range from GetBottomSegmentsRange is walked vertex by vertex, so
            // sloped edges between the corners are included.
            GetBottomSegmentsRange(out var startIndex, out var endIndex);
            return GetSegmentsBetweenIndexes(startIndex, endIndex);
        }

        /// <summary>
        /// With boundOnly, returns every side of the polygon lying on the vertical line through the
        /// right start point.
        /// </summary>
        public List<LineSeg> GetRightSegments(bool boundOnly = false) {
            if (boundOnly) {
                var rightStartPoint = _polygon.Points[_rightIndex];
                return _polygon.Sides.Where(
                    s => NumericComparisonHelper.IsEqual(s.StartPoint.X, rightStartPoint.X, Tolerance.Distance) &&
                         NumericComparisonHelper.IsEqual(s.EndPoint.X, rightStartPoint.X, Tolerance.Distance)
                ).ToList();
            }

            // Clockwise, the right side runs from the top run's end point with the largest X down
            // to BottomIndex; counterclockwise, from the bottom run's end point with the largest X
            // up to TopIndex.
            var isClockwise = _polygon.IsClockwise();
            int startIndex = -1;
            int endIndex = -1;

            if (isClockwise) {
                // GetTopSegments without boundOnly calls this method only with boundOnly set,
                // which stops the recursion there.
                var topSegs = GetTopSegments();
                if (topSegs.Count > 0) {
                    var topPoints = topSegs.Select(s => s.EndPoint);
                    startIndex = GetPointIndex(topPoints.OrderBy(p => p.X).Last());
                } else {
                    startIndex = TopIndex;
                }

                endIndex = BottomIndex;
            } else {
                var bottomSegs = GetBottomSegments();
                if (bottomSegs.Count > 0) {
                    var bottomPoints = bottomSegs.Select(s => s.EndPoint);
                    startIndex = GetPointIndex(bottomPoints.OrderBy(p => p.X).Last());
                } else {
                    startIndex = BottomIndex;
                }

                endIndex = TopIndex;
            }

            return GetSegmentsBetweenIndexes(startIndex, endIndex);
        }

        public List<LineSeg> GetTopSegments(bool boundOnly = false) {
            if (boundOnly) {
                var topStartPoint = _polygon.Points[_topIndex];
                return _polygon.Sides.Where(
                    s => NumericComparisonHelper.IsEqual(s.StartPoint.Y, topStartPoint.Y, Tolerance.Distance) &&
                         NumericComparisonHelper.IsEqual(s.EndPoint.Y, topStartPoint.Y, Tolerance.Distance)
                ).ToList();
            }
            GetTopSegmentsRange(out var startIndex, out var endIndex);
            return GetSegmentsBetweenIndexes(startIndex, endIndex);
        }

        /// <summary>
        /// With boundOnly, returns every side of the polygon lying on the vertical line through the
        /// left start point.
        /// </summary>
        public List<LineSeg> GetLeftSegments(bool boundOnly = false) {
            if (boundOnly) {
                var leftStartPoint = _polygon.Points[_leftIndex];
                return _polygon.Sides.Where(
                    s => NumericComparisonHelper.IsEqual(s.StartPoint.X, leftStartPoint.X, Tolerance.Distance) &&
                         NumericComparisonHelper.IsEqual(s.EndPoint.X, leftStartPoint.X, Tolerance.Distance)
                ).ToList();
            }

            var isClockwise = _polygon.IsClockwise();
            int startIndex = -1;
            int endIndex = -1;

            // Clockwise, the left side runs from the bottom run's end point with the smallest X to
            // TopIndex; counterclockwise, from the top run's end point with the smallest X to
            // BottomIndex.
            if (isClockwise) {
                var bottomSegs = GetBottomSegments();
                if (bottomSegs.Count > 0) {
                    var bottomPoints = bottomSegs.Select(s => s.EndPoint);
                    startIndex = GetPointIndex(bottomPoints.OrderBy(p => p.X).First());
                } else {
                    startIndex = BottomIndex;
                }

                endIndex = TopIndex;
            } else {
                var topSegs = GetTopSegments();
                if (topSegs.Count > 0) {
                    var topPoints = topSegs.Select(s => s.EndPoint);
                    startIndex = GetPointIndex(topPoints.OrderBy(p => p.X).First());
                } else {
                    startIndex = TopIndex;
                }

                endIndex = BottomIndex;
            }

            return GetSegmentsBetweenIndexes(startIndex, endIndex);
        }

        /// <summary>
        /// Wraps the last index back to 0: with 5 points, 3 gives 4 and 4 gives 0. Indices outside
        /// 0 to NumPoints - 1 throw.
        /// </summary>
        public int NextPoint(int currentPointIndex) {
            if (currentPointIndex < 0 || currentPointIndex >= _polygon.NumPoints) {
                throw new Exception("Index is out of range.");
            }

            var nextIndex = currentPointIndex + 1;
            if (nextIndex < _polygon.NumPoints) {
                return nextIndex;
            }

            return 0;
        }

        /// <summary>
        /// True only when both ends lie on the polygon's leftmost X within tolerance.
        /// </summary>
        public bool IsLeftBoundSegment(LineSeg line) {
            var left = _polygon.Left();
            return NumericComparisonHelper.IsEqual(line.StartPoint.X, left, Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(line.EndPoint.X, left, Tolerance.Distance);
        }

        public bool IsRightBoundSegment(LineSeg line) {
            var right = _polygon.Right();
            return NumericComparisonHelper.IsEqual(line.StartPoint.X, right, Tolerance.Distance) &&
                   NumericComparisonHelper.IsEqual(line.EndPoint.X, right, Tolerance.Distance);
        }

        /// <summary>
        /// Checks only that both vertex indices lie in the bottom range, not that they are
        /// adjacent, and recomputes the range on each call.
        /// </summary>
        public bool IsBottomSegment(LineSeg line) {
            var startPointIndex = GetPointIndex(line.StartPoint);
            var endPointIndex = GetPointIndex(line.EndPoint);

            if (startPointIndex == -1 || endPointIndex == -1) {
                return false;
            }

            GetBottomSegmentsRange(out var bottomStart, out var bottomEnd);
            var rangeOffset = 0;

            // A start above the end means the range wraps: with 8 points, start 6 and end 1, the
            // indices 6, 7, 0 and 1 pass.
            if (bottomStart > bottomEnd) {
                var max = _polygon.NumPoints - 1;
                var pStartBetween = NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, bottomStart, max, rangeOffset) ||
                                    NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, 0, bottomEnd, rangeOffset);
                var pEndBetween = NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, bottomStart, max, rangeOffset) ||
                                  NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, 0, bottomEnd, rangeOffset);
                return pStartBetween && pEndBetween;
            }
            return NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, bottomStart, bottomEnd, 0) &&
                   NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, bottomStart, bottomEnd, 0);
        }

        public bool IsTopSegment(LineSeg line) {
            var startPointIndex = GetPointIndex(line.StartPoint);
            var endPointIndex = GetPointIndex(line.EndPoint);

            if (startPointIndex == -1 || endPointIndex == -1) {
                return false;
            }

            GetTopSegmentsRange(out var topStart, out var topEnd);
            var rangeOffset = 0;

            if (topStart > topEnd) {
                var max = _polygon.NumPoints - 1;
                var pStartBetween = NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, topStart, max, rangeOffset) ||
                                    NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, 0, topEnd, rangeOffset);
                var pEndBetween = NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, topStart, max, rangeOffset) ||
                                  NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, 0, topEnd, rangeOffset);
                return pStartBetween && pEndBetween;
            }
            return NumericComparisonHelper.IsBetweenOrEqual(startPointIndex, topStart, topEnd, 0) &&
                   NumericComparisonHelper.IsBetweenOrEqual(endPointIndex, topStart, topEnd, 0);
        }

        /// <summary>
        /// Counts edges from start to end. When end is below start, the count wraps past the last
        /// point: with 6 points, start 4 and end 1 gives 3.
        /// </summary>
        private int GetNumberOfLineBetween(int start, int end) {
            var numberOfLine = 0;
            if (start == end) {
                numberOfLine = 0;
            } else if (end > start) {
                numberOfLine = end - start;
            } else {
                numberOfLine = Polygon.NumPoints - start + end;
            }

            return numberOfLine;
        }

        /// <summary>
        /// Takes precomputed range indices so a caller can test many segments without recomputing
        /// the ranges.
        /// </summary>
        public bool IsBottomSegment(LineSeg lineSeg, int bottomStart, int bottomEnd) {
            var numberOfLineBetween = GetNumberOfLineBetween(bottomStart, bottomEnd);
            return IsSegmentInRange(lineSeg, bottomStart, bottomEnd, numberOfLineBetween);
        }

        /// <summary>
        /// Clockwise, the right side lies between the top's end and the bottom's start;
        /// counterclockwise, between the bottom's end and the top's start.
        /// </summary>
        public bool IsRightSegment(LineSeg lineSeg, int bottomStart, int bottomEnd, int topStart, int topEnd) {
            if (IsClockwise) {
                var numberOfLineBetween = GetNumberOfLineBetween(topEnd, bottomStart);
                return IsSegmentInRange(lineSeg, topEnd, bottomStart, numberOfLineBetween);
            } else {
                var numberOfLineBetween = GetNumberOfLineBetween(bottomEnd, topStart);
                return IsSegmentInRange(lineSeg, bottomEnd, topStart, numberOfLineBetween);
            }
        }

        public bool IsTopSegment(LineSeg lineSeg, int topStart, int topEnd) {
            var numberOfLineBetween = GetNumberOfLineBetween(topStart, topEnd);
            return IsSegmentInRange(lineSeg, topStart, topEnd, numberOfLineBetween);
        }

        /// <summary>
        /// Clockwise, the left side lies between the bottom's end and the top's start;
        /// counterclockwise, between the top's end and the bottom's start.
        /// </summary>
        public bool IsLeftSegment(LineSeg lineSeg, int bottomStart, int bottomEnd, int topStart, int topEnd) {
            if (IsClockwise) {
                var numberOfLineBetween = GetNumberOfLineBetween(bottomEnd, topStart);
                return IsSegmentInRange(lineSeg, bottomEnd, topStart, numberOfLineBetween);
            } else {
                var numberOfLineBetween = GetNumberOfLineBetween(topEnd, bottomStart);
                return IsSegmentInRange(lineSeg, topEnd, bottomStart, numberOfLineBetween);
            }
        }

        /// <summary>
        /// Both endpoints must be vertices, and both indices must fall inside the range from
        /// startIndex to endIndex, wrapping when the start is above the end.
        /// </summary>
        public bool IsSegmentInRange(LineSeg line, int startIndex, int endIndex, int numberOfLineBetween) {
            var lineStartIndex = GetPointIndex(line.StartPoint);
            var lineEndIndex = GetPointIndex(line.EndPoint);

            if (lineStartIndex == -1 || lineEndIndex == -1) {
                return false;
            }

            var isSameLineSegment =
                (lineStartIndex == startIndex && lineEndIndex == endIndex) ||
                (lineStartIndex == endIndex && lineEndIndex == startIndex);

            // A segment joining exactly the range's two ends is a chord across the side when the
            // range spans several edges, so it is rejected. With 6 points, start 4 and end 1 span
            // 3 edges: 4→1 is rejected, while 5→0 passes.
            if (numberOfLineBetween > 1 & isSameLineSegment) {
                return false;
            }

            var rangeOffset = 0;

            // Same wrap handling as in IsBottomSegment: the range is split into the part up to the
            // last index and the part from 0.
            if (startIndex > endIndex) {
                var max = _polygon.NumPoints - 1;
                var pStartBetween = NumericComparisonHelper.IsBetweenOrEqual(lineStartIndex, startIndex, max, rangeOffset) ||
                                    NumericComparisonHelper.IsBetweenOrEqual(lineStartIndex, 0, endIndex, rangeOffset);
                var pEndBetween = NumericComparisonHelper.IsBetweenOrEqual(lineEndIndex, startIndex, max, rangeOffset) ||
                                  NumericComparisonHelper.IsBetweenOrEqual(lineEndIndex, 0, endIndex, rangeOffset);
                return pStartBetween && pEndBetween;
            }
            return (NumericComparisonHelper.IsBetweenOrEqual(lineStartIndex, startIndex, endIndex, rangeOffset) &&
                   NumericComparisonHelper.IsBetweenOrEqual(lineEndIndex, startIndex, endIndex, rangeOffset));
        }

        #endregion Methods
    }
}
