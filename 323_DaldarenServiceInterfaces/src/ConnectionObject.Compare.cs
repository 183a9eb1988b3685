using System;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How two connections are compared (part 204's walls, plates, junctions and pockets match their
    /// connections by these): the same object; the same two structurals by entity id, by object,
    /// the supporter alone, or either way round; the same contact points, with the same contact
    /// geometry, or sharing a point; everything alike, with or without the structurals' objects.
    /// </summary>
    public enum Compare
    {
        Referential,
        Id,
        Supporter,
        SupportersAndSupported,
        RelativeEqual,
        ConnectionPoints,
        Geometry,
        Full,
        FullConnectionPointSimultaneousPartEach,
        AbsoluteEqual,
        AllPropertiesEqualButObjectIdentity
    }

    public partial class ConnectionObject
    {
        /// <summary>Whether the other connection matches this one in the way asked for (by default: the
        /// same supporter and supported meeting at the same points).</summary>
        public virtual bool Equal(ConnectionObject other, Compare how = Compare.Full)
        {
            if (other == null)
                return false;
            switch (how)
            {
                case Compare.Referential:
                    return ReferenceEquals(this, other);
                case Compare.Id:
                    return SameId(Supporter, other.Supporter) && SameId(Supported, other.Supported);
                case Compare.Supporter:
                    return ReferenceEquals(Supporter, other.Supporter);
                case Compare.SupportersAndSupported:
                    return ReferenceEquals(Supporter, other.Supporter) && ReferenceEquals(Supported, other.Supported);
                case Compare.RelativeEqual:
                    return ReferenceEquals(Supporter, other.Supporter) && ReferenceEquals(Supported, other.Supported)
                        || ReferenceEquals(Supporter, other.Supported) && ReferenceEquals(Supported, other.Supporter);
                case Compare.ConnectionPoints:
                    return SamePoints(worldIntersection, other.worldIntersection);
                case Compare.Geometry:
                    return SamePoints(worldIntersection, other.worldIntersection) && Equals(Geometry, other.Geometry);
                case Compare.Full:
                    return Equal(other, Compare.SupportersAndSupported) && SamePoints(worldIntersection, other.worldIntersection);
                case Compare.FullConnectionPointSimultaneousPartEach:
                    return Equal(other, Compare.SupportersAndSupported) && SharePoint(worldIntersection, other.worldIntersection);
                case Compare.AbsoluteEqual:
                    return Equal(other, Compare.Full) && SameKinds(other);
                case Compare.AllPropertiesEqualButObjectIdentity:
                    return Equal(other, Compare.Id) && SamePoints(worldIntersection, other.worldIntersection) && SameKinds(other);
                default:
                    return false;
            }
        }

        private bool SameKinds(ConnectionObject other)
        {
            return Status == other.Status && TreatAsBearing == other.TreatAsBearing && Equals(Geometry, other.Geometry)
                && Equals(SupporterSurface, other.SupporterSurface) && Equals(SupportedSurface, other.SupportedSurface);
        }

        private static bool SameId(IStructural a, IStructural b)
        {
            IEntity first = a as IEntity;
            IEntity second = b as IEntity;
            return first == null || second == null ? ReferenceEquals(a, b) : first.ID == second.ID;
        }

        // The same points, in any order, each within the distance tolerance of one of the others.
        private static bool SamePoints(Point3D[] a, Point3D[] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            foreach (Point3D point in a)
            {
                if (!HasPoint(b, point))
                    return false;
            }
            foreach (Point3D point in b)
            {
                if (!HasPoint(a, point))
                    return false;
            }
            return true;
        }

        private static bool SharePoint(Point3D[] a, Point3D[] b)
        {
            if (a == null || b == null)
                return false;
            foreach (Point3D point in a)
            {
                if (HasPoint(b, point))
                    return true;
            }
            return false;
        }

        private static bool HasPoint(Point3D[] points, Point3D point)
        {
            foreach (Point3D candidate in points)
            {
                if (Math.Abs(candidate.X - point.X) <= Units.ToleranceDistance && Math.Abs(candidate.Y - point.Y) <= Units.ToleranceDistance
                    && Math.Abs(candidate.Z - point.Z) <= Units.ToleranceDistance)
                    return true;
            }
            return false;
        }
    }
}
