namespace Daldaren.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    using Daldaren.Interfaces;
    #region LineSeg3D Class
    /// <summary>
    /// Class representing a 3D LineSegment.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("({StartPoint}, {EndPoint})")]
    public partial class LineSeg3D : IPersist, ISerializable, IEnumerable<Point3D>, IFormattable
    {
        #region Fields

        #region Private
        /// <summary>
        /// Live array of line segment points
        /// </summary>
        private Point3D[] ptLineSeg = new Point3D[2];

        /// <summary>
        /// Tolerance for this linesement
        /// </summary>
        private float fTol = Tolerances.Tol3D;

        #endregion

        #endregion

        #region Constructors

        #region Serializers

        /// <summary>
        /// Private constructor used for deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LineSeg3D(SerializationInfo info, StreamingContext context)
        {
            // Field initialisers run before this body, so ptLineSeg is already a two-element array
            // and fTol is Tol3D when DataIn fills them.
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Private method used for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        #region Default Constructor
        /// <summary>
        /// Default constructor for line segment.
        /// </summary>
        public LineSeg3D()
            : this(new Point3D(0.0f, 0.0f, 0.0f), new Point3D(0.0f, 0.0f, 0.0f), Tolerances.Tol3D)
        {
        }

        #endregion

        #region Overloaded Constructors
        /// <summary>
        /// Constructor to create line from two points.
        /// </summary>
        /// <param name="pnt1">First point</param>
        /// <param name="pnt2">Second point</param>
        public LineSeg3D(Point3D pnt1, Point3D pnt2)
            : this(pnt1, pnt2, Tolerances.Tol3D)
        {
        }

        /// <summary>
        /// Constructor to create the line from two points and a tolerance.
        /// </summary>
        /// <param name="pnt1">First point</param>
        /// <param name="pnt2">Second point</param>
        /// <param name="fTolSet">Tolerance</param>
        public LineSeg3D(Point3D pnt1, Point3D pnt2, float fTolSet)
        {
            ptLineSeg[0] = pnt1;
            ptLineSeg[1] = pnt2;
            Tolerance = fTolSet;
        }

        /// <summary>
        /// Constructor to create the line from vector and a point in space.
        /// </summary>
        /// <param name="vect3D">Vector</param>
        /// <param name="pnt3D">Point</param>
        public LineSeg3D(Vector3D vect3D, Point3D pnt3D)
        {
            ptLineSeg[0] = pnt3D;
            // The end is the start plus the vector, so the length equals the vector's magnitude.
            // Tolerance is always Tol3D here, whatever the vector carries.
            ptLineSeg[1] = new Point3D(pnt3D.X + vect3D.A, pnt3D.Y + vect3D.B, pnt3D.Z + vect3D.C);
            Tolerance = Tolerances.Tol3D;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="lineSeg3D">Source</param>
        public LineSeg3D(LineSeg3D lineSeg3D)
        {
            ptLineSeg[0] = lineSeg3D[0];
            ptLineSeg[1] = lineSeg3D[1];
            Tolerance = lineSeg3D.Tolerance;
        }

        /// <summary>
        /// Construct a line segment translated by offsets.
        /// </summary>
        /// <param name="seg3D">Source line</param>
        /// <param name="fXOffset">X Offset</param>
        /// <param name="fYOffset">Y Offset</param>
        /// <param name="fZOffset">Z Offset</param>
        public LineSeg3D(LineSeg3D seg3D, float fXOffset, float fYOffset, float fZOffset)
        {
            // Both ends move by the same offsets, so length and direction are kept; Tolerance is
            // copied from the source.
            this[0] = seg3D[0].Translation(fXOffset, fYOffset, fZOffset);
            this[1] = seg3D[1].Translation(fXOffset, fYOffset, fZOffset);
            Tolerance = seg3D.Tolerance;
        }

        #endregion

        #endregion

        #region Public properties

        #region Read only

        /// <summary>
        /// End 0 (start) or 1 (end).
        /// </summary>
        public Point3D this[int index]
        {
            get => ptLineSeg[index];
            set => ptLineSeg[index] = value;
        }

        /// <summary>
        /// Get the start point of the line segment
        /// </summary>
        public Point3D StartPoint => this[0];

        /// <summary>
        /// Get the end point of the line segment
        /// </summary>
        public Point3D EndPoint => this[1];

        /// <summary>
        /// Deprecated. Convert line segment to Vector3D and use Vector.A.
        /// </summary>
        [Obsolete("Convert LineSeg3D to a Vector3D and then access Vector3D.A. Use ToVector3D().", true)]
        public float A => this[1].X - this[0].X;

        /// <summary>
        /// Deprecated. Convert line segment to Vector3D and use Vector.B.
        /// </summary>
        [Obsolete("Convert LineSeg3D to a Vector3D and then access Vector3D.B. Use ToVector3D().", true)]
        public float B => this[1].Y - this[0].Y;

        /// <summary>
        /// Deprecated. Convert line segment to Vector3D and use Vector.C.
        /// </summary>
        [Obsolete("Convert LineSeg3D to a Vector3D and then access Vector3D.C. Use ToVector3D().", true)]
        public float C => this[1].Z - this[0].Z;

        #endregion

        #region Read-Write
        /// <summary>
        /// Tolerance for the line segment.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public float Tolerance { [DebuggerStepThrough] get => fTol; set => fTol = value; }
        #endregion

        #endregion

        #region Extend methods

        /// <summary>
        /// Extends the line segment at its end by a given distance.
        /// </summary>
        /// <param name="fDist">The distance to extend by.</param>
        /// <returns>This line segment.</returns>
        public LineSeg3D Extend(float fDist)
        {
            Vector3D vect = ToVector3D();
            vect.Extend(fDist);
            LineSeg3D extended = new LineSeg3D(vect, this[0]);
            // This segment is changed in place and returned for chaining. Its Tolerance stays as
            // it was rather than taking the temporary's Tol3D.
            this[0] = extended[0];
            this[1] = extended[1];
            return this;
        }

        /// <summary>
        /// Extends the line segment at its start by a given distance.
        /// </summary>
        /// <param name="fDist">The distance to extend by.</param>
        /// <returns>This line segment.</returns>
        public LineSeg3D ExtendStartByLength(float fDist)
        {
            Vector3D vect = ToVector3D();
            vect.A = -vect.A;
            vect.B = -vect.B;
            vect.C = -vect.C;
            vect.Extend(fDist);
            LineSeg3D extended = new LineSeg3D(vect, this[1]);
            this[0] = extended[1];
            this[1] = extended[0];
            return this;
        }

        /// <summary>
        /// Extends the line segment at its end by a given distance.
        /// </summary>
        /// <param name="fDist">The distance to extend by.</param>
        /// <returns>This line segment.</returns>
        public LineSeg3D ExtendEndByLength(float fDist)
        {
            return Extend(fDist);
        }

        /// <summary>
        /// Extends the line segment by half the given distance at each end.
        /// </summary>
        /// <param name="fDist">The total distance to extend by.</param>
        /// <returns>This line segment.</returns>
        public LineSeg3D ExtendCenterByLength(float fDist)
        {
            ExtendEndByLength(fDist / 2);
            return ExtendStartByLength(fDist / 2);
        }

        #endregion

        #region Indexer and iterator methods

        /// <summary>
        /// Returns the enumerator for Point3D.
        /// </summary>
        /// <returns>The Point3D enumerator.</returns>
        public IEnumerator<Point3D> GetEnumerator()
        {
            // Always yields exactly two points, start then end.
            foreach (Point3D pnt in ptLineSeg)
                yield return pnt;
        }

        /// <summary>
        /// Returns the enumerator for the default container.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Public virtual methods

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation using the specified format and culture-specific format information.
        /// </summary>
        /// <param name="format">A numeric format string.</param>
        /// <param name="fp">An object that supplies culture-specific formatting information.</param>
        /// <returns>The string representation of the value of this instance as specified by format and provider.</returns>
        public string ToString(string format, IFormatProvider fp)
        {
            // Only "debug" and "debug2D" use format and fp, passing both to each Point3D. Any
            // other format, including null, falls back to ToString().
            switch (format)
            {
                case "debug":
                    return string.Format("({0} - {1})", this[0].ToString(format, fp), this[1].ToString(format, fp));

                case "debug2D":
                    return string.Format("({0} - {1})", this[0].ToString(format, fp), this[1].ToString(format, fp));

                default:
                    return ToString();
            }
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToString()
        {
            return $"({StartPoint})-({EndPoint})";
        }

        /// <summary>
        /// Determines if a point is on a line segment with the default tolerance.
        /// </summary>
        /// <param name="pntTest">The point to test.</param>
        /// <returns>True if the point is determined to be on the line, otherwise False.</returns>
        public bool IsPointOnLine(Point3D pntTest)
        {
            return IsPointOnLine(pntTest, -1f);
        }

        /// <summary>
        /// Determines if a point is on a line segment within a specified tolerance.
        /// </summary>
        /// <param name="pntTest">The point to test.</param>
        /// <param name="fTolerance">The distance from the edge of the line segment.</param>
        /// <returns>True if the point is within the specified tolerance of the line segment, otherwise False.</returns>
        public bool IsPointOnLine(Point3D pntTest, float fTolerance)
        {
            // Any negative tolerance, as passed by the one-argument overload, falls back to this
            // segment's Tolerance. Zero is kept as given.
            if (fTolerance < 0)
            {
                fTolerance = Tolerance;
            }
            return IsPointOnLineSeg(pntTest, this[0], this[1], true, fTolerance);
        }

        /// <summary>
        /// Determines if a point is on the edge of a line defined by the line segment StartPoint and EndPoint.
        /// Uses distance to edge of line rather than be being between start and end points of the line segment.
        /// </summary>
        /// <param name="pntTest">Point to test.</param>
        /// <param name="fTolerance">Tolerance within which a point is considered to be on the edge of the line.</param>
        /// <returns><c>true</c> if the point is on the edge of the line.</returns>
        public bool IsPointOnEdge(Point3D pntTest, float fTolerance)
        {
            // The comparison is strict, so a point exactly fTolerance away is not on the edge.
            // Distance is to the nearest point of the segment, so past the ends it is measured to
            // the end point.
            return SqDistance(pntTest) < fTolerance * fTolerance;
        }

        /// <summary>
        /// Get the closest distance from the point to the LineSeg3D
        /// </summary>
        /// <param name="p">Point to compare</param>
        /// <returns>Distance</returns>
        public float Distance(Point3D p)
        {
            return (float)Math.Sqrt(SqDistance(p));
        }

        /// <summary>
        /// 3D Method to calculate the square of the closest distance to a point.
        /// </summary>
        /// <param name="pntTest">The test point</param>
        /// <returns>The square of the closest distance to a point</returns>
        public float SqDistance(Point3D pntTest)
        {
            float vXx = this[1].X - this[0].X;
            float vXy = this[1].Y - this[0].Y;
            float vXz = this[1].Z - this[0].Z;
            // c1 is the point's projection parameter: 0 at the start and 1 at the end. Clamping it
            // to [0,1] makes the nearest point an end whenever the projection falls outside the
            // segment.
            float lenSq = this.LengthSq();
            float c1 = lenSq == 0 ? 0 : ((pntTest.X - this[0].X) * vXx +
                        (pntTest.Y - this[0].Y) * vXy +
                        (pntTest.Z - this[0].Z) * vXz) / lenSq;
            float param;
            // Example: ends (0,0,0) and (10,0,0), point (15,3,0): c1 = 150/100 = 1.5, clamped to
            // 1, nearest point (10,0,0), result 25 + 9 = 34.
            if (c1 > 1)
            {
                param = 1;
            }
            else if (c1 < 0)
            {
                param = 0;
            }
            else
            {
                param = c1;
            }

            //— Compute test line intersection point B= P0 + param*v.
            float Bx = this[0].X + param * vXx;
            float By = this[0].Y + param * vXy;
            float Bz = this[0].Z + param * vXz;

            //— Return distance from test point P1 to Intersection point B.

            float dist = (Bx - pntTest.X) * (Bx - pntTest.X) +
                         (By - pntTest.Y) * (By - pntTest.Y) +
                         (Bz - pntTest.Z) * (Bz - pntTest.Z);
            return dist;
        }

        /// <summary>
        /// Determines the shortest (perpendicular) distance from a point to a line equation.
        /// </summary>
        /// <param name="pntTest">The point to test.</param>
        /// <returns>The distance from the point to the line equation (line segment).</returns>
        public float SqPerpDistance(Point3D pntTest)
        {
            // Measured to the infinite line through the ends, with no clamping, unlike SqDistance;
            // the value is squared.
            return ToLineEq3D().SqDistance(pntTest);
        }

        /// <summary>
        /// Get the start point of the line
        /// </summary>
        /// <returns>Start point</returns>
        public Point3D Point0() => this[0];

        /// <summary>
        /// Get the end point of the line
        /// </summary>
        /// <returns>End point</returns>
        public Point3D Point1() => this[1];

        /// <summary>
        /// Determines if a LineSeg3D intersects with another LineSeg3D.
        /// This only deals with lines, not plans or multiple lines in a space.
        /// The solution assumes the lines are on the same plane.
        /// </summary>
        /// <param name="seg3D">The LineSeg3D for which we want to test our line for an intersection.</param>
        /// <param name="ptOut">Returns the point of intersection of the two lines or null if the two lines do not intersect.
        /// This is only for lines, not planes or multiple lines in a space.</param>
        /// <returns>True if the two lines intersect on the same plane, otherwise false.</returns>
        public bool Intersect(LineSeg3D seg3D, out Point3D ptOut)
        {
            double x1, y1, z1, l, m, n;
            double x2, y2, z2, l1, m1, n1;
            double x, y, z;

            float a = this[1].X - this[0].X;
            float b = this[1].Y - this[0].Y;
            float c = this[1].Z - this[0].Z;

            Vector3D.Normalise(ref a, ref b, ref c);
            float d = seg3D[1].X - seg3D[0].X;
            float e = seg3D[1].Y - seg3D[0].Y;
            float f = seg3D[1].Z - seg3D[0].Z;
            Vector3D.Normalise(ref d, ref e, ref f);
            x1 = this[0].X;
            y1 = this[0].Y;
            z1 = this[0].Z;
            l = a;
            m = b;
            n = c;

            //second line
            x2 = seg3D[0].X;
            y2 = seg3D[0].Y;
            z2 = seg3D[0].Z;
            l1 = d;
            m1 = e;
            n1 = f;
            // ptOut is null on every false return; the later failure clears a point that had
            // already been computed.
            ptOut = null;

            // solution where line 1 is:  P1 = P0 + lambda1 * e
            //  line 2 is: P2 = Q0 + lambda2 * m
            // The vector product of e and m is perpendicular to each
            // could find a minimum distance where they join:

            double dotProd = (m * n1) - (m1 * n);
            double dotProd1 = -((l * n1) - (l1 * n));
            double dotProd2 = (l * m1) - (l1 * m);
            double vectdif; //tolerance between the vector in radian

            vectdif = 0.0015;

            // All three components near zero means the lines are parallel or collinear. There is
            // no single crossing point, so false is returned even when collinear segments overlap.
            if (Math.Abs(dotProd) <= 0.001 && Math.Abs(dotProd1) <= 0.001 && Math.Abs(dotProd2) <= 0.001)
            {
                return false;
            }
            else
            {
                // The offset between the two start points, dotted with the cross product, is zero
                // only when the lines are coplanar. Its size is the gap between the lines times
                // the sine of their angle, so vectdif limits that product rather than a plain
                // distance.
                x = x1 - x2;
                y = y1 - y2;
                z = z1 - z2;
                // find distance between them
                if (Math.Abs((x * dotProd) + (y * dotProd1) + (z * dotProd2)) > vectdif)
                {
                    return false;
                }
                else
                {
                    double lambda2;
                    // lambda2 comes from whichever cross-product component is large enough to
                    // divide by, tried Z, then Y, then X. It is the parameter along this line, not
                    // the other one; with unit directions it is a distance from this segment's
                    // start. Example: this (0,0,0)-(10,0,0), other (4,-3,0)-(4,3,0): cross
                    // (0,0,1), x = -4, y = 3, lambda2 = (3*0 - (-4)*1) / 1 = 4, giving (4,0,0).
                    if (Math.Abs(dotProd2) > 0.001)
                        lambda2 = ((y * l1) - (x * m1)) / dotProd2;
                    else if (Math.Abs(dotProd1) > 0.001)
                        lambda2 = ((x * n1) - (z * l1)) / dotProd1;
                    else if (Math.Abs(dotProd) > 0.001)
                        lambda2 = ((z * m1) - (y * n1)) / dotProd;
                    else
                        return false;

                    float lineTol = this.Tolerance;
                    // lambda2 is checked against this segment's length, widened by this segment's
                    // Tolerance. The other segment is then tested with IsPointOnLine using that
                    // same tolerance.
                    if (lambda2 <= -lineTol || lambda2 >= (Length() + lineTol))
                    {
                        return false;
                    }
                    ptOut = new Point3D((float)(x1 + l * lambda2), (float)(y1 + m * lambda2), (float)(z1 + n * lambda2));
                    if (!seg3D.IsPointOnLine(ptOut, lineTol))
                    {
                        ptOut = null;
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Sets a reference point.
        /// </summary>
        /// <param name="pntRef">Point</param>
        public void SetPoint0(Point3D pntRef)
        {
            ptLineSeg[0] = pntRef;
        }

        /// <summary>
        /// Sets a reference point.
        /// </summary>
        /// <param name="pntRef">Point</param>
        public void SetPoint1(Point3D pntRef)
        {
            ptLineSeg[1] = pntRef;
        }

        /// <summary>
        /// Swaps the ends (Inverts the line segment).
        /// </summary>
        public void SwapEnds()
        {
            Point3D pTemp = this[0];
            ptLineSeg[0] = this[1];
            ptLineSeg[1] = pTemp;
        }

        /// <summary>
        /// Determines if the two line segments are equal.
        /// -1 if false
        ///  0 if equal
        ///  1 if direction reversed
        /// </summary>
        /// <param name="otherSegment">Comparison line segment</param>
        /// <returns>result</returns>
        public int IsEqualTo(LineSeg3D otherSegment)
        {
            // These are exact Point3D == comparisons with no tolerance; EquivalentSegment gives
            // the tolerant test.
            if (this[0] == otherSegment[0] && this[1] == otherSegment[1])
                return 0;
            else if (this[0] == otherSegment[1] && this[1] == otherSegment[0])
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Determines if a line segment overlaps with our line segment.
        /// </summary>
        /// <param name="lineSegment">The line segment to test for overlapping our line segment.</param>
        /// <returns><c>true</c> if the line segment overlaps our line segment.</returns>
        public bool Overlap(LineSeg3D lineSegment)
        {
            LineSeg3D segment;
            return this.Overlap(lineSegment, out segment);
        }

        /// <summary>
        /// Determines if a line segment overlaps with our line segment and outputs their overlap line segment.
        /// </summary>
        /// <param name="lineSegment">The line segment to test for overlapping our line segment.</param>
        /// <param name="overlapSegment">Their overlap line segment when they overlap.</param>
        /// <returns><c>true</c> if the line segment overlaps our line segment.</returns>
        public bool Overlap(LineSeg3D lineSegment, out LineSeg3D overlapSegment)
        {
            // This overload and the ones without a tolerance use Tolerances.Tol3D, not this
            // segment's Tolerance.
            return this.Overlap(lineSegment, Tolerances.Tol3D, out overlapSegment);
        }

        /// <summary>
        /// Determines if a line segment overlaps with our line segment within a given tolerance.
        /// </summary>
        /// <param name="lineSegment">The line segment to test for overlapping our line segment.</param>
        /// <param name="proximityTolerance">The maximum distance the line segments are apart that is still considered to be overlapping.</param>
        /// <returns><c>true</c> if the line segment overlaps our line segment within the given tolerance.</returns>
        public bool Overlap(LineSeg3D lineSegment, float proximityTolerance)
        {
            LineSeg3D segment;
            return this.Overlap(lineSegment, proximityTolerance, out segment);
        }

        /// <summary>
        /// Determines if a line segment overlaps with our line segment within a given tolerance and outputs their overlap line segment.
        /// </summary>
        /// <param name="lineSegment">The line segment to test for overlapping our line segment.</param>
        /// <param name="proximityTolerance">The maximum distance the line segments are apart that is still considered to be overlapping.</param>
        /// <param name="overlapSegment">Their overlap line segment when they overlap.</param>
        /// <returns><c>true</c> if the line segment overlaps our line segment within the given tolerance.</returns>
        public bool Overlap(LineSeg3D lineSegment, float proximityTolerance, out LineSeg3D overlapSegment)
        {
            // Assume no overlap by default.
            overlapSegment = new LineSeg3D();

            //// Allow zero length line segments to be examined as points and aren't skipped if they are on another line.
            float length = this.Length();
            float otherLength = lineSegment.Length();
            // A segment no longer than proximityTolerance is treated as a point. The branches
            // cover this one short, the other short, both short, and neither short.
            if (length <= proximityTolerance && otherLength > proximityTolerance)
            {
                // this line is a point and the other is not
                if (lineSegment.IsPointOnEdge(this[0], proximityTolerance) && lineSegment.IsPointOnEdge(this[1], proximityTolerance))
                {
                    // The segment start and end points are on the line so we consider the segments to be overlapping.
                    overlapSegment[0] = this[0];
                    overlapSegment[1] = this[1];
                    return true;
                }
            }
            else if (otherLength <= proximityTolerance && length > proximityTolerance)
            {
                // other line is a point and this is not
                if (this.IsPointOnEdge(lineSegment[0], proximityTolerance) && this.IsPointOnEdge(lineSegment[1], proximityTolerance))
                {
                    // The segment start and end points are on the line so we consider the segments to be overlapping.
                    overlapSegment[0] = lineSegment[0];
                    overlapSegment[1] = lineSegment[1];
                    return true;
                }
            }
            else if (length <= proximityTolerance && otherLength <= proximityTolerance)
            {
                // both lines are points
                if (this.IsPointOnEdge(lineSegment[0], proximityTolerance) && this.IsPointOnEdge(lineSegment[1], proximityTolerance))
                {
                    // The segment start and end points are on the line so we consider the segments to be overlapping.
                    overlapSegment[0] = this[0];
                    overlapSegment[1] = this[1];
                    return true;
                }

                // When both are points, either this segment's ends lie within tolerance of the
                // other, or the other's ends lie within tolerance of this one. The test that
                // passes supplies the overlap.
                if (lineSegment.IsPointOnEdge(this[0], proximityTolerance) && lineSegment.IsPointOnEdge(this[1], proximityTolerance))
                {
                    // The segment start and end points are on the line so we consider the segments to be overlapping.
                    overlapSegment[0] = lineSegment[0];
                    overlapSegment[1] = lineSegment[1];
                    return true;
                }
            }
            else
            {
                // Both sides are line segments, not points
                var startPoint = this[0];
                var endPoint = this[1];
                var otherStartPoint = lineSegment[0];
                var otherEndPoint = lineSegment[1];
                // Assume the line segments overlap that are locaed in a line equation
                var lineEq = this.ToLineEq3D();
                float sqTolerance = proximityTolerance * proximityTolerance;
                // Both ends of the other segment must lie within proximityTolerance of this
                // segment's infinite line. Squared values are compared so no square root is
                // needed.
                if (lineEq.SqDistance(otherStartPoint) > sqTolerance || lineEq.SqDistance(otherEndPoint) > sqTolerance)
                {
                    // This line segment does not find overlap because one or both of the other line segment's end points are too far from this line segment's line equation.
                    return false;
                }

                // Project their end points onto our line equation.
                lineEq.PerpPlane(otherStartPoint).Intersect(lineEq, proximityTolerance, out otherStartPoint);
                // The other segment's ends are replaced by their projections onto this line. The
                // comparisons below, and any overlap ends taken from them, all lie on this line.
                lineEq.PerpPlane(otherEndPoint).Intersect(lineEq, proximityTolerance, out otherEndPoint);

                // Each RelativeTVal call returns an int for the order of its two points along
                // lineEq. Below, only values of 1 or more, or -1 or less, are tested.
                int startStartTVal = lineEq.RelativeTVal(startPoint, otherStartPoint);
                int startEndTVal = lineEq.RelativeTVal(startPoint, otherEndPoint);
                int endStartTVal = lineEq.RelativeTVal(endPoint, otherStartPoint);
                int endEndTVal = lineEq.RelativeTVal(endPoint, otherEndPoint);
                int otherCompare = lineEq.RelativeTVal(otherStartPoint, otherEndPoint);
                // A true result needs at least one projected end of the other segment with a value
                // of 1 or more from our start, and at least one with a value of -1 or less from
                // our end.
                bool thisLineTest = (startStartTVal >= 1 || startEndTVal >= 1);
                bool otherLineTest = (endStartTVal <= -1 || endEndTVal <= -1);

                // The overlap starts as the whole of this segment, in this segment's direction. An
                // end is pulled in to a projected end of the other segment only when its test
                // allows it. When otherCompare is neither 1 nor -1, the whole of this segment is
                // returned.
                if (thisLineTest && otherLineTest)
                {
                    // Use this line segment's line definition for the overlap line segment.
                    overlapSegment = new LineSeg3D(startPoint, endPoint);

                    // Find the other line segments tvals relative to our line segment
                    if (otherCompare == 1)
                    {
                        // The other line segment's first point is closer to our start point than its second point.
                        if (startStartTVal > -1)
                            // Our overlap line segment's start point needs to be truncated.
                            overlapSegment.SetPoint0(otherStartPoint);

                        if (endEndTVal < 1)
                            // Our overlap line segment's end point needs to be truncated.
                            overlapSegment.SetPoint1(otherEndPoint);
                    }
                    else if (otherCompare == -1)
                    {
                        // The other line segment's second point is closer to our start point than its first point.
                        if (startEndTVal > -1)
                            // Our overlap line segment's start point needs to be truncated.
                            overlapSegment.SetPoint0(otherEndPoint);

                        if (endStartTVal < 1)
                            // Our overlap line segment's end point needs to be truncated.
                            overlapSegment.SetPoint1(otherStartPoint);
                    }

                    return true;
                }
            }

            // Every false path leaves overlapSegment as the zero-length segment at the origin,
            // never null.
            return false;
        }

        /// <summary>
        /// Removes the portions of this line segment that overlaps with another overlapping line segment.
        /// </summary>
        /// <param name="lineSegment">The overlapping line segment.</param>
        /// <param name="proximityTolerance">The maximum distance the line segments are apart that is still considered to be overlapping.</param>
        /// <returns></returns>
        public List<LineSeg3D> RemoveOverlap(LineSeg3D lineSegment, float proximityTolerance)
        {
            #region Validation
            if (lineSegment == null)
            {
                throw new ArgumentNullException("lineSegment");
            }

            if (proximityTolerance <= 0)
            {
                throw new ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
            }
            #endregion

            // Create a list to store the segments of the original line segment no longer considered to overlap.
            List<LineSeg3D> nonOverlappingLineSegments = new List<LineSeg3D>();

            LineSeg3D overlapSegment;
            // With no overlap the result holds a copy of this segment, not this instance.
            if (!this.Overlap(lineSegment, proximityTolerance, out overlapSegment))
            {
                nonOverlappingLineSegments.Add(new LineSeg3D(this));
                return nonOverlappingLineSegments;
            }

            // Find line segments created between our start/end points and our overlap start/end points if and
            // only if they are not close enough to be considered part of the overlap.
            if (!overlapSegment.IsPointOnEdge(this.StartPoint, proximityTolerance))
            {
                // Each piece runs from one of this segment's ends to the matching end of the
                // overlap. For an overlap from x=3 to x=6 on a segment from x=0 to x=10, the
                // pieces are 0-3 and 6-10.
                nonOverlappingLineSegments.Add(new LineSeg3D(this.StartPoint, overlapSegment.StartPoint));
            }

            // An end within tolerance of the overlap adds no piece, so a fully covered segment
            // gives an empty list. New pieces take the default tolerance, not this segment's
            // Tolerance.
            if (!overlapSegment.IsPointOnEdge(this.EndPoint, proximityTolerance))
            {
                nonOverlappingLineSegments.Add(new LineSeg3D(overlapSegment.EndPoint, this.EndPoint));
            }

            return nonOverlappingLineSegments;
        }

        /// <summary>
        /// Removes the portions of this line segment that overlaps with other overlapping line segments.
        /// </summary>
        /// <param name="lineSegments">The overlapping line segments.</param>
        /// <param name="proximityTolerance">The maximum distance the line segments are apart that is still considered to be overlapping.</param>
        /// <returns></returns>
        public List<LineSeg3D> RemoveOverlap(IEnumerable<LineSeg3D> lineSegments, float proximityTolerance)
        {
            #region Validation
            if (lineSegments == null)
            {
                throw new ArgumentNullException("lineSegments");
            }

            if (proximityTolerance <= 0)
            {
                throw new ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
            }
            #endregion

            // Create a list to store the segments of the original line segment no longer considered to overlap.
            List<LineSeg3D> removeOverlapLineSegments = new List<LineSeg3D>();
            // The list starts with this instance itself, so with no cutters the caller gets back
            // this segment rather than a copy. Each cutter is applied to every piece left by the
            // cutters before it.
            removeOverlapLineSegments.Add(this);
            foreach (LineSeg3D overlapCurve in lineSegments)
            {
                // A null entry throws only when it is reached, and the cuts already made are lost
                // with the exception.
                if (overlapCurve == null)
                {
                    throw new ArgumentException("The list of line segments contains a null reference.", "lineSegments");
                }

                removeOverlapLineSegments = RemoveOverlap(removeOverlapLineSegments, overlapCurve, proximityTolerance);
            }

            return removeOverlapLineSegments;
        }

        /// <summary>
        /// Removes the portions of line segments that overlapp with another line segment.
        /// </summary>
        /// <param name="lineSegments">The overlapping line segments.</param>
        /// <param name="overlapLineSegment">The overlapping line segment.</param>
        /// <param name="proximityTolerance">The maximum distance the line segments are apart that is still considered to be overlapping.</param>
        /// <returns></returns>
        public static List<LineSeg3D> RemoveOverlap(IEnumerable<LineSeg3D> lineSegments, LineSeg3D overlapLineSegment, float proximityTolerance)
        {
            #region Validation
            if (lineSegments == null)
            {
                throw new ArgumentNullException("lineSegments");
            }

            if (overlapLineSegment == null)
            {
                throw new ArgumentNullException("overlapLineSegment");
            }

            if (proximityTolerance <= 0)
            {
                throw new ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
            }
            #endregion

            // Create a list to store the segments of the original line segments no longer considered to overlap.
            List<LineSeg3D> removeOverlapLineSegments = new List<LineSeg3D>();

            foreach (LineSeg3D lineSegment in lineSegments)
            {
                if (lineSegment == null)
                {
                    throw new ArgumentException("The list of line segments contains a null reference.", "lineSegments");
                }

                // Pieces are appended in input order, with each segment's pieces kept together.
                removeOverlapLineSegments.AddRange(lineSegment.RemoveOverlap(overlapLineSegment, proximityTolerance));
            }

            return removeOverlapLineSegments;
        }

        /// <summary>
        /// Determines whether or not this line segment is vertical within the default tolerance.
        /// A segment is vertical if it's in the Z direction.
        /// </summary>
        /// <returns><c>true</c> if this line segment is vertical; otherwise, <c>false</c>.</returns>
        public bool IsVertical()
        {
            return IsVertical(Tolerances.Tol3D);
        }

        /// <summary>
        /// Determines whether or not this line segment is vertical within the a given tolerance.
        /// A segment is vertical if it's in the Z direction.
        /// </summary>
        /// <param name="tol"> The tolerance</param>
        /// <returns><c>true</c> if this line segment is vertical; otherwise, <c>false</c>.</returns>
        public bool IsVertical(float tol)
        {
            Point3D pnt0 = this[0];
            Point3D pnt1 = this[1];

            // Both horizontal differences must be under tol, so a zero-length segment also counts
            // as vertical.
            if (Math.Abs(pnt1.X - pnt0.X) < tol && Math.Abs(pnt1.Y - pnt0.Y) < tol)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether or not this line segment lies perfectly horizontal within
        /// the default tolerance. 
        /// </summary>
        /// <returns><c>true</c> if this line segment is horizontal; otherwise, <c>false</c></returns>
        public bool IsHorizontal()
        {
            Point3D pnt0 = this[0];
            // Only the Z difference is tested, so a zero-length segment counts as horizontal as
            // well as vertical.
            if (Math.Abs(this[1].Z - pnt0.Z) < Tolerances.Tol3D)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether or not this line segment's length is not zero or within the default
        /// tolerance. 
        /// </summary>
        /// <returns><c>true</c> if this line segment is valid; otherwise, <c>false</c></returns>
        public bool IsValid()
        {
            float fAX = this[1].X - this[0].X;
            float fAY = this[1].Y - this[0].Y;
            float fAZ = this[1].Z - this[0].Z;


            // True when any axis difference exceeds Tol3D or the squared length exceeds Dtol3Dsq.
            // A default-constructed segment is not valid.
            return (Math.Abs(fAX) > Tolerances.Tol3D || Math.Abs(fAY) > Tolerances.Tol3D || Math.Abs(fAZ) > Tolerances.Tol3D || this.LengthSq() > Tolerances.Dtol3Dsq);
        }

        /// <summary>
        /// Determines whether or not this line segment is parallel to another line segment.
        /// </summary>
        /// <param name="v">Line segment to test the parallelity against.</param>
        /// <returns>If true the two line segments are parallel</returns>
        public bool IsParallelTo(LineSeg3D v)
        {
            Vector3D CVeclThis = this.ToVector3D();
            Vector3D CVecOther = v.ToVector3D();
            return CVeclThis.IsParallelTo(CVecOther);

        }

        /// <summary>
        /// Determines whether or not this line segment is perpendicular to another line.
        /// </summary>
        /// <param name="v">The line segment to test the perpendicularity against.</param>
        /// <returns>If true is passed, the lines are perpendicular to each other.</returns>
        public bool IsPerpendicularTo(LineSeg3D v)
        {
            Vector3D CVeclThis = this.ToVector3D();
            Vector3D CVecOther = v.ToVector3D();

            return CVeclThis.IsPerpendicularTo(CVecOther);
        }




        /// <summary>
        /// Calculates a projected line segment based on a LineEquation3D
        /// </summary>
        /// <param name="line">LineEquation3D defining the </param>
        /// <param name="projectLine">The projected LineSeg3D</param>
        /// <returns>True if the projection is successful</returns>
        public bool ProjectedSegOnLineEquation(LineEq3D line, out LineSeg3D projectLine)
        {
            // A segment perpendicular to the line would project to a single point, so null and
            // false are returned. Otherwise each end is projected through the plane perpendicular
            // to the line at that end.
            if (line.IsPerpendicularTo(this.ToLineEq3D()))
            {
                projectLine = null;
            }
            else
            {
                projectLine = new LineSeg3D(line.PerpPlane(this.StartPoint).Intersect(line), line.PerpPlane(this.EndPoint).Intersect(line));
            }

            return projectLine != null;
        }

        /// <summary>
        /// Gets the length of the line segment.
        /// </summary>
        /// <returns>Length</returns>
        public float Length()
        {
            return (float)(Math.Sqrt(this.LengthSq()));
        }

        /// <summary>
        /// Get the Z location on tthe line for a given X and Y
        /// allows for vertical lines.
        /// </summary>
        /// <param name="pt2d">Point</param>
        /// <returns>Z value</returns>
        public float GetZfromXY(FPoint pt2d)
        {
            float x0 = pt2d.X;
            float y0 = pt2d.Y;

            Point3D pt1 = this[0];
            Point3D pt2 = this[1];

            // Ensure pt2 is higher up (in the X,Y plane)
            // than pt1, swap if not:
            if (pt2.Z < pt1.Z)
            {
                Point3D temp = pt1;
                pt1 = pt2;
                pt2 = temp;
            }

            float x1 = pt1.X;
            float y1 = pt1.Y;
            float z1 = pt1.Z;

            float x2 = pt2.X;
            float y2 = pt2.Y;
            float z2 = pt2.Z;

            float xd = x2 - x1;
            float yd = y2 - y1;
            float zd = z2 - z1;

            // d is the squared length of the segment's XY projection. It is zero only when both
            // ends share X and Y, and then the lower end's Z is returned.
            float d = xd * xd + yd * yd;

            // if line is horizontal, return Z value of point 1
            // saves possible divide by zero later.
            if (d == 0)
                return z1;

            // t projects the query onto the XY direction and is not clamped, so queries past the
            // ends extrapolate and sideways offsets are ignored. Example: ends (0,0,0) and
            // (10,0,5), query (4,3): d = 100, t = 40/100 = 0.4, Z = 2.
            float t = (xd * (x0 - x1) + yd * (y0 - y1)) / d;

            return z1 + t * zd;
        }

        /// <summary>
        /// Construct a line parallel to this line at a specified distance
        /// within a given plane.
        /// </summary>
        /// <param name="dist">The distance of the new line from this line</param>
        /// <param name="plnInPlane">The plane in which the new lines lies</param>
        /// <returns>The parallel line</returns>
        public LineSeg3D ParallelDis(float dist, Plane3D plnInPlane)
        {
            Point3D pnt1End1 = this[0];
            Point3D pnt1End2 = this[1];

            // Make a line equation along this line.
            LineEq3D lineEq1 = new LineEq3D(pnt1End1, pnt1End2);

            // Use our line end points and the lineEq as two planes passing through the end points
            // of our line and perpendicular to our line.
            Plane3D plnPerpToLnFS = lineEq1.PerpPlane(pnt1End1);
            Plane3D plnPerpToLnSS = lineEq1.PerpPlane(pnt1End2);

            // Use the given plane to create a line going through the center of the given plane
            // and oriented so that it is in the plane and within both the given plane and a plane
            // perpendicular to our line.
            LineEq3D lineEq4;
            // lineEq4 lies in plnInPlane and in the plane perpendicular to this segment at its
            // start, giving the in-plane direction across the segment.
            plnPerpToLnFS.Intersect(plnInPlane, out lineEq4);

            // Construct a plane perpendicular to the intersection line of the above two planes
            // at a given distance so that both our new line's end points will lie in it.
            Plane3D plnParallelToDistance = lineEq4.PerpPlane(pnt1End1).ParallelPlane(dist);

            // Construct a line using the given orthogonal planes.
            Point3D pnt4;
            // Each new end is where plnInPlane, the offset plane and the perpendicular plane
            // through the matching original end meet.
            plnInPlane.Intersect(plnParallelToDistance, plnPerpToLnFS, out pnt4);

            Point3D pnt3;
            plnInPlane.Intersect(plnParallelToDistance, plnPerpToLnSS, out pnt3);

            return new LineSeg3D(pnt4, pnt3);
        }

        /// <summary>
        /// Calculates the turn direction of the point in relation to the line. (To determine where is the point located)
        /// The calculations are being done by comparing the area S and the vector V that are being created as the result of the
        /// cross product of the two vectors.
        /// As mentioned above if the area is positive the point is on the left of the line, if the area is zero the point is on the
        /// line and if the area is negative the the point is located on the right of the line.
        /// </summary>
        /// <param name="point3d">The point to compare</param>
        /// <returns>Returns the area as a double </returns>
        public double TurnDirection(Point3D point3d)
        {
            float x0 = point3d.X - ptLineSeg[1].X;
            float Ay = ptLineSeg[0].Y - ptLineSeg[1].Y;
            float Ax = ptLineSeg[0].X - ptLineSeg[1].X;
            float y0 = point3d.Y - ptLineSeg[1].Y;
            float Az = ptLineSeg[0].Z - ptLineSeg[1].Z;
            float z0 = point3d.Z - ptLineSeg[1].Z;
            // (xv, yv, zv) is the cross product of (start - end) and (point - end). Half its
            // length is the triangle area; the sign comes from zv alone, which is the XY view.
            float xv = Ay * z0 - Az * y0;
            float yv = Az * x0 - Ax * z0;
            float zv = Ax * y0 - x0 * Ay;
            float Sign;
            // zv >= 0 gives a positive sign, so a point on the line returns +0.
            if (zv >= 0)
            {
                Sign = 1;
            }
            else
            {
                Sign = -1;
            }
            // Example: segment (0,0,0)-(2,0,0), point (1,1,0): vectors (-2,0,0) and (-1,1,0),
            // cross (0,0,-2), length 2, result -1.
            double area = Math.Sqrt(Math.Pow(xv, 2) + Math.Pow(yv, 2) + Math.Pow(zv, 2)) * 0.5 * Sign;

            return area;

        }

        /// <summary>
        /// Gets the mid-point of the linesegment.
        /// </summary>
        public Point3D MidPoint
        {
            get
            {
                // Calculate mid point X value.
                float fMidPX = (this[0].X + this[1].X) / 2;

                // Calculate mid point Y value.
                float fMidPY = (this[0].Y + this[1].Y) / 2;

                // Calculate mid point Z value.
                float fMidPZ = (this[0].Z + this[1].Z) / 2;

                // Join X, Y and Z values and make a Point3D
                return new Point3D(fMidPX, fMidPY, fMidPZ);
            }
        }

        /// <summary>
        /// Calculates the angle between two linesegments in R3
        /// </summary>
        /// <param name="lineRef">The linesegment to be compared to </param>
        /// <returns>Angle</returns>
        public float Angle(LineSeg3D lineRef)
        {
            Vector3D vecThis = this.ToVector3D();
            Vector3D vecRef = lineRef.ToVector3D();
            return vecThis.Angle(vecRef);
        }

        /// <summary>
        /// Calculates the slope of the line in regards to the z axis (only so far as it relates to vertical / horizontal)
        /// </summary>
        public float Slope
        {
            get
            {
                float fLenCalc = Length();

                // Segments shorter than Tol3D return 0 rather than dividing by a near-zero length.
                if (fLenCalc < Tolerances.Tol3D)
                {
                    return 0.0f;
                }
                else
                {
                    // The result is in radians, from -pi/2 to pi/2: positive when the end is above
                    // the start, and 0 when the ends are level.
                    return (float)Math.Asin((this[1].Z - this[0].Z) / fLenCalc);
                }
            }
        }

        /// <summary>
        /// Square of the length method.
        /// </summary>
        /// <returns>Length Square</returns>
        public float LengthSq()
        {
            float fDistAX = this[1].X - this[0].X;
            float fDistAY = this[1].Y - this[0].Y;
            float fDistAZ = this[1].Z - this[0].Z;

            return (fDistAX * fDistAX) + (fDistAY * fDistAY) + (fDistAZ * fDistAZ);
        }

        /// <summary>
        /// Convert the LineSeg3D to a line equation3D
        /// </summary>
        /// <returns>LineEq3D</returns>
        public LineEq3D ToLineEq3D()
        {
            // The default is a normalised direction; Overlap and SqPerpDistance use this form.
            bool bNormalized = true;
            return ToLineEq3D(bNormalized);
        }

        /// <summary>
        /// Convert the LineSeg3D to a line equation3D
        /// </summary>
        /// <param name="normalize">Normalise the vector components</param>
        /// <returns>LineEq3D</returns>
        public LineEq3D ToLineEq3D(bool normalize)
        {
            return new LineEq3D(this[0], this[1], normalize, Tolerance);
        }

        /// <summary>
        /// Convert line to a direction vector
        /// </summary>
        /// <returns>Direction vector</returns>
        public Vector3D ToVector3D()
        {
            // Not normalised, so the vector's magnitude equals the segment length. Extend depends
            // on this when it rebuilds the segment from the vector.
            bool normalize = false;
            return new Vector3D(this[0], this[1], normalize, this.Tolerance);
        }

        /// <summary>
        /// The vertical plane containing our segment.
        /// </summary>
        /// <returns>the vertical plane that contains our segment.</returns>
        public Plane3D VerticalPlane()
        {
            // The third point sits 100 units straight above the start, so the plane contains the Z
            // direction.
            Point3D point3 = this[0] + new Point3D(0, 0, 100);
            return new Plane3D(this[0], this[1], point3);
        }

        /// <summary>
        /// Projects our segment onto the XY plane.
        /// </summary>
        /// <returns>the 2D line segment of our segment's end points.</returns>
        public LineSeg GetProjectedTo2DLnSeg()
        {
            return new LineSeg(this.StartPoint.Point2D(), this.EndPoint.Point2D());
        }



        #region Find Point on line


        /// <summary>
        /// Calculates a point on the line a specified distance away from either end.
        /// </summary>
        /// <param name="dist">The distance from the defined end point.</param>
        /// <param name="end">The reference end point, 0 for the StartPoint, 1 for EndPoint.</param>
        /// <returns>Point on the line</returns>
        public Point3D FindPointDistFromEnd(float dist, int end)
        {
            float x1 = this[1].X;
            float x2 = this[0].X;
            float y1 = this[1].Y;
            float y2 = this[0].Y;
            float z1 = this[1].Z;
            float z2 = this[0].Z;

            // normalise our offset
            float xdist = x1 - x2;
            float ydist = y1 - y2;
            float zdist = z1 - z2;
            float a = (float)Math.Sqrt(xdist * xdist + ydist * ydist + zdist * zdist);

            // End 0 steps from the start toward the end point, and end 1 steps from the end toward
            // the start; a negative dist steps outward past that end. A zero-length segment
            // returns the chosen end unchanged.
            var multiplier = a == 0 ? 0 : end == 0 ? dist / a : -dist / a;
            xdist *= multiplier;
            ydist *= multiplier;
            zdist *= multiplier;

            // end indexes the point array, so only 0 and 1 are valid. Example: ends (0,0,0) and
            // (10,0,0), dist 3, end 1: multiplier -0.3, result (7,0,0).
            Point3D result = new Point3D(ptLineSeg[end].X + xdist, ptLineSeg[end].Y + ydist,
                                    ptLineSeg[end].Z + zdist);
            return result;
        }
        #endregion

        /// <summary>
        /// Retrieves a LineSeg (2D line segment from the FPoint 2D end points of this 3D line segment.
        /// </summary>
        /// <returns>2D line segment</returns>
        public LineSeg LineSeg2D() => new LineSeg(this[0].Point2D(), this[1].Point2D());



        #endregion

        #region Operator Overloads
        /// <summary>
        /// Implements the equals operation
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>True if the objects are the same class type and all elements are the same</returns>
        public override bool Equals(object obj)
        {
            // Because GetType must match, a derived type never equals a LineSeg3D even when the
            // points match.
            if (obj == null || GetType() != obj.GetType())
                return false;

            LineSeg3D comparedSeg = (LineSeg3D)obj;
            return (this == comparedSeg);
        }

        /// <summary>
        /// Provides a hash function for the LineSeg3D.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the constant product wrap instead of throwing. Start and end are
                // mixed asymmetrically, so a reversed segment normally hashes differently, in line
                // with the direction-sensitive ==.
                int hashStart = (63211 * 94613) ^ ptLineSeg[0].GetHashCode();
                int hashEnd = (58693 * hashStart) ^ ptLineSeg[1].GetHashCode();
                return hashEnd;
            }
        }

        /// <summary>
        /// Implements the equality operation.
        /// </summary>
        /// <param name="seg1">First line</param>
        /// <param name="seg2">Second line</param>
        /// <returns>True if the objects are the same class type and all elements are the same</returns>
        public static bool operator ==(LineSeg3D seg1, LineSeg3D seg2)
        {
            bool leftEqualsRight = false;

            // Check if they are the same reference
            if (ReferenceEquals(seg1, seg2))
            {
                leftEqualsRight = true;
            }
            // Check if either is null
            else if (!ReferenceEquals(seg1, null) && !ReferenceEquals(seg2, null))
            {
                // Ends are compared in order with Point3D ==. Tolerance is not compared, so
                // segments differing only in Tolerance are equal.
                leftEqualsRight =
                    seg1.ptLineSeg[0] == seg2.ptLineSeg[0] && seg1.ptLineSeg[1] == seg2.ptLineSeg[1];
            }

            return leftEqualsRight;
        }

        /// <summary>
        /// Implements the inequality operation
        /// </summary>
        /// <param name="seg1">First line</param>
        /// <param name="seg2">Second line</param>
        /// <returns>True if the objects are not the same</returns>
        public static bool operator !=(LineSeg3D seg1, LineSeg3D seg2)
        {
            return !(seg1 == seg2);
        }

        /// <summary>
        /// Determines if we are equivalent to another line segment (within our tolerance).
        /// </summary>
        /// <param name="comparisonSeg">another LineSeg to test against.</param>
        /// <returns><c>true</c> if the line segments are equivalent.</returns>
        public bool EquivalentSegment(LineSeg3D comparisonSeg)
        {
            // Default to using our end points tolerance.
            return this.EquivalentSegment(comparisonSeg, this.ptLineSeg[0].Tolerance);
        }

        /// <summary>
        /// Determines if we are equivalent to another line segment within a given tolerance.
        /// </summary>
        /// <param name="comparisonSeg">another LineSeg to test against.</param>
        /// <param name="tolerance">Tolerance within which to find equivalence.</param>
        /// <returns><c>true</c> if the line segments are equivalent.</returns>
        public bool EquivalentSegment(LineSeg3D comparisonSeg, float tolerance)
        {
            bool equiv = false;

            // Test normal direction (ie our start point to its start point and our end point to its end point).
            equiv = ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[1], tolerance);

            // Both pairings are tried, so reversed segments are equivalent here, unlike with ==.
            if (!equiv)
            {
                // Test reverse direction (ie our start point to its end point and our end point to its start point).
                equiv = ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[1], tolerance);
            }
            return equiv;
        }

        /// <summary>
        /// Gets a value indicating whether or not a point is located within the smallest dimensional bounding
        /// box of a line segment.
        /// </summary>
        /// <param name="point">The point to test.</param>
        /// <param name="ptStart">The start point of the line segment.</param>
        /// <param name="ptEnd">The end point of the line segment.</param>
        /// <param name="includeEnds"></param>
        /// <param name="tolerance">The maximum distance the point can be away from the line segment that is still
        /// considered to be on it.</param>
        /// <returns><c>true</c> if the point appears to be on the line segment.</returns>
        public static bool IsPointOnLineSeg(Point3D point, Point3D ptStart, Point3D ptEnd, bool includeEnds, float tolerance)
        {
            bool Contains = false;
            float fVectorAX = ptEnd.X - ptStart.X;
            float fVectorAY = ptEnd.Y - ptStart.Y;
            float fVectorAZ = ptEnd.Z - ptStart.Z;
            float fLength = Vector3D.Length(fVectorAX, fVectorAY, fVectorAZ);
            // A zero-length segment never contains any point, whatever the tolerance.
            if (fLength != 0)
            {
                float fPntAX = point.X - ptStart.X;
                float fPntAY = point.Y - ptStart.Y;
                float fPntAZ = point.Z - ptStart.Z;
                bool lenContain;

                // fDotProduct is the signed distance from ptStart to the point's projection along
                // the segment.
                float fDotProduct = Vector3D.DotProduct(fVectorAX, fVectorAY, fVectorAZ, fPntAX, fPntAY, fPntAZ) / fLength;
                // With includeEnds, projections up to tolerance beyond either end are accepted.
                // Without it, points within tolerance of either end are rejected.
                if (includeEnds)
                    lenContain = (fDotProduct > -tolerance) && (fDotProduct < fLength + tolerance);
                else
                    lenContain = (fDotProduct > tolerance) && (fDotProduct < fLength - tolerance);

                if (lenContain)
                {
                    float fCrossX, fCrossY, fCrossZ;
                    Vector3D.CrossProduct(fVectorAX, fVectorAY, fVectorAZ,
                        fPntAX, fPntAY, fPntAZ,
                        out fCrossX, out fCrossY, out fCrossZ);
                    var distance = Vector3D.Length(fCrossX, fCrossY, fCrossZ);

                    // The cross-product length divided by the segment length is the perpendicular
                    // distance to the infinite line; the range test above limits it to the
                    // segment. Example: ends (0,0,0) and (4,0,0), point (2,0.05,0), tolerance 0.1:
                    // projection 8/4 = 2 is in range, and 0.2/4 = 0.05 < 0.1, so true.
                    Contains = distance / fLength < tolerance;
                }
            }

            return Contains;
        }

        /// <summary>
        /// Merges line segments that are close to being co-linear and adjacent into longer, single line segments.
        /// </summary>
        /// <param name="lineSegments">The line segments to merge.</param>
        /// <param name="proximityTolerance">1.5D Tolerance within which line segments are considered to be parallel and adjacent.</param>
        /// <returns>The merged segments.</returns>
        public static List<LineSeg3D> MergeParallelAdjacentLineSegments(IEnumerable<LineSeg3D> lineSegments, float proximityTolerance)
        {
            #region Validation
            if (lineSegments == null)
            {
                throw new ArgumentNullException("lineSegments");
            }
            #endregion

            // Loop through the line segments and compare each to
            // One another, starting with the last.
            List<LineSeg3D> segments = new List<LineSeg3D>(lineSegments);

            // Fewer than two inputs come back as a new list holding the same instances.
            if (segments.Count < 2)
            {
                // If there aren't two segment, who cares.
                return segments;
            }

            // Start with the last segment.            
            LineSeg3D currentSegment = segments[segments.Count - 1];
            // The last segment is set aside and the rest are merged first by recursion. That is
            // one level per segment, so recursion depth grows with the list length.
            segments.RemoveAt(segments.Count - 1);

            if (segments.Count > 1)
            {
                // Merge the rest first and then merge with the last segment.
                // This will result in our currentSegment being merged with all other coincident line segments.
                segments = LineSeg3D.MergeParallelAdjacentLineSegments(segments, proximityTolerance);
            }

            List<LineSeg3D> mergedLineSegments = new List<LineSeg3D>();

            // Each remaining segment is tried against currentSegment. Every success widens
            // currentSegment, so later tests use the merged form.
            foreach (LineSeg3D segment in segments)
            {
                LineSeg3D mergedCurrentSegment;
                if (LineSeg3D.TryMergeParallelAdjacentLineSegments(currentSegment, segment, proximityTolerance, out mergedCurrentSegment))
                {
                    // Replace the current segment with its merged form for additional merge tests.
                    currentSegment = mergedCurrentSegment;
                }
                else
                {
                    // Currents segment does not overlap us, keep for later.
                    mergedLineSegments.Add(segment);
                }
            }

            // Add the current segment.
            mergedLineSegments.Add(currentSegment);

            // The merged segment is always last in the result; segments that were not merged keep
            // their relative order.
            return mergedLineSegments;
        }

        /// <summary>
        /// Compares two line segments and merges them into a longer line segment if they are close to being co-linear and adjacent.
        /// </summary>
        /// <param name="firstLineSegment">The first line segment to try and merge.</param>
        /// <param name="secondLineSegment">The second line segment to try and merge.</param>
        /// <param name="proximityTolerance">Tolerance within which line segments are considered to be parallel and adjacent.</param>
        /// <param name="mergedLineSegment">The merged line segment if the two line segments are indeed close to being co-linear and adjacent.</param>
        /// <returns>True if two line segments are close to being co-linear and adjacent.</returns>
        public static bool TryMergeParallelAdjacentLineSegments(LineSeg3D firstLineSegment, LineSeg3D secondLineSegment, float proximityTolerance, out LineSeg3D mergedLineSegment)
        {
            #region Validation
            if (firstLineSegment == null)
            {
                throw new ArgumentNullException("firstLineSegment");
            }

            if (secondLineSegment == null)
            {
                throw new ArgumentNullException("secondLineSegment");
            }

            if (proximityTolerance <= 0)
            {
                throw new ArgumentOutOfRangeException("proximityTolerance", "Tolerance must be greater than zero.");
            }
            #endregion

            // If the line segments overlap or are parallel with an equal end point then merge the line segments into one.
            if (firstLineSegment.Overlap(secondLineSegment, proximityTolerance) ||
                (firstLineSegment.IsParallelTo(secondLineSegment) && DoLineSegmentsHaveAnEqualEndPoint(firstLineSegment, secondLineSegment, proximityTolerance)))
            {
                // Combine the line segments into one by using the most distant end points of the line segments.
                Point3D startPoint;
                Point3D endPoint;
                // The merged segment spans the pair of points GetMostDistantPoints picks from the
                // four ends. Its direction can differ from both inputs, and it takes the default
                // tolerance.
                Point3DArray points = new Point3DArray() { firstLineSegment.StartPoint, firstLineSegment.EndPoint, secondLineSegment.StartPoint, secondLineSegment.EndPoint };
                points.GetMostDistantPoints(out startPoint, out endPoint);

                mergedLineSegment = new LineSeg3D(startPoint, endPoint);

                return true;
            }

            mergedLineSegment = null;
            return false;
        }

        /// <summary>
        /// Determines if two parallel line segments have an equal end point.
        /// </summary>
        /// <param name="firstLineSegment">The first parallel line segment.</param>
        /// <param name="secondLineSegment">The second parallel line segment.</param>
        /// <param name="proximityTolerance">Tolerance within which line segments are considered to be parallel and adjacent.</param>
        /// <returns>True if the parallel line segments have an end point that is equal.</returns>
        private static bool DoLineSegmentsHaveAnEqualEndPoint(LineSeg3D firstLineSegment, LineSeg3D secondLineSegment, float proximityTolerance)
        {
            // Any of the four end pairings within proximityTolerance counts, so segments meeting
            // end to start, start to start or end to end all qualify.
            return firstLineSegment.StartPoint.Equal(secondLineSegment.StartPoint, proximityTolerance) || firstLineSegment.StartPoint.Equal(secondLineSegment.EndPoint, proximityTolerance) ||
                   firstLineSegment.EndPoint.Equal(secondLineSegment.StartPoint, proximityTolerance) || firstLineSegment.EndPoint.Equal(secondLineSegment.EndPoint, proximityTolerance);
        }

        #endregion
    }

    #endregion
}
