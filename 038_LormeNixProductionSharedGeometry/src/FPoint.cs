/*
 * Defines an immutable 2D float point and vector, FPoint, and a mutable axis-aligned rectangle,
 * FRect, whose Top lies above its Bottom (y grows upward). FPoint fields are set only by its
 * constructors, so every operator and transform returns a new instance. FPoint equality, Distance,
 * Sign and IsZeroVector all read one shared tolerance from Tolerance.Distance through TolFPoint.
 * FRect stores its four edges as floats, builds FPoint corners on demand, and compares rectangles
 * through the FPoint tolerance. Implicit conversions link FPoint with PointF and FRect with
 * RectangleF, and they handle null instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime;

namespace LormeNix.ProductionShared.Geometry
{
    [DebuggerDisplay("({x}, {y})")]
    public class FPoint
    {
        #region Class Member(s)
        private float x;
        private float y;

        #endregion

        #region Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public float X
        {
            [DebuggerStepThrough()]
            get { return x; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public float Y
        {
            [DebuggerStepThrough()]
            get { return y; }
        }

        #endregion

        public override string ToString()
        {
            // Math.Round takes the float as a double and rounds it to 4 decimals, and the double's
            // ToString uses the current culture, so (1.23456, 2) prints as "1.2346, 2".
            return Math.Round(X, 4).ToString() + ", " + Math.Round(Y, 4).ToString();
        }

        #region Constructor(s)

        /// <summary>
        /// Leaves both coordinates at their default of 0, giving the origin.
        /// </summary>
        public FPoint()
        {
        }

        public FPoint(float ax, float ay)
        {
            x = ax;
            y = ay;
        }

        public static FPoint NewInstance(float x, float y)
        {
            return new FPoint(x, y);
        }

        public FPoint(PointF p)
        {
            x = p.X;
            y = p.Y;
        }

        /// <summary>
        /// The compiler warns on use but does not reject it, because the error flag is false.
        /// </summary>
        [Obsolete("FPoint is immutable so there should be no reason to create a copy", false)]
        public FPoint(FPoint p)
        {
            x = p.X;
            y = p.Y;
        }

        #endregion

        #region Operator Overload(s)

        public static FPoint operator +(FPoint fp1, FPoint fp2)
        {
            return new FPoint(fp1.x + fp2.x, fp1.y + fp2.y);
        }

        public static FPoint operator -(FPoint fp1, FPoint fp2)
        {
            return new FPoint(fp1.x - fp2.x, fp1.y - fp2.y);
        }

        /// <summary>
        /// A divisor whose magnitude is below 0.0001 is replaced by 1, so p / 0 returns a copy of p
        /// instead of infinite or NaN coordinates.
        /// </summary>
        public static FPoint operator /(FPoint fp1, float fDiv)
        {
            if (Math.Abs(fDiv) < 0.0001f)
            {
                fDiv = 1.0f;
            }

            return new FPoint(fp1.x / fDiv, fp1.y / fDiv);
        }

        public static FPoint operator -(FPoint fp1)
        {
            return new FPoint(-fp1.x, -fp1.y);
        }

        public static FPoint operator *(FPoint pt, float factor)
        {
            return new FPoint((pt.X * factor), (pt.Y * factor));
        }

        #endregion

        #region Equality
        public override bool Equals(object obj)
        {
            // The exact-type check makes an instance of a derived type never equal to a plain
            // FPoint.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            FPoint fp = (FPoint)obj;

            return (this == fp);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance, so no coordinate-based hash agrees with Equals;
            // a constant keeps equal points in the same bucket.
            return 0;
        }

        /// <summary>
        /// Two points are equal when each axis differs by less than TolFPoint (a strict less-than).
        /// Two null references are equal, and null never equals a point.
        /// </summary>
        public static bool operator ==(FPoint fp1, FPoint fp2)
        {
            if (ReferenceEquals(fp1, fp2))
            {
                return true;
            }

            if ((fp1 is null) || (fp2 is null))
            {
                return false;
            }

            return Math.Abs(fp1.x - fp2.x) < TolFPoint &&
                Math.Abs(fp1.y - fp2.y) < TolFPoint;
        }

        public static bool operator !=(FPoint fp1, FPoint fp2)
        {
            return !(fp1 == fp2);
        }

        public static implicit operator FPoint(PointF pt)
        {
            return new FPoint(pt.X, pt.Y);
        }

        /// <summary>
        /// A null FPoint converts to (0, 0) instead of throwing.
        /// </summary>
        public static implicit operator PointF(FPoint pt)
        {
            if (pt != null)
            {
                return new PointF(pt.X, pt.Y);
            }
            return new PointF(0, 0);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Used to calc delta distance for obj comparison
        /// </summary>
        internal static float TolFPoint
        {
            get { return Tolerance.Distance; }
        }

        /// <summary>
        /// Each element goes through the implicit PointF conversion, so null entries become (0, 0).
        /// A null array throws at Length.
        /// </summary>
        public static PointF[] ToPointFArray(FPoint[] oldPoints)
        {
            int size = oldPoints.Length;
            PointF[] newPoints = new PointF[size];

            for (int i = 0; i < size; ++i)
            {
                newPoints[i] = oldPoints[i];
            }

            return newPoints;
        }

        /// <summary>
        /// Allocates a new FPoint for every element through the implicit conversion from PointF.
        /// </summary>
        public static FPoint[] ToFPointArray(PointF[] oldPoints)
        {
            int size = oldPoints.Length;
            FPoint[] newPoints = new FPoint[size];

            for (int i = 0; i < size; ++i)
            {
                newPoints[i] = oldPoints[i];
            }

            return newPoints;
        }

        /// <summary>
        /// Distance - get distance from fpoint
        /// </summary>
        /// <param name="fpoint">Other point </param>
        /// <returns></returns>
        public float Distance(FPoint fpoint)
        {
            float fdx = x - fpoint.x;
            float fdy = y - fpoint.y;

            // Gaps within TolFPoint on both axes (inclusive) snap the distance to exactly 0.
            // Points that == already treats as equal therefore report zero distance.
            if (Math.Abs(fdx) <= TolFPoint && Math.Abs(fdy) <= TolFPoint)
            {
                return 0.0f;
            }
            else
            {
                return (float)Math.Sqrt(fdx * fdx + fdy * fdy);
            }
        }

        /// <summary>
        /// No tolerance snap here, unlike Distance, so nearly coincident points give a small
        /// non-zero result.
        /// </summary>
        public float DistanceSq(FPoint fpoint)
        {
            float fdx = x - fpoint.x;
            float fdy = y - fpoint.y;
            return fdx*fdx + fdy*fdy;
        }

        public bool Equal(FPoint fpoint, float tolerance)
        {
            // The distance passed in is already snapped to 0 for points within TolFPoint, and it
            // is then tested against the caller's tolerance by NumericComparisonHelper.IsZero.
            return NumericComparisonHelper.IsZero(this.Distance(fpoint), tolerance);
        }

        public bool EqualEx(FPoint fpoint, float tolerance, out float distance)
        {
            // Exposes the same distance that was tested, so callers avoid computing it again.
            distance = this.Distance(fpoint);

            return NumericComparisonHelper.IsZero(distance, tolerance);
        }

        public int Sign(FPoint other)
        {
            return Sign(other, TolFPoint);
        }

        /// <summary>
        /// Gets the sign with a tolerance taken into account.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="tolerance"></param>
        /// <returns>1 if the other point is above (meaning y-value is greater) the point,
        /// or if the y-values are within the tolerance and the other point has the larger x-value;
        /// -1 otherwise.</returns>
        public int Sign(FPoint other, float tolerance)
        {
            // Example with tolerance 0.1, this at (0, 0) and other at (-3, 0.05): the y gap is
            // within tolerance, so x decides and the result is -1. Identical points also return
            // -1, because neither comparison is strictly greater.
            if (Math.Abs(y - other.y) < tolerance)
            {
                return other.x > x ? 1 : -1;
            }

            return (other.y > y) ? 1 : -1;
        }
        
        /// <summary>
        /// Rotation - rotate a vector about the origin.
        /// <param name="fAngle">amount to rotate in radians</param>
        /// <returns></returns>
        /// </summary>
        public FPoint Rotation(float fAngle)
        {
            // The result is (x·cos + y·sin, −x·sin + y·cos), which turns the vector by −fAngle.
            // For example, (1, 0) rotated by π/2 becomes (0, −1). This matches Rotation(cos a,
            // −sin a) of the other overload.
            double Cosine = Math.Cos(fAngle);
            double Sine = Math.Sin(fAngle);

            float fUnRotatedX = (float)(x * Cosine + y * Sine);
            float fUnRotatedY = (float)(x * (-Sine) + y * Cosine);

            return new FPoint(fUnRotatedX, fUnRotatedY);
        }

        /// <summary>
        /// Rotation - rotate a vector about the origin.
        /// <param name="c">cosine of angle to rotate </param>
        /// <param name="s">sine of angle to rotate </param>
        /// <returns></returns>
        /// </summary>
        public FPoint Rotation(float c, float s)
        {
            // Standard counter-clockwise rotation: with c = 0 and s = 1, (1, 0) becomes (0, 1).
            float fUnRotatedX = c * x - s * y;
            float fUnRotatedY = s * x + c * y;

            return new FPoint(fUnRotatedX, fUnRotatedY);
        }

        /// <summary>
        /// Translation - shift a point by the specified offset
        /// <param name="xShift">offset for x coordinate</param>
        /// <param name="yShift">offset for y coordinate</param>
        /// <returns>new translated fPoint</returns>
        /// Geometric Tools for Computer Graphics
        /// </summary>
        public FPoint Translation(float xShift, float yShift)
        {
            return new FPoint(x + xShift, y + yShift);
        }

        public static FPoint VectorExtend(FPoint p0, FPoint p1, float dist)
        {
            // Returns the point that lies dist beyond p1 along the direction from p0 to p1.
            // Example: p0 (0, 0), p1 (3, 4), dist 5 gives norm 5 and result (6, 8). A negative
            // dist steps back toward p0. If p0 and p1 coincide, norm is 0 and the float divisions
            // give NaN coordinates.
            float dx = p1.X - p0.X;
            float dy = p1.Y - p0.Y;
            float norm = (float)Math.Sqrt(dx * dx + dy * dy);

            return new FPoint(p1.X + dist * dx / norm, p1.Y + dist * dy / norm);
        }

        public double Angle(FPoint fp)
        {
            // Returns the direction from this point to fp in radians, within (−π, π]. From (0, 0)
            // to (0, 1) the result is π/2.
            return Math.Atan2((fp.Y - Y), (fp.X - X));
        }

        public LineEq VerticalLine()
        {
            // The second point sits 10 units above this one, so the line through both is vertical
            // through this point.
            return new LineEq(this, new FPoint(x, y + 10));
        }

        public LineEq HorizontalLine()
        {
            // The second point sits 10 units to the right, giving the horizontal line through this
            // point.
            return new LineEq(this, new FPoint(x + 10, y));
        }

        public FPoint Average(FPoint f)
        {
            return (new FPoint((X + f.X)*0.5f, (Y + f.Y)*0.5f));
        }

        #endregion
        
        #region Vector methods

        /// <summary>
        /// Compute the squared magnitude of the 2D vector defined by this point from the origin
        /// </summary>
        /// <returns>Squared magnitude</returns>
        public float VectorMagnitudeSq()
        {
            return x * x + y * y;
        }

        /// <summary>
        /// Compute the magnitude of the 2D vector defined by this point from the origin
        /// </summary>
        /// <returns>Magnitude</returns>
        public float VectorMagnitude()
        {
            return (float)Math.Sqrt(VectorMagnitudeSq());
        }

        public bool IsZeroVector()
        {
            // Compares squared values to avoid a square root. The vector counts as zero when its
            // length is below Tolerance.Distance.
            return VectorMagnitudeSq() < (Tolerance.Distance * Tolerance.Distance);
        }

        public FPoint NormalizedVector()
        {
            float magnitude = VectorMagnitude();

            // For a zero vector, magnitude is 0 and invMag is infinity, so both coordinates become
            // NaN. IsZeroVector detects that case.
            float invMag = 1 / magnitude;

            return new FPoint(x * invMag, y * invMag);
        }

        public float VectorDotProduct(FPoint vector)
        {
            return (x * vector.x) + (y * vector.y);
        }

        public static FPoint FromDoubles(double ax, double ay)
        {
            return new FPoint((float)ax, (float) ay);
        }
        #endregion
    }

    [DebuggerDisplay("(t={top}, b={bottom}, l={left}, r={right})")]
    public class FRect
    {
        /// <summary>
        /// Edges default to 0, so a new rectangle is degenerate at the origin.
        /// </summary>
        private float left = 0.0f;
        private float top = 0.0f;
        private float right = 0.0f;
        private float bottom = 0.0f;

        #region Properties
        public float Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public float Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public float Right
        {
            get
            {
                return right;
            }
            set
            {
                right = value;
            }
        }

        public float Bottom
        {
            get
            {
                return bottom;
            }
            set
            {
                bottom = value;
            }
        }

        /// <summary>
        /// The setter moves only the Left and Top edges; the right and bottom edges stay where they
        /// were.
        /// </summary>
        public FPoint TopLeft
        {
            get
            {
                return new FPoint(Left, Top);
            }
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }

        public FPoint TopRight
        {
            get
            {
                return new FPoint(Right, Top);
            }
            set
            {
                Right = value.X;
                Top = value.Y;
            }
        }

        public FPoint BottomLeft
        {
            get
            {
                return new FPoint(Left, Bottom);
            }
            set
            {
                Left = value.X;
                Bottom = value.Y;
            }
        }

        public FPoint BottomRight
        {
            get
            {
                return new FPoint(Right, Bottom);
            }
            set
            {
                Right = value.X;
                Bottom = value.Y;
            }
        }

        #endregion
        #region Constructor(s)
        public FRect()
        {
            left = top = right = bottom = 0.0f;
        }

        public FRect(float l, float t, float r, float b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        /// <summary>
        /// Sets Left and Top from leftTop, and Right and Bottom from rightBot.
        /// </summary>
        public FRect(FPoint leftTop, FPoint rightBot)
        {
            TopLeft = leftTop;
            BottomRight = rightBot;
        }
        #endregion

        #region Method(s)

        public float Width()
        {
            return Right - Left;
        }
        public float Height()
        {
            // Top minus Bottom, because y grows upward; it is negative for an unnormalized
            // rectangle.
            return Top - Bottom;
        }

        public bool PtInRect(FPoint point)
        {
            // Edges are inclusive. The test assumes Left ≤ Right and Bottom ≤ Top; for an
            // unnormalized rectangle no point passes.
            return point.X >= Left && point.X <= Right && point.Y <= Top && point.Y >= Bottom;
        }

        public bool IsInsideRect(FRect rect)
        {
            // For axis-aligned rectangles, containing the two opposite corners means containing
            // the whole rectangle.
            return rect.PtInRect(TopLeft) && rect.PtInRect(BottomRight);
        }

        public void SetRect(float xx1, float yy1, float xx2, float yy2)
        {
            Left = xx1;
            Top = yy1;
            Right = xx2;
            Bottom = yy2;
        }

        public void InflateRect(float x, float y)
        {
            // Each side moves outward, so the width grows by 2·x and the height by 2·y. Negative
            // values shrink the rectangle.
            Left -= x;
            Right += x;
            Top += y;
            Bottom -= y;
        }

        public void OffsetRect(float x, float y)
        {
            Left += x;
            Right += x;
            Top += y;
            Bottom += y;
        }

        public void OffsetRect(FPoint point)
        {
            Left += point.X;
            Right += point.X;
            Top += point.Y;
            Bottom += point.Y;
        }

        /// <summary>
        /// Swaps edges so that Left ≤ Right and Top ≥ Bottom, which PtInRect, Overlaps and the
        /// intersection logic rely on.
        /// </summary>
        public void NormalizeRect()
        {
            float temp;
            if (left > right)
            {
                temp = left;
                left = right;
                right = temp;
            }

            if (top < bottom)
            {
                temp = top;
                top = bottom;
                bottom = temp;
            }
        }

        public bool IntersectRect(FRect rect1, FRect rect2)
        {
            return IntersectRect(rect1, rect2, 0.0f);
        }

        /// <summary>
        /// Overwrites this rectangle with the overlap even when it returns false. With fTol 0 the
        /// Abs test can never pass, so edge-touching rectangles fail. Example: (l0 t10 r5 b0) and
        /// (l5 t10 r8 b0) give Left = Right = 5, which returns false with fTol 0 and true with fTol
        /// 0.01.
        /// </summary>
        public bool IntersectRect(FRect rect1, FRect rect2, float fTol)
        {
            Left = rect1.Left > rect2.Left ? rect1.Left : rect2.Left;
            Right = rect1.Right < rect2.Right ? rect1.Right : rect2.Right;
            Top = rect1.Top < rect2.Top ? rect1.Top : rect2.Top;
            Bottom = rect1.Bottom > rect2.Bottom ? rect1.Bottom : rect2.Bottom;
            bool bWidth = Math.Abs(left - right) < fTol;
            bool bHeight = Math.Abs(top - bottom) < fTol;
            return (left < right || bWidth) && (bottom < top || bHeight);
        }

        /// <summary>
        /// Checks wether this boundary box overlaps with the provided one. If the boundary boxes overlap by the provided
        /// <paramref name="minimumOverlapTolerance"/>, returns true, otherwise false.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="minimumOverlapTolerance"></param>
        /// <returns></returns>
        public bool Overlaps(FRect rect, float minimumOverlapTolerance)
        {
            // Unlike IntersectRect, this leaves both rectangles unchanged. It requires a
            // penetration greater than the tolerance on both axes, so merely touching boxes never
            // overlap.
            return this.Right > rect.Left + minimumOverlapTolerance &&
                   this.Left < rect.Right - minimumOverlapTolerance &&
                   this.Top > rect.Bottom + minimumOverlapTolerance &&
                   this.Bottom < rect.Top - minimumOverlapTolerance;
        }

        /// <summary>
        /// Sets this rectangle to the bounding box of both inputs. It returns false when the
        /// resulting width or height is exactly zero.
        /// </summary>
        public bool UnionRect(FRect rect1, FRect rect2)
        {
            Left = rect1.Left < rect2.Left ? rect1.Left : rect2.Left;
            Right = rect1.Right > rect2.Right ? rect1.Right : rect2.Right;
            Top = rect1.Top > rect2.Top ? rect1.Top : rect2.Top;
            Bottom = rect1.Bottom < rect2.Bottom ? rect1.Bottom : rect2.Bottom;

            return !((Left ==  Right) || (Top == Bottom));
        }

        public bool UnionRect(FRect rect)
        {
            // Passing this as rect1 works because each assignment in the other overload reads only
            // the edge it writes.
            return UnionRect(this, rect);
        }

        public void Rotate(float angle)
        {
            Rotate(angle, true);
        }

        /// <summary>
        /// This will change this rects extents to bound the rotated points of the original rect.
        /// It does not create a new rect
        /// </summary>
        /// <param name="angle">Angle to rotate the rect (degrees)</param>
        public void Rotate(float angle, bool normalizeBeforeRotate)
        {
            if (normalizeBeforeRotate)
            {
                NormalizeRect();
            }

            // The four corners form a polygon that Polygon4 rotates. The rectangle then takes the
            // polygon's bounds, so it generally grows to enclose the rotated shape.
            Polygon4 polygon4 = new Polygon4(TopLeft, TopRight, BottomRight, BottomLeft, 0.0f);
            polygon4.Rotate(angle);

            FRect rect = polygon4.BoundsRect();
            TopLeft = rect.TopLeft;
            BottomRight = rect.BottomRight;

            if (normalizeBeforeRotate)
            {
                NormalizeRect();
            }
        }

        public FPoint CenterPoint()
        {
            // Example: Left 0, Top 10, Right 4, Bottom 2 gives width 4 and height 8, so the center
            // is (2, 6).
            return new FPoint(Left + this.Width() / 2, Top - Height() / 2);
        }

        #endregion

        #region Operator Overloads
        public static bool operator ==(FRect r1, FRect r2)
        {
            if (ReferenceEquals(r1, r2))
            {
                return true;
            }

            if ((r1 is null)
                || (r2 is null))
            {
                return false;
            }

            // Two corners fix an axis-aligned rectangle, so comparing TopLeft and BottomRight with
            // the FPoint tolerance covers all four edges.
            return ((r1.TopLeft == r2.TopLeft) && (r1.BottomRight == r2.BottomRight));
        }

        public static bool operator !=(FRect r1, FRect r2)
        {
            return !(r1 == r2);
        }

        public static implicit operator FRect(RectangleF rect)
        {
            // RectangleF grows downward, so its Bottom (Y + Height) becomes Top here.
            // RectangleF(0, 0, 4, 3) becomes Left 0, Top 3, Right 4, Bottom 0.
            return new FRect(rect.Left, rect.Bottom, rect.Right, rect.Top);
        }

        public static implicit operator RectangleF(FRect rect)
        {
            // This uses the overloaded ==, whose reference and null checks handle a null rect
            // without dereferencing it.
            if (rect == null)
            {
                return new RectangleF(0, 0, 0, 0);
            }

            // Reverses the mapping from RectangleF: Left 0, Top 3, Right 4, Bottom 0 gives back
            // RectangleF(0, 0, 4, 3).
            return new RectangleF(rect.Left, rect.Bottom, rect.Width(), rect.Height());
        }
        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            FRect fRect = (FRect)obj;

            return (this == fRect);
        }

        public override int GetHashCode()
        {
            // Corners compare with a tolerance and the rect is mutable, so a constant keeps
            // equal rects in the same bucket.
            return 0;
        }
        #endregion
    }
}
