using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace LormeNix.PlugIn.PanelUtils
{
    /// <summary>
    /// The wall geometry the panel output files read (part 283's ShopNet export, part 103's): a
    /// plate's length, a component's size, and the members' outlines.
    /// </summary>
    public static partial class WallUtils
    {
        /// <summary>
        /// The length of a row of plates along the wall: from the smallest to the largest X of
        /// the segments' ends (as the reports measure it); 0 with no segment.
        /// </summary>
        public static float GetPlateLength(IEnumerable<LineSeg> lineSegs)
        {
            float start = float.MaxValue;
            float end = float.MinValue;
            foreach (LineSeg seg in lineSegs ?? Enumerable.Empty<LineSeg>())
            {
                start = System.Math.Min(start, System.Math.Min(seg.StartPoint.X, seg.EndPoint.X));
                end = System.Math.Max(end, System.Math.Max(seg.StartPoint.X, seg.EndPoint.X));
            }
            return end < start ? 0f : end - start;
        }

        /// <summary>
        /// The size of a wall component in the wall's elevation: the width and height of the box
        /// round its members' elevation outlines, loose members left out unless asked for; 0 by 0
        /// when it has no member.
        /// </summary>
        public static System.Windows.Size GetComponentSize(IWoodWallComponent component, bool includeLooseMaterials = false)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (IEntity entity in ((IEntityParent)component).Entities.Filter(true, typeof(IWoodWallMember)))
            {
                IWoodWallMember member = (IWoodWallMember)entity;
                if (!includeLooseMaterials && member.IsLooseMember)
                    continue;
                foreach (PolygonN poly in member.GetElevationPolys(true))
                {
                    foreach (FPoint pt in poly.Points)
                    {
                        minX = System.Math.Min(minX, pt.X);
                        maxX = System.Math.Max(maxX, pt.X);
                        minY = System.Math.Min(minY, pt.Y);
                        maxY = System.Math.Max(maxY, pt.Y);
                    }
                }
            }
            if (maxX < minX || maxY < minY)
                return new System.Windows.Size(0, 0);
            return new System.Windows.Size(maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Whether two outlines touch or overlap: a corner of one inside or on the other, or their
        /// edges crossing.
        /// </summary>
        public static bool PolygonTouch(PolygonN first, PolygonN second)
        {
            if (first == null || second == null)
                return false;
            return first.IsAnyPointInsideOrTouching(second) || second.IsAnyPointInsideOrTouching(first) || first.Intersect(second);
        }

        /// <summary>
        /// The outline without repeated points and without points that lie on the line through
        /// their neighbours (both within the distance tolerance), as part 021's panel objects
        /// simplify the members' outlines.
        /// </summary>
        public static PolygonN GetPolyWithoutUnnecessaryPoints(PolygonN polygon)
        {
            return polygon.RemovedDuplicatePoints(Daldaren.Shared.Units.ToleranceDistance).RemoveCollinearPoints(Daldaren.Shared.Units.ToleranceDistance);
        }
    }
}
