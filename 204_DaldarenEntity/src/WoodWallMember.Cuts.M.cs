using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public partial interface IWoodWallMember
    {
        /// <summary>Makes the member along the reference line, each end cut by several lines and
        /// planes (the member ends at the cut that reaches furthest into it, on each side).</summary>
        bool Create(LineEq refLine, LineEqArray startLines, LineEqArray endLines, Plane3DArray startPlanes, Plane3DArray endPlanes, WallMemberProperties props);
    }

    public partial class WoodWallMember
    {
        /// <summary>
        /// Makes the member along the reference line (as Create with one line at each end), each
        /// end cut by every one of its lines and by the lines where its planes cross the wall's
        /// elevation: each long side ends at the cut that reaches furthest into the member (the
        /// last start cut and the first end cut along the reference line's direction). False when
        /// an end has no cut or the member would have no length.
        /// </summary>
        public bool Create(LineEq refLine, LineEqArray startLines, LineEqArray endLines, Plane3DArray startPlanes, Plane3DArray endPlanes, WallMemberProperties props)
        {
            float half = props.ThinWidth / 2f;
            LineEq leftSide = refLine.ParallelDis(half);
            LineEq rightSide = refLine.ParallelDis(-half);
            FPoint direction = new FPoint(refLine.B, -refLine.A);
            LineEq startLeft = InnermostCut(leftSide, direction, startLines, startPlanes, true);
            LineEq startRight = InnermostCut(rightSide, direction, startLines, startPlanes, true);
            LineEq endLeft = InnermostCut(leftSide, direction, endLines, endPlanes, false);
            LineEq endRight = InnermostCut(rightSide, direction, endLines, endPlanes, false);
            if (startLeft == null || startRight == null || endLeft == null || endRight == null)
                return false;
            return Create(refLine, startLeft, startRight, endLeft, endRight, props);
        }

        // The cut (a line, or a plane's crossing of the elevation) that the side meets furthest
        // along the direction for a start, or least far for an end; null when the side meets none.
        private static LineEq InnermostCut(LineEq side, FPoint direction, LineEqArray lines, Plane3DArray planes, bool start)
        {
            LineEq best = null;
            float bestAlong = 0f;
            System.Collections.Generic.List<LineEq> cuts = new System.Collections.Generic.List<LineEq>();
            if (lines != null)
                for (int i = 0; i < lines.Count; i++)
                    cuts.Add(lines[i]);
            if (planes != null)
                for (int i = 0; i < planes.Count; i++)
                    cuts.Add(ElevationCrossing(planes[i]));
            foreach (LineEq cut in cuts)
            {
                FPoint crossing;
                if (cut == null || !side.Intersect(cut, out crossing))
                    continue;
                float along = Dot(crossing, direction);
                if (best == null || (start ? along > bestAlong : along < bestAlong))
                {
                    best = cut;
                    bestAlong = along;
                }
            }
            return best;
        }
    }
}
