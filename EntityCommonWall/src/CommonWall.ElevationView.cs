using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall's faces by side, and its elevation as it is seen: from the primary face, so that a
    /// wall whose primary face is its left one (seen from there, its start is on the right) is
    /// drawn from its right end, its elevation x mirrored.
    /// </summary>
    public abstract partial class CommonWall : IElevationViewCommonWall
    {
        /// <summary>The segment of the primary face, and of the secondary one.</summary>
        public LineSeg PrimaryLineSegment
        {
            get { return PrimarySegment; }
        }

        public LineSeg SecondaryLineSegment
        {
            get { return SecondarySegment; }
        }

        /// <summary>The wall's middle, halfway between its left and right faces, from its start to its end.</summary>
        public LineSeg CenterSegment
        {
            get
            {
                LineSeg left = LeftSegment;
                LineSeg right = RightSegment;
                return new LineSeg((left.StartPoint + right.StartPoint) / 2f, (left.EndPoint + right.EndPoint) / 2f);
            }
        }

        public LineEq CenterLine
        {
            get { return new LineEq(CenterSegment); }
        }

        /// <summary>The wall's length and thickness, and the thickness of its primary face's sheathing.</summary>
        public float WallLength
        {
            get { return Length; }
        }

        public float WallThickness
        {
            get { return Thickness; }
        }

        public float SheathingThickness
        {
            get { return WallProperties.SheathingThickness; }
        }

        /// <summary>Whether the elevation, seen from the primary face, starts at its right end.</summary>
        public virtual bool StartsAtRightEnd
        {
            get { return PrimarySide == WallPrimarySide.Left; }
        }

        /// <summary>The elevation x measured from the wall's other end (x along the wall from its start).</summary>
        public float MirrorElevation(float x)
        {
            return Length - x;
        }

        public FPoint MirrorElevation(FPoint point)
        {
            return new FPoint(MirrorElevation(point.X), point.Y);
        }

        /// <summary>The segment with each end mirrored (its direction turns over).</summary>
        public LineSeg MirrorElevation(LineSeg segment)
        {
            return new LineSeg(MirrorElevation(segment.StartPoint), MirrorElevation(segment.EndPoint));
        }

        /// <summary>The outline with each point mirrored, in the same order.</summary>
        public PolygonN MirrorElevation(PolygonN polygon)
        {
            FPoint[] points = new FPoint[polygon.NumPoints];
            for (int i = 0; i < points.Length; i++)
                points[i] = MirrorElevation(polygon[i]);
            return new PolygonN(points);
        }

        /// <summary>The four-sided outline with each point mirrored, in the same order.</summary>
        public Polygon4 MirrorElevation(Polygon4 polygon)
        {
            FPoint[] points = new FPoint[4];
            for (int i = 0; i < points.Length; i++)
                points[i] = MirrorElevation(polygon[i]);
            return new Polygon4(points);
        }
    }
}
