using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.WallNotching;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wood wall asks of a member of a component it keeps as it is when the wall is
    /// mirrored, whether a notch is cut into the member (a notched member above an opening does not
    /// carry the header), and the member's right side as a face through the wall (the blocking
    /// reads where a member stands across the wall from it).
    /// </summary>
    public partial class WoodWallMember
    {
        /// <summary>
        /// Mirrors the member by a mirror of the wall's own plan frame (x along the wall, y across
        /// it): a mirror line across the wall turns the member's run along the wall round (its
        /// elevation outline is mirrored about the same x), and one along the wall puts the member
        /// on the wall's other face, as far in from it as it stood from the first.
        /// </summary>
        public void MirrorComplex(Transform mirror)
        {
            if (mirror == null)
            {
                return;
            }
            FPoint origin = mirror.TransformPoint(new FPoint(0f, 0f));
            FPoint along = mirror.TransformPoint(new FPoint(1f, 0f)) - origin;
            FPoint across = mirror.TransformPoint(new FPoint(0f, 1f)) - origin;
            if (along.X < 0f)
            {
                // The mirror takes x to origin.X - x: the line x = origin.X / 2 stays.
                float stay = origin.X / 2f;
                Transform elevationMirror = new Transform();
                elevationMirror.Mirror(new LineEq(new FPoint(stay, 0f), new FPoint(stay, 1f)));
                Mirror(elevationMirror);
            }
            if (across.Y < 0f)
            {
                Flip();
            }
        }

        /// <summary>
        /// What has been taken out of the member: a notch where another of its wall's members (a
        /// notching member) cuts into it.
        /// </summary>
        public MemberReductionType Reductions
        {
            get
            {
                if (ParentWall == null || Poly == null)
                {
                    return MemberReductionType.None;
                }
                List<NotchData> notches;
                if (WallNotchingGenerator.GatherAllNotchData(this, out notches)
                    && notches.Any(notch => notch.NotchPolygon != null && notch.NotchPolygon.NumPoints >= 3))
                {
                    return MemberReductionType.HasNotch;
                }
                return MemberReductionType.None;
            }
        }

        /// <summary>
        /// The member's right long side (in the elevation) as a face through the wall, in the
        /// wall's frame: x along the wall, y across it from its interior face, z up. Null for a
        /// member with no outline or no wall.
        /// </summary>
        public ContactSurface RightSideSurface
        {
            get
            {
                IWall wall = ParentWall;
                if (wall == null || Poly == null || Properties == null)
                {
                    return null;
                }
                LineSeg side = RightSegment;
                if (side == null)
                {
                    return null;
                }
                PolygonN plan = LocalPlanPolygon;
                float near = plan[0].Y;
                float far = plan[2].Y;
                if (wall.PrimarySide != WallPrimarySide.Interior)
                {
                    // The plan outline runs from the primary (here exterior) face.
                    float thickness = wall.Thickness;
                    float fromInterior = thickness - far;
                    far = thickness - near;
                    near = fromInterior;
                }
                FPoint start = side.StartPoint;
                FPoint end = side.EndPoint;
                return new ContactSurface(ContactFaceType.Side,
                    new Point3D(start.X, near, start.Y),
                    new Point3D(end.X, near, end.Y),
                    new Point3D(end.X, far, end.Y),
                    new Point3D(start.X, far, start.Y));
            }
        }
    }
}
