/*
 * Abstract base for nail lines. Each line is a 3D segment with a spacing, a fastener type, a seam
 * flag and an owning board, and it is classed as horizontal or vertical within a shared tolerance.
 */
using Daldaren.Geometry;
using Daldaren.Shared;
using System;

namespace LormeNix.PlugIn.PanelObjects
{
    [Serializable]
    public abstract class NailLineBase : INailLine
    {
        /// <summary>
        /// The tolerance is computed once, when the type is first used, and every instance shares
        /// it.
        /// </summary>
        private static readonly float tol = UnitsFactory.DefaultInstance.InternalToDistance(Units.ToleranceDistance, Units.LengthUnits.Inches);

        public LineSeg3D Line { get; set; }
        public virtual bool OnSeam { get; set; }
        public float Spacing { get; set; }
        public Point3D StartPoint => Line.StartPoint;
        public Point3D EndPoint => Line.EndPoint;
        /// <summary>
        /// A horizontal line needs X to differ while Y and Z match within tol. A sloped or
        /// zero-length line is neither horizontal nor vertical.
        /// </summary>
        public bool Horizontal => Line.StartPoint.X.IsNotEqual(Line.EndPoint.X, tol) && Line.StartPoint.Y.IsEqual(Line.EndPoint.Y, tol) && Line.StartPoint.Z.IsEqual(Line.EndPoint.Z, tol);

        public bool Vertical => Line.StartPoint.X.IsEqual(Line.EndPoint.X, tol) && Line.StartPoint.Y.IsNotEqual(Line.EndPoint.Y, tol) && Line.StartPoint.Z.IsEqual(Line.EndPoint.Z, tol);

        public string FastenerType { get; set; }

        public BoardObj ParentBoard { get; set; }
    }
}
