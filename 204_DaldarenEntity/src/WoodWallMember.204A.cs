using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    public partial interface IWoodWallMember
    {
        /// <summary>Runs the picked end of the member to the picked line (the wood wall header
        /// extends each of its members so).</summary>
        bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo);
    }

    /// <summary>
    /// A wood wall member run to a picked line, and drawn as a solid in the wall's model views
    /// (part 204's wood wall header draws its members so).
    /// </summary>
    public partial class WoodWallMember
    {
        /// <summary>
        /// Runs the end the detail names (the start for Beginning, the end for End, else the end
        /// nearer the picked point) to the line of the segment picked to extend to. False where no
        /// segment was picked or the member has no middle segment.
        /// </summary>
        public bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            if (detailToExtendTo == null || detailToExtendTo.ClosestSelectedSegment == null || CenterSegment == null)
            {
                return false;
            }
            HitTestDetail.End end;
            if (detail != null && (detail.ClosestEnd == HitTestDetail.End.Beginning || detail.ClosestEnd == HitTestDetail.End.End))
            {
                end = detail.ClosestEnd;
            }
            else
            {
                FPoint picked = detail == null ? null : detail.ClosestSelectedPoint;
                end = picked != null && picked.Distance(CenterSegment.StartPoint) < picked.Distance(CenterSegment.EndPoint)
                    ? HitTestDetail.End.Beginning
                    : HitTestDetail.End.End;
            }
            return ExtendToLine(new LineEq(detailToExtendTo.ClosestSelectedSegment), end);
        }

        /// <summary>
        /// Adds the member as a solid to the group, in the wall's frame before the wall places it
        /// (x along the wall, y across it from its primary face, z up the elevation): its elevation
        /// outline at its front and back faces across the wall, and a side face for each edge of
        /// the outline. Drawn in its component's colour for the model view. Nothing before the
        /// member has an outline and settings.
        /// </summary>
        public void Add3DDrawingPrimitives(ref GroupPrimitive gp)
        {
            if (gp == null || Poly == null || Properties == null || Poly.NumPoints < 3)
            {
                return;
            }
            PolygonN plan = LocalPlanPolygon;
            float front = plan[0].Y;
            float back = plan[2].Y;
            Mask mask = ParentComponent != null ? ParentComponent.GetColorMask(ViewType.Model) : gp.Mask;
            int count = Poly.NumPoints;

            Polygon3D frontFace = new Polygon3D(count, mask);
            Polygon3D backFace = new Polygon3D(count, mask);
            for (int i = 0; i < count; i++)
            {
                frontFace.AddPoint(Poly[i].X, front, Poly[i].Y);
                backFace.AddPoint(Poly[count - 1 - i].X, back, Poly[count - 1 - i].Y);
            }
            gp.Primitives.Add(frontFace);
            gp.Primitives.Add(backFace);

            for (int i = 0; i < count; i++)
            {
                FPoint a = Poly[i];
                FPoint b = Poly[(i + 1) % count];
                if (a.Distance(b) <= Units.ToleranceDistance)
                {
                    continue;
                }
                Polygon3D side = new Polygon3D(4, mask);
                side.AddPoint(a.X, front, a.Y);
                side.AddPoint(b.X, front, b.Y);
                side.AddPoint(b.X, back, b.Y);
                side.AddPoint(a.X, back, a.Y);
                gp.Primitives.Add(side);
            }
        }
    }
}
