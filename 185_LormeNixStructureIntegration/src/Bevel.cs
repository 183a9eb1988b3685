/*
 * Holds a bevel as a two-point segment, a type and an offset, and answers IBevel queries from
 * them. Only the first end is modeled; the second end's angle and offset are zero and MLine gives
 * null. Clone copies the point array so the clone and the source don't share it.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace LormeNix.Structure.Integration
{
    [Serializable]
    class Bevel : IBevel, ICloneable
    {
        Point2D[] bevelLineSeg;
        BevelType type;
        float offset;

        public Bevel(Point2D[] lineSeg, BevelType type, float offset)
        {
            // The array is kept by reference, not copied. EndAngle1 and PolyIndex read indexes 0
            // and 1, so it needs at least two points.
            bevelLineSeg = lineSeg;
            this.type = type;
            this.offset = offset;
        }

        #region IBevel Members

        public Point2D[] BevelLineSeg
        {
            get { return bevelLineSeg; }
        }

        public BevelType BevelType
        {
            get { return type; }
        }

        public float EndAngle1
        {
            get
            {
                Point2D p = BevelLineSeg[0];
                Point2D e = BevelLineSeg[1];
                // The reference runs from one unit right of the start point back to it. A negative
                // angle gets PI added (-0.5 becomes about 2.64) before conversion to suite angle
                // units.
                LineSeg seg1 = new LineSeg(new FPoint(p.X + 1, p.Y), new FPoint(p.X, p.Y));
                LineSeg seg2 = new LineSeg(new FPoint(p.X, p.Y), new FPoint(e.X, e.Y));                
                bool rev;
                double angle = seg1.Angle(seg2, out rev);
                if (angle < 0)
                        angle = Math.PI + angle;
                return UnitsFactory.DefaultInstance.AngleToSuite((float)angle);
            }
        }

        public float EndAngle2
        {
            get { return 0.0f; }
        }

        public float EndOffset1
        {
            get { return offset; }
        }

        public float EndOffset2
        {
            get { return 0.0f; }
        }

        public IMLine MLine(IMember member)
        {
            return null;
        }

        public int PolyIndex(IMember member)
        {
            int index = -1;
            float tolerance = Units.ToleranceDistance;
            Point2D p = bevelLineSeg[0];
            Point2D e = bevelLineSeg[1];
            Polygon2D poly = member.Polygon;
            // Returns the first vertex whose X lies within the tolerance distance of the X of
            // either segment end; Y is not compared. Gives -1 when no vertex matches or the
            // polygon is empty.
            for (int i = 0; i < poly.Count; i++)
            {
                Point2D p1 = poly[i];
                float xAxisDist = Math.Abs(p1.X - p.X);
                float yAxisDist = Math.Abs(p1.X - e.X);
                if (xAxisDist < tolerance || yAxisDist < tolerance)
                 {
                    index = i;
                    break;
                }
            }
            return index;
        }
        #endregion

        #region ICloneable implementation
        public object Clone()
        {
            Bevel clone = (Bevel)this.MemberwiseClone();
            clone.bevelLineSeg = new Point2D[this.bevelLineSeg.Length];
            for (int i = 0; i < this.bevelLineSeg.Length; i++)
            {
                clone.bevelLineSeg[i] = this.bevelLineSeg[i];
            }
            return clone;
        }

        #endregion
    }
}
