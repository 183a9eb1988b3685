using System;
using Daldaren.Geometry;
using Daldaren.Shared;

// The truss seen in elevation, which no part declares: written from the roof truss (this part) and
// part 207's truss export, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss's outline in elevation: its top and bottom chord points, left to right, with X along
    /// the truss and Y the height.
    /// </summary>
    public class TrussProfile
    {
        public TrussProfile(FPointArray topChord, FPointArray bottomChord)
        {
            PTC = topChord;
            PBC = bottomChord;
        }

        /// <summary>
        /// The top chord's points.
        /// </summary>
        public FPointArray PTC { get; }

        /// <summary>
        /// The bottom chord's points.
        /// </summary>
        public FPointArray PBC { get; }

        /// <summary>
        /// The attic room cut into the truss, or null.
        /// </summary>
        public AtticProfileData AtticProfile { get; set; }

        public int TCCount
        {
            get { return PTC.Count; }
        }

        public int BCCount
        {
            get { return PBC.Count; }
        }

        public LineSegArray TCSegments
        {
            get { return Segments(PTC); }
        }

        public LineSegArray BCSegments
        {
            get { return Segments(PBC); }
        }

        /// <summary>
        /// The vertical at the bottom chord's left end, from the bottom chord up to the top chord;
        /// null where the top chord does not reach it.
        /// </summary>
        public LineSeg LeftHeelSeg
        {
            get { return PBC.Count == 0 ? null : HeelSeg(PBC[0]); }
        }

        public LineSeg RightHeelSeg
        {
            get { return PBC.Count == 0 ? null : HeelSeg(PBC[PBC.Count - 1]); }
        }

        /// <summary>
        /// The top chord beyond the left heel, or null when it stops at the heel.
        /// </summary>
        public LineSeg LeftOverhangSeg
        {
            get
            {
                LineSeg heel = LeftHeelSeg;
                return heel == null || PTC[0].X >= heel.EndPoint.X - Daldaren.Shared.Units.ToleranceDistance ? null : new LineSeg(PTC[0], heel.EndPoint);
            }
        }

        public LineSeg RightOverhangSeg
        {
            get
            {
                LineSeg heel = RightHeelSeg;
                FPoint last = PTC.Count == 0 ? null : PTC[PTC.Count - 1];
                return heel == null || last.X <= heel.EndPoint.X + Daldaren.Shared.Units.ToleranceDistance ? null : new LineSeg(heel.EndPoint, last);
            }
        }

        public float CalculateLeftHeelHeight()
        {
            LineSeg heel = LeftHeelSeg;
            return heel == null ? 0f : heel.Length();
        }

        public float CalculateRightHeelHeight()
        {
            LineSeg heel = RightHeelSeg;
            return heel == null ? 0f : heel.Length();
        }

        /// <summary>
        /// Zone i of the top chord runs from its point i to point i + 1: where it starts along the
        /// truss, and its slope in radians.
        /// </summary>
        public void GetTCZone(int zone, out float startX, out float angle)
        {
            GetZone(PTC, zone, out startX, out angle);
        }

        public void GetBCZone(int zone, out float startX, out float angle)
        {
            GetZone(PBC, zone, out startX, out angle);
        }

        private static void GetZone(FPointArray points, int zone, out float startX, out float angle)
        {
            FPoint start = points[zone];
            FPoint end = points[zone + 1];
            startX = start.X;
            angle = (float)Math.Atan2(end.Y - start.Y, end.X - start.X);
        }

        private static LineSegArray Segments(FPointArray points)
        {
            LineSegArray segments = new LineSegArray();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                segments.Add(new LineSeg(points[i], points[i + 1]));
            }
            return segments;
        }

        private LineSeg HeelSeg(FPoint bottom)
        {
            for (int i = 0; i + 1 < PTC.Count; i++)
            {
                FPoint a = PTC[i];
                FPoint b = PTC[i + 1];
                float low = Math.Min(a.X, b.X);
                float high = Math.Max(a.X, b.X);
                if (bottom.X >= low - Daldaren.Shared.Units.ToleranceDistance && bottom.X <= high + Daldaren.Shared.Units.ToleranceDistance && high - low > Daldaren.Shared.Units.ToleranceDistance)
                {
                    float y = a.Y + (b.Y - a.Y) * (bottom.X - a.X) / (b.X - a.X);
                    return new LineSeg(new FPoint(bottom), new FPoint(bottom.X, y));
                }
            }
            return null;
        }
    }
}
