using System;
using System.Linq;

namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Helper methods for profiles made of rings.
    /// </summary>
    public static class ProfileUtils
    {
        /// <summary>
        /// Returns a line segment that linearly contains the entire profile.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static LineSeg3D Extent(Profile profile)
        {
            // Null when the profile is empty or every ring is empty, since empty rings give a null
            // extent and are skipped.
            LineSeg3D extent = null;
            foreach (Ring ring in profile)
            {
                LineSeg3D ringExtent = RingUtils.Extent(ring);
                if (ringExtent != null)
                {
                    if (extent == null)
                    {
                        extent = new LineSeg3D(ringExtent.Start, ringExtent.End);
                    }
                    else
                    {
                        // Merges corner-wise: the minimum of the Start corners and the maximum of
                        // the End corners.
                        Point3D start = extent.Start;
                        Point3D end = extent.End;

                        if (ringExtent.Start.X < start.X)
                            start.X = ringExtent.Start.X;
                        if (ringExtent.Start.Y < start.Y)
                            start.Y = ringExtent.Start.Y;
                        if (ringExtent.Start.Z < start.Z)
                            start.Z = ringExtent.Start.Z;

                        if (ringExtent.End.X > end.X)
                            end.X = ringExtent.End.X;
                        if (ringExtent.End.Y > end.Y)
                            end.Y = ringExtent.End.Y;
                        if (ringExtent.End.Z > end.Z)
                            end.Z = ringExtent.End.Z;

                        LineSeg3DUtils.Set(extent, start, end);
                    }
                }
            }
            return extent;
        }

        /// <summary>
        /// Returns a "true" or "false" value indicating whether the profile is self intersecting.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static bool IsSelfIntersecting(Profile profile)
        {
            // Set-based tests and operations go to the external provider, which must be set first;
            // every ring must also lie in the XY plane.
            if(ExternalGeometry.Algorithms == null)
            {
                throw new InvalidOperationException("No external geometry algorthims provided");
            }
            if (!ProfileUtils.AreAllRingsInTheXYPlane(profile))
            {
                throw new InvalidOperationException("Profile must be in the XY plane");
            }
            return ExternalGeometry.Algorithms.IsSelfIntersecting(profile);
        }

        /// <summary>
        /// Returns a "true" or "false" value indicating whether the current and other profiles are the same.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static bool AreSameProfile(Profile profile, Profile other)
        {
            if (other == null)
            {
                return false;
            }
            // Rings are compared in order, so the same rings stored in a different order count as
            // different profiles.
            if (profile.Count != other.Count)
            {
                return false;
            }
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int i = 0; i < profile.Count; i++)
            {
                if (!RingUtils.AreSameRing(profile[i], other[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the area of the profile.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static double Area(Profile profile)
        {
            // Sums signed ring areas, so a void wound opposite to its outer ring reduces the
            // total. Outer 10 and void -2 give 8.
            double area = 0;
            foreach (Ring ring in profile)
            {
                area += RingUtils.Area(ring);
            }
            return area;
        }

        /// <summary>
        /// Returns a profile representing the volume in either the current or the other profile.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Profile UnionWith(Profile lhs, Profile rhs)
        {
            // A null rhs returns a new copy of lhs rather than lhs itself.
            if (rhs == null)
            {
                return new Profile(lhs);
            }
            if(ExternalGeometry.Algorithms == null)
            {
                throw new InvalidOperationException("No external geometry algorthims provided");
            }
            if (!ProfileUtils.AreAllRingsInTheXYPlane(lhs) || !ProfileUtils.AreAllRingsInTheXYPlane(rhs))
            {
                throw new InvalidOperationException("Profiles must be in the XY plane");
            }
            Profile result = ExternalGeometry.Algorithms.UnionWith(lhs, rhs);
            // When the provider returns null, lhs itself, not a copy, is returned, so callers may
            // then share it.
            if (result == null)
            {
                result = lhs;
            }
            return result;
        }

        /// <summary>
        /// Returns a profile representing the volume in the current and not in the other profiles.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Profile SubtractProfile(Profile lhs, Profile rhs)
        {
            if (rhs == null)
            {
                return new Profile(lhs);
            }
            if (ExternalGeometry.Algorithms == null)
            {
                throw new InvalidOperationException("No external geometry algorthims provided");
            }
            if (!ProfileUtils.AreAllRingsInTheXYPlane(lhs) || !ProfileUtils.AreAllRingsInTheXYPlane(rhs))
            {
                throw new InvalidOperationException("Profiles must be in the XY plane");
            }
            return ExternalGeometry.Algorithms.SubtractProfile(lhs, rhs);
        }

        /// <summary>
        /// Returns a profile representing the volume in both the current and the other profiles.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Profile IntersectWith(Profile lhs, Profile rhs)
        {
            // Unlike union and subtraction, a null rhs is rejected here, because the intersection
            // with nothing has no copy to return.
            if (rhs == null)
            {
                throw new ArgumentNullException("rhs");
            }
            if (ExternalGeometry.Algorithms == null)
            {
                throw new InvalidOperationException("No external geometry algorthims provided");
            }
            if (!ProfileUtils.AreAllRingsInTheXYPlane(lhs) || !ProfileUtils.AreAllRingsInTheXYPlane(rhs))
            {
                throw new InvalidOperationException("Profiles must be in the XY plane");
            }
            return ExternalGeometry.Algorithms.IntersectWith(lhs, rhs);
        }

        /// <summary>
        /// Moves all defined rings within the profile to a consistent orientation.
        /// </summary>
        /// <param name="profile"></param>
        public static void ConsistentlyOrientRings(Profile profile)
        {
            if (!ProfileUtils.AreAllRingsInTheXYPlane(profile))
            {
                throw new InvalidOperationException(Resource.OrientRingNotInPlane);
            }
            foreach (Ring ring in profile)
            {
                RingUtils.ConsistentlyOrientRing(ring);
            }
        }

        /// <summary>
        /// Returns a "true" or "false" value telling whether all the rings in the profile are in the XY plane.
        /// Ring should be in the XY plane or the results are undefined.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public static bool AreAllRingsInTheXYPlane(Profile profile)
        {
            // Each ring is checked on its own, so rings at different Z heights still pass.
            foreach (Ring ring in profile)
            {
                if (!RingUtils.IsRingInXYPlane(ring))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns a "true" or "false" value telling whether the point is in the profile.
        /// All of the geometry in the profile must be in the XY plane.
        /// The point should be in the XY plane or the results are undefined.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsPointInProfile(Profile profile, Point3D point)
        {
            if (!Tolerance.IsNearZero(point.Z))
            {
                throw new ArgumentException(Resource.PointMustBeOnPlane, "point");
            }
            if (!ProfileUtils.AreAllRingsInTheXYPlane(profile))
            {
                throw new InvalidOperationException(Resource.PointInProfNotInPlane);
            }
            // A point is inside when it falls in any solid ring. A void then excludes it even when
            // the point lies only on the void's edge.
            bool isPointInProfile = false;
            foreach (Ring ring in profile)
            {
                if (!ring.IsVoid && RingUtils.IsPointInRing(ring, point))
                {
                    isPointInProfile = true;
                    break;
                }
            }
            if (isPointInProfile)
            {
                foreach (Ring ring in profile)
                {
                    if (ring.IsVoid)
                    {
                        if (RingUtils.IsPointOnRing(ring, point) || RingUtils.IsPointInRing(ring, point))
                        {
                            isPointInProfile = false;
                            break;
                        }
                    }
                }
            }
            return isPointInProfile;
        }

    }
}
