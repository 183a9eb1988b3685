using System;
using Daldaren.Geometry;
using LormeNix.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Member;

namespace Daldaren.Commonwall.Utilities
{
    /// <summary>
    /// Class that allows for relocation from Assembly and Engineering View to Elevation views
    /// </summary>
    [Serializable]
    public class ElevViewTransformer
    {
        /// <summary>
        /// Represent the segment of the Elevation View
        /// </summary>
        private LineSeg refSegment;
        /// <summary>
        /// Represents the lenght difference because Elev Engineering View usually is bigger than the segment
        /// </summary>
        private float startDiff, endDiff;

        /// <summary>
        /// Boolean that indicates whether the direction is flip around y axes
        /// </summary>
        private bool isBackwards;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="refSeg">Segment of the elevation View</param>
        /// <param name="lfSeg">Segment that represents the leftmost point of the Engineering View</param>
        /// <param name="rtSeg">Segment that represents the rightmost point of the Engineering View</param>
        /// <param name="endIsLeft">Boolean that indicates whether the direction is flip around y axes</param>
        public ElevViewTransformer(LineSeg refSeg, LineSeg lfSeg, LineSeg rtSeg, bool endIsLeft)
        {
            // Copied so later changes to the caller's segment do not shift the mapping.
            refSegment = new LineSeg(refSeg);

            LineEq eq = new LineEq(refSeg);
            FPoint leftPt = eq.Project(lfSeg[0]);
            FPoint rightPt = eq.Project(rtSeg[0]);
            // Projections that land on the reference segment count as negative offsets and those
            // outside as positive. The larger of the two then becomes the start overhang, for
            // example -2 and 3 give 3.
            int leftSign = refSeg.PointOn(leftPt) ? -1 : 1;
            int rightSign = refSeg.PointOn(rightPt) ? -1 : 1;
            float leftDist = System.Math.Abs(refSeg[0].Distance(leftPt)) * leftSign;
            float rightDist = System.Math.Abs(refSeg[0].Distance(rightPt)) * rightSign;
            startDiff = leftDist > rightDist ? leftDist : rightDist;

            // The same rule, measured from the segment's end point, gives the end overhang.
            leftPt = eq.Project(lfSeg[1]);
            rightPt = eq.Project(rtSeg[1]);
            leftSign = refSeg.PointOn(leftPt) ? -1 : 1;
            rightSign = refSeg.PointOn(rightPt) ? -1 : 1;
            leftDist = System.Math.Abs(refSeg[1].Distance(leftPt)) * leftSign;
            rightDist = System.Math.Abs(refSeg[1].Distance(rightPt)) * rightSign;
            endDiff = leftDist > rightDist ? leftDist : rightDist;

            isBackwards = endIsLeft;
        }

        /// <summary>
        /// Returns a boolean that indicates whether the direction is flip around y axes
        /// </summary>
        public bool Backwards { get { return isBackwards; } }

        /// <summary>
        /// Relocate a float value from Assembly and Engineering View to Elevation views
        /// </summary>
        /// <param name="x">The value to be relocated</param>
        public float Move(float x)
        {
            // Forward runs from the start overhang, for example x 10 with startDiff 3 gives 7.
            // Backwards mirrors across the segment length after removing the end overhang, so
            // length 100, x 10 and endDiff 3 give 93.
            if (!isBackwards)
                return x - startDiff;
            else
                return refSegment.Length() - (x - endDiff);
        }

        /// <summary>
        /// Relocate a float value from Elevation views to Assembly and Engineering View
        /// </summary>
        /// <param name="x">The value to be relocated</param>
        public float Reverse(float x)
        {
            // Backwards uses the same formula as Move, so only the forward case undoes the shift
            // by adding startDiff.
            if (!isBackwards)
                return x + startDiff;
            else
                return refSegment.Length() - (x - endDiff);
        }

        /// <summary>
        /// Relocate a ComponentJustification value from Assembly and Engineering View to Elevation views
        /// </summary>
        /// <param name="justification">The ComponentJustification to be relocated</param>
        public ComponentJustification Move(ComponentJustification justification)
        {
            // Mirroring the direction swaps inner and outer, and applying it twice gives the
            // original back, so Reverse can reuse Move.
            if (isBackwards)
                return ToggleJustification(justification);
            else
                return justification;
        }

        /// <summary>
        /// Relocate a ComponentJustification value from Elevation views to Assembly and Engineering View
        /// </summary>
        /// <param name="justification">The ComponentJustification to be relocated</param>
        public ComponentJustification Reverse(ComponentJustification justification) { return Move(justification); }

        /// <summary>
        /// Toggle the ComponentJustification value by reverse the direction
        /// </summary>
        /// <param name="justification">The ComponentJustification to be relocated</param>
        private ComponentJustification ToggleJustification(ComponentJustification justification)
        {
            if (justification == ComponentJustification.Inner)
                return ComponentJustification.Outer;

            if (justification == ComponentJustification.Outer)
                return ComponentJustification.Inner;

            //Should only be here if justification is CENTERED
            return justification;
        }
    }
}
