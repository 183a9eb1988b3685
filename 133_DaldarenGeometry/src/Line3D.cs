/*
 * Models a 3D line as a direction inherited from Vector3D plus a location point. Constructors
 * build it from two points, from a direction and a point, or as an offset copy of another line.
 * Point-on-line and distance tests are left abstract for derived types. The shared Intersect3D
 * helper takes two lines as base points and directions and finds where they cross, reporting
 * failure for parallel, skew or degenerate pairs.
 */
namespace Daldaren.Geometry
{
    using System;
    using System.Runtime.Serialization;


    ///-----------------------------------------------------------------------------
    /// <summary>
    /// This class defines a line in 3D.
    /// </summary>
    ///-----------------------------------------------------------------------------
    [Serializable()]
    public abstract class Line3D : Vector3D
    {
        #region Fields

        protected Point3D pntLoc = new Point3D();

        #endregion

        #region Constructors

        protected Line3D() { }
        protected Line3D(Point3D pnt1, Point3D pnt2) : this(pnt1,pnt2,false,Tolerances.Tol3D) { }
        protected Line3D(Point3D pnt1, Point3D pnt2, bool bIsUnit, float fTolSet)
        {
            this.InitFromPoints(pnt1, pnt2, bIsUnit, fTolSet);
        }
        protected Line3D(Vector3D vect3D, Point3D pnt3D) : this(vect3D,pnt3D,false) { }
        protected Line3D(Vector3D vect3D, Point3D pnt3D, bool bIsUnit) : base(vect3D)
        {
            this.pntLoc = pnt3D;

            if (bIsUnit) this.Normalise();
        }
        protected Line3D(Line3D line3D) : this(line3D,0f,0f,0f,false) { }

        protected Line3D(Line3D line3D, float fXOffset, float fYOffset, float fZOffset, bool bIsUnit)
            : base(line3D)
        {
            // The direction comes from the base copy constructor; only the location is shifted by
            // the offsets.
            this.pntLoc = line3D.pntLoc + new Point3D(fXOffset, fYOffset, fZOffset);

            if (bIsUnit) this.Normalise();
        }

        // Serialisation Constructor
        protected Line3D(SerializationInfo info, StreamingContext context) : base(info,context) { }

        protected override void InitFromPoints(Point3D pnt1, Point3D pnt2, bool bIsUnit, float fTolSet)
        {
            base.InitFromPoints(pnt1, pnt2, bIsUnit, fTolSet);

            // The base call sets the direction from the two points first; the location is then the
            // first point, so Point0 returns pnt1.
            this.pntLoc = pnt1;
        }

        #endregion

        #region Public Derived Interface

        // Note: implemented on derived class;
        public abstract bool IsPointOnLine(Point3D pntTest, float fTolerance);

        public virtual bool IsPointOnLine(Point3D pntTest)
        {
            // Passes -1 as the tolerance and leaves its meaning to the derived overload.
            return this.IsPointOnLine(pntTest, -1f);
        }

        public abstract float Distance(Point3D pntTest);

        public abstract float SqDistance(Point3D pntTest);

        #endregion

        #region Public Methods

        public Point3D Point0()
        {
            return pntLoc;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Moves only the location point; the inherited direction is left unchanged.
        /// </summary>
        protected void Offset(float fX, float fY, float fZ)
        {
            this.pntLoc = this.pntLoc + new Point3D(fX, fY, fZ);
        }
        #endregion

        internal static bool Intersect3D(double i1, double j1, double k1, double ti1, double tj1, double tk1, double i2, double j2, double k2, double ti2, double tj2, double tk2, out Point3D ptOut)
        {
            double a, b, c, d, e, f, i, j, k, l, m, n, p, q;
            const double tol = 0.0015;

            // n, p and q form the cross product of the two directions; if all are near zero the
            // lines are parallel or coincident and have no single crossing.
            n = (tj1 * tk2) - (tj2 * tk1);
            p = (tk1 * ti2) - (ti1 * tk2);
            q = (ti1 * tj2) - (tj1 * ti2);

            if (Math.Abs(n) <= 0.001 && Math.Abs(p) <= 0.001 && Math.Abs(q) <= 0.001)
            {
                ptOut = new Point3D();    
                return false;
            }

            a = i1 - i2; 
            b = j1 - j2;
            c = k1 - k2;

            // The base-point difference must be perpendicular to that cross product for the lines
            // to be coplanar; otherwise they are skew. The tolerance is absolute, not scaled by
            // the direction lengths.
            if (Math.Abs(a * n + b * p + c * q) > tol)
            {
                ptOut = new Point3D();    
                return false;
            }

            d = ti1;
            e = - ti2;
            f = tj1;
            i = - tj2;
            j = tk1;
            k = - tk2;

            m = d * i - e * f;

            if (Math.Abs(m) > 0.001)
                l = (-a * i - -b * e) / m;
            else
            {
                m = d * k - e * j;

                if (Math.Abs(m) > 0.001)
                    l = (-a * k - e * -c) / m;
                else
                {
                    m = f * k - i * j;

                    if (Math.Abs(m) > 0.001)
                        l = (-b * k - -c * i) / m;
                    else
                    {
                        ptOut = new Point3D();

                        return false;
                    }
                }
            }

            // The crossing is found by stepping l along the first line from its base point, then
            // narrowed to float.
            ptOut = new Point3D((float)(i1 + ti1 * l), (float)(j1 + tj1 * l), (float)(k1 + tk1 * l));

            return true;
        }
    }
}
