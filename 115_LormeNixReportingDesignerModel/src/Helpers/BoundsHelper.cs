/*
 * Clamps a proposed move of one edge of a target rectangle, which may be rotated about its
 * top-left corner, so that the moved corners stay inside a parent rectangle. The constructor fixes
 * both rectangles and the angle, and each Adjust method is then an independent query. Without
 * rotation each method compares one side against the matching parent side. With rotation it builds
 * two lines through the corners of the moving edge, pointing along the rotated axis, and ClipDelta
 * checks where each corner would land. When a corner leaves the parent, it measures how far that
 * corner can travel before crossing a parent side and shortens the delta to that distance.
 */
using System;
using System.Windows;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Provides a set of methods for adjusting a delta applied to a target rectangle's
    /// edges so that they don't exceed a confining rectangle.
    /// </summary>
    class BoundsHelper
    {
        /// <summary>
        /// An infinite line stored as a point plus a unit direction, so the parameter passed to
        /// GetPointAtDistance or returned from TryCalcIntersectionParam is a true distance from
        /// Origin.
        /// </summary>
        struct Line
        {
            public Point Origin;
            public Vector Delta;

            public Line(double x1, double y1, double x2, double y2)
            {
                Origin = new Point(x1, y1);
                // Normalising lets callers pass any direction length; a zero-length direction
                // becomes the zero vector.
                Delta = NormaliseDelta(x2 - x1, y2 - y1);
            }

            public Line(Point origin, Point other) :
                this(origin.X, origin.Y, other.X, other.Y)
            {
            }

            public Line(Point origin, double dx, double dy) :
                this(origin.X, origin.Y, origin.X + dx, origin.Y + dy)
            {
            }

            /// <summary>
            /// Direction (0,1) through (x,0), giving the full vertical line x = const;
            /// CreateHorizontal likewise gives direction (1,0).
            /// </summary>
            public static Line CreateVertical(double x)
            {
                return new Line(x, 0, x, 1);
            }

            public static Line CreateHorizontal(double y)
            {
                return new Line(0, y, 1, y);
            }

            public Point GetPointAtDistance(double distanceFromOrigin)
            {
                return new Point(Origin.X + (Delta.X * distanceFromOrigin),
                                    Origin.Y + (Delta.Y * distanceFromOrigin));
            }

            /// <summary>
            /// Solves Origin + t·Delta = rhs.Origin + s·rhs.Delta by 2D cross products and returns
            /// t. For example, a line from (0,0) along (1,0) against the vertical x = 5 gives d1 =
            /// 1, d2 = 0, x = -1, ax = 5, ay = 0, so t = (0 - 5) / -1 = 5. Near-parallel lines
            /// return false with 0.
            /// </summary>
            public bool TryCalcIntersectionParam(Line rhs, out double interceptParam)
            {
                double d1 = Delta.X * rhs.Delta.Y;
                double d2 = rhs.Delta.X * Delta.Y;
                double x = d2 - d1;

                if (Math.Abs(x) < NearEqualTolerance)
                {
                    interceptParam = 0;

                    return false;
                }
                else
                {
                    double ax = rhs.Origin.X - Origin.X;
                    double ay = rhs.Origin.Y - Origin.Y;

                    interceptParam = ((rhs.Delta.X * ay) - (rhs.Delta.Y * ax)) / x;

                    return true;
                }
            }

            public bool TryCalcIntersection(Line rhs, out Point intercept)
            {
                if (TryCalcIntersectionParam(rhs, out double xi))
                {
                    intercept = new Point(Origin.X + (Delta.X * xi),
                                            Origin.Y + (Delta.Y * xi));

                    return true;
                }

                intercept = new Point(0, 0);

                return false;
            }

            static Vector NormaliseDelta(double dx, double dy)
            {
                double m = Math.Sqrt(dx * dx + dy * dy);

                // Guards against dividing by a zero length; the same tolerance serves as the
                // parallel test above.
                if (Math.Abs(m) < NearEqualTolerance)
                {
                    return new Vector(0, 0);
                }
                else
                {
                    return new Vector(dx / m, dy / m);
                }
            }

            public override string ToString()
            {
                return string.Format("Origin({0:F2},{1:F2}), Direction({2:F2}, {3:F2})", Origin.X, Origin.Y, Delta.X, Delta.Y);
            }

        }

        const double NearEqualTolerance = 0.000001;

        /// <summary>
        /// Corners of the target rotated about its top-left point. At 90°, where cos is 0 and sin
        /// is 1, the top-right corner is (X, Y - Width) and the bottom-left corner is (X + Height,
        /// Y).
        /// </summary>
        public double TopLeftX => _targetBounds.X;
        public double TopLeftY => _targetBounds.Y;
        public double TopRightX => _targetBounds.X + (_targetBounds.Width * _cosAngle);
        public double TopRightY => _targetBounds.Y - (_targetBounds.Width * _sinAngle);
        public double BottomLeftX => _targetBounds.X + (_targetBounds.Height * _sinAngle);
        public double BottomLeftY => _targetBounds.Y + (_targetBounds.Height * _cosAngle);
        public double BottomRightX => _targetBounds.X + (_targetBounds.Height * _sinAngle) + (_targetBounds.Width * _cosAngle);
        public double BottomRightY => _targetBounds.Y + (_targetBounds.Height * _cosAngle) - (_targetBounds.Width * _sinAngle);

        double _angle;
        double _cosAngle;
        double _sinAngle;
        Rect _parentBounds;
        Rect _targetBounds;
        double _maxDelta;
        bool _isRotated;

        /// <summary>
        /// Adds 360 until the angle is non-negative, then takes the remainder, so -90 becomes 270°
        /// (3π/2 radians) and 360 becomes 0 and counts as unrotated. _maxDelta is the parent's
        /// diagonal, an upper bound on any travel distance inside it.
        /// </summary>
        public BoundsHelper(Rect parentBounds, Rect targetBounds, double angle)
        {
            for (; angle < 0; angle += 360) ;

            _angle = (angle % 360) * Math.PI / 180.0;
            _cosAngle = Math.Cos(_angle);
            _sinAngle = Math.Sin(_angle);
            _parentBounds = parentBounds;
            _targetBounds = targetBounds;
            _maxDelta = Math.Sqrt((parentBounds.Width * parentBounds.Width) + (parentBounds.Height * parentBounds.Height));
            _isRotated = (_angle != 0.0);
        }

        /// <summary>
        /// When rotated, the left edge moves along the rotated horizontal axis (cos, -sin), so the
        /// top-left and bottom-left corners are the ones tested.
        /// </summary>
        public double AdjustLeftDelta(double initialDelta)
        {
            if (_isRotated)
            {
                Point targetTopLeft = new Point(TopLeftX, TopLeftY);
                Point targetBottomLeft = new Point(BottomLeftX, BottomLeftY);

                var logicalTopEdge = new Line(targetTopLeft, _cosAngle, -_sinAngle);
                var logicalBottomEdge = new Line(targetBottomLeft, _cosAngle, -_sinAngle);

                initialDelta = ClipDelta(logicalTopEdge, logicalBottomEdge, initialDelta);

            }
            else
            {
                if (_targetBounds.Left + initialDelta < _parentBounds.Left)
                {
                    // Stops the left edge at the parent's left side but never turns the move
                    // positive: with parent.Left 0 and target.Left 10, a delta of -15 becomes -10;
                    // if the target already sticks out, the result is 0.
                    initialDelta = Math.Min(_parentBounds.Left - _targetBounds.Left, 0);
                }
            }

            return initialDelta;
        }

        public double AdjustTopDelta(double initialDelta)
        {
            if (_isRotated)
            {
                Point targetTopLeft = new Point(TopLeftX, TopLeftY);
                Point targetTopRight = new Point(TopRightX, TopRightY);

                // The top edge moves along the rotated vertical axis (sin, cos), so the top-left
                // and top-right corners are tested.
                var logicalLeftEdge = new Line(targetTopLeft, _sinAngle, _cosAngle);
                var logicalRightEdge = new Line(targetTopRight, _sinAngle, _cosAngle);

                initialDelta = ClipDelta(logicalLeftEdge, logicalRightEdge, initialDelta);
            }
            else
            {
                if (_targetBounds.Top + initialDelta < _parentBounds.Top)
                {
                    initialDelta = Math.Min(_parentBounds.Top - _targetBounds.Top, 0);
                }
            }

            return initialDelta;
        }

        public double AdjustWidthDelta(double initialDelta)
        {
            if (_isRotated)
            {
                Point targetTopRight = new Point(TopRightX, TopRightY);
                Point targetBottomRight = new Point(BottomRightX, BottomRightY);

                // Width changes move the right edge, so the top-right and bottom-right corners are
                // tested along the rotated horizontal axis.
                var logicalTopEdge = new Line(targetTopRight, _cosAngle, -_sinAngle);
                var logicalBottomEdge = new Line(targetBottomRight, _cosAngle, -_sinAngle);

                initialDelta = ClipDelta(logicalTopEdge, logicalBottomEdge, initialDelta);

            }
            else
            {
                if (_targetBounds.Right + initialDelta > _parentBounds.Right)
                {
                    // With parent.Right 100 and target.Right 90, a delta of 20 is cut to 10; the
                    // Max with 0 keeps a growing move from becoming a shrink.
                    initialDelta = Math.Max(_parentBounds.Right - _targetBounds.Right, 0);
                }
            }

            return initialDelta;
        }

        public double AdjustHeightDelta(double initialDelta)
        {
            if (_isRotated)
            {
                Point targetBottomLeft = new Point(BottomLeftX, BottomLeftY);
                Point targetBottomRight = new Point(BottomRightX, BottomRightY);

                // Height changes move the bottom edge, so both bottom corners are tested along the
                // rotated vertical axis.
                var logicalLeftEdge = new Line(targetBottomLeft, _sinAngle, _cosAngle);
                var logicalRightEdge = new Line(targetBottomRight, _sinAngle, _cosAngle);

                initialDelta = ClipDelta(logicalLeftEdge, logicalRightEdge, initialDelta);
            }
            else
            {
                if (_targetBounds.Bottom + initialDelta > _parentBounds.Bottom)
                {
                    initialDelta = Math.Max(_parentBounds.Bottom - _targetBounds.Bottom, 0);
                }
            }

            return initialDelta;
        }

        /// <summary>
        /// The two lines are the paths of the two corners on the moving edge, whatever their
        /// parameter names say. The first corner is tested at the full delta; the second is tested
        /// at the possibly shortened delta, and can shorten it again.
        /// </summary>
        double ClipDelta(Line logicalTopEdge, Line logicalBottomEdge, double initialDelta)
        {
            double modifiedDelta = initialDelta;
            bool pointOutOfBounds = false;
            int moveSign = Math.Sign(initialDelta);

            Point newTopLeft = logicalTopEdge.GetPointAtDistance(initialDelta);

            if (!_parentBounds.Contains(newTopLeft))
            {
                // The line is pointed in the direction of the move so that the search only looks
                // ahead, and the found distance is signed back to match the delta.
                modifiedDelta = CalculateMinimumDistanceToParentEdge(new Line(logicalTopEdge.Origin, logicalTopEdge.Delta.X * moveSign, logicalTopEdge.Delta.Y * moveSign)) * moveSign;
                pointOutOfBounds = true;
            }

            Point newTopRight = logicalBottomEdge.GetPointAtDistance(modifiedDelta);

            if (!_parentBounds.Contains(newTopRight))
            {
                modifiedDelta = CalculateMinimumDistanceToParentEdge(new Line(logicalBottomEdge.Origin, logicalBottomEdge.Delta.X * moveSign, logicalBottomEdge.Delta.Y * moveSign)) * moveSign;
                pointOutOfBounds = true;
            }

            // If either corner was clamped, the result keeps the original sign and takes the
            // smaller magnitude, so -30 with a limit of -12 gives -12. A limit of the opposite
            // sign gives 0 rather than a move backwards.
            if (pointOutOfBounds)
            {
                int initialDeltaSign = Math.Sign(initialDelta);

                if (Math.Sign(modifiedDelta) == initialDeltaSign)
                {
                    initialDelta = Math.Min(Math.Abs(modifiedDelta), Math.Abs(initialDelta)) * initialDeltaSign;
                }
                else
                {
                    initialDelta = 0;
                }
            }

            return initialDelta;
        }

        /// <summary>
        /// Returns the distance ahead along the edge to its nearest crossing with any of the
        /// parent's four sides. It returns the diagonal if none of them cross.
        /// </summary>
        double CalculateMinimumDistanceToParentEdge(Line targetEdge)
        {
            // Infinite lines through each parent side; a crossing anywhere along them counts.
            var parentLeftEdge = Line.CreateVertical(_parentBounds.Left);
            var parentTopEdge = Line.CreateHorizontal(_parentBounds.Top);
            var parentRightEdge = Line.CreateVertical(_parentBounds.Right);
            var parentBottomEdge = Line.CreateHorizontal(_parentBounds.Bottom);

            // Starts from the parent's diagonal, which is returned unchanged when no side is
            // crossed ahead of the corner.
            double minDelta = _maxDelta;

            minDelta = MinimiseDistanceToLine(targetEdge, parentLeftEdge, minDelta);
            minDelta = MinimiseDistanceToLine(targetEdge, parentTopEdge, minDelta);
            minDelta = MinimiseDistanceToLine(targetEdge, parentRightEdge, minDelta);
            minDelta = MinimiseDistanceToLine(targetEdge, parentBottomEdge, minDelta);

            return minDelta;
        }

        double MinimiseDistanceToLine(Line targetEdge, Line parentEdge, double minDistance)
        {
            // A parallel parent side yields no intersection and leaves the running minimum as it
            // was.
            if (targetEdge.TryCalcIntersectionParam(parentEdge, out double distanceFromOrigin))
            {
                // Only crossings ahead of the origin count, since ClipDelta points the edge in
                // the direction of the move.
                if (distanceFromOrigin >= 0 && distanceFromOrigin < Math.Abs(minDistance))
                {
                    minDistance = distanceFromOrigin;
                }
            }

            return minDistance;
        }
    }
}
