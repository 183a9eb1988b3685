/*
 * Computes the cut-line segments for the joints between consecutive top-chord or bottom-chord
 * planes of a roof truss. GetTCChordEnds and GetBCChordEnds walk their plane lists in order and
 * pass each plane, flagged as first or last, to CalcChordEnds, which appends segments for its
 * interior ends to one shared array. For an end that crosses tLineA or tLineB, SetEnd resolves the
 * cut and may replace the chord's TrussEnd, then DoubleBevelSegments or SingleBevelSegments split
 * the cut per ply. Other ends get a straight line between tLineA and tLineB.
 */
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    public partial class RoofTrussEntity : TrussEntity
    {
        /// <summary>
        /// Collects cut segments for every top-chord plane into one array. CalcChordEnds returns
        /// false for a chord that is too short, and that result is ignored here, so such a plane
        /// simply adds nothing.
        /// </summary>
        private LineSegArray GetTCChordEnds()
        {
            // tLineA, tLineB and tLineC are wrapped as line equations in that order and handed to
            // SetEnd for every end.
            LineEqArray lEqArray = new LineEqArray();
            lEqArray.Add(new LineEq(tLineA));
            lEqArray.Add(new LineEq(tLineB));
            lEqArray.Add(new LineEq(tLineC));
            LineSegArray tArray = new LineSegArray();
            for (int i = 0; i < TCPlanes.Count; i++)
            {
                var plane = (TrussPlane)TCPlanes[i];
                bool isFirst = i == 0;
                bool isLast = i == (TCPlanes.Count - 1);
                CalcChordEnds(lEqArray, tArray, plane, isFirst, isLast);
            }
            return tArray;
        }
        
        /// <summary>
        /// Same walk as GetTCChordEnds over the bottom-chord planes, using the same three reference
        /// lines.
        /// </summary>
        private LineSegArray GetBCChordEnds()
        {
            LineEqArray lEqArray = new LineEqArray();
            lEqArray.Add(new LineEq(tLineA));
            lEqArray.Add(new LineEq(tLineB));
            lEqArray.Add(new LineEq(tLineC));

            LineSegArray tArray = new LineSegArray();

            for (int i = 0; i < BCPlanes.Count; i++)
            {
                var plane = (TrussPlane)BCPlanes[i];
                bool isFirst = i == 0;
                bool isLast = i == (BCPlanes.Count - 1);
                CalcChordEnds(lEqArray, tArray, plane, isFirst, isLast);
            }
            return tArray;
        }

        /// <summary>
        /// Builds the two-segment outline of a double-bevel cut from ptA and ptB through the apex
        /// ptC. With more than one ply, the cut is scaled down by Ply and repeated once per ply.
        /// Each copy starts where line ptA–ptB crosses a parallel of tLineA, offset by i/Ply of the
        /// distance to tLineB. With Ply = 2, the copies start at offsets 0 and half that distance,
        /// and each spans half of ptA→ptC and half of ptC→ptB.
        /// </summary>
        private LineSegArray DoubleBevelSegments(FPoint ptA, FPoint ptB, FPoint ptC)
        {
            LineSegArray segs = new LineSegArray();
            if (Properties.Ply > 1)
            {
                FPoint fp = ptC - ptA;
                FPoint fp2 = ptB - ptC;
                fp /= Properties.Ply;
                fp2 /= Properties.Ply;

                LineEq lineEq = new LineEq(ptA, ptB);
                LineEq tLineEq = new LineEq(tLineA);
                // The distance is multiplied by Fsign of the same point, so the offsets keep the
                // side of tLineA on which tLineB lies.
                float distToTLineB = tLineEq.Distance(tLineB[0]) * tLineEq.Fsign(tLineB[0]);

                for (int i = 0; i < Properties.Ply; i++)
                {
                    float distanceToParallel = (((float)i) / (float)Properties.Ply) * distToTLineB;
                    FPoint fp4;
                    // If the offset line does not meet line ptA–ptB, that ply gets no segments, so
                    // the result can hold fewer than 2 × Ply segments.
                    if (tLineEq.ParallelDis(distanceToParallel).Intersect(lineEq, out fp4))
                    {
                        FPoint fp5 = fp4 + fp;
                        segs.Add(new LineSeg(fp4, fp5));
                        segs.Add(new LineSeg(fp5, fp5 + fp2));
                    }
                }
                return segs;
            }
            // With one ply or less, both halves of the bevel are returned at full length.
            segs.Add(new LineSeg(ptA, ptC));
            segs.Add(new LineSeg(ptB, ptC));
            return segs;
        }

        /// <summary>
        /// With more than one ply, the cut ptA→ptB is divided into Ply equal pieces, each placed
        /// where the ply's offset parallel of tLineA crosses a line through ptA perpendicular to
        /// tLineB. A ply whose lines do not meet is skipped. With one ply or less, the whole cut
        /// ptA–ptB is returned.
        /// </summary>
        private LineSegArray SingleBevelSegments(FPoint ptA, FPoint ptB)
        {
            LineSegArray segs = new LineSegArray();
            if (Properties.Ply > 1)
            {
                FPoint endVector1 = ptB - ptA;
                endVector1 /= Properties.Ply;

                // The pieces are anchored along the perpendicular from ptA to tLineB, not along
                // ptA–ptB itself.
                FPoint ptC = tLineB.PerpPoint(ptA);
                LineEq lineEq = new LineEq(ptA, ptC);
                LineEq tLineEq = new LineEq(tLineA);

                float distToTLineB = tLineEq.Distance(tLineB[0]) * tLineEq.Fsign(tLineB[0]);

                for (int i = 0; i < Properties.Ply; i++)
                {
                    float distanceToParallel = (((float)i) / (float)Properties.Ply) * distToTLineB;
                    FPoint fp3;
                    if (tLineEq.ParallelDis(distanceToParallel).Intersect(lineEq, out fp3))
                    {
                        segs.Add(new LineSeg(fp3, fp3 + endVector1));
                    }
                }
            }
            else
            {
                segs.Add(new LineSeg(ptA, ptB));
            }
            return segs;
        }

        /// <summary>
        /// Appends end-cut segments for one chord plane to segArray. It returns false when the
        /// chord is shorter than the distance tolerance or when SetEnd fails for either end, and
        /// returns true otherwise. The left end is handled only when isFirst is false and the right
        /// end only when isLast is false, so a lone plane adds nothing. A failed right end leaves
        /// the left end's segments already appended.
        /// </summary>
        private bool CalcChordEnds(LineEqArray refLines, LineSegArray segArray, TrussPlane plane, bool isFirst, bool isLast)
        {
            if (plane.ChordSegment.Length() < Units.ToleranceDistance)
            {
                return false;
            }
            LineEq tLeqL = new LineEq();
            LineEq tLeqR = new LineEq();
            LineEq bLeqL = new LineEq();
            LineEq bLeqR = new LineEq();
            bool isMultiChordLeft = false;
            bool isMultiChordRight = false;
            FPoint topLeftLocation = new FPoint();
            FPoint bottomLeftLocation = new FPoint();
            FPoint refLocation = new FPoint();
            FPoint topRightLocation = new FPoint();
            FPoint bottomRightLocation = new FPoint();
            FPoint refLocationRight = new FPoint();
            // vector1 and vector2 are the chord's 2D start and end points. Each end's SetEnd call
            // gets the opposite point by value and its own point by ref.
            FPoint vector1 = plane.ChordSegment.StartPoint.Point2D();
            FPoint vector2 = plane.ChordSegment.EndPoint.Point2D();

            if (!isFirst)
            {
                LineSeg leftEndLineSeg = plane.LeftChord.End.GetLineSeg();
                // An end goes through SetEnd only when its line is longer than its own tolerance
                // and crosses tLineA or tLineB. The intersection points themselves are not used.
                if (leftEndLineSeg.Length() > leftEndLineSeg.Tolerance
                    && (leftEndLineSeg.Intersect(tLineA, out var intersectPoint)
                        || leftEndLineSeg.Intersect(tLineB, out var _)))
                {
                    // The top and bottom edges share the end's line unless a valid, distinct
                    // second end exists. In that case the bottom edge follows the second end and
                    // the end counts as multi-chord.
                    bLeqL = tLeqL = plane.LeftChord.End.GetLineEq();
                    if (plane.LeftChord.SecondEnd.ValidEnd() && !plane.LeftChord.SecondEnd.IdenticalEnd(plane.LeftChord.End, this))
                    {
                        bLeqL = plane.LeftChord.SecondEnd.GetLineEq();
                        isMultiChordLeft = true;
                    }
                    // vector1 is passed by ref, so any change SetEnd makes to it is also what the
                    // right end later receives as its opposite point.
                    if (!SetEnd(out var trussEnd,
                        plane.LeftChord.End,
                        isMultiChordLeft,
                        plane.LeftChord.SecondEnd,
                        refLines,
                        plane.LeftChord.EndType,
                        vector2,
                        ref vector1,
                        ref topLeftLocation,
                        ref bottomLeftLocation,
                        ref refLocation,
                        tLeqL, bLeqL))
                    {
                        return BTERROR_RETURNF(LocalizedStrings.Strings.ID._5388);
                    }
                    // The chord's end is replaced by a new TrussEnd copy only when SetEnd produced
                    // a different end, so unchanged ends keep their original object.
                    if (!trussEnd.IdenticalEnd(plane.LeftChord.End, this))
                    {
                        plane.LeftChord.End = new TrussEnd(trussEnd);
                    }
                    // Any end type other than DoubleBevel is drawn as a single bevel.
                    if (plane.LeftChord.EndType == TrussProperties.TrussEndCut.DoubleBevel)
                    {
                        segArray.Add((ICollection)DoubleBevelSegments(topLeftLocation, bottomLeftLocation, refLocation));
                    }
                    else
                    {
                        segArray.Add((ICollection)SingleBevelSegments(topLeftLocation, bottomLeftLocation));
                    }
                }
                else
                {
                    // An end that does not cross the reference lines gets one segment from the
                    // chord start's foot on tLineA to its foot on tLineB. The segment is added
                    // only when the first foot lies on tLineA within the distance tolerance.
                    var teStartPoint = new FPoint(plane.ChordSegment[0].X, plane.ChordSegment[0].Y);
                    var projectedPointLeft = tLineA.PerpPoint(teStartPoint);
                    if (tLineA.PointOn(projectedPointLeft, Units.ToleranceDistance))
                    {
                        var projectedPointRight = tLineB.PerpPoint(teStartPoint);
                        segArray.Add(new LineSeg(projectedPointLeft, projectedPointRight));
                    }
                }
            }
            // The right end mirrors the left. It uses the chord's end point, and vector1 as it
            // stands after the left end's SetEnd call.
            if (!isLast)
            {
                LineSeg rightEndLineSeg = plane.RightChord.End.GetLineSeg();
                if (rightEndLineSeg.Length() > rightEndLineSeg.Tolerance
                    && (rightEndLineSeg.Intersect(tLineA, out var intersectPoint)
                        || rightEndLineSeg.Intersect(tLineB, out var _)))
                {
                    tLeqR = bLeqR = plane.RightChord.End.GetLineEq();
                    if (plane.RightChord.SecondEnd.ValidEnd()
                        && !plane.RightChord.SecondEnd.IdenticalEnd(plane.RightChord.End, this))
                    {
                        bLeqR = plane.RightChord.SecondEnd.GetLineEq();
                        isMultiChordRight = true;
                    }
                    if (!SetEnd(out var trussEnd,
                        plane.RightChord.End,
                        isMultiChordRight,
                        plane.RightChord.SecondEnd,
                        refLines,
                        plane.RightChord.EndType,
                        vector1,
                        ref vector2,
                        ref topRightLocation,
                        ref bottomRightLocation,
                        ref refLocationRight,
                        tLeqR, bLeqR))
                    {
                        return BTERROR_RETURNF(LocalizedStrings.Strings.ID._5385);
                    }
                    if (!trussEnd.IdenticalEnd(plane.RightChord.End, this))
                    {
                        plane.RightChord.End = new TrussEnd(trussEnd);
                    }
                    if (plane.RightChord.EndType == TrussProperties.TrussEndCut.DoubleBevel)
                    {
                        segArray.Add((ICollection)DoubleBevelSegments(topRightLocation, bottomRightLocation, refLocationRight));
                    }
                    else
                    {
                        segArray.Add((ICollection)SingleBevelSegments(topRightLocation, bottomRightLocation));
                    }
                }
                else
                {
                    // ChordSegment[1] is the chord's end point, the counterpart of ChordSegment[0]
                    // used for the left end.
                    var teEndPoint = new FPoint(plane.ChordSegment[1].X, plane.ChordSegment[1].Y);
                    var projectedPointLeft = tLineA.PerpPoint(teEndPoint);
                    if (tLineA.PointOn(projectedPointLeft, Units.ToleranceDistance))
                    {
                        var projectedPointRight = tLineB.PerpPoint(teEndPoint);
                        segArray.Add(new LineSeg(projectedPointLeft, projectedPointRight));
                    }
                }
            }


            return true;
        }
        #region Protected Methods

        /// <summary>
        /// Overload for callers that need only the top- and bottom-chord build segments. The side
        /// and end segments from the full overload are discarded, and its result is returned
        /// unchanged.
        /// </summary>
        protected bool GetTCandBCSegs(LineEqArray refLines, out LineSeg tcBuildSeg, out LineSeg bcBuildSeg)
        {
            LineSeg tLeftSeg, tRightSeg, bLeftSeg, bRightSeg, leftEndSeg, rightEndSeg;
            return GetTCandBCSegs(refLines, out tcBuildSeg, out bcBuildSeg, out tLeftSeg, out tRightSeg, out bLeftSeg, out bRightSeg, out leftEndSeg, out rightEndSeg);
        }
        #endregion
    }
}
