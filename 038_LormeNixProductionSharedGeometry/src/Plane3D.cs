using System;
using System.Diagnostics;

namespace LormeNix.ProductionShared.Geometry;

/// <summary> 3Dimensional general plane class </summary>
[DebuggerDisplay("(Norm=({fA}, {fB}, {fC}) D={fD})")]
public class Plane3D : Vector3D
{
    private float fD = 0.0f;

    /// <summary> 
    /// D is summation portion of plane equations.
    /// If you do not know what this is, then you should not be using it.
    /// </summary>
    /// <seealso cref="Plane3D" />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float D
    {
        [DebuggerStepThrough]
        get { return fD; }
        // The setter does not renormalise; D is read against whatever scale A, B and C currently
        // have.
        set { fD = value; }
    }

    /// <summary>
    /// Gets the tolerance to use on all internal calculations.
    /// </summary>
    public float InternalTolerance { get; }
    /// <summary>
    /// Construct a zero plane (0X - 0Y - 0Z - 0 = 0)
    /// </summary>
    /// <seealso cref="Plane3D"/>
    public Plane3D() : base(0.0f, 0.0f, 0.0f, false)
    {
        // This plane is not normalised, because Normalise throws on a zero normal.
        D = 0.0f;
    }

    /// <summary>
    /// Construct a plane from it's A,B,C,D coefficients
    /// </summary>
    /// <param name="fAdata">A in (AX +BY CC + D = 0)</param>
    /// <param name="fBdata">B in (AX +BY CC + D = 0)</param>
    /// <param name="fCdata">C in (AX +BY CC + D = 0)</param>
    /// <param name="fDdata">D in (AX +BY CC + D = 0)</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(float fAdata, float fBdata, float fCdata, float fDdata) : this(fAdata, fBdata, fCdata, fDdata, Tolerance.Tol3D)
    {
    }

    /// <summary>
    /// Construct a plane from it's A,B,C,D coefficients
    /// </summary>
    /// <param name="fAdata">A in (AX +BY CC + D = 0)</param>
    /// <param name="fBdata">B in (AX +BY CC + D = 0)</param>
    /// <param name="fCdata">C in (AX +BY CC + D = 0)</param>
    /// <param name="fDdata">D in (AX +BY CC + D = 0)</param>
    /// <param name="fTolSet">The tolerancce with which to measure the distance between Planar points</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(float fAdata, float fBdata, float fCdata, float fDdata, float fTolSet) : base(fAdata, fBdata, fCdata, false, fTolSet)
    {
        D = fDdata;
        InternalTolerance = fTolSet;
        // D is set before Normalise so that it is scaled by the same length as the normal.
        Normalise();
    }

    /// <summary>
    /// Construct a plane by copying another one.
    /// </summary>
    /// <param name="p"> The plane to be copied.</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(Plane3D p) : this(p.A, p.B, p.C, p.D, p.InternalTolerance)
    {
    }

    /// <summary>
    /// Constructs a plane from three given 3 dimensional points.
    /// </summary>
    /// <param name="pnt1">A point on the plane.</param>
    /// <param name="pnt2">A point on the plane.</param>
    /// <param name="pnt3">A point on the plane.</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(Point3D pnt1, Point3D pnt2, Point3D pnt3) : this(pnt1, pnt2, pnt3, Tolerance.Tol3D)
    {
    }

    /// <summary>
    /// Constructs a plane from three given 3 dimensional points.
    /// </summary>
    /// <param name="x1">X coord of 3D point.</param>
    /// <param name="y1">Y coord of 3D point.</param>
    /// <param name="z1">Z coord of 3D point.</param>
    /// <param name="x2">X coord of 3D point.</param>
    /// <param name="y2">Y coord of 3D point.</param>
    /// <param name="z2">Z coord of 3D point.</param>
    /// <param name="x3">X coord of 3D point.</param>
    /// <param name="y3">Y coord of 3D point.</param>
    /// <param name="z3">Z coord of 3D point.</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3)
    {
        float a, b, c, d;
        planeq(x1, y1, z1, x2, y2, z2, x3, y3, z3, out a, out b, out c, out d);
        A = a;
        B = b;
        C = c;
        D = d;
    }

    /// <summary>
    /// Constructs a plane from three given 3 dimensional points to given fTolerence.
    /// </summary>
    /// <param name="pnt1">A point on the plane.</param>
    /// <param name="pnt2">A point on the plane.</param>
    /// <param name="pnt3">A point on the plane.</param>
    /// <param name="fTolSet"> The tolerancce with which to measure the distance between Planar points</param>
    /// <seealso cref="Plane3D" />
    public Plane3D(Point3D pnt1, Point3D pnt2, Point3D pnt3, float fTolSet) : base(new Vector3D(pnt1, pnt2, false, fTolSet) * new Vector3D(pnt1, pnt3, false, fTolSet))
    {
        // D is computed from the unscaled normal, and Normalise then scales both together. This
        // order is required because CalcD reads A, B and C.
        D = CalcD(pnt1);
        InternalTolerance = fTolSet;
        Normalise();
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A line on the plane</param>
    public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane) : this(pntOnPlane, lineOnPlane.ToLineEq3D())
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A line on the plane</param>
    public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane) : this(pntOnPlane, lineOnPlane, Tolerance.Tol3D)
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A line on the plane</param>
    /// <param name="fTolSet">Defines the tolerance for this plane.</param>
    public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, float fTolSet) : this(pntOnPlane, lineOnPlane.ToLineEq3D(), fTolSet)
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A line on the plane</param>
    /// <param name="fTolSet">Defines the tolerance for this plane.</param>
    public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, float fTolSet) : base((Vector3D)lineOnPlane * (Vector3D)new LineEq3D(lineOnPlane.Point0(), pntOnPlane))
    {
        D = CalcD(pntOnPlane);
        InternalTolerance = fTolSet;
        Normalise();
        lineOnPlane.IsPointOnLine(pntOnPlane);
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="vectNormPlane">Normal vector to the plane</param>
    /// <param name="pntOnPlane">A point on the plane</param>
    public Plane3D(Vector3D vectNormPlane, Point3D pntOnPlane) : base(vectNormPlane)
    {
        D = CalcD(pntOnPlane);
        Normalise();
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A 3D line in the plane</param>
    /// <param name="bWantPerpPlane">Wants the plane perpendicular to the Eq3D Line</param>
    public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, bool bWantPerpPlane) : this(pntOnPlane, lineOnPlane, bWantPerpPlane, Tolerance.Tol3D)
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A 3D line in the plane</param>
    /// <param name="bWantPerpPlane">Wants the plane perpendicular to the Eq3D Line</param>
    public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, bool bWantPerpPlane) : this(pntOnPlane, lineOnPlane.ToLineEq3D(), bWantPerpPlane, Tolerance.Tol3D)
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A 3D line in the plane</param>
    /// <param name="bWantPerpPlane">Wants the plane perpendicular to the Eq3D Line</param>
    /// <param name="fTolSet"></param>
    public Plane3D(Point3D pntOnPlane, LineEq3D lineOnPlane, bool bWantPerpPlane, float fTolSet)
    {
        // The else branch reads A, B and C as the line direction, so they must be set before
        // branching.
        A = lineOnPlane.A;
        B = lineOnPlane.B;
        C = lineOnPlane.C;
        if (bWantPerpPlane)
        {
            A = lineOnPlane.A;
            B = lineOnPlane.B;
            C = lineOnPlane.C;
            // The line direction becomes the normal, and D is chosen so that pntOnPlane satisfies
            // the equation.
            D = -(pntOnPlane.X * A + pntOnPlane.Y * B + pntOnPlane.Z * C);
            Normalise();
        }
        else
        {
            Point3D p0 = lineOnPlane.Point0();
            // A second point on the line, 100 times the direction away from Point0, gives three
            // points for planeq. Example: Point0 (0,0,0) with direction (1,0,0) gives (100,0,0).
            // If pntOnPlane is on the line, planeq may throw.
            float f1 = p0.X + 100.0f * A;
            float f2 = p0.Y + 100.0f * B;
            float f3 = p0.Z + 100.0f * C;
            float a, b, c, d;
            planeq(pntOnPlane.X, pntOnPlane.Y, pntOnPlane.Z, p0.X, p0.Y, p0.Z, f1, f2, f3, out a, out b, out c, out d);
            A = a;
            B = b;
            C = c;
            D = d;
        }
        InternalTolerance = fTolSet;
    }
    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="pntOnPlane">A point on the plane</param>
    /// <param name="lineOnPlane">A 3D line in the plane</param>
    /// <param name="bWantPerpPlane">Wants the plane perpendicular to the Eq3D Line</param>
    /// <param name="fTolSet"></param>
    public Plane3D(Point3D pntOnPlane, LineSeg3D lineOnPlane, bool bWantPerpPlane, float fTolSet) : this(pntOnPlane, lineOnPlane.ToLineEq3D(), bWantPerpPlane, fTolSet)
    {
    }

    /// <summary>
    /// Constructs a plane from the given arguments.
    /// </summary>
    /// <param name="vertices">Of Point3Ds defining the plane</param>
    /// <param name="fTolSet"></param>
    /// <seealso cref="Plane3D" />
    public Plane3D(Point3DArray vertices, float fTolSet)
    {
        float distTol = Tolerance.Distance;
        // Squared distances are compared so no square root is needed. If Tolerance.Distance were
        // 0.01, the limit would be 0.0001.
        float distTolSq = distTol * distTol;
        if (vertices.Count < 3)
        {
            throw new Exception("Need at least 3 points to construct a plane");
        }

        Point3D p1, p2, p3;
        // Exactly three points are used as given. Only closeness among the first three is checked,
        // so well-spaced but collinear points go straight to planeq.
        if (vertices.Count == 3)
        {
            p1 = vertices[0];
            p2 = vertices[1];
            p3 = vertices[2];
        }
        else if (vertices[0].SqDistance(vertices[1]) < distTolSq
            || vertices[1].SqDistance(vertices[2]) < distTolSq
            || vertices[0].SqDistance(vertices[2]) < distTolSq)
        {
            // there are points that are much closer than others, get the furthest points
            GetFurthestPoints(vertices, out p1, out p2, out p3);
        }
        else
        {
            p1 = vertices[0];
            p2 = vertices[1];
            p3 = vertices[2];
        }

        float a, b, c, d;
        planeq(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z, p3.X, p3.Y, p3.Z, out a, out b, out c, out d);
        A = a;
        B = b;
        C = c;
        D = d;
        // The vertices are picked using Tolerance.Distance, while fTolSet is only stored as
        // InternalTolerance.
        InternalTolerance = fTolSet;
    }

    /// <summary>
    /// Find the points that are farthest apart along with the point that is not on the line and as far away from both as possible
    /// </summary>
    /// <param name="vertices"></param>
    /// <param name="point1"></param>
    /// <param name="point2"></param>
    /// <param name="point3"></param>
    private void GetFurthestPoints(Point3DArray vertices, out Point3D point1, out Point3D point2, out Point3D point3)
    {
        if (vertices.Count < 3)
        {
            throw new Exception("GetFurthestPoints needs at least 3 points.");
        }

        // The work is done on a copy, because RemoveAt would otherwise change the caller's array.
        // point1 is always the first vertex.
        Point3DArray temp = new Point3DArray(vertices);
        point1 = temp[0];
        temp.RemoveAt(0);

        // find the point furthest away from point1
        var foundIndex = 0;
        // This finds the point farthest from point1 by squared distance. On a tie the earlier
        // point is kept.
        var longestDist = temp[0].SqDistance(point1);
        for (var i = 1; i < temp.Count; i++)
        {
            var distance = temp[i].SqDistance(point1);
            if (distance > longestDist)
            {
                foundIndex = i;
                longestDist = distance;
            }
        }
        point2 = temp[foundIndex];
        temp.RemoveAt(foundIndex);

        LineEq3D line = new LineEq3D(point1, point2);
        // now the point that is the furthest from both point1 and point2
        // as well as not on the line between point1 and point2
        foundIndex = -1;
        longestDist = 0.0f;
        for (var i = 0; i < temp.Count; i++)
        {
            // Points lying on the line through point1 and point2 are skipped, because they would
            // make the three points collinear.
            if (line.IsPointOnLine(temp[i], Tolerance.Tol3D))
            {
                continue;
            }
            // The smaller of the two distances is maximised, so a point close to either end is not
            // chosen. Example: with point1 (0,0,0) and point2 (10,0,0), (1,1,0) scores 2 and
            // (5,3,0) scores 34, so (5,3,0) wins.
            var distance = Math.Min(temp[i].SqDistance(point1), temp[i].SqDistance(point2));
            // The foundIndex check makes the first point off the line win even when its score is
            // 0.
            if (distance > longestDist || foundIndex == -1)
            {
                foundIndex = i;
                longestDist = distance;
            }
        }
        if (foundIndex > -1)
        {
            point3 = temp[foundIndex];
        }
        else
        {
            // Every remaining point is on the line, so the three points are collinear. planeq
            // throws only if their normal comes out exactly zero.
            point3 = temp[0];
        }
    }

    private Point3D FindAPointOnPlane()
    {
        return FindAPointOnPlane(new Point3D(0.0f, 0.0f, 0.0f));
    }

    /// <summary>
    /// Find a point on this plane
    /// </summary>
    /// <param name="pntSeed">A point used as a seed to get a point on the plane</param>
    /// <returns></returns>
    private Point3D FindAPointOnPlane(Point3D pntSeed)
    {
        bool AZero, BZero, CZero;

        AZero = (A == 0.0f);
        BZero = (B == 0.0f);
        CZero = (C == 0.0f);


        // check to make sure the plane is well-defined
        if (!AZero && (BZero && CZero))
        {
            return new Point3D((-1.0f) * (B * pntSeed.Y + C * pntSeed.Z + D) / A, pntSeed.Y, pntSeed.Z);
        }

        AZero = true;

        if (!BZero)
        {
            if (AZero && CZero)
            {
                return new Point3D(pntSeed.X, (-1.0f) * (A * pntSeed.X + C * pntSeed.Z + D) / B, pntSeed.Z);
            }
            BZero = true;
        }
        if (!CZero)
        {
            if (AZero && BZero)
            {
                return new Point3D(pntSeed.X, pntSeed.Y, (-1.0f) * (A * pntSeed.X + B * pntSeed.Y + D) / C);
            }
            CZero = true;
        }

        // if we are here, we have an undefined plane
        return pntSeed;
    }

    /// <summary>
    /// Called to CalcD the scalar portion of the Plane eq for a given point.
    /// Passed a 3D pnt coords return the Plane D: the value satisfies Ax+By+Cz+D=0;
    /// </summary>
    private float CalcD(Point3D pntOnPlane)
    {
        // Example: normal (0,0,1) and point (3,4,5) give D = -5, which is the plane z = 5. It also
        // works on a non-unit normal, because later scaling applies to D as well.
        return (-1) * (A * pntOnPlane.X + B * pntOnPlane.Y + C * pntOnPlane.Z);
    }
    /// <summary>
    /// Called internally to compute the plane 
    /// Global characteristic equation of the 3D plane 
    /// </summary>
    /// <param name="x1"></param>
    /// <param name="y1"></param>
    /// <param name="z1"></param>
    /// <param name="x2"></param>
    /// <param name="y2"></param>
    /// <param name="z2"></param>
    /// <param name="x3"></param>
    /// <param name="y3"></param>
    /// <param name="z3"></param>
    /// <param name="ax">New A</param>
    /// <param name="by">New B</param>
    /// <param name="cz">New C</param>
    /// <param name="d">New D</param>
    private static void planeq(double x1, double y1, double z1,
        double x2, double y2, double z2, double x3, double y3, double z3, out float ax, out float by, out float cz, out float d)
    {
        // These are the components of (p2 - p1) x (p3 - p1), expanded and computed in double, so
        // the normal follows the order of the three points. Points listed counterclockwise as seen
        // from +Z give a +Z normal. Example: (0,0,1), (1,0,1), (0,1,1) give a=0, b=0, c=1 and
        // dd=-1, which is the plane z = 1.
        double a = y1 * (z2 - z3) + y2 * (z3 - z1) + y3 * (z1 - z2);
        double b = z1 * (x2 - x3) + z2 * (x3 - x1) + z3 * (x1 - x2);
        double c = x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2);
        // dd is minus the determinant of the three points, which equals -(n . p1), so all three
        // input points satisfy the equation before scaling.
        double dd = -x1 * (y2 * z3 - y3 * z2) - x2 * (y3 * z1 - y1 * z3) - x3 * (y1 * z2 - y2 * z1);

        // Only an exactly zero normal is rejected, meaning coincident or exactly collinear points.
        // Nearly collinear points pass and give a normal built from tiny differences.
        if (a == 0.0 && b == 0.0 && c == 0.0)
        {
            throw new Exception("Uninitialized data in Plane3D.Normalise");
        }

        // Dividing all four values by the same length keeps the same plane and makes D the signed
        // distance of the origin from it.
        double length = Math.Sqrt((a * a) + (b * b) + (c * c));
        dd = dd / length;
        a = a / length;
        b = b / length;
        c = c / length;

        // set the output variables
        ax = (float)a;
        by = (float)b;
        cz = (float)c;
        d = (float)dd;
    }

    /// <summary>
    /// Called internally to compute the 3D point of intersection
    /// of 2 Cartesian planes, expressed by their coefficients
    /// </summary>
    /// <param name="axa"></param>
    /// <param name="bya"></param>
    /// <param name="cza"></param>
    /// <param name="da"></param>
    /// <param name="axb"></param>
    /// <param name="byb"></param>
    /// <param name="czb"></param>
    /// <param name="db"></param>
    /// <param name="i"></param>
    /// <param name="j"></param>
    /// <param name="k"></param>
    /// <param name="ti"></param>
    /// <param name="tj"></param>
    /// <param name="tk"></param>
    /// <param name="noint"></param>
    private void pintersect(double axa, double bya, double cza, double da, double axb,
        double byb, double czb, double db, out float i, out float j, out float k,
        out float ti, out float tj, out float tk, out int noint)
    {
        // initialize the outputs
        i = j = k = ti = tj = tk = 0.0f;
        noint = 0;

        double a, b, c, d, e, f, l, m, o;
        // normalize the planes
        double ta = Math.Sqrt(axa * axa + bya * bya + cza * cza);
        double tb = Math.Sqrt(axb * axb + byb * byb + czb * czb);
        if (Math.Abs(ta) < 0.001 || Math.Abs(tb) < 0.001)
        {
            noint = 1;
            return;
        }
        a = axa / ta;
        b = bya / ta;
        c = cza / ta;
        d = da / ta;
        e = axb / tb;
        f = byb / tb;
        l = czb / tb;
        m = db / tb;

        // CalcD the direction vector of the line L, just the vector cross product of the planes
        ti = (float)((b * l) - (c * f));
        tj = (float)((c * e) - (a * l));
        tk = (float)((a * f) - (b * e));

        // Check whether the vectors are parallel
        if (Math.Abs(ti) <= 0.001 && Math.Abs(tj) <= 0.0001 && Math.Abs((double)tk) <= 0.001)
        {
            noint = 1;
            return;
        }

        // Find the Z axis intersection or an axis that can be solved for
        o = ((a * f) - (e * b));
        if (Math.Abs(o) > 0.001)
        {
            i = (float)(((-d * f) - (-m * b)) / o);
            j = (float)(((a * (-m)) - (e * (-d))) / o);
            k = 0.0f;
            return;
        }
        // Find the Y axis intersection or a axis that can be solved for
        o = ((a * l) - (e * c));
        if (Math.Abs(o) > 0.001)
        {
            i = (float)(((-d * l) - (-m * c)) / o);
            k = (float)(((a * (-m)) - (e * (-d))) / o);
            j = 0.0f;
            return;
        }
        // Find the X axis intersection or any axis that can be solved for
        o = ((b * l) - (f * c));
        if (Math.Abs(o) > 0.001)
        {
            j = (float)(((-d * l) - (-m * c)) / o);
            k = (float)(((b * (-m)) - (f * (-d))) / o);
            i = 0.0f;
            return;
        }
    }

    /// <summary>
    /// Answers whether the given 3D pnt is in the plane.
    /// </summary>
    /// <param name="pnt3D"></param>
    /// <seealso cref="Plane3D" />
    public bool IsPointOnPlane(Point3D pnt3D) { return IsPointOnPlane(pnt3D, Tolerance.Distance); }

    /// <summary>
    /// Answers whether the given 3D pnt is in the plane.
    /// </summary>
    /// <param name="pnt3D">3D point defined by x, y, and z values to test</param>
    /// <param name="fTolerance">Tolerance allowed to be out of plane before considered not on plane</param>
    public bool IsPointOnPlane(Point3D pnt3D, float fTolerance)
    {
        if (fTolerance < 0.0f)
        {
            fTolerance = InternalTolerance;
        }
        // Dist is the raw equation value, which is a length only when the normal has unit length.
        // A negative fTolerance selects InternalTolerance.
        return (Math.Abs(Dist(pnt3D)) <= fTolerance);
    }

    /// <summary>
    /// Returns a point's distance above/below the plane.
    /// A point above the plane has a negative distance, below the plane the distance is positive.
    /// </summary>
    /// <remarks>
    /// This has been altered to always give the distance to a positive z plane.
    /// </remarks>
    /// <param name="pnt3D"></param>
    public float Distance(Point3D pnt3D)
    {
        // The distance is measured against a copy flipped to C >= 0, so its sign does not depend
        // on how this plane is oriented. The copy constructor also normalises, so this is a true
        // distance even when Dist is not. Example: (0,0,-1,2) becomes (0,0,1,-2), and the point
        // (0,0,5) gives 3.
        Plane3D p = PositiveZPlane();
        return (float)(p.A * pnt3D.X + p.B * pnt3D.Y + p.C * pnt3D.Z + p.D);
    }

    /// <summary>
    /// Helper method that calculates the distance from a to b
    /// </summary>
    /// <param name="pnt3D"></param>
    private float Dist(Point3D pnt3D) { return (A * pnt3D.X + B * pnt3D.Y + C * pnt3D.Z + D); }

    /// <summary>
    /// Returns a point's absolute distance above/below the plane.
    /// </summary>
    /// <param name="pnt3D"></param>
    /// <returns></returns>
    public float AbsDistance(Point3D pnt3D) { return (float)Math.Abs(Dist(pnt3D)); }

    /// <summary>
    /// Intersect a 3D Line Segment with the current plane.
    /// </summary>
    /// <param name="lineSeg3D">3D line segment to intersect</param>
    public Point3D Intersect(LineSeg3D lineSeg3D) { bool ia; return Intersect(lineSeg3D, out ia); }

    /// <summary>
    /// Intersect a 3D line equation with the current plane. 
    /// Interpret line as infinite 3000 units.
    /// </summary>
    /// <param name="line3D">3D line equation to intersect</param>
    public Point3D Intersect(LineEq3D line3D) { bool ia; return Intersect(line3D, out ia); }

    /// <summary>
    /// Intersect a 3D Line Segment with the current plane.
    /// </summary>
    /// <param name="seg3D">Line segment to intersect</param>
    /// <param name="bIntersect">Returns wether they intersect</param>
    /// <returns>returns the Point on the line where the intersection occurs, if the line is parallel the nearest endpoint.</returns>
    public Point3D Intersect(LineSeg3D seg3D, out bool bIntersect) { return Intersect(seg3D, Tolerance.Distance, out bIntersect); }

    /// <summary>
    /// Intersect a 3D line equation with the current plane. 
    /// Interpret line as infinite 3000 units.
    /// </summary>
    /// <param name="line3D">3D Line equation to intersect</param>
    /// <param name="bIntersect">Returns whether the 2 intersect within the bounds of 3000 units.</param>
    /// <returns>returns the Point on the line where the intersection occurs, if the line is parallel the nearest endpoint.</returns>
    public Point3D Intersect(LineEq3D line3D, out bool bIntersect) { return Intersect(line3D, Tolerance.Distance, out bIntersect); }

    /// <summary>
    /// Intersect a 3D Line Segment with the current plane.
    /// </summary>
    /// <param name="seg3D">Line segment to intersect</param>
    /// <param name="fTol"></param>
    /// <param name="bIntersect">Returns wether they intersect</param>
    /// <returns>returns the Point on the line where the intersection occurs, if the line is parallel the nearest endpoint.</returns>
    public Point3D Intersect(LineSeg3D seg3D, float fTol, out bool bIntersect)
    {
        bool mustFitLineExtents = true;
        bool extendLine = false; // don't extend a line seg
        return _Intersect(seg3D.ToLineEq3D(extendLine), fTol, mustFitLineExtents, out bIntersect);
    }

    /// <summary>
    /// Gets the intersect point between two line segments.  Filters out points of intersection that are' not within tolerance
    /// of one of the line segments.
    /// </summary>
    /// <param name="seg3D"></param>
    /// <param name="tolerance"></param>
    /// <param name="doesIntersect"></param>
    /// <returns></returns>
    public Point3D IntersectWithinTolerance(LineSeg3D seg3D, float tolerance, out bool doesIntersect)
    {
        // The infinite line is intersected first and the result is then tested against the segment
        // with the same tolerance. A point just past an end can therefore still count, which is
        // not true of Intersect(LineSeg3D, ...).
        Point3D intersect = this.Intersect(new LineEq3D(seg3D), tolerance, out doesIntersect);
        if (doesIntersect)
        {
            doesIntersect = seg3D.IsPointOnEdge(intersect, tolerance);
        }
        return intersect;
    }

    /// <summary>
    /// Intersect a 3D line equation with the current plane. 
    /// Interpret line as infinite 3000 units.
    /// </summary>
    /// <param name="eq3D">3D Line equation to intersect</param>
    /// <param name="fTol"></param>
    /// <param name="bIntersect">Returns whether the 2 intersect within the bounds of 3000 units.</param>
    /// <returns>returns the Point on the line where the intersection occurs, if the line is parallel the nearest endpoint.</returns>
    public Point3D Intersect(LineEq3D eq3D, float fTol, out bool bIntersect)
    {
        bool mustFitLineExtents = false;
        return _Intersect(eq3D, fTol, mustFitLineExtents, out bIntersect);
    }

    /// <summary>
    /// Internal function for Intersect LineEq and LineSegment functions.
    /// </summary>
    /// <param name="line3D"></param>
    /// <param name="fTol"></param>
    /// <param name="mustFitLineExtents"></param>
    /// <param name="bIntersect"></param>
    private Point3D _Intersect(LineEq3D line3D, float fTol, bool mustFitLineExtents, out bool bIntersect)
    {
        Point3D point3D;

        // get a point on the line
        Point3D point = line3D.Point0();

        // CHEESY computation: normally would want to check dot product for 0 but allow some leeway
        float fDeno = this.DotProduct(line3D);
        if (Math.Abs(fDeno) < 0.0001f)
        {
            point3D = point;
            bIntersect = false;
        }
        else
        {

            float x = point.X;
            float y = point.Y;
            float z = point.Z;

            // t solves n . (P0 + t*dir) + D = 0. Example: for the plane (0,0,1,-2), P0=(0,0,0) and
            // dir=(0,0,4), fDeno=4, t=0.5 and the point is (0,0,2).
            float t = -(A * x + B * y + C * z + D) / fDeno;
            point3D = new Point3D(x + line3D.A * t, y + line3D.B * t, z + line3D.C * t);

            // if the computed point is outside the bounds the segment/line then they don't intersect!!
            if (mustFitLineExtents)
            {
                // For segments, t outside [0,1] counts as beyond the segment's ends. The computed
                // point is still returned, with bIntersect false.
                if (t > 1.0f || t < 0.0f)
                {
                    bIntersect = false;
                    return point3D;
                }
            }

            // This final check catches float rounding in the computed point. A negative fTol falls
            // back to InternalTolerance inside IsPointOnPlane.
            bIntersect = IsPointOnPlane(point3D, fTol);
        }
        return point3D;
    }

    /// <summary>
    /// Intersect a 3D Line Segment with the current plane.
    /// </summary>
    /// <param name="seg3D">Line segment to intersect.</param>
    /// <param name="bIntersect">Returns whether they intersect.</param>
    /// <returns>Returns the point on the line where the intersection occurs, if the line is
    /// parallel the nearest endpoint.</returns>
    [Obsolete("Use Intersect(LineSeg3D seg3D, bool bIntersec) instead", true)]
    public Point3D IntersectLineSeg3D(LineSeg3D seg3D, out bool bIntersect)
    {
        // This is marked obsolete as an error, so any call to it fails to compile.
        return this.Intersect(seg3D, out bIntersect);
    }

    /// <summary>
    /// Intersect the plane with a 3D line.  Writes the line to point3d variable if a lint
    /// exists.
    /// </summary>
    /// <param name="line3D">3D line to intersect the plane with</param>
    /// <param name="point">The resulting 3D Point or the P0 of line3D</param>
    public bool Intersect(LineEq3D line3D, out Point3D point)
    {
        return Intersect(line3D, Tolerance.Distance, out point);
    }

    /// <summary>
    /// Intersect the plane 3D Line Segment.  Writes the line to point3d variable if a lint
    /// exists.
    /// </summary>
    /// <param name="seg3D">3D line Segment to intersect the plane with</param>
    /// <param name="point"></param>
    public bool Intersect(LineSeg3D seg3D, out Point3D point)
    {
        return Intersect(seg3D, Tolerance.Distance, out point);
    }

    /// <summary>
    /// Intersect the plane 3D Line Segment.  Writes the line to point3d variable if a lint
    /// exists.
    /// </summary>
    /// <param name="line3D"></param>
    /// <param name="fTol"></param>
    /// <param name="point"></param>
    public bool Intersect(LineEq3D line3D, float fTol, out Point3D point)
    {
        bool ok;
        point = Intersect(line3D, fTol, out ok);
        // On failure the computed point is discarded and replaced with the line's Point0.
        if (!ok)
        {
            point = line3D.Point0();
        }

        return ok;
    }

    /// <summary>
    /// Intersect the plane 3D Line Segment.  Writes the line to point3d variable if a lint
    /// exists.
    /// </summary>
    /// <param name="seg3D"></param>
    /// <param name="fTol"></param>
    /// <param name="point"></param>
    public bool Intersect(LineSeg3D seg3D, float fTol, out Point3D point)
    {
        bool ok;
        point = Intersect(seg3D, fTol, out ok);
        if (!ok)
        {
            // On failure the first endpoint is returned instead of the computed point.
            point = seg3D[0];
        }

        return ok;
    }


    /// <summary>
    /// Gets the intersect point between two line segments.  Filters out points of intersection that are' not within tolerance
    /// of one of the line segments as well as outputting a Point3D to get around the reference type.
    /// </summary>
    /// <param name="seg3D"></param>
    /// <param name="fTol"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool IntersectWithinTolerance(LineSeg3D seg3D, float fTol, out Point3D point)
    {
        bool ok;
        point = this.IntersectWithinTolerance(seg3D, fTol, out ok);
        if (!ok)
        {
            point = seg3D[0];
        }

        return ok;
    }


    /// <summary>
    /// Intersect a 3D Line Segment with the current plane.  Does not modify parameters if no intersection exists.
    /// </summary>
    /// <param name="seg3D">Line segment to intersect.</param>
    /// <param name="point">the resulting 3D point or current line's start position point.
    /// </param>
    [Obsolete("Use Intersect(LineSeg3D seg3D, out Point3D point) instead")]
    public bool IntersectLineSeg3D(LineSeg3D seg3D, out Point3D point)
    {
        bool bIntersect;
        point = Intersect(seg3D, out bIntersect);
        return bIntersect;
    }

    /// <summary>
    /// Intersect one plane with another.
    /// </summary>
    /// <param name="plane2"></param>
    /// <param name="line3d">the resulting line of intersection if it exists
    /// Defined by the direction vector [this.AxisVec x plane2.AxisVec] and a point on
    /// the line</param>
    public bool Intersect(Plane3D plane2, out LineEq3D line3d)
    {
        // line3d stays null on every false return.
        line3d = null;
        double a, b, c, d, e, f, g, h, i;
        double ta, tb;

        // first, normalize the planes

        ta = Math.Sqrt(A * A + B * B + C * C);
        tb = Math.Sqrt(plane2.A * plane2.A + plane2.B * plane2.B + plane2.C * plane2.C);
        if (Math.Abs(ta) < 0.001 || Math.Abs(tb) < 0.001)
        {
            return false;
        }

        // These are normalised copies, so neither plane is modified. The unit normals make the
        // 0.0005 limits below act on the sine of the angle.
        a = A / ta;
        b = B / ta;
        c = C / ta;
        d = D / ta;
        e = plane2.A / tb;
        f = plane2.B / tb;
        g = plane2.C / tb;
        h = plane2.D / tb;


        Vector3D vectLine = new Vector3D();
        // CalcD the direction vector of the line L, just the vector cross product of the planes
        vectLine.A = (float)((b * g) - (c * f));
        vectLine.B = (float)((c * e) - (a * g));
        vectLine.C = (float)((a * f) - (b * e));

        // Check whether the planes are parallel 
        if ((Math.Abs(vectLine.A) <= 0.0005) && (Math.Abs(vectLine.B) <= 0.0005) && (Math.Abs(vectLine.C) <= 0.0005))
        {
            return false;
        }

        // set things up so we can solve (note: only need to give '1' fake z coord because
        // we normalize the direction when we create the lineeq3d
        i = (a * f) - (e * b);
        Point3D globalPoint;
        if (Math.Abs(i) > 0.0005)
        {
            globalPoint = new Point3D((float)(((-d * f) - (-h * b)) / i), (float)(((a * (-h)) - (e * (-d))) / i), 0.0f);
            line3d = new LineEq3D(vectLine, globalPoint);
            return true;
        }
        i = (a * g) - (e * c);
        if (Math.Abs(i) > 0.0005)
        {
            globalPoint = new Point3D((float)(((-d * g) - (-h * c)) / i), 0.0f, (float)(((a * (-h)) - (e * (-d))) / i));
            line3d = new LineEq3D(vectLine, globalPoint);
            return true;
        }
        i = (b * g) - (f * c);
        if (Math.Abs(i) > 0.0005)
        {
            globalPoint = new Point3D(0.0f, (float)(((-d * g) - (-h * c)) / i), (float)(((b * (-h)) - (f * (-d))) / i));
            line3d = new LineEq3D(vectLine, globalPoint);
            return true;
        }

        // This line is reached only when all three determinants are within 0.0005, and line3d is
        // still null, so it returns false.
        return (line3d != null);
    }

    /// <summary>
    /// Computes and returns the point of intersection of 3 planes.
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="pnt">Returns the actual point of intersection pf the Plane</param>
    public bool Intersect(Plane3D p1, Plane3D p2, out Point3D pnt)
    {
        // Normalise changes p1, p2 and this plane in place, and it throws if any of them has an
        // exactly zero normal. Callers' planes come back scaled to unit normals.
        p1.Normalise();
        p2.Normalise();
        this.Normalise();
        Plane3D p0 = this;

        // compute the determinant of the coefficients of 
        // the 3 equations
        float j = p1.B * p2.C - p2.B * p1.C;
        float k = p1.A * p2.C - p2.A * p1.C;
        float l = p1.A * p2.B - p2.A * p1.B;
        float denom, x, y, z;

        float dferminant = (float)Math.Sqrt(j * j + k * k + l * l);
        // p1 and p2 are parallel or almost parallel, so there is no single point and pnt is a
        // default Point3D.
        if (dferminant < 0.0008f)
        {
            pnt = new Point3D();
            return false;
        }

        float r = j / dferminant;
        float s = k / dferminant;
        float t = l / dferminant;

        // (r, -s, t) is the unit direction of the line where p1 meets p2. A near-zero dot product
        // with p0's normal means p0 runs parallel to that line, so the three planes do not meet in
        // one point.
        if (Math.Abs(p0.A * r - p0.B * s + p0.C * t) < 0.0008)
        {
            pnt = new Point3D();
            return false;
        }

        // denom is the triple product n0 . (n1 x n2). It is the determinant that Cramer's rule
        // divides by below.
        denom = p0.A * j - p0.B * k + p0.C * l;

        y = p1.D * p2.C - p2.D * p1.C;
        z = p1.D * p2.B - p2.D * p1.B;
        x = p1.A * p2.D - p2.A * p1.D;

        // Example: the planes x=1 (this), y=2 and z=3 give j=1, k=l=0, denom=1 and pnt=(1,2,3).
        pnt = new Point3D((p0.B * y - p0.D * j - p0.C * z) / denom, (p0.D * k - p0.A * y - p0.C * x) / denom,
            (p0.B * x + p0.A * z - p0.D * l) / denom);

        return true;
    }

    /// <summary>
    /// Return a plane that is parallel to this one and passes through the supplied
    /// point.
    /// </summary>
    /// <param name="pnt3D"></param>
    public Plane3D ParallelPlane(Point3D pnt3D)
    {
        // The result is a normalised copy with C >= 0, and this plane is unchanged.
        Plane3D p0 = PositiveZPlane();
        p0.D = p0.CalcD(pnt3D);
        return p0;
    }

    /// <summary>
    /// Return a plane that is parallel to this one and passess through the supplied
    /// 3D point.
    /// </summary>
    /// <param name="fDist">Distance to move plane along the Z axis</param>
    public Plane3D ParallelPlane(float fDist)
    {
        Plane3D p1 = PositiveZPlane();
        // On a unit normal, adding fDist to D moves the plane fDist against its normal. Example:
        // z=2 (0,0,1,-2) with fDist 1 gives D = -1, which is z=1.
        p1.D = p1.D + fDist;
        return p1;
    }

    /// <summary>
    /// Ensures that the C part of the plane equation is non-negative. 
    /// (Invert the planeequation if needed) 
    /// </summary>
    public Plane3D PositiveZPlane()
    {
        // The result is always a copy, and the copy constructor normalises it and throws on a zero
        // normal. Planes with C = 0 are returned unflipped.
        Plane3D p0 = new Plane3D(this);
        if (p0.C < 0.0f)
        {
            p0.A *= -1.0f;
            p0.B *= -1.0f;
            p0.C *= -1.0f;
            p0.D *= -1.0f;
        }

        return p0;
    }

    /// <summary>
    /// Return a plane that is perpendicular to the given line and passes  
    /// through the endpoints of the line 
    /// </summary>
    /// <param name="sLine3d"></param>
    public static Plane3D PerpendicularPlane(LineEq3D sLine3d)
    {
        Point3D point = sLine3d.Point0();
        float x, y, z, a, b, c, d;
        x = point.X;
        y = point.Y;
        z = point.Z;
        a = sLine3d.A;
        b = sLine3d.B;
        c = sLine3d.C;
        // The line direction is the normal and Point0 lies on the plane. The four-value
        // constructor then normalises a, b, c and d together.
        d = (float)(-1 * (x * a + y * b + z * c));
        Plane3D plane = new Plane3D(a, b, c, d);
        return plane;
    }

    /// <summary>
    /// Return a plane that is horizontal (parallel to the XY plane)
    /// and passes through the supplied z coordinate 
    /// </summary>
    /// <param name="z">Z coordinate where the plane should pass</param>
    public static Plane3D CreateHorizontal(float z)
    {
        // (0,0,1,-z) satisfies 0x + 0y + z - z = 0, so the plane is at height z with an upward
        // normal.
        return new Plane3D(0.0f, 0.0f, 1.0f, -z);
    }

    /// <summary>
    ///Redefine the plane's 4 defining coefs so that the
    ///A,B,C correspond to a unit vector
    /// </summary>
    public override void Normalise()
    {
        if (this.HasExactlyZeroLength)
        {
            throw new Exception("Uninitialized data in Plane3D.Normalise");
        }

        // Length is read once before any component changes, and D is divided by the same value, so
        // the point set stays the same. Example: (0,0,2,-4) becomes (0,0,1,-2). Only an exactly
        // zero normal throws; a tiny one is still divided by.
        float f1 = this.Length();

        this.fD /= f1;
        this.A /= f1;
        this.B /= f1;
        this.C /= f1;

    }

    /// <summary>
    /// Compares two normalized planes to see if the planes are in the same
    /// place.  This happens by comparing A,B,C,D.
    /// 
    /// This function uses normalization in order to properly compare the 
    /// Planes rather than just comparing their ABCD values.
    /// </summary>
    /// <param name="p2">The plane to be tested - Does not change the plane itself</param>
    /// <returns>True if the two planes are the same.</returns>
    /// <seealso cref="Plane3D"/>
    public bool IsCoincident(Plane3D p2)
    {
        return this.IsCoincident(p2, Tolerance.Distance);
    }

    /// <summary>
    /// Compares two normalized planes to see if the planes are in the same
    /// place.  This happens by comparing A,B,C,D.
    /// 
    /// This function uses normalization in order to properly compare the 
    /// Planes rather than just comparing their ABCD values.
    /// </summary>
    /// <param name="p2">The plane to be tested - Does not change the plane itself</param>
    /// <param name="distanceTolerance">Tolerance to use to compare the D value uniquely</param>
    /// <returns>True if the two planes are the same.</returns>
    /// <seealso cref="Plane3D"/>
    public bool IsCoincident(Plane3D p2, float distanceTolerance)
    {
        // The planes are not assumed normalised. D is divided by the normal length so that the
        // offsets can be compared as distances.
        double a = Math.Sqrt(A * A + B * B + C * C);
        double a2 = Math.Sqrt(p2.A * p2.A + p2.B * p2.B + p2.C * p2.C);

        // Check to see if the produt of the ABC values are negative which implies the normals are pointing in opposite directions
        float dp = this.A * p2.A + this.B * p2.B + this.C * p2.C;
        // When the normals point opposite ways, the second length is negated so the D values line
        // up. Example: (0,0,1,-2) and (0,0,-1,2) both give d = -2.
        if (dp < 0f)
        {
            a2 *= -1.0;
        }
        if (Math.Abs(a) < 0.001 || Math.Abs(a2) < 0.001)
        {
            return false;
        }

        double d = (this.D) / a;
        double d2 = (p2.D) / a2;

        if (Math.Abs(d - d2) > distanceTolerance)
        {
            return false;
        }

        // This is the cross product of the raw normals. The limit 0.001*|a*a2| means the sine of
        // the angle between them must be at most about 0.001.
        float ax = (this.B * p2.C) - (this.C * p2.B);
        float ay = (this.C * p2.A) - (this.A * p2.C);
        float az = (this.A * p2.B) - (this.B * p2.A);

        float tolerance = (float)Math.Abs(.001 * a * a2);
        return (Math.Abs(ax) <= tolerance && Math.Abs(ay) <= tolerance && Math.Abs(az) <= tolerance);
    }

    /// <summary>
    /// Compares two normalized planes to see if the planes are in the same
    /// place.  This happens by comparing A,B,C,D.
    /// 
    /// This function uses normalization in order to properly compare the 
    /// Planes rather than just comparing their ABCD values.
    /// </summary>
    /// <param name="p2">The plane to be tested - Does not change the plane itself</param>
    /// <returns>True if the two planes are the same.</returns>
    /// <seealso cref="Plane3D"/>
    private bool __IsCoincidentOld(Plane3D p2)
    {
        LineEq3D line;
        if (this.Intersect(p2, out line))
        {
            return false;
        }
        LineEq3D temp = new LineEq3D(new Point3D(0.0f,0.0f,0.0f), new Point3D(this.A, this.B, this.C));
        Point3D intersectPoint = this.Intersect(temp);
        if (p2.AbsDistance(intersectPoint) > Tolerance.Tol3D)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Projects a 3D point to this plane
    /// </summary>
    /// <param name="pnt3D"></param>
    public Point3D Project(Point3D pnt3D)
    {
        float denom = A * A + B * B + C * C;
        // Dividing by |n|^2 rather than |n| makes this correct for non-unit normals. Example:
        // plane (0,0,1,-2) and point (3,4,5) give t=3 and the result (3,4,2).
        float t = (A * pnt3D.X + B * pnt3D.Y + C * pnt3D.Z + D) / denom;
        if (float.IsNaN(t)) // This occurs when denom = 0
        {
            return pnt3D;
        }
        return new Point3D(pnt3D.X - A * t, pnt3D.Y - B * t, pnt3D.Z - C * t);
    }

    /// <summary>
    /// Projects an array of 3D points to this plane
    /// </summary>
    /// <param name="points"></param>
    public Point3D[] Project(params Point3D[] points)
    {
        // A null array gives an empty result, null entries stay null, and the length is preserved.
        if (points == null)
        {
            return new Point3D[0];
        }
        var ret = new Point3D[points.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            Point3D p = points[i];
            if (p is not null)
                ret[i] = Project(p);
        }

        return ret;
    }
    /// <summary>
    /// Projects a vector onto this plane.  After the projection is complete,
    /// the vector should be normalized if needed
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public Vector3D Project(Vector3D vector)
    {
        if (vector == null)
        {
            return null;
        }
        // Both the origin and the vector's tip are projected, and the result is the difference
        // between them. This removes the normal component, and the offset from D cancels. The
        // result is not rescaled. Example: on z=2, (1,0,1) becomes (1,0,0).
        return new Vector3D(this.Project(new Point3D(0.0f, 0.0f, 0.0f)),
            this.Project(new Point3D(vector)));
    }

    /// <summary>
    /// Projects a 3D point Vertically onto the plane.  Same as setting the
    /// Z value to the value of the plane eq at this x, y
    /// </summary>
    /// <param name="pnt3D"></param>
    public Point3D ProjectVertically(Point3D pnt3D)
    {
        LineEq3D line = new LineEq3D(this, pnt3D); // The line should be coincident with the plane
        line.B = 0;
        return this.Intersect(line);
    }

    /// <summary>
    /// Converts and FPoint to a Point3D and then Projects the point Vertially onto the plane.
    /// Same as setting the Z value to the plane as this x,y.
    /// </summary>
    /// <param name="pnt2D">2D Point to be projected</param>
    public Point3D ProjectPointVertically(FPoint pnt2D)
    {
        return new Point3D(pnt2D.X, pnt2D.Y, ZatXYonPlane(pnt2D.X, pnt2D.Y));
    }

    /// <summary>
    /// Projects a 3D point Vertically onto the plane.  Same as setting 
    /// the Z value to the value of the plane eq at this x, y.
    /// </summary>
    /// <param name="pnt3D">3D Point to be converted</param>
    public Point3D ProjectPointVertically(Point3D pnt3D)
    {
        return new Point3D(pnt3D.X, pnt3D.Y, ZatXYonPlane(pnt3D.X, pnt3D.Y));
    }

    /// <summary>
    /// Projects an array of 2D points onto the plane.
    /// Same as setting their Z values to the plane as their X Y values
    /// </summary>
    /// <param name="points">Array of FPoints to be projected onto the 3D plane</param>
    public Point3D[] ProjectPointsVertically(params FPoint[] points)
    {
        if (points == null)
        {
            return new Point3D[0];
        }
        var ret = new Point3D[points.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            FPoint p = points[i];
            if (p is not null)
                ret[i] = this.ProjectPointVertically(p);
        }

        return ret;
    }

    /// <summary>
    /// Projects an array of 3D points Z values to this plane.
    /// Same as setting their Z values to the plane as their X Y values
    /// </summary>
    /// <param name="points">Array of 3D points to be projected onto this plane</param>
    /// <returns></returns>
    public Point3D[] ProjectPointsVertically(params Point3D[] points)
    {
        if (points == null)
        {
            return new Point3D[0];
        }
        var ret = new Point3D[points.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            Point3D p = points[i];
            if (p is not null)
                ret[i] = ProjectPointVertically(p);
        }

        return ret;

    }

    /// <summary>
    /// Returns an x on the plane for the given 2D coordinates.
    /// So, we are solving Ax+By+Cz+D = 0, for x
    /// </summary>
    /// <param name="Y">Y coord</param>
    /// <param name="Z">Z coord</param>
    public float XatYZonPlane(float Y, float Z)
    {
        return (-1) * (B * Y + C * Z + D) / A;
    }

    /// <summary>
    /// Returns an y on the plane for the given 2D coordinates.
    /// So, we are solving Ax+By+Cz+D = 0, for y
    /// </summary>
    /// <param name="X">X coord</param>
    /// <param name="Z">Z coord</param>
    public float YatZXonPlane(float X, float Z)
    {
        return (-1) * (A * X + C * Z + D) / B;
    }

    /// <summary>
    /// Returns an z on the plane for the given 2D coordinates.
    /// So, we are solving Ax+By+Cz+D = 0, for z
    /// </summary>
    /// <param name="X">X coord</param>
    /// <param name="Y">Y coord</param>
    public float ZatXYonPlane(float X, float Y)
    {
        // Float division does not throw: when C is 0 this returns infinity or NaN. The same
        // applies to A in XatYZonPlane and B in YatZXonPlane. Example: (1,0,1,-4) at x=1 gives
        // z=3.
        return (-1) * (A * X + B * Y + D) / C;
    }

    /// <summary>
    /// Gets whether the point is above this plane or not.
    /// </summary>
    /// <param name="point">The point being tested.</param>
    /// <param name="tolerance">The error tolerance.</param>
    /// <returns>True if the point is above this plane.</returns>
    public bool IsPointAbove(Point3D point, float tolerance)
    {
        // The point is compared against the plane's Z at its X,Y, so the result does not depend on
        // which way the normal points.
        return !this.IsPointOnPlane(point, tolerance) &&
            (point.Z - ZatXYonPlane(point.X, point.Y)) > 0;
    }

    /// <summary>
    /// Returns an array of 2D points that preserve the original planes' true shape and
    /// has a normal pointing to (0,0,1) or (0,0,-1).
    /// 
    /// Preserves number of points passed in.
    /// </summary>
    /// <param name="points"></param>
    public FPoint[] PlanarPoints(params FPoint[] points)
    {
        if (points == null || points.Length == 0)
        {
            return new FPoint[0];
        }

        var ret = new FPoint[points.Length];

        // If we are horizontal, all points projected onto it are a square representation of themselves
        if (this.IsHorizontal())
        {
            // The copy is shallow, so the result shares FPoint objects with the input.
            System.Array.Copy(points, ret, points.Length);
            return ret;
        }

        // Solve each planes normal ratio -- We are using cross product
        // Where: this plane is is A and b is z normal axis Vector
        // Axb = i(A_y * b_z - A_z * b_y) + j(A_z * b_x - A_x * b_z) + k(A_x * b_y - A_y * b_x)
        //     = i(A_y)                   + j(-A_x)                  + k(0)
        // This is way simplified
        double x1ResRatio = this.A;
        double y1ResRatio = this.B;
        double z1ResRatio = this.C; // Total normal height change over distance

        // For X:Z -> Value being multiplied by X dist, Value being multiplied by Z dist
        // For Y:Z -> Value being multiplied by Y dist, Value being multiplied by Z dist
        // Both equal 0 - z height gain over distance gives you the plane this maps to
        double xzRatio = Math.Sqrt(x1ResRatio * x1ResRatio + z1ResRatio * z1ResRatio) / z1ResRatio;
        double yzRatio = Math.Sqrt(y1ResRatio * y1ResRatio + z1ResRatio * z1ResRatio) / z1ResRatio;

        double startPntX = points[0].X;
        double startPntY = points[0].Y;

        // All output points are relative to the first input point, which maps to (0,0).
        ret[0] = new FPoint(0, 0);

        int i;
        // Foreach FPoint get X, Y, Z from the plane and store as x, y on new plane
        for (i = 1; i < points.Length; ++i)
        {
            FPoint pnt = points[i];

            // Null entries are left null, so indices still match the input.
            if (pnt is not null)
            {
                // The x, y in the plane
                double _x = (pnt.X - startPntX);
                double _y = (pnt.Y - startPntY);

                // Gives us how far over are we in the natural plane
                double x = _x * xzRatio;
                double y = _y * yzRatio;

                ret[i] = new FPoint((float)x, (float)y);
            }
        }

        return ret;
    }

    /// <summary>
    /// Answers whether this plane is horizontal, ie. has a zero tilt, 
    /// within the given tolerance
    /// </summary>
    public bool IsHorizontal(float fTol)
    {
        float normAngle = Angle(new Vector3D(0, 0, 1));
        // Checking against both 0 and pi accepts either an upward or a downward normal.
        return ((normAngle <= fTol) || (Math.PI - normAngle <= fTol));
    }

    /// <summary>
    /// Answers whether this plane is horizontal, ie. has a zero tilt.
    /// </summary>
    public bool IsHorizontal()
    {
        // This is an exact comparison, so a slightly tilted plane is not horizontal here. Use
        // IsHorizontal(fTol) for a tolerance.
        if (this.A == 0 && this.B == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Answers whether this plane is vertical, ie. has it's normal pointing in
    /// the z-axis, within the given tolerance
    /// </summary>
    public bool IsVertical(float fTol)
    {
        return Math.Abs(this.Angle(new Vector3D(0, 0, 1)) - (float)(Math.PI / 2)) <= fTol;
    }

    /// <summary>
    /// Answers whether this plane is vertical, ie. has it's normal pointing in
    /// the z-axis.
    /// Uses float.Epsilon as the tolerance is equivalent to using == 0.0f
    /// https://msdn.microsoft.com/en-us/library/b1e65aza(v=vs.110).aspx
    /// </summary>
    public bool IsVertical()
    {
        return (Math.Abs(this.C) <= float.Epsilon);
    }

    /// <summary>
    /// Whether the Length of this vector is exactly `0.0f`.
    /// </summary>
    public bool HasExactlyZeroLength { get { return (A == 0.0f && B == 0.0f && C == 0.0f); } }

    /// <summary>
    /// Moves the plane by translatation units.
    /// </summary>
    /// <param name="translation"></param>
    public void Move(Vector3D translation)
    {
        // This moves the plane by translation. If p was on it, p + translation is on it
        // afterwards. Example: (0,0,1,-2) moved by (0,0,3) has D = -5, which is z = 5. Any normal
        // length works, because both terms scale alike.
        D -= this.DotProduct(translation);
    }

    /// <summary>
    /// Checks to see whether the normals between the planes are opposites.
    /// </summary>
    /// <param name="p2">The plane being tested against.</param>
    /// <returns>True if they have an equal, opposite pitch.</returns>
    public bool EqualOppositePitch(Plane3D p2)
    {
        // A and B are mirrored while C is kept, for example (0.6,0,0.8) against (-0.6,0,0.8). Raw
        // coefficients are compared, so both planes are assumed normalised.
        return Math.Abs(-A - p2.A) < Tolerance.Slope &&
            Math.Abs(-B - p2.B) < Tolerance.Slope &&
            Math.Abs(C - p2.C) < Tolerance.Slope;
    }

    /// <summary>
    /// Negates all of the values in the plane's equation.
    /// </summary>
    public override void Negate()
    {
        base.Negate();
        // D is negated too, so the equation has the same solutions with the normal reversed.
        D *= -1;
    }

    /// <summary>
    /// Tests equality between two planes.
    /// </summary>
    /// <param name="plane1">The first plane.</param>
    /// <param name="plane2">The second plane.</param>
    /// <returns>True if the planes are equal.</returns>
    public static bool operator ==(Plane3D plane1, Plane3D plane2)
    {
        Boolean result = false;
        // Two nulls are equal and a single null is not. Raw coefficients are compared, so a plane
        // and its negation are not equal even though they hold the same points; IsCoincident
        // handles that case.
        if (ReferenceEquals(plane1, plane2)) result = true;
        else
            if (plane1 is not null && plane2 is not null)
            result = Math.Abs(plane1.A - plane2.A) < Tolerance.Tol3D &&
                Math.Abs(plane1.B - plane2.B) < Tolerance.Tol3D &&
                Math.Abs(plane1.C - plane2.C) < Tolerance.Tol3D &&
                Math.Abs(plane1.D - plane2.D) < Tolerance.Tol3D;

        return result;
    }

    /// <summary>
    /// Tests inequality between two planes.
    /// </summary>
    /// <param name="plane1">The first plane.</param>
    /// <param name="plane2">The second plane.</param>
    /// <returns>True if the planes are not equal.</returns>
    public static bool operator !=(Plane3D plane1, Plane3D plane2)
    {
        return !(plane1 == plane2);
    }
}
