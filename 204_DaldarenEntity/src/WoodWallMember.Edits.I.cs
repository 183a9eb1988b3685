using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>What the wall's components do to a wood wall member through its contract: move,
    /// mirror and flip it with its component, lengthen it at an end, cut an end a second time
    /// (a heel), and read its settings as the grid shows them and the side its notches are measured
    /// along.</summary>
    public partial interface IWoodWallMember
    {
        /// <summary>The member's settings as the grid shows them.</summary>
        LormeNix.DisplayProperties.DisplayPropertiesBase MemberDisplayProperties { get; }

        /// <summary>Moves the member by the transformation of the wall's elevation.</summary>
        bool GeometricTransform(ITransform transform);

        /// <summary>Mirrors the member by the (mirroring) transformation of the wall's elevation.</summary>
        void Mirror(ITransform transform);

        /// <summary>Puts the member on the wall's other face (its component was flipped).</summary>
        void Flip();

        /// <summary>Moves the end the detail names along the member by the distance (a positive
        /// one lengthens it).</summary>
        bool ExtendByLength(HitTestDetail detail, float distance);

        /// <summary>Cuts the start (or the end) that was trimmed to a first line by a second line as
        /// well: what lies beyond the second line is cut off.</summary>
        bool TrimToSecondLine(LineEq line, bool trimStart);

        /// <summary>The member's long side, from its start to its end: the side whose start corner
        /// reaches furthest back (the member's long point at its start).</summary>
        LineSeg ElevationSideSegmentWithLongStartPoint { get; }
    }

    public partial class WoodWallMember
    {
        /// <summary>The member's settings, wrapped for the grid.</summary>
        public virtual LormeNix.DisplayProperties.DisplayPropertiesBase MemberDisplayProperties
        {
            get { return new DisplayWoodWallMemberProperties(Properties); }
        }

        /// <summary>Mirrors the outline and the middle segment (GeometricTransform turns the
        /// outline's winding back).</summary>
        public void Mirror(ITransform transform)
        {
            GeometricTransform(transform);
        }

        /// <summary>
        /// Takes settings that fabricate the member from the wall's other face, as far in from it as
        /// it was from the first; its outline in the elevation stays.
        /// </summary>
        public void Flip()
        {
            if (Properties == null)
            {
                return;
            }
            Properties = WallMemberProperties.NewInstance(Properties, !Properties.FabricateFromPrimarySide);
        }

        /// <summary>
        /// Moves the end (the start for Beginning, the end for End, the one nearer the detail's
        /// point otherwise) along the member by the distance: the outline's points at that end and
        /// the middle segment's end slide by it. False for a member with no outline or no length.
        /// </summary>
        public bool ExtendByLength(HitTestDetail detail, float distance)
        {
            if (Poly == null || CenterSegment == null)
            {
                return false;
            }
            FPoint start = CenterSegment.StartPoint;
            FPoint finish = CenterSegment.EndPoint;
            float length = start.Distance(finish);
            if (length <= 0f)
            {
                return false;
            }
            bool atStart;
            if (detail != null && detail.ClosestEnd == HitTestDetail.End.Beginning)
            {
                atStart = true;
            }
            else if (detail != null && detail.ClosestEnd == HitTestDetail.End.End)
            {
                atStart = false;
            }
            else
            {
                FPoint picked = detail == null ? null : detail.ClosestSelectedPoint;
                atStart = picked != null && picked.Distance(start) < picked.Distance(finish);
            }
            FPoint outward = (atStart ? start - finish : finish - start) / length * distance;
            FPoint movedEnd = atStart ? start : finish;
            FPoint keptEnd = atStart ? finish : start;
            PolygonN moved = new PolygonN(Poly);
            for (int i = 0; i < moved.NumPoints; i++)
            {
                if (moved[i].Distance(movedEnd) < moved[i].Distance(keptEnd))
                {
                    moved[i] = moved[i] + outward;
                }
            }
            Poly = moved;
            CenterSegment = atStart ? new LineSeg(start + outward, finish) : new LineSeg(start, finish + outward);
            return true;
        }

        /// <summary>
        /// Cuts off the part of the outline beyond the line, the kept side being the one the
        /// member's other end lies on; the middle segment's end comes back onto the line when it
        /// lay beyond it. False when the line cuts nothing off.
        /// </summary>
        public bool TrimToSecondLine(LineEq line, bool trimStart)
        {
            if (line == null || Poly == null || CenterSegment == null)
            {
                return false;
            }
            FPoint keptEnd = trimStart ? CenterSegment.EndPoint : CenterSegment.StartPoint;
            FPoint trimmedEnd = trimStart ? CenterSegment.StartPoint : CenterSegment.EndPoint;
            float keptSign = line.Evaluate(keptEnd) < 0f ? -1f : 1f;
            List<FPoint> kept = new List<FPoint>();
            bool cut = false;
            int count = Poly.NumPoints;
            for (int i = 0; i < count; i++)
            {
                FPoint current = Poly[i];
                FPoint next = Poly[(i + 1) % count];
                float currentSide = keptSign * line.Evaluate(current);
                float nextSide = keptSign * line.Evaluate(next);
                if (currentSide >= -Units.ToleranceDistance)
                {
                    kept.Add(current);
                }
                else
                {
                    cut = true;
                }
                if ((currentSide > Units.ToleranceDistance && nextSide < -Units.ToleranceDistance) ||
                    (currentSide < -Units.ToleranceDistance && nextSide > Units.ToleranceDistance))
                {
                    FPoint crossing;
                    if (new LineEq(current, next).Intersect(line, out crossing))
                    {
                        kept.Add(crossing);
                    }
                }
            }
            if (!cut || kept.Count < 3)
            {
                return false;
            }
            PolygonN trimmed = new PolygonN();
            foreach (FPoint point in kept)
            {
                trimmed.AddPoint(point);
            }
            Poly = trimmed;
            FPoint newEnd;
            if (keptSign * line.Evaluate(trimmedEnd) < 0f && CenterLine.Intersect(line, out newEnd))
            {
                CenterSegment = trimStart ? new LineSeg(newEnd, keptEnd) : new LineSeg(keptEnd, newEnd);
            }
            return true;
        }

        /// <summary>
        /// The left or right side, whichever starts further back along the member's direction
        /// (the left one when they start level).
        /// </summary>
        public LineSeg ElevationSideSegmentWithLongStartPoint
        {
            get
            {
                LineSeg left = LeftSegment;
                LineSeg right = RightSegment;
                FPoint direction = CenterSegment.EndPoint - CenterSegment.StartPoint;
                float leftStart = Dot(left.StartPoint, direction);
                float rightStart = Dot(right.StartPoint, direction);
                return rightStart < leftStart - Units.ToleranceDistance ? right : left;
            }
        }
    }
}
