using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The junction labels of a wall (the labels the job keeps at the points where walls meet):
    /// those that name the wall, which of them stand at the wall's two ends, and the point a
    /// junction between two walls is labelled at. Written from its callers (the wall's IFC and
    /// MCAD export, the framing model extractor, the panel reports).
    /// </summary>
    public static class JunctionLabelUtilities
    {
        /// <summary>
        /// The junction labels of the job (searched through its levels and entities, each label
        /// once) that name the wall, in the job's order; a job's junction label is drawn in every
        /// view of the wall, so the view takes no label out.
        /// </summary>
        public static List<IJunctionLabel> GetJunctionLabels(IJob job, IWall wall, ViewType viewType)
        {
            List<IJunctionLabel> labels = new List<IJunctionLabel>();
            IEnumerable<IEntity> entities = job != null ? (IEnumerable<IEntity>)job.Entities : wall?.Entities;
            if (entities == null || wall == null)
            {
                return labels;
            }
            foreach (IJunctionLabel label in entities.Filter<IJunctionLabel>(true))
            {
                if (label.Walls != null && label.Walls.Contains(wall) && !labels.Contains(label))
                {
                    labels.Add(label);
                }
            }
            return labels;
        }

        /// <summary>
        /// The labels at the wall's start and end (of its centre segment): of the labels, the one
        /// nearest each end, taken only when it is nearer that end than the other (a label half
        /// way along is at neither end); null where none is.
        /// </summary>
        public static void GetEnds(IWall wall, IList<IJunctionLabel> labels, out IJunctionLabel endAtWallStart, out IJunctionLabel endAtWallEnd)
        {
            endAtWallStart = null;
            endAtWallEnd = null;
            if (wall == null || wall.CenterSegment == null || labels == null)
            {
                return;
            }
            FPoint start = wall.CenterSegment.StartPoint;
            FPoint end = wall.CenterSegment.EndPoint;
            float nearestStart = float.MaxValue;
            float nearestEnd = float.MaxValue;
            foreach (IJunctionLabel label in labels)
            {
                FPoint point = new FPoint(label.DefiningPoint.X, label.DefiningPoint.Y);
                float toStart = point.Distance(start);
                float toEnd = point.Distance(end);
                if (toStart < toEnd && toStart < nearestStart)
                {
                    nearestStart = toStart;
                    endAtWallStart = label;
                }
                else if (toEnd < toStart && toEnd < nearestEnd)
                {
                    nearestEnd = toEnd;
                    endAtWallEnd = label;
                }
            }
        }

        /// <summary>
        /// The plan point a junction of two walls is labelled at: where the supported wall's
        /// centre line meets the supporter's (the supported wall's nearer end taken onto the
        /// supporter's centre line when the two run parallel).
        /// </summary>
        public static PointF DefiningPoint(IWall supporter, IWall supported)
        {
            LineSeg supporterCenter = supporter.CenterSegment;
            LineSeg supportedCenter = supported.CenterSegment;
            LineEq supporterLine = new LineEq(supporterCenter.StartPoint, supporterCenter.EndPoint);
            LineEq supportedLine = new LineEq(supportedCenter.StartPoint, supportedCenter.EndPoint);
            FPoint point;
            if (!supporterLine.Intersect(supportedLine, out point))
            {
                FPoint nearerEnd = supporterLine.Distance(supportedCenter.StartPoint) <= supporterLine.Distance(supportedCenter.EndPoint)
                    ? supportedCenter.StartPoint : supportedCenter.EndPoint;
                point = supporterLine.Project(nearerEnd);
            }
            return point;
        }
    }
}
