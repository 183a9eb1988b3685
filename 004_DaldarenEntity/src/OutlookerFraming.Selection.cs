using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The outlooker framing set as a selectable entity (part 088's outlooker input puts a new set into
    /// the job's selection): hit by its last drawn lines, as its infill members are.
    /// </summary>
    public partial class OutlookerFraming : ISelectable
    {
        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Whether the rectangle takes in (or, unless only inside counts, crosses) the set's last
        /// drawn lines.
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        /// <summary>
        /// Whether the line crosses one of the set's last drawn lines.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return LineTestLastDrawnPrimitiveBuffer(ref detail, line);
        }
    }
}
