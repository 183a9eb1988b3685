using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;

// The base of a member problem that part 202's roof truss reads (its member-local frame), and the
// sorted bearings that parts 088 and 202 read; no part declares them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Where a member's local frame lies: x along the member from its start, y up.
    /// </summary>
    public interface IMemberProblemBase
    {
        /// <summary>
        /// The world point of the member-local origin, and the angle (about Z) of the member axis.
        /// </summary>
        Point3D ConversionPoint { get; }

        float ConversionAngle { get; }
    }

    public static class MemberProblemBaseExtensions
    {
        /// <summary>
        /// A world point in the member's local frame: moved by minus the conversion point, turned by
        /// the member's angle about Z; its distance along the member and its height (the reverse of
        /// the analysis's turn back to world coordinates).
        /// </summary>
        public static FPoint TransformToLocal(this IMemberProblemBase memberProblem, Point3D point)
        {
            Point3D origin = memberProblem.ConversionPoint;
            float angle = memberProblem.ConversionAngle;
            Point3D moved = new Point3D(point.X - origin.X, point.Y - origin.Y, point.Z - origin.Z);
            Point3D turned = moved.RotationZ((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
            return new FPoint(turned.X, turned.Z);
        }

        /// <summary>
        /// A world point in the member's local frame in 3D: moved by minus the conversion point and
        /// turned by the member's angle about Z, as TransformToLocal does, keeping all three
        /// coordinates (x along the member, y across it, z up); part 185 places member holes by it.
        /// </summary>
        public static Point3D TransformToLocal3D(this IMemberProblemBase memberProblem, Point3D point)
        {
            Point3D origin = memberProblem.ConversionPoint;
            float angle = memberProblem.ConversionAngle;
            Point3D moved = new Point3D(point.X - origin.X, point.Y - origin.Y, point.Z - origin.Z);
            return moved.RotationZ((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
        }

        /// <summary>
        /// The member's bearings (its supports that are connections) in order along it; inactive ones
        /// only when asked for.
        /// </summary>
        public static List<IMemberConnection> GetSortedBearingsList(this IMemberProblem memberProblem, bool includeInactive)
        {
            return memberProblem.GetSupports()
                .OfType<IMemberConnection>()
                .Where(connection => includeInactive || connection.Active)
                .OrderBy(connection => System.Math.Min(connection.GetBegPoint().X, connection.GetEndPoint().X))
                .ToList();
        }
    }
}
