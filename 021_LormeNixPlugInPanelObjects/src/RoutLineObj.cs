/*
 * Describes a rout path as a starting point followed by an ordered list of points to move to. The
 * constructors and setStartPt fix the start, and addRL appends each next point in call order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.PlugIn.PanelObjects
{
    public class RoutLineObj
    {
        public Point3DObj StartingPoint { get; set; }

        public List<Point3DObj> MoveToPoints { get; set; }

        public int index { get; set; } //id of board that originally created rout line;

        public float h { get; set; }//distance added to start position to identify where rout path begins

        public RoutLineObj()
        {
            this.StartingPoint = new Point3DObj();
            this.MoveToPoints = new List<Point3DObj>();
            this.index = 0;
            this.h = 0;
        }
        /// <summary>
        /// The given startPoint is stored itself, not copied, so later setStartPt calls change the
        /// caller's object too. A null startPoint makes setStartPt throw.
        /// </summary>
        public RoutLineObj(Point3DObj startPoint, int Index = 0)
        {
            this.StartingPoint = new Point3DObj();
            this.MoveToPoints = new List<Point3DObj>();
            this.StartingPoint = startPoint;
            this.index = Index;
            this.h = 0;
        }

        /// <summary>
        /// The coordinates of the Daldaren point are copied into a new Point3DObj, so the route
        /// does not share that point.
        /// </summary>
        public RoutLineObj(Daldaren.Geometry.Point3D startPoint, int Index = 0)
        {
            this.StartingPoint = new Point3DObj(startPoint.X, startPoint.Y, startPoint.Z);
            this.MoveToPoints = new List<Point3DObj>();
            this.index = Index;
            this.h = 0;
        }

        public void setStartPt(float x, float y, float z)
        {
            this.StartingPoint.X = x;
            this.StartingPoint.Y = y;
            this.StartingPoint.Z = z;
        }

        /// <summary>
        /// Copies the coordinates into the existing StartingPoint rather than replacing it, so any
        /// holder of that same instance sees the change.
        /// </summary>
        public void setStartPt(Point3DObj startPoint)
        {
            this.StartingPoint.X = startPoint.X;
            this.StartingPoint.Y = startPoint.Y;
            this.StartingPoint.Z = startPoint.Z;
        }

        public void addRL(float x, float y, float z)
        {
            this.MoveToPoints.Add(new Point3DObj(x, y, z));
        }
        /// <summary>
        /// Stores the given point itself, so changing it afterwards changes the route.
        /// </summary>
        public void addRL(Point3DObj nextPoint)
        {
            this.MoveToPoints.Add(nextPoint);
        }
    }
}
