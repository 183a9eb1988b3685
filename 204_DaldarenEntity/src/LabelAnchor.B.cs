using System.Drawing;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>The label anchoring the wood wall asks of its wall labels.</summary>
    public static class LabelAnchor
    {
        /// <summary>
        /// Puts the label's anchor at the point: its leader starts there and ends at the middle of
        /// the text's side nearest it (a label of another kind only has its leader's start moved).
        /// </summary>
        public static void UpdateAnchor(this ILabel label, PointF anchor)
        {
            FPoint point = new FPoint(anchor.X, anchor.Y);
            Label concrete = label as Label;
            if (concrete != null)
            {
                concrete.UpdateLeaderStartLocs(point);
                concrete.UpdateLeaderEndLocs();
            }
            else
            {
                label.LeaderStartPt = point;
            }
        }
    }
}
