using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the structure integration (part 185) reads of a wall as it hands it to the framing model:
    /// whether it stands on a sill plate, which face its plan outline starts on, where its left end
    /// lies in its elevation, and whether its top or bottom is raked.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>Whether the wall stands on a sill plate: one of its members (at any depth) is one.</summary>
        public bool HasSillPlate
        {
            get
            {
                return InternalEntities != null
                    && InternalEntities.Filter(true, e => e is IWallMember member && member.Type == MemberType.SillPlate).Any();
            }
        }

        /// <summary>Whether the first point of the wall's plan outline (GetWallPlanPolygon: the start of
        /// its left face) lies on its front face, the primary one the wall is framed and seen from.</summary>
        public bool IsFirstPlanPolygonPointOnFront
        {
            get { return PrimarySide == WallPrimarySide.Left; }
        }

        /// <summary>The bottom of the wall's left end in its elevation as seen (mirrored when the
        /// elevation starts at the wall's right end): the lowest of the outline's points furthest left.</summary>
        public FPoint GetElevationLeftEndPoint()
        {
            PolygonN outline = GetWallElevPolygon();
            if (StartsAtRightEnd)
                outline = MirrorElevation(outline);
            FPoint left = null;
            for (int i = 0; i < outline.NumPoints; i++)
            {
                FPoint point = outline[i];
                if (left == null || point.X < left.X - Units.ToleranceDistance
                    || (Math.Abs(point.X - left.X) <= Units.ToleranceDistance && point.Y < left.Y))
                    left = point;
            }
            return left ?? new FPoint(0f, BottomHeightLocal());
        }

        /// <summary>Whether the wall's top (true) or bottom (false) is not level along it.</summary>
        public bool IsRaked(bool top)
        {
            return top ? IsTopRaked : IsBottomRaked;
        }
    }
}
