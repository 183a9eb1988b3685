using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Points of an elevation handed to the design engine: the program keeps its lengths in its
    /// internal unit, the engine in the suite's, so each coordinate is converted and the point is
    /// built by the caller's constructor (an engine point, a geometry point). Written from its
    /// callers (part 204's truss header, which gives its opening members to the engine).
    /// </summary>
    public static class ElevationTransformUtility
    {
        /// <summary>Builds a point of the kind from its two coordinates.</summary>
        public delegate T PointConstructionDelegate<T>(float x, float y);

        /// <summary>The elevation point (internal units) as a point of the kind in suite units.</summary>
        public static T ToSuitePoint<T>(FPoint point, PointConstructionDelegate<T> construct)
        {
            Units units = UnitsFactory.DefaultInstance;
            return construct(units.DistanceToSuite(point.X), units.DistanceToSuite(point.Y));
        }

        /// <summary>
        /// A point of the elevation (internal units) as a point of the kind in the design (suite
        /// units): taken back by the offset (a truss's cap origin; part 324's gusset line type).
        /// </summary>
        public static T ToSuitePoint<T>(this FPoint point, PointConstructionDelegate<T> construct, FPoint offset)
        {
            return ToSuitePoint(new FPoint(point.X - offset.X, point.Y - offset.Y), construct);
        }

        /// <summary>
        /// A point of the design (suite units) as a point of the kind in the elevation (internal
        /// units), moved by the offset (a truss's place in the structure; part 215's elevation
        /// drawing).
        /// </summary>
        public static T ToStructurePoint<T>(this LormeNix.Geometry.Point2D point, PointConstructionDelegate<T> construct, FPoint offset)
        {
            Units units = UnitsFactory.DefaultInstance;
            return construct(units.DistanceFromSuite(point.X) + offset.X, units.DistanceFromSuite(point.Y) + offset.Y);
        }

        /// <summary>
        /// The points of a design outline (a member's polygon) as points of the kind in the elevation
        /// (part 324's dado cut input draws a chord's outline).
        /// </summary>
        public static T[] ToStructurePoints<T>(this System.Collections.Generic.IEnumerable<LormeNix.Geometry.Point2D> points, PointConstructionDelegate<T> construct, FPoint offset)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(points, point => point.ToStructurePoint(construct, offset)));
        }

        /// <summary>
        /// A member's line of the design (suite units) as a line of the elevation (internal units),
        /// moved by the offset: the line through two of its points (its foot from the origin and one
        /// unit further along it).
        /// </summary>
        public static LineEq ToStructureLineEq(this LormeNix.FabricatedItems.IMLine memberLine, FPoint offset)
        {
            LormeNix.Geometry.Line line = memberLine.Line;
            var foot = new LormeNix.Geometry.Point2D(-line.A * line.C, -line.B * line.C);
            var along = new LormeNix.Geometry.Point2D(foot.X + line.B, foot.Y - line.A);
            return new LineEq(foot.ToStructurePoint(FPoint.NewInstance, offset), along.ToStructurePoint(FPoint.NewInstance, offset));
        }
    }
}
