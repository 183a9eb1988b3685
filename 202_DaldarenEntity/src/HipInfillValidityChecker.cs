using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// The check that a hip infill's chords close an area, which no part holds: written from part 088's
// auto-frame manager, which makes a hip infill from a template only when its top chords and bottom
// chord bound an area in plan.
namespace Daldaren.Entity
{
    /// <summary>
    /// Checks the lines that bound a hip infill.
    /// </summary>
    public static class HipInfillValidityChecker
    {
        /// <summary>
        /// The area the chords bound in plan: starting from the bottom chord, each next chord is the
        /// one with an end at the last one's far end (within the tolerance), until the run comes back
        /// to the bottom chord's start having taken every chord. True, with the outline through the
        /// meeting points, when it does and the outline has an area; false (and no outline) when a
        /// chord has no line, a run breaks off or a chord is left over.
        /// </summary>
        public static bool GetExtentLinePolygon(EntitySegmentCollection topChords, EntitySegment bottomChord, out PolygonN polygon, float tolerance)
        {
            polygon = null;
            if (topChords == null || bottomChord == null)
                return false;

            LineSeg bottom = bottomChord.Seg2D;
            if (bottom == null)
                return false;
            var remaining = new List<LineSeg>();
            foreach (EntitySegment chord in topChords)
            {
                LineSeg seg = chord == null ? null : chord.Seg2D;
                if (seg == null)
                    return false;
                remaining.Add(seg);
            }

            FPoint start = bottom.StartPoint;
            FPoint current = bottom.EndPoint;
            var corners = new List<FPoint> { start, current };
            while (remaining.Count > 0)
            {
                int next = -1;
                bool fromStart = true;
                for (int i = 0; i < remaining.Count; i++)
                {
                    if (remaining[i].StartPoint.Distance(current) <= tolerance)
                    {
                        next = i;
                        fromStart = true;
                        break;
                    }
                    if (remaining[i].EndPoint.Distance(current) <= tolerance)
                    {
                        next = i;
                        fromStart = false;
                        break;
                    }
                }
                if (next < 0)
                    return false;
                current = fromStart ? remaining[next].EndPoint : remaining[next].StartPoint;
                remaining.RemoveAt(next);
                corners.Add(current);
            }

            // The last chord must end where the bottom chord starts; that corner is the first.
            if (current.Distance(start) > tolerance)
                return false;
            corners.RemoveAt(corners.Count - 1);
            if (corners.Count < 3)
                return false;

            var outline = new PolygonN(corners.ToArray());
            if (outline.Area() <= tolerance * tolerance)
                return false;
            polygon = outline;
            return true;
        }
    }
}
