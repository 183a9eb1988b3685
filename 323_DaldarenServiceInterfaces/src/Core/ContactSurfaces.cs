using System.Collections.Generic;
using Daldaren.Geometry;

// The contact surfaces of a structural (the faces along which it touches others), which no part
// declares: written from their callers (part 080's members), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Which face of a member a contact surface is.
    /// </summary>
    public enum ContactFaceType
    {
        Top,
        Bottom,
        Left,
        Right,
        Front,
        Back,
        Side,
        Start,
        End,
        StartCut,
        EndCut,
        LeftStart,
        LeftEnd,
        BottomOffsetBottom,
        BottomOffsetTop,
        TopOffsetBottom,
        TopOffsetTop,
        // The left and right faces as the envelope generator (part 134) and part 185 name them.
        LF,
        RF,
        // Part 204's faces: a wall's interior and exterior faces, both ends, both faces, a face
        // running straight up and down, no face, a header's cantilever, the extended bottom and top
        // of a header or beam pocket, and the bottom and middle of a common wall.
        Interior,
        Exterior,
        Ends,
        Both,
        StraightUpAndDown,
        SurfaceFalse,
        Cantilever,
        Extended_Bottom,
        Extended_Top,
        CommonWallBottom,
        CommonWallMiddle,
        // Part 088: the sloped top face of a member (a rafter's or a raked chord's), a face a truss
        // bears on as on a top.
        TopSloped = CommonWallMiddle + 1,
        // Part 185: a connection of several faces.
        Multi = TopSloped + 1
    }

    /// <summary>
    /// One flat face of a structural: its corner points in order, and which face it is.
    /// </summary>
    [System.Serializable]
    public partial class ContactSurface
    {
        private readonly Point3D[] points;

        public ContactSurface(ContactFaceType face, params Point3D[] points)
        {
            Face = face;
            this.points = points;
        }

        public ContactSurface(ContactFaceType face, Point3DArray points) : this(face, points.ToArray())
        {
        }

        /// <summary>
        /// A face through the points whose kind the caller sets afterwards if at all: part 204's
        /// sheathing and wall faces, which stand upright, so a side until then.
        /// </summary>
        public ContactSurface(Point3DArray points) : this(ContactFaceType.Side, points)
        {
        }

        /// <summary>
        /// The plan outline raised to the given height (a member's top or bottom).
        /// </summary>
        public ContactSurface(PolygonN outline, float height, ContactFaceType face)
        {
            Face = face;
            FPoint[] corners = outline.Points;
            points = new Point3D[corners.Length];
            for (int i = 0; i < corners.Length; i++)
                points[i] = new Point3D(corners[i], height);
        }

        public ContactFaceType Face { get; set; }

        /// <summary>
        /// The number of corner points.
        /// </summary>
        public int Length => points.Length;

        public Point3D this[int index] => points[index];

        /// <summary>
        /// The corner points in order.
        /// </summary>
        public Point3DArray Vertices => new Point3DArray(points);

        /// <summary>
        /// The face's rank where faces are compared (part 195: top -8, bottom 7, sides 0; part 204's header and beam pocket faces carry their own, fractional, weights).
        /// </summary>
        public float Weight { get; set; }

        /// <summary>
        /// The outline without its points that lie on a straight run between their neighbours
        /// (empty when fewer than three are left).
        /// </summary>
        public static FPointArray RemoveCollinearPoints(FPointArray points)
        {
            return points.RemoveCollinearPoints(0.001f, true) ?? new FPointArray();
        }

        /// <summary>
        /// The height (Z) of the highest corner.
        /// </summary>
        public float MaxHeight
        {
            get
            {
                float max = float.MinValue;
                foreach (Point3D point in points)
                    max = System.Math.Max(max, point.Z);
                return max;
            }
        }

        /// <summary>
        /// The plane through the first three corners.
        /// </summary>
        public Plane3D Plane => new Plane3D(points[0], points[1], points[2]);

        /// <summary>
        /// Whether the other face lies in the same plane.
        /// </summary>
        public bool IsCoplanar(ContactSurface other)
        {
            return Plane.IsCoincident(other.Plane);
        }
    }

    /// <summary>
    /// The contact surfaces of one structural.
    /// </summary>
    public class ContactSurfaceCollection : List<ContactSurface>
    {
        public ContactSurfaceCollection()
        {
        }

        /// <summary>A collection holding the given surfaces, in order.</summary>
        public ContactSurfaceCollection(IEnumerable<ContactSurface> surfaces)
            : base(surfaces ?? new List<ContactSurface>())
        {
        }

        /// <summary>
        /// The first top face, or null when there is none.
        /// </summary>
        public ContactSurface GetTopSurfaceFace()
        {
            return Find(surface => surface.Face == ContactFaceType.Top);
        }

        /// <summary>
        /// Whether the two hold the same faces with the same corners, in order; or, unordered, the same
        /// faces in any order (part 202 asks whether a truss's contact faces changed).
        /// </summary>
        public bool IsEqual(ContactSurfaceCollection other, bool ignoreOrder)
        {
            if (other == null || other.Count != Count)
                return false;
            List<ContactSurface> unmatched = new List<ContactSurface>(other);
            for (int i = 0; i < Count; i++)
            {
                ContactSurface match = ignoreOrder ? unmatched.Find(surface => SameSurface(this[i], surface)) : (SameSurface(this[i], other[i]) ? other[i] : null);
                if (match == null)
                    return false;
                unmatched.Remove(match);
            }
            return true;
        }

        private static bool SameSurface(ContactSurface first, ContactSurface second)
        {
            if (first.Face != second.Face || first.Length != second.Length)
                return false;
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i].Distance(second[i]) > Daldaren.Shared.Units.ToleranceDistance)
                    return false;
            }
            return true;
        }
    }
}
