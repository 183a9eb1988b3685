using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// The headers of a component as the wall's bottom plate view shades them: the header members
    /// added are grouped by the header (or part) holding them, and each group is drawn as one
    /// shaded outline over its members, from the leftmost to the rightmost end along the wall and
    /// from the nearest to the farthest face across it. Written from its callers (the bottom plate
    /// view of wall components and portals, which draw the header members of their parts as
    /// overall headers).
    /// </summary>
    public class HeaderPolygonHelpers
    {
        // The members of each holder, in the order the holders were first met.
        private readonly List<KeyValuePair<object, List<WoodWallMember>>> groups = new List<KeyValuePair<object, List<WoodWallMember>>>();

        /// <summary>Adds a header member (wall members of other kinds are not drawn as headers).</summary>
        public void Add(CommonWallMember member)
        {
            WoodWallMember woodMember = member as WoodWallMember;
            if (woodMember == null)
            {
                return;
            }
            object holder = woodMember.Parent ?? (object)woodMember;
            List<WoodWallMember> members = groups.FirstOrDefault(g => ReferenceEquals(g.Key, holder)).Value;
            if (members == null)
            {
                members = new List<WoodWallMember>();
                groups.Add(new KeyValuePair<object, List<WoodWallMember>>(holder, members));
            }
            if (!members.Contains(woodMember))
            {
                members.Add(woodMember);
            }
        }

        /// <summary>
        /// Adds to the group each header's outline, drawn and filled with the mask. The outlines
        /// are in the wall's own plan (y from the primary face, at 0, to the secondary one), as the
        /// bottom plate view draws its members, so the wall's frame needs no transform here.
        /// </summary>
        public void GetDrawingBuffer(IWall wall, Mask mask, GroupPrimitive gp)
        {
            foreach (KeyValuePair<object, List<WoodWallMember>> group in groups)
            {
                if (group.Value.Count == 0)
                {
                    continue;
                }
                float left = float.MaxValue, right = float.MinValue, near = float.MaxValue, far = float.MinValue;
                foreach (WoodWallMember member in group.Value)
                {
                    PolygonN poly = member.LocalPlanPolygon;
                    left = Math.Min(left, poly.Left());
                    right = Math.Max(right, poly.Right());
                    near = Math.Min(near, poly.Bottom());
                    far = Math.Max(far, poly.Top());
                }
                PolygonN outlinePoly = new PolygonN(new FPoint(left, near), new FPoint(right, near), new FPoint(right, far), new FPoint(left, far));
                PolyLine outline = new PolyLine(mask, outlinePoly);
                outline.FillMask = mask;
                gp.Primitives.Add(outline);
            }
        }
    }
}
