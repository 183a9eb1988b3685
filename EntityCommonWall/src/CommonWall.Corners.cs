using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// How the common wall meets the walls at its ends and sides, as part 204's wall reads it:
    /// the kind of corner at an end, whether another wall butts it, a collinear break at an end,
    /// the height two walls share, and a plane seen in the wall's own frame.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>
        /// The corner at the given end: none without a wall there, collinear when the wall there
        /// carries this one on along its line, else internal when the other wall stands on this
        /// wall's primary side (the primary faces meet inside the corner) and external when it
        /// stands on the secondary side.
        /// </summary>
        public WallCornerType GetCornerType(WallInputEnd end)
        {
            CommonWall other = GetConnectingWall(end) as CommonWall;
            if (other == null)
                return WallCornerType.None;
            WallInputEnd otherEnd;
            if (IsCollinear(other, end, out otherEnd))
                return WallCornerType.Collinear;
            FPoint corner = RefSegment[end == WallInputEnd.Left ? 0 : 1];
            FPoint far = other.RefSegment[0].Distance(corner) >= other.RefSegment[1].Distance(corner) ? other.RefSegment[0] : other.RefSegment[1];
            // In the wall's own frame y runs to its left.
            bool onLeft = PlanViewTransformer.Reverse(far).Y > 0f;
            bool onPrimary = onLeft == (PrimarySide == WallPrimarySide.Left);
            return onPrimary ? WallCornerType.Internal : WallCornerType.External;
        }

        /// <summary>Whether an end of the other wall stands against this wall's side (a tee).</summary>
        public bool IsButtedBy(IWall otherWall)
        {
            CommonWall other = otherWall as CommonWall;
            return other != null && other.Butts(this);
        }

        /// <summary>
        /// Whether the wall at the given end carries this one on along its line (a wall broken in
        /// two, or two walls in line); collinearWall and otherEnd then give that wall and its end there.
        /// </summary>
        public bool IsCollinearWallBreak(WallInputEnd end, ref IWall collinearWall, ref WallInputEnd otherEnd)
        {
            IWall other = GetConnectingWall(end);
            WallInputEnd theirs;
            if (other == null || !IsCollinear(other, end, out theirs))
                return false;
            collinearWall = other;
            otherEnd = theirs;
            return true;
        }

        /// <summary>
        /// The height the two walls share: from the higher of their bottoms to the lower of their
        /// tops (negative when they do not overlap), with that top and bottom.
        /// </summary>
        public float VerticalOverlap(IWall otherWall, out float overlapTop, out float overlapBottom)
        {
            CommonWall other = otherWall as CommonWall;
            overlapTop = other == null ? TopHeight : System.Math.Min(TopHeight, other.TopHeight);
            overlapBottom = other == null ? BottomHeight : System.Math.Max(BottomHeight, other.BottomHeight);
            return overlapTop - overlapBottom;
        }

        /// <summary>The plane as seen in the wall's own frame (x along it from its start, y to its left, z up).</summary>
        public Plane3D LocalizePlane(Plane3D plane)
        {
            float normSq = plane.A * plane.A + plane.B * plane.B + plane.C * plane.C;
            if (normSq <= 0f)
                return new Plane3D(plane);
            Point3D onPlane = new Point3D(-plane.D * plane.A / normSq, -plane.D * plane.B / normSq, -plane.D * plane.C / normSq);
            Point3D alongNormal = new Point3D(onPlane.X + plane.A, onPlane.Y + plane.B, onPlane.Z + plane.C);
            PlanViewTransformer transformer = PlanViewTransformer;
            Point3D localPoint = transformer.Reverse(onPlane);
            Point3D localTip = transformer.Reverse(alongNormal);
            Vector3D normal = new Vector3D(localTip.X - localPoint.X, localTip.Y - localPoint.Y, localTip.Z - localPoint.Z, true);
            return new Plane3D(normal, localPoint);
        }
    }
}
