using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public partial interface IWallMember
    {
        /// <summary>
        /// The lines of the member's start cut: one for a plain cut, two where the start is cut on a
        /// corner (part 185 gives such an end three points).
        /// </summary>
        IList<LineEq> StartLines { get; }
    }

    public abstract partial class CommonWallMember
    {
        /// <summary>
        /// The lines of the outline's sides at the member's start: the sides whose both ends lie in
        /// the start half of the member, along its middle segment.
        /// </summary>
        public IList<LineEq> StartLines
        {
            get
            {
                List<LineEq> lines = new List<LineEq>();
                PolygonN outline = Poly;
                LineSeg center = CenterSegment;
                if (outline == null || center == null || outline.NumPoints < 3)
                    return lines;
                FPoint start = center.StartPoint;
                FPoint end = center.EndPoint;
                float length = start.Distance(end);
                if (length <= 0f)
                    return lines;
                float dx = (end.X - start.X) / length;
                float dy = (end.Y - start.Y) / length;
                float half = length / 2f;
                for (int i = 0; i < outline.NumPoints; i++)
                {
                    FPoint a = outline[i];
                    FPoint b = outline[(i + 1) % outline.NumPoints];
                    if (a.Distance(b) <= Daldaren.Shared.Units.ToleranceDistance)
                        continue;
                    float alongA = (a.X - start.X) * dx + (a.Y - start.Y) * dy;
                    float alongB = (b.X - start.X) * dx + (b.Y - start.Y) * dy;
                    if (alongA < half && alongB < half)
                        lines.Add(new LineEq(new LineSeg(a, b)));
                }
                return lines;
            }
        }
    }
}
