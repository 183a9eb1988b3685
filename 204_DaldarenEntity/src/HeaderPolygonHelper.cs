using System;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// Which wall members make up an opening's header (the beam over the opening, with its plies,
    /// doublers, cap, plate and sill), as against the studs, cripples, jacks and nailers framed
    /// round it; and a header's outline in the wall's plan. Written from its callers (a wall
    /// component sorting its members, which keeps the header's members apart by their outlines;
    /// the header, which takes its plan outline and its supports from it).
    /// </summary>
    public class HeaderPolygonHelper
    {
        private readonly WoodWallHeader header;

        public HeaderPolygonHelper(WoodWallHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// The header's outline in the wall's own plan (x along the wall, y across it from the
        /// primary face at 0): its span along the wall, across the band its members take in the
        /// wall's thickness (the whole thickness while it has no members).
        /// </summary>
        public PolygonN PlanPoly
        {
            get
            {
                float start, end;
                header.Extents(out start, out end);
                float near = float.MaxValue, far = float.MinValue;
                foreach (WoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)header, typeof(WoodWallMember), true))
                {
                    PolygonN memberPlan = member.LocalPlanPolygon;
                    near = Math.Min(near, memberPlan.Bottom());
                    far = Math.Max(far, memberPlan.Top());
                }
                if (near > far)
                {
                    near = 0f;
                    far = header.ParentWall != null ? header.ParentWall.Thickness : 0f;
                }
                return new PolygonN(new FPoint(start, near), new FPoint(end, near), new FPoint(end, far), new FPoint(start, far));
            }
        }

        /// <summary>Whether members of the kind are part of a header.</summary>
        public static bool IsHeaderMemberType(MemberType type)
        {
            switch (type)
            {
                case MemberType.Header:
                case MemberType.Header_Built_Up:
                case MemberType.Header_Sloped:
                case MemberType.Header_Custom:
                case MemberType.LowHeader:
                case MemberType.FreeFormHeaderMember:
                case MemberType.HeaderCap:
                case MemberType.HeaderPlate:
                case MemberType.HeaderSill:
                case MemberType.HeaderMultiplyHorizontal:
                case MemberType.HeaderMultiplyVertical:
                case MemberType.HeaderDoublerEndHorizontal:
                case MemberType.HeaderDoublerEndVertical:
                case MemberType.HeaderDoublerMiddleHorizontal:
                case MemberType.HeaderDoublerMiddleVertical:
                case MemberType.HeaderDoublerMultiplyHorizontal:
                case MemberType.HeaderDoublerMultiplyVertical:
                    return true;
                default:
                    return false;
            }
        }
    }
}
