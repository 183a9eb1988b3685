using Daldaren.Geometry;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// The line (in plan) through the segment: the first line the entity draws for the
        /// segment's mask; null when it draws none.
        /// </summary>
        public LineEq Eq2D
        {
            get { return Seg2D == null ? null : new LineEq(Seg2D); }
        }

        /// <summary>
        /// The segment in plan: the first line the entity draws for the segment's mask; null when it
        /// draws none.
        /// </summary>
        public LineSeg Seg2D
        {
            get
            {
                if (absoluteSegment != null)
                    return new LineSeg(absoluteSegment.StartPoint.Point2D(), absoluteSegment.EndPoint.Point2D());
                foreach (Primitive primitive in Entity.GetHighlightPrimitives(LocalMask, ViewType))
                {
                    bool closed;
                    Line[] lines = primitive.ConvertToLines(out closed);
                    if (lines != null && lines.Length > 0)
                        return new LineSeg(lines[0].Start, lines[0].End);
                }
                return null;
            }
        }
    }
}
