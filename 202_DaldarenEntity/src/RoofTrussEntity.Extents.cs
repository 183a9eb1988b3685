using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    // The roof truss's extents that its contracts (IRoofTruss, ITrussProfile, ITruss) ask for and no file holds.
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// The truss's first plan line, at the heights of its bottom heels.
        /// </summary>
        public LineSeg3D ReferenceEdge
        {
            get { return new LineSeg3D(new Point3D(tLineA.StartPoint, BottomLeftHeel.Z), new Point3D(tLineA.EndPoint, BottomRightHeel.Z)); }
        }

        /// <summary>
        /// The roof truss holds no shift of its cap's origin.
        /// </summary>
        public FPoint CapOriginOffset
        {
            get { return new FPoint(0, 0); }
        }

        /// <summary>
        /// The bounding box of the extended top chord profile.
        /// </summary>
        public FRect ProfileExtents
        {
            get
            {
                float left = float.PositiveInfinity, right = float.NegativeInfinity;
                float bottom = float.PositiveInfinity, top = float.NegativeInfinity;
                foreach (FPoint pt in ((IMemberProblemTruss)MemberProblem).ExtendedTCProfile)
                {
                    left = System.Math.Min(left, pt.X);
                    right = System.Math.Max(right, pt.X);
                    bottom = System.Math.Min(bottom, pt.Y);
                    top = System.Math.Max(top, pt.Y);
                }
                return new FRect(left, top, right, bottom);
            }
        }

        /// <summary>
        /// The chord's outline in plan: its first and last points carried onto the truss's two plan lines.
        /// </summary>
        public PolygonN GetChordPlanPoly(bool bottomChord)
        {
            Point3DArray chord = bottomChord ? BCPoints : TCPoints;
            FPoint first = chord[0].Point2D();
            FPoint last = chord[chord.Count - 1].Point2D();
            return new PolygonN(tLineA.ConstrainPoint(first, false), tLineA.ConstrainPoint(last, false),
                tLineB.ConstrainPoint(last, false), tLineB.ConstrainPoint(first, false));
        }
    }
}
