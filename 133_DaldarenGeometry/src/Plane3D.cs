using System;
using System.Runtime.Serialization;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The plane is A*x + B*y + C*z + D = 0, with the normal held in the inherited A, B and C.
    /// Constructors leave it unit length; direct writes to the coefficients do not.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("(Norm=({fA}, {fB}, {fC}) D={fD})")]
    public class Plane3D : Vector3D
    {
        #region Variables
        /// <summary>
        /// With a unit normal, -D is the signed distance of the origin along the normal. Example:
        /// z=3 has D=-3.
        /// </summary>
        private float fD;
        #endregion

        #region Constructors
        protected Plane3D(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public float D
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return fD; }
            set { fD = value; }
        }

        /// <summary>
        /// Instantiates an empty plane.
        /// </summary>
        public Plane3D()
            : base(0, 0, 0, false)
        {
            // All coefficients stay zero and unnormalised; calling Normalise on this plane throws.
            D = 0;
        }

        public Plane3D(float fAdata, float fBdata, float fCdata, float fDdata)
            : this(fAdata, fBdata, fCdata, fDdata, Tolerances.Tol3D)
        { }

        public Plane3D(float fAdata, float fBdata, float fCdata, float fDdata, float fTolSet)
            : base(fAdata, fBdata, fCdata, false, fTolSet)
        {
            D = fDdata;
            // Normalise throws when A, B and C are all zero.
            Normalise();
        }

        public Plane3D(Plane3D p) : this(p.A, p.B, p.C, p.D, p.Tolerance) { }

        /// <summary>
        /// Instantiates a new instance of the Plane3D class.
        /// </summary>
        /// <param name="pnt1"></param>
        /// <param name="pnt2"></param>
        /// <param name="pnt3"></param>
        public Plane3D(Point3D pnt1, Point3D pnt2, Point3D pnt3)
            : this(pnt1, pnt2, pnt3, Tolerances.Tol3D)
        { }

        public Plane3D(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3, float fTolSet)
        {
            float fA;
            float fB;
            float fC;
            float fD_;
            // planeq already returns unit coefficients, so Normalise is not called here.
            planeq(x1, y1, z1, x2, y2, z2, x3, y3, z3, out fA, out fB, out fC, out fD_);
            A = fA;
            B = fB;
            C = fC;
            D = fD_;
            Tolerance = fTolSet;
        }

        public Plane3D(Point3D pnt1, Point3D pnt2, Point3D pnt3, float fTolSet) : base(new Vector3D(pnt1, pnt2, false, fTolSet) * new Vector3D(pnt1, pnt3, false, fTolSet))
        {
            // D is computed against the unscaled normal from the two edge vectors at pnt1.
            // Normalise then divides all four coefficients by the same length, so the plane still
            // passes through pnt1.
            D = CalcD(pnt1);
            Tolerance = fTolSet;
            Normalise();
        }

        /// <summary>
        /// Instantiate a plane form a point on the plane and a line on the plane
        /// </summary>
        /// <param name="pntOnPlane">A point on the plane</param>
        /// <param name="lineOnPlane">A line on the plane (any segment on the line will also lie on the plane)</param>
        public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane)
            : this(pntOnPlane, lineOnPlane.ToLineEq3D())
        { }

        public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane)
            : this(pntOnPlane, lineOnPlane, Tolerances.Tol3D)
        { }

        public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, float fTolSet)
            : this(pntOnPlane, lineOnPlane.ToLineEq3D(), fTolSet)
        { }

        public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, float fTolSet)
            : base(lineOnPlane * new LineEq3D(lineOnPlane.Point0(), pntOnPlane))
        {
            // D must be computed before Normalise so that it is scaled together with A, B and C.
            D = CalcD(pntOnPlane);
            Tolerance = fTolSet;
            Normalise();

            lineOnPlane.IsPointOnLine(pntOnPlane);
        }

        public Plane3D(Vector3D vectNormPlane, Point3D pntOnPlane) : base(vectNormPlane)
        {
            D = CalcD(pntOnPlane);
            Normalise();
        }

        /// <summary>The plane through the origin with that normal (323's fabrication view).</summary>
        public Plane3D(Vector3D vectNormPlane) : this(vectNormPlane, new Point3D()) { }

        /// <summary>
        /// Constructs a plane from a point on it and a line that is either normal or parallel <paramref name="bWantPerpPlane"/>
        /// </summary>
        /// <param name="pntOnPlane">A point on the plane</param>
        /// <param name="lineOnPlane">A line that is normal or parallel to the plane</param>
        /// <param name="bWantPerpPlane">A flag indicating wether a perpendicular plane is wanted or a parallel plane</param>
        public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, bool bWantPerpPlane)
            : this(pntOnPlane, lineOnPlane, bWantPerpPlane, Tolerances.Tol3D)
        { }



        public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, bool bWantPerpPlane)
            : this(pntOnPlane, lineOnPlane.ToLineEq3D(), bWantPerpPlane, Tolerances.Tol3D)
        { }



        /// <summary>
        /// A, B and C are set from the line direction before the branch. The parallel branch uses
        /// them to step along the line.
        /// </summary>
        public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, bool bWantPerpPlane, float fTolSet)
        {
            A = lineOnPlane.A;
            B = lineOnPlane.B;
            C = lineOnPlane.C;

            if (bWantPerpPlane)
            {
                // We want a plane with it's normal or vector directly from line
                // D here is inverse line equation at point specified
                A = lineOnPlane.A;
                B = lineOnPlane.B;
                C = lineOnPlane.C;
                // Example: direction (0,0,1) through (1,2,3) gives D=-3, i.e. the plane z=3.
                D = -(pntOnPlane.X * A + pntOnPlane.Y * B + pntOnPlane.Z * C);

                // Because we are constructing from raw data we should normalise the plane
                Normalise();
            }
            else
            {
                // We want a plane that is wholly contained by the line
                // We need to generate points to form a plane.  We have 
                // one point on the line already (anywhere)
                Point3D pnt0 = lineOnPlane.Point0();
                // The factor 100 only moves the third point away from pnt0 along the line. planeq
                // normalises the result, so its size does not matter. If pntOnPlane lies exactly
                // on the line, planeq throws.
                float fVect_x = pnt0.X + 100.0F * A; // A random point on the line defined
                float fVect_y = pnt0.Y + 100.0F * B; // by the vector A, B, C
                float fVect_z = pnt0.Z + 100.0F * C;
                float fA;
                float fB;
                float fC;
                // This local fD hides the field; D = fD below stores the local value.
                float fD;
                planeq(pntOnPlane.X, pntOnPlane.Y, pntOnPlane.Z, pnt0.X, pnt0.Y, pnt0.Z, fVect_x, fVect_y, fVect_z, out fA, out fB, out fC, out fD);
                A = fA;
                B = fB;
                C = fC;
                D = fD;
            }
            Tolerance = fTolSet;
        }

        public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, bool bWantPerpPlane, float fTolSet)
            : this(pntOnPlane, lineOnPlane.ToLineEq3D(), bWantPerpPlane, fTolSet)
        { }
        #endregion

        #region Intialization 
        /// <summary>
        /// Only the first three vertices are checked. If any two of them are within 2 inches
        /// (compared squared to avoid square roots), better spread points are searched for among
        /// all vertices. The 2-inch value is separate from fTolSet, which only becomes the plane's
        /// Tolerance.
        /// </summary>
        public Plane3D(Point3DArray vertices, float fTolSet)
        {
            float fTol = UnitsFactory.DefaultInstance.DistanceToInternal(2.0f, LengthUnits.Inches);
            float fTolSqd = fTol * fTol;

            if (vertices.Count < 3) throw new Exception("Need at least 3 points to construct a plane");

            Point3D pnt1;
            Point3D pnt2;
            Point3D pnt3;

            // With exactly three vertices they are used as given, however close together they are.
            if (vertices.Count == 3)
            {
                pnt1 = vertices[0];
                pnt2 = vertices[1];
                pnt3 = vertices[2];
            }
            // check for any of the points being closer than the tolerance
            else if (vertices[0].SqDistance(vertices[1]) < fTolSqd ||
                vertices[1].SqDistance(vertices[2]) < fTolSqd ||
                vertices[0].SqDistance(vertices[2]) < fTolSqd)
            {
                GetFurthestPoints(vertices, out pnt1, out pnt2, out pnt3);
            }
            else
            {
                pnt1 = vertices[0];
                pnt2 = vertices[1];
                pnt3 = vertices[2];
            }

            float fA;
            float fB;
            float fC;
            float fD;
            planeq(pnt1.X, pnt1.Y, pnt1.Z, pnt2.X, pnt2.Y, pnt2.Z, pnt3.X, pnt3.Y, pnt3.Z, out fA, out fB, out fC, out fD);
            A = fA;
            B = fB;
            C = fC;
            D = fD;
            Tolerance = fTolSet;
        }

        /// <summary>
        /// point1 is the first vertex and point2 is the vertex farthest from it. point3 is the
        /// off-line vertex whose nearer distance to point1 or point2 is largest, which keeps the
        /// three points well spread. RemoveAt acts only on workingVertices, not on vertices.
        /// </summary>
        private void GetFurthestPoints(Point3DArray vertices, out Point3D point1, out Point3D point2, out Point3D point3)
        {
            if (vertices.Count < 3) throw new Exception("GetFurthestPoints needs at least 3 points.");

            var workingVertices = new Point3DArray(vertices);

            // find the first two points that are furthest apart
            point1 = workingVertices[0];
            workingVertices.RemoveAt(0);
            int nFarPointIndex = 0;
            float fSqDist = workingVertices[0].SqDistance(point1);

            for (int i = 1; i < workingVertices.Count; ++i)
            {
                float fTest = workingVertices[i].SqDistance(point1);
                if (fTest > fSqDist)
                {
                    nFarPointIndex = i;
                    fSqDist = fTest;
                }
            }
            point2 = workingVertices[nFarPointIndex];
            workingVertices.RemoveAt(nFarPointIndex);

            // now build a line through those points and find the 3rd point that is farthest from that line
            LineEq3D initialLine = new LineEq3D(point1, point2);
            nFarPointIndex = -1;
            fSqDist = 0.0f;
            for (int i = 0; i < workingVertices.Count; ++i)
            {
                // first check if the point is on the line, if it is then dont bother checking against it
                if (!initialLine.IsPointOnLine(workingVertices[i], Tolerances.Tol3D))
                {
                    float fTest = Math.Min(workingVertices[i].SqDistance(point1), workingVertices[i].SqDistance(point2));
                    // The index check accepts the first off-line candidate even if its distance
                    // does not beat the starting 0.
                    if (fTest > fSqDist || nFarPointIndex == -1)
                    {
                        nFarPointIndex = i;
                        fSqDist = fTest;
                    }
                }
            }
            if (nFarPointIndex > -1)
            {
                point3 = workingVertices[nFarPointIndex];
            }
            else
            {
                // possibly all the points are in the same place.
                point3 = workingVertices[0];
            }
        }

        private Point3D FindAPointOnPlane()
        {
            return FindAPointOnPlane(new Point3D(0, 0, 0));
        }

        private Point3D FindAPointOnPlane(Point3D pntSeed)
        {
            bool bXisZero = A == 0.0F;
            bool bYisZero = B == 0.0F;
            bool bZisZero = C == 0.0F;

            if (!bXisZero)
            {
                if (bYisZero && bZisZero)
                {
                    return new Point3D((-1.0F * (B * pntSeed.Y + C * pntSeed.Z + D)) / A, pntSeed.Y, pntSeed.Z);
                }
                else
                {
                    bXisZero = true;
                }
            }
            if (!bYisZero)
            {
                if (bXisZero && bZisZero)
                {
                    return new Point3D(pntSeed.X, (-1.0f * (A * pntSeed.X + C * pntSeed.Z + D)) / B, pntSeed.Z);
                }
                else
                {
                    bYisZero = true;
                }
            }
            if (!bZisZero)
            {
                if (bXisZero && bYisZero)
                {
                    return new Point3D(pntSeed.X, pntSeed.Y, (-1.0f * (A * pntSeed.X + B * pntSeed.Y + D)) / C);
                }
                else
                {
                    bZisZero = true;
                }
            }
            return pntSeed;

        }

        private float CalcD(Point3D pntOnPlane)
        {
            return -1.0F * (A * pntOnPlane.X + B * pntOnPlane.Y + C * pntOnPlane.Z);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Works in doubles and returns a unit normal with D scaled to match. Example: (0,0,0),
        /// (1,0,0), (0,1,0) gives a=0, b=0, c=1, dd=0, i.e. z=0. The throw only happens for an
        /// exactly zero result (coincident or exactly collinear points); nearly collinear points
        /// still pass.
        /// </summary>
        private static void planeq(double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, out float ax, out float by, out float cz, out float d)
        {
            double a = y1 * (z2 - z3) + y2 * (z3 - z1) + y3 * (z1 - z2);
            double b = z1 * (x2 - x3) + z2 * (x3 - x1) + z3 * (x1 - x2);
            double c = x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2);
            double dd = -(x1 * (y2 * z3 - y3 * z2) + x2 * (y3 * z1 - y1 * z3) + x3 * (y1 * z2 - y2 * z1));
            //----------------------------------------
            // determine if you have all zeros
            //----------------------------------------
            if ((a == 0) && (b == 0) && (c == 0))
            {
                throw new Exception("Uninitialized data in Plane3D.Normalise");
            }

            double bb = Math.Sqrt(a * a + b * b + c * c);

            dd = dd / bb;

            a = a / bb;
            b = b / bb;
            c = c / bb;
            ax = (float)a;
            by = (float)b;
            cz = (float)c;
            d = (float)dd;

        }

        private void pintersect(double axa, double bya, double cza, double da, double axb, double byb, double czb, double db, out float i, out float j, out float k, out float ti, out float tj, out float tk, out int noint)
        {
            double aa, bb, cc, dd, ee, gg, hh, ii;             /* normalized a,b,c,d for 2 planes */
            double alngth, blngth;                  /*  length of normal vector of 2 planes */
            double mu;                              /*  normalization factors for denominators in solutions */
                                                    /*    : used to prevent division by zero errors */
            i = 0; j = 0; k = 0; ti = 0; tj = 0; tk = 0;         /*  temps for finding particular solution of system */
            noint = 0;

            /*-------------------------------------------------------------------------------*/
            /*   */
            /*  The two planes are:  */
            /*  axa*x + bya*y + cza*z + da = 0    (1)   */
            /*  and  */
            /*  axb*x + byb*y + czb*z + db = 0 */
            /*   */
            /*-------------------------------------------------------------------------------*/
            /*   */
            /*  we must find a particular solution(x0, y0, z0), and the components of a */
            /*  vector in the direction of their line of intersection(s, t, u) */
            /*   */
            /*  x0 + s*u = x,  y0 + t*u = y,  z0 + u*u = z */
            /*   */
            /*  are the parametric equation of their line of intersection */
            /*-------------------------------------------------------------------------------*/

            alngth = Math.Sqrt(axa * axa + bya * bya + cza * cza);     /*  find length of normal of A, normalize a,b,c,d  */
            blngth = Math.Sqrt(axb * axb + byb * byb + czb * czb);     /*  find length of normal of B, normalize a,b,c,d  */
            if ((Math.Abs(alngth) < .001) || (Math.Abs(blngth) < .001))
            {
                noint = 1;
                return;              /*  the planes are degenerate */
            }
            aa = axa / alngth;
            bb = bya / alngth;
            cc = cza / alngth;
            dd = da / alngth;
            ee = axb / blngth;
            gg = byb / blngth;
            hh = czb / blngth;
            ii = db / blngth;
            /*  find cross product of the normal vectors to find the direction  */
            /*  of the vector along their line of intersection */
            ti = (float)(bb * hh - cc * gg);
            tj = (float)(cc * ee - aa * hh);
            tk = (float)(aa * gg - bb * ee);
            if ((Math.Abs(ti) <= .001) && (Math.Abs(tj) <= .0001) && (Math.Abs(tk) <= .001))
            {
                /*  planes are identical */
                noint = 1;
                return;
            }
            /* Now we solve for the particular solution we choose to hold one component 
            of the solution to zero (defaults to z), and solve a system of 2 equations.
            The different combinations have the potential for division by zero, so
            normalization factors mu measure the solution over the maximum possible division.*/

            /* let z = 0 and solve for x and y */
            mu = aa * gg - ee * bb;    /* z=0 */
            if (Math.Abs(mu) > .001)
            {
                i = (float)((-dd * gg - -ii * bb) / mu);
                j = (float)((aa * -ii - ee * -dd) / mu);
                k = 0.0f;
                return;
            }
            /* let y = 0 and solve for x and z */
            mu = aa * hh - ee * cc;   /* y=0 */
            if (Math.Abs(mu) > .001)
            {
                i = (float)((-dd * hh - -ii * cc) / mu);
                k = (float)((aa * -ii - ee * -dd) / mu);
                j = 0.0f;
                return;
            }
            /* let x = 0 and solve for y,z */
            mu = bb * hh - gg * cc;     /* x=0 */
            if (Math.Abs(mu) > .001)
            {
                j = (float)((-dd * hh - -ii * cc) / mu);
                k = (float)((bb * -ii - gg * -dd) / mu);
                i = 0.0f;
                return;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Is the Point3D on the Plane?  Uses the global tolerance.
        /// </summary>
        /// <param name="pnt3D"></param>
        /// <returns></returns>
        public bool IsPointOnPlane(Point3D pnt3D)
        {
            // The default is the one-inch tolerance in internal units, not this plane's Tolerance.
            return IsPointOnPlane(pnt3D, TolInchToInternal);
        }

        /// <summary>
        /// Is the Point3D on the Plane?
        /// </summary>
        /// <param name="fTolerance">Will use Plane object's tolerance if fTolerance parameter
        /// is less than 0.</param>
        /// <param name="pnt3D"></param>
        public bool IsPointOnPlane(Point3D pnt3D, float fTolerance)
        {
            // A negative fTolerance selects the plane's own Tolerance.
            if (fTolerance < 0)
                fTolerance = Tolerance;

            if (Math.Abs(Dist(pnt3D)) > fTolerance) return false;
            return true;
        }

        /// <summary>
        /// Distance is measured against the upward-facing copy, so for non-vertical planes positive
        /// means above. SignedDistance keeps the stored orientation.
        /// </summary>
        public float Distance(Point3D pnt3D)
        {
            Plane3D plane = PositiveZPlane();

            return (plane.A * pnt3D.X + plane.B * pnt3D.Y + plane.C * pnt3D.Z + plane.D);
        }

        private float Dist(Point3D pnt3D)
        {
            // This equals the true signed distance only while the normal is unit length. The
            // constructors ensure that, but direct writes to A, B, C or D do not.
            return (A * pnt3D.X + B * pnt3D.Y + C * pnt3D.Z + D);
        }

        public float AbsDistance(Point3D pnt3D)
        {
            return (float)Math.Abs(Dist(pnt3D));
        }

        /// <summary>
        /// Positive if in front of plane (same side as normal), negative 
        /// if behind, zero if on plane/parallel with plane
        /// </summary>
        /// <param name="point3D"></param>
        /// <returns></returns>
        public float SignedDistance(Point3D point3D)
        {
            return Dist(point3D);
        }

        /// <summary>
        /// Intersect the plane with a LineSegment
        /// </summary>
        /// <param name="lineSeg3D"></param>
        /// <returns></returns>
        public Point3D Intersect(LineSeg3D lineSeg3D)
        {
            bool bIntersect;
            return Intersect(lineSeg3D, out bIntersect);
        }

        /// <summary>
        /// Intersect the plane with a Line
        /// </summary>
        /// <param name="line3D"></param>
        /// <returns></returns>
        public Point3D Intersect(LineEq3D line3D)
        {
            bool bIntersect;
            return Intersect(line3D, out bIntersect);
        }

        /// <summary>
        /// Intersect the Plane with a LineSeg, use the Plane Tolerance as the fTolerance
        /// </summary>
        /// <param name="seg3D"></param>
        /// <returns></returns>
        public Point3D Intersect(LineSeg3D seg3D, out bool bIntersect)
        {
            return Intersect(seg3D, ToleranceDistance, out bIntersect);
        }
        /// <summary>
        /// Intersect the Plane with a Line
        /// </summary>
        /// <param name="line3D"></param>
        /// <param name="bIntersect"> </param>
        /// <returns></returns>
        public Point3D Intersect(LineEq3D line3D, out bool bIntersect)
        {
            return Intersect(line3D, ToleranceDistance, out bIntersect);
        }

        /// <summary>
        /// Intersects a/this plane with a LineSeg3D
        /// </summary>
        /// <param name="seg3D">The LineSeg3D you want to intersect with</param>
        /// <param name="fTol">The tolerance you want to use</param>
        /// <param name="bIntersect">bool that is true if the planes 
        /// intersect, false if they don't.  In that sense this is 
        /// type of bRC</param>
        /// <returns>The Point3D set by this method.  Check the bIntersect
        /// value to make sure that it is valid.</returns>
        public Point3D Intersect(LineSeg3D seg3D, float fTol, out bool bIntersect)
        {
            bool mustFitLineExtents = true;
            bool treatAsInfinite = false;
            // The segment is converted without treating it as infinite, for the t range check in
            // _Intersect.
            return _Intersect(seg3D.ToLineEq3D(treatAsInfinite), fTol, mustFitLineExtents, out bIntersect);
        }

        /// <summary>
        /// Intersect uses fTolerance to check that point is actually on plane, this method checks both tolerance and that point is within the segement
        /// </summary>
        /// <param name="seg3D"></param>
        /// <param name="tolerance"></param>
        /// <param name="doesIntersect"></param>
        /// <returns></returns>
        public Point3D IntersectWithinTolerance(LineSeg3D seg3D, float tolerance, out bool doesIntersect)
        {
            // The whole line is intersected, then the edge test is applied with the same
            // tolerance. A hit just beyond an end of the segment, but within tolerance, still
            // counts.
            Point3D pnt = Intersect(new LineEq3D(seg3D), tolerance, out doesIntersect);
            if (doesIntersect)
            {
                doesIntersect = seg3D.IsPointOnEdge(pnt, tolerance);
            }
            return pnt;
        }

        /// <summary>
        /// Intersects a/this plane with a LineSeg3D
        /// </summary>
        /// <param name="eq3D">The LineEq3D you want to intersect with</param>
        /// <param name="fTol">The tolerance you want to use</param>
        /// <param name="bIntersect">bool that is true if the planes 
        /// intersect, false if they don't.  In that sense this is 
        /// type of bRC</param>
        /// <returns>The Point3D set by this method.  Check the bIntersect
        /// value to make sure that it is valid.</returns>
        public Point3D Intersect(LineEq3D eq3D, float fTol, out bool bIntersect)
        {
            bool mustFitLineExtents = false;
            return _Intersect(eq3D, fTol, mustFitLineExtents, out bIntersect);
        }

        /// <summary>
        /// Solves P0 + t*V for the t at which the plane equation is zero. Example: plane z=0, P0
        /// (0,0,-2), V (0,0,4) gives t = 2/4 = 0.5 and the point (0,0,0).
        /// </summary>
        private Point3D _Intersect(LineEq3D line3D, float fTol, bool mustFitLineExtents, out bool bIntersect)
        {
            Point3D LinePnt0 = line3D.Point0();
            Point3D intersection;

            // check if the direction vectors are perpendicular (i.e. the dot product is 0). 
            // If so, then the plane and line are parallel and do not have a unique intersection point (though the line can be wholly contained in the plane, or have no intersection in which case the user should handle accordingly)
            float denomDotProd = this.DotProduct(line3D);
            // The threshold is absolute on the unscaled dot product, so it depends on the length
            // of the line's direction vector. A parallel line returns Point0 and false even when
            // it lies in the plane.
            if (Math.Abs(denomDotProd) < 0.0001f)
            {
                intersection = LinePnt0;
                bIntersect = false;
            }
            else
            {
                // Similar to intersect of two lines- L=P0 + mV, P=TX+tY+zZ+D, substitute and solve for "m", then put value for m back into L to find unique point of intersection
                float x = LinePnt0.X;
                float y = LinePnt0.Y;
                float z = LinePnt0.Z;

                // m
                float t = -(A * x + B * y + C * z + D) / denomDotProd;

                intersection = new Point3D(x + line3D.A * t, y + line3D.B * t, z + line3D.C * t);

                if (mustFitLineExtents)
                {
                    // the intersection point has to fit in the extents of the line seg.
                    bIntersect = t <= 1.0f && t >= 0.0f && IsPointOnPlane(intersection, fTol);
                }
                else
                {
                    // if using an equation, then allow it to intersect any where and let the call handle the isumation.
                    bIntersect = IsPointOnPlane(intersection, fTol);
                }
            }

            return intersection;
        }

        [Obsolete("Use Intersect(LineSeg3D seg3D, bool bIntersec) instead", true)]
        public Point3D IntersectLineSeg3D(LineSeg3D seg3D, out bool bIntersect)
        {
            return Intersect(seg3D, out bIntersect);
        }

        /// <summary>
        /// Intersect with a Line using Plane ToleranceTwo values returned, first
        /// is method RC, out param is "hit true or not"
        /// </summary>
        /// <param name="line3D"> </param>
        /// <param name="point"> </param>
        /// <returns>hit or not</returns>
        public bool Intersect(LineEq3D line3D, out Point3D point)
        {
            return Intersect(line3D, ToleranceDistance, out point);
        }

        /// <summary>
        /// Intersect with a LineSeg using Plane ToleranceTwo values returned, first
        /// is method RC, out param is "hit true or not"
        /// </summary>
        /// <param name="seg3D"> </param>
        /// <param name="point"> </param>
        /// <returns>hit or not</returns>
        public bool Intersect(LineSeg3D seg3D, out Point3D point)
        {
            return Intersect(seg3D, ToleranceDistance, out point);
        }

        /// <summary>
        /// Intersect with a Line using any Tolerance.  Two values returned, first
        /// is method RC, out param is "hit true or not"
        /// </summary>
        /// <param name="line3D"></param>
        /// <param name="fTol"></param>
        /// <param name="point"> </param>
        /// <returns>hit or not</returns>
        public bool Intersect(LineEq3D line3D, float fTol, out Point3D point)
        {
            bool bIntersect;
            point = Intersect(line3D, fTol, out bIntersect);

            if (!bIntersect)
            {
                // On a miss the point is always the line's Point0.
                point = line3D.Point0();
            }
            return bIntersect;
        }

        /// <summary>
        /// Intersect with a LineSeg using any Tolerance.  Two values returned, first
        /// is method RC, out param is "hit true or not"
        /// </summary>
        /// <param name="seg3D"></param>
        /// <param name="fTol"></param>
        /// <param name="point"> </param>
        /// <returns>hit or not</returns>
        public bool Intersect(LineSeg3D seg3D, float fTol, out Point3D point)
        {
            bool bIntersect;
            point = Intersect(seg3D, fTol, out bIntersect);

            if (!bIntersect)
            {
                // pass back the start point when there is no intersection
                point = seg3D[0];
            }
            return bIntersect;
        }

        public bool IntersectWithinTolerance(LineSeg3D seg3D, float fTol, out Point3D point)
        {
            bool bIntersect;
            point = IntersectWithinTolerance(seg3D, fTol, out bIntersect);

            if (!bIntersect)
            {
                // pass back the start point when there is no intersection
                point = seg3D[0];
            }
            return bIntersect;
        }

        [Obsolete("Use Intersect(LineSeg3D seg3D, out Point3D point) instead")]
        public bool IntersectLineSeg3D(LineSeg3D seg3D, out Point3D point)
        {
            Point3D pnt = Intersect(seg3D, out bool bIntersect);
            point = pnt;
            return bIntersect;
        }

        /// <summary>
        /// Find the intersection of two solid-modeling planes: if they intersect, this method returns the line of intersection of the planes and returns true.  Otherwise it returns false.
        /// </summary>
        /// <param name="plane2">Thw other plane (this is not assumed to intersect)</param>
        /// <param name="line3d">The line of intersection if the planes intersect</param>
        /// <returns>true iff the planes intersect in a unique line</returns>
        public bool Intersect(Plane3D plane2, out LineEq3D line3d)
        {
            // Both planes are rescaled in doubles before the cross product. That way the 0.0005
            // thresholds below apply to unit normals whatever the stored scale. On any false
            // return line3d stays null.
            line3d = null;
            double planeAXa, planeBYa, planeCZa, planeDa, axb, byb, czb, db;

            // length of normal of A, normalize Plane3D:
            double alngth = Math.Sqrt(A * A + B * B + C * C);
            // length of normal of B, normalize Plane3D:
            double blngth = Math.Sqrt(plane2.A * plane2.A + plane2.B * plane2.B + plane2.C * plane2.C);

            // the planes are degenerate:
            if (Math.Abs(alngth) < 0.001 || Math.Abs(blngth) < 0.001)
            {
                return false;
            }

            planeAXa = A / alngth;
            planeBYa = B / alngth;
            planeCZa = C / alngth;
            planeDa = D / alngth;
            axb = plane2.A / blngth;
            byb = plane2.B / blngth;
            czb = plane2.C / blngth;
            db = plane2.D / blngth;

            /*  find cross product of the normal vectors to find the direction  */
            /*  of the vector along their line of intersection */
            Vector3D direction = new Vector3D();
            // The direction is the cross product of the unit normals, so its length is the sine of
            // the angle between the planes. All three components at or below 0.0005 means parallel
            // or coincident planes.
            direction.A = (float)(planeBYa * czb - planeCZa * byb);
            direction.B = (float)(planeCZa * axb - planeAXa * czb);
            direction.C = (float)(planeAXa * byb - planeBYa * axb);
            /*  planes are identical */
            if ((Math.Abs(direction.A) <= 0.0005) && (Math.Abs(direction.B) <= 0.0005) && (Math.Abs(direction.C) <= 0.0005))
            {
                return false;
            }
            /* Now we solve for the particular solution we choose to hold one component 
            of the solution to zero (defaults to z), and solve a System of 2 equations.
            The different combinations have the potential for division by zero, so
            normalization factors mu measure the solution over the maximum possible division.*/

            /* let z = 0 and solve for x and y */
            double mu = planeAXa * byb - axb * planeBYa;    /* z=0 */
            if (Math.Abs(mu) > 0.0005)
            {
                // resulting point must be on z = 0, since it's an intersection point:
                Point3D point = new Point3D((float)((-planeDa * byb - -db * planeBYa) / mu),
                                            (float)((planeAXa * -db - axb * -planeDa) / mu), 0.0f);
                line3d = new LineEq3D(direction, point);
                return true;
            }
            /* let y = 0 and solve for x and z */
            mu = planeAXa * czb - axb * planeCZa;   /* y=0 */
            if (Math.Abs(mu) > 0.0005)
            {
                // Example: this z=0 (0,0,1,0) and plane2 x=2 (1,0,0,-2). Direction is (0,1,0), mu
                // for z=0 is 0, mu for y=0 is -1, and the point is (2,0,0).
                Point3D point = new Point3D((float)((-planeDa * czb - -db * planeCZa) / mu),
                                            0.0f, (float)((planeAXa * -db - axb * -planeDa) / mu));
                line3d = new LineEq3D(direction, point);
                return true;
            }
            /* let x = 0 and solve for y,z */
            mu = planeBYa * czb - byb * planeCZa;     /* x=0 */
            if (Math.Abs(mu) > 0.0005)
            {
                Point3D point = new Point3D(0.0f, (float)((-planeDa * czb - -db * planeCZa) / mu),
                                            (float)((planeBYa * -db - byb * -planeDa) / mu));
                line3d = new LineEq3D(direction, point);
                return true;
            }
            return line3d != null;
        }

        /// <summary>
        /// Finds the intersection of three Plane3D objects
        /// </summary>
        /// <param name="p1">A second Plane3D object</param>
        /// <param name="p2">A third Plane3D object</param>
        /// <param name="pnt">Point3D with intersection</param>
        /// <returns></returns>
        public bool Intersect(Plane3D p1, Plane3D p2, out Point3D pnt)
        {
            p1.Normalise();
            p2.Normalise();
            //---------------------------------------------------
            // normalize this plane's vector components 
            //---------------------------------------------
            Normalise();

            float dDen;
            // dDen, -eDen and fDen are the components of the cross product of the p1 and p2
            // normals, which is the direction of their common line.
            dDen = p1.B * p2.C - p2.B * p1.C;
            float eDen;
            eDen = p1.A * p2.C - p2.A * p1.C;
            float fDen;
            fDen = p1.A * p2.B - p2.A * p1.B;

            float denominator = (float)(Math.Sqrt(dDen * dDen + eDen * eDen + fDen * fDen));
            // With unit normals this length is the sine of the angle between p1 and p2. Below
            // 0.0008 the two are treated as parallel and there is no single point.
            if (denominator < 0.0008)
            {
                pnt = new Point3D();
                return false;
            }
            float dDenNorm = dDen / denominator;
            float eDenNorm = eDen / denominator;
            float fDenNorm = fDen / denominator;

            // This is this plane's normal dotted with the unit direction of the p1/p2 line. Near
            // zero means the line runs parallel to this plane, so there is no single point.
            if (Math.Abs(A * dDenNorm - B * eDenNorm + C * fDenNorm) < 0.0008)
            {
                pnt = new Point3D();
                return false;
            }

            // den is the determinant of the three normals. It is non-zero here because both checks
            // above have passed.
            float den = A * dDen - B * eDen + C * fDen;
            float rNum;
            rNum = p1.D * p2.C - p2.D * p1.C;
            float qNum;
            qNum = p1.D * p2.B - p2.D * p1.B;
            float pNum;
            pNum = p1.A * p2.D - p2.A * p1.D;

            pnt = new Point3D((B * rNum - D * dDen - C * qNum) / den,
                               (D * eDen - A * rNum - C * pNum) / den, (B * pNum + A * qNum - D * fDen) / den);

            return true;
        }

        /// <summary>
        /// Return a Plane parallel to this Plane but passing through a point.
        /// </summary>
        /// <param name="pnt3D"></param>
        public Plane3D ParallelPlane(Point3D pnt3D)
        {
            // The result always has C >= 0, whatever this plane's orientation.
            Plane3D parallelPlane = PositiveZPlane();
            parallelPlane.D = parallelPlane.CalcD(pnt3D);

            return parallelPlane;
        }

        /// <summary>
        /// Return a Plane parallel to this Plane, but passing through a point on
        /// the line that is distance fDist away from this Plane
        /// </summary>
        /// <param name="fDist"></param>
        public Plane3D ParallelPlane(float fDist)
        {
            // sets the plane to PositiveZ()
            Plane3D parallelPlane = PositiveZPlane();

            // With a unit normal, adding fDist moves the plane fDist against the upward normal.
            // Example: z=0 with fDist 3 gives D=3, i.e. z=-3.
            parallelPlane.D = parallelPlane.D + fDist;
            return parallelPlane;
        }

        /// <summary>
        /// Returns a copy of the plane whose normal points towards positive Z
        /// </summary>
        public Plane3D PositiveZPlane()
        {
            // The copy goes through the coefficient constructor, which normalises again. Vertical
            // planes (C == 0) are returned unflipped.
            Plane3D positiveZNormalPlane = new Plane3D(this);

            if (positiveZNormalPlane.C < 0)
            {
                positiveZNormalPlane.A *= -1.0F;
                positiveZNormalPlane.B *= -1.0F;
                positiveZNormalPlane.C *= -1.0F;
                positiveZNormalPlane.D *= -1.0F;
            }

            return positiveZNormalPlane;
        }

        /// <summary>
        /// Creates a plane perpendicular to the sLine3d and directly over the start point of the line.
        /// </summary>
        /// <param name="sLine3d">the line</param>
        /// <returns>a plane perpendicular to the line, directly above the start point of the line</returns>
        public static Plane3D PerpendicularPlane(LineEq3D sLine3d)
        {
            Point3D pntOnPlane = sLine3d.Point0();
            float x = pntOnPlane.X;
            float y = pntOnPlane.Y;
            float z = pntOnPlane.Z;

            float a = sLine3d.A;
            float b = sLine3d.B;
            float c = sLine3d.C;
            float d = -(x * a + y * b + z * c);
            // The coefficient constructor normalises, so a zero direction throws.
            return new Plane3D(a, b, c, d);
        }

        /// <summary>
        /// Creates a horizontal plane at height z
        /// </summary>
        public static Plane3D CreateHorizontal(float z)
        {
            // Example: z=3 gives (0,0,1,-3).
            return new Plane3D(0, 0, 1f, -z);
        }

        /// <summary>
        /// Normalise the plane.  Used on Plane ctor.
        /// </summary>
        public override void Normalise()
        {
            // check for zero length, throw if true.
            if (HasExactlyZeroLength)
            {
                throw new Exception("Uninitialized data in Plane3D.Normalise");
            }

            // fLen is taken once before any coefficient changes, so all four are divided by the
            // same value. Example: (0,0,2,-6) becomes (0,0,1,-3), still z=3.
            float fLen = Length();

            fD /= fLen;
            A /= fLen;
            B /= fLen;
            C /= fLen;
        }

        /// <summary>
        /// Are planes coincident?  Uses tolerance for distances
        /// between planes
        /// </summary>
        /// <param name="p2"></param>
        public bool IsCoincident(Plane3D p2)
        {
            // The default tolerance is one sixty-fourth of an inch in internal units.
            return IsCoincident(p2, TolSixtyFourthInchToInternal);
        }

        /// <summary>
        /// Are planes coincident? 
        /// </summary>
        /// <param name="p2"></param>
        /// <param name="distanceTolerance">Tolerance for distance between planes</param>
        public bool IsCoincident(Plane3D p2, float distanceTolerance)
        {
            // sizeb is negated when the normals point opposite ways. D/size then compares like
            // with like: (0,0,1,-3) against (0,0,-1,3) gives -3 and -3.
            double sizea = Math.Sqrt(A * A + B * B + C * C);
            double sizeb = Math.Sqrt(p2.A * p2.A + p2.B * p2.B + p2.C * p2.C);

			double dot = A * p2.A + B * p2.B + C * p2.C;
			if (dot < 0)
				sizeb *= -1;

			// Abs is needed because sizeb may have just been made negative.
			if ((Math.Abs(sizea) < 0.001) || (Math.Abs(sizeb) < 0.001))
                return false;

            double asa = D / sizea;
            double bsb = p2.D / sizeb;

            if (Math.Abs(asa - bsb) > distanceTolerance) return false;
            // same side of origin -- is c on d
            float c1c2 = B * p2.C - C * p2.B;
            float a1a2 = C * p2.A - A * p2.C;
            float b1b2 = A * p2.B - B * p2.A;

            // The cross product of the normals must be within 0.001 of |sizea*sizeb|. That is
            // roughly a sine of 0.001 between the normals, independent of their stored scale.
            float t = (float)Math.Abs(0.001 * sizea * sizeb);

            return (Math.Abs(c1c2) <= t) &&
                (Math.Abs(a1a2) <= t) &&
                (Math.Abs(b1b2) <= t);
        }

        /// <summary>
        /// Older coincidence check based on the line of intersection.
        /// </summary>
        /// <param name="p2"></param>
        private bool __IsCoincidentOld(Plane3D p2)
        {
            // check for same line of intersection
            LineEq3D ltemp;

            if (Intersect(p2, out ltemp))
                return false;

            // check any point on both planes
            LineEq3D ltest1 = new LineEq3D(new Point3D(0.0F, 0.0F, 0.0F), new Point3D(A, B, C));
            Point3D temppnt3 = Intersect(ltest1);
            if (p2.AbsDistance(temppnt3) > Tolerances.Tol3D)
                return false;
            return true;
        }

        /// <summary>
        /// Dividing by |n|² gives the correct foot point even if the normal is not unit length.
        /// Example: plane z=0, point (2,3,5) gives f=5 and (2,3,0).
        /// </summary>
        public Point3D Project(Point3D pnt3D)
        {
            // this won't work if you have a zero-length plane (A = 0, B = 0, C = 0), because this will evaluate to NaN and/or exception.
            float temp = A * A + B * B + C * C;
            float f = (A * pnt3D.X + B * pnt3D.Y + C * pnt3D.Z + D) / temp;
            // and 0/0 gives NaN with no exception
            if (float.IsNaN(f))
            {
                return pnt3D;
            }
            else
            {
                return new Point3D(pnt3D.X - A * f, pnt3D.Y - B * f, pnt3D.Z - C * f);
            }
        }

        /// <summary>
        /// A null array gives an empty result. Null entries leave null slots, so the result length
        /// and indices match the input.
        /// </summary>
        public Point3D[] Project(params Point3D[] points)
        {
            if (points == null)
            {
                return new Point3D[0];
            }
            Point3D[] projPoints = new Point3D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Point3D point = points[i];
                if (point == null)
                {
                    continue;
                }
                projPoints[i] = Project(point);
            }
            return projPoints;
        }

        /// <summary>
        /// Project a vector into the plane.  0 Z-Axis component
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public Vector3D Project(Vector3D vector)
        {
            if (vector == null) return null;

            Point3D p2 = Project(new Point3D());
            Point3D pAxis = Project(new Point3D(vector));
            return new Vector3D(p2, pAxis);
        }

        // WORKS WITH PLANES AND LINE3DS, That is why it does not project onto A and B
        // project an arbitrary point in space on a plane at point of its creation
        // Pass in original point to get rotation info as well.
        public Point3D ProjectVertically(Point3D pnt3D)
        {
            LineEq3D linePnt = new LineEq3D(this, pnt3D);
            linePnt.B = 0.0F;
            return Intersect(linePnt);
        }

        public Point3D ProjectPointVertically(FPoint pnt2D)
        {
            float x = pnt2D.X;
            float y = pnt2D.Y;
            // Keeps X and Y and solves for Z, so for a vertical plane Z comes back as infinity or
            // NaN.
            float z = ZatXYonPlane(pnt2D.X, pnt2D.Y);
            return new Point3D(x, y, z);
        }

        public Point3D ProjectPointVertically(Point3D pnt3D)
        {
            float x = pnt3D.X;
            float y = pnt3D.Y;
            float z = ZatXYonPlane(pnt3D.X, pnt3D.Y);
            return new Point3D(x, y, z);
        }

        public Point3D[] ProjectPointsVertically(params FPoint[] points)
        {
            // returns an array of size 0 if null is passed in.
            if (points == null)
            {
                return new Point3D[0];
            }
            Point3D[] projPoints = new Point3D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                FPoint point = points[i];
                if (point == null)
                {
                    continue;
                }
                projPoints[i] = ProjectPointVertically(point);
            }
            return projPoints;
        }

        /// <summary>
        /// Projects an array of Point3Ds onto the plane;returns an equal number of Point3Ds
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public Point3D[] ProjectPointsVertically(params Point3D[] points)
        {
            if (points == null)
            {
                return new Point3D[0];
            }
            Point3D[] projPoints = new Point3D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Point3D point = points[i];
                if (point == null)
                {
                    continue;
                }
                projPoints[i] = ProjectPointVertically(point);
            }
            return projPoints;
        }

        /// <summary>
        /// Returns x cordinate value of the Y and Z cords passed in.  Useful fo
        /// rexporting or collision detection
        /// </summary>
        /// <param name="Y"></param>
        /// <param name="Z"></param>
        public float XatYZonPlane(float Y, float Z)
        {
            // A zero A gives infinity or NaN, not an exception.
            return -1.0F * (B * Y + C * Z + D) / A;
        }

        /// <summary>
        /// Returns y cordinate value of the X and Z cords passed in.  Useful fo
        /// rexporting or collision detection
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Z"></param>
        public float YatZXonPlane(float X, float Z)
        {
            // A zero B gives infinity or NaN, not an exception.
            return -1.0F * (A * X + C * Z + D) / B;
        }

        /// <summary>
        /// Returns z cordinate value of the X and Y cords passed in.  Useful fo
        /// rexporting or collision detection.  If Plane is Horizontal, expect
        /// a value of the height of the plane.
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public float ZatXYonPlane(float X, float Y)
        {
            // Float division by a zero C gives infinity or NaN rather than an exception. Example:
            // (0,0,1,-3) gives 3 at any X and Y.
            return -1.0F * (A * X + B * Y + D) / C;
        }

        /// <summary>
        /// Is the point above this plane?
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointAbove(Point3D point, float tolerance)
        {
            if (IsPointOnPlane(point, tolerance))
                return false;

            // The result is compared with the plane's Z at the same X and Y, so it does not depend
            // on which way the normal points. Points within tolerance of the plane are never
            // above.
            float eval = point.Z - ZatXYonPlane(point.X, point.Y);
            return (eval > 0);
        }


        /// <summary>
        /// Converts any number of points, that lie in a planar plane defined by this plane, into 2D coordinates
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public FPoint[] PlanarPoints(params FPoint[] points)
        {
            if (points == null || points.Length == 0)
                return new FPoint[0];

            FPoint[] planarPoints = new FPoint[points.Length];
            // if the plane is horizontal, then just copy the points
            if (IsHorizontal())
            {
                Array.Copy(points, planarPoints, points.Length);
                return planarPoints;
            }

            // need temp vars or calcs not accurate
            double tempA = A;
            double tempB = B;
            double tempC = C;
            // Offsets from the first point are scaled by sqrt(A²+C²)/C in x and sqrt(B²+C²)/C in
            // y, stretching plan lengths to slope lengths. Example: normal (0.6,0,0.8) gives an x
            // factor of 1.25, so a run of 4 becomes 5.
            double sinEl = Math.Sqrt(tempA * tempA + tempC * tempC) / tempC;
            double sinAz = Math.Sqrt(tempB * tempB + tempC * tempC) / tempC;

            // make the first point the origin
            double xo = points[0].X;
            double yo = points[0].Y;
            planarPoints[0] = new FPoint(0.0f, 0.0f);
            for (int i = 1; i < points.Length; ++i)
            {
                FPoint pnt = points[i];
                if (pnt == null)
                    continue;
                // normalize the point around plane
                double dx = pnt.X - xo;
                double dy = pnt.Y - yo;
                double px = dx * sinEl;
                double py = dy * sinAz;
                planarPoints[i] = new FPoint((float)px, (float)py);
            }

            return planarPoints;
        }

        public bool IsHorizontal(float fTol)
        {
            // (float fTol) is a Z rotation
            float angleZ = Angle(new Vector3D(0, 0, 1));
            // Both normal orientations count as horizontal, because the angle may be near 0 or
            // near pi radians.
            return angleZ <= fTol || (Math.PI - angleZ) <= fTol;
        }

        public bool IsHorizontal()
        {
            if (A == 0.0f && B == 0.0f)
                return true;
            return false;
        }
        public bool IsVertical(float fTol)
        {
            return Math.Abs(Angle(new Vector3D(0, 0, 1)) - (double)(float)(Math.PI / 2.0)) <= fTol;
        }

        public bool IsVertical()
        {
            // This is effectively an exact-zero test; use the overload that takes fTol for a
            // tolerant check.
            return Math.Abs(C) <= float.Epsilon;
        }
        public bool HasExactlyZeroLength
        {
            get
            {
                return (A == 0.0f && B == 0.0f && C == 0.0f);
            }
        }

        public void Move(Vector3D translation)
        {
            // normal stays the same since it's the triplet (A,B,C), so just move the plane in that normal direction.
            // Normal has already been normalized to abc, and d is the 4th unnormalized term so should match the preexisting normalization.
            D -= DotProduct(translation);
        }

        public bool EqualOppositePitch(Plane3D p2)
        {
            // Matches normals that are mirrored in plan, with A and B negated and C the same, e.g.
            // (0.6,0,0.8) and (-0.6,0,0.8). D is ignored and this plane's Tolerance is used.
            return (Math.Abs(-A - p2.A) < Tolerance
                 && Math.Abs(-B - p2.B) < Tolerance
                 && Math.Abs(C - p2.C) < Tolerance);
        }

        /// <summary>
        /// angle of plane from vertical in units.  Useful for UL report.  Trying to hide the rotation spin.
        /// </summary>
        /// <param name="units"></param>
        public float CalculatePitch(AngleUnits units)
        {
            float f = Angle(new Vector3D(0F, 0F, 1f));
            // The angle is folded into [0, pi/2], so either orientation of the normal gives the
            // same pitch. Example: normal (0.6,0,0.8) gives about 0.6435 rad.
            if (f > (float)(Math.PI / 2.0)) f = (float)Math.PI - f;
            if (AngleUnits.Radians != units)
            {
                f = UnitsFactory.DefaultInstance.ConvertUnit(f, AngleUnits.Radians, units);
            }
            return f;
        }

        public override void Negate()
        {
            base.Negate();
            // D is flipped with the normal so the set of points on the plane is unchanged.
            D = -D;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            Plane3D plane2 = (Plane3D)obj;
            return this == plane2;
        }

        /// <summary>
        /// Provide a hash code for this Plane3D
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two planes are equal if and only if their coefficients are equal.
        /// NOTE: != is the inverse of ==, do not forget to keep the same changes for != as you do for == !!
        /// </summary>
        /// <param name="plane1"></param>
        /// <param name="plane2"></param>
        /// <returns>Whether the planes are equal</returns>
        public static bool operator ==(Plane3D plane1, Plane3D plane2)
        {
            bool isEqual = false;
            // This also covers both arguments being null.
            if (ReferenceEquals(plane1, plane2))
            {
                isEqual = true;
            }
            else if (!ReferenceEquals(plane1, null) && !ReferenceEquals(plane2, null))
            {
                // Coefficients are compared within Tol3D each, so a plane and its negated copy are
                // not equal.
                isEqual = (Math.Abs(plane1.A - plane2.A) < Tolerances.Tol3D
                        && Math.Abs(plane1.B - plane2.B) < Tolerances.Tol3D
                        && Math.Abs(plane1.C - plane2.C) < Tolerances.Tol3D
                        && Math.Abs(plane1.D - plane2.D) < Tolerances.Tol3D);
            }

            return isEqual;
        }

        /// <summary>
        /// Two planes are unequal if and only if their coefficients are unequal.
        /// NOTE: != is the inverse of ==, do not forget to keep the same changes for == as you do for != !!
        /// </summary>
        /// <param name="plane1"></param>
        /// <param name="plane2"></param>
        public static bool operator !=(Plane3D plane1, Plane3D plane2)
        {
            return !(plane1 == plane2);
        }
        #endregion
    }
}
