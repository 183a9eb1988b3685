/*
 * Holds the measurements of a truss's two ends, side by side: overhang length and end type, heel
 * and overall heel heights, seat and butt cuts, and top and bottom chord pitches, plus one span
 * shared by both. All of it is plain get/set state with no checks on range or units.
 * ReverseLeftRight mirrors the truss by swapping each left value with its right partner. AreSame
 * and the single-value Is...Same methods compare floats through Tolerance.IsNearEqual at
 * Tolerance.LargeDistance and the two end types by exact equality. Copy overwrites every field
 * from another instance.
 */
using LormeNix.ModeledTruss.Details;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;

namespace LormeNix.Truss
{
    /// <summary>
    /// Marked [Serializable] without ISerializable, so default serialization writes every private
    /// field below by its name; adding or renaming a field changes what is stored.
    /// </summary>
    [Serializable]
    public class StructureTrussBasics
    {
        private float leftOverhangLength;
        private float rightOverhangLength;
        private float leftHeelHeight;
        private float rightHeelHeight;
        /// <summary>
        /// Both end types start as Birdsmouth here and again in the constructor, so either
        /// assignment alone gives the same default.
        /// </summary>
        private RoofOverhangEndDetailType leftOverhangType = RoofOverhangEndDetailType.Birdsmouth;
        private RoofOverhangEndDetailType rightOverhangType = RoofOverhangEndDetailType.Birdsmouth;
        private float leftSeatCut;
        private float rightSeatCut;
        private float leftButtCut;
        private float rightButtCut;
        private float leftTopChordPitch;
        private float rightTopChordPitch;
        private float leftBottomChordPitch;
        private float rightBottomChordPitch;
        private float leftOverallHeelHeight;
        private float rightOverallHeelHeight;
        /// <summary>
        /// Span has no left or right partner, so ReverseLeftRight leaves it unchanged.
        /// </summary>
        private float span;

        /// <summary>
        /// Sets every float to 0 and both end types to Birdsmouth, the same values the field
        /// initializers give, so two newly built instances start out holding identical values.
        /// </summary>
        public StructureTrussBasics()
        {
            leftOverhangLength = 0.0f;
            rightOverhangLength = 0.0f;
            leftHeelHeight = 0.0f;
            rightHeelHeight = 0.0f;
            leftOverhangType = RoofOverhangEndDetailType.Birdsmouth;
            rightOverhangType = RoofOverhangEndDetailType.Birdsmouth;
            leftSeatCut = 0.0f;
            rightSeatCut = 0.0f;
            leftButtCut = 0.0f;
            rightButtCut = 0.0f;
            leftTopChordPitch = 0.0f;
            rightTopChordPitch = 0.0f;
            leftBottomChordPitch = 0.0f;
            rightBottomChordPitch = 0.0f;
            leftOverallHeelHeight = 0.0f;
            rightOverallHeelHeight = 0.0f;
            span = 0.0f;
        }

        /// <summary>
        /// None of these setters validates its value, so negative or out-of-range numbers are
        /// stored as given and only show up later in comparisons.
        /// </summary>
        public float LeftOverhangLength
        {
            get { return leftOverhangLength; }
            set { leftOverhangLength = value; }
        }

        public float RightOverhangLength
        {
            get { return rightOverhangLength; }
            set { rightOverhangLength = value; }
        }

        public float LeftHeelHeight
        {
            get { return leftHeelHeight; }
            set { leftHeelHeight = value; }
        }

        public float RightHeelHeight
        {
            get { return rightHeelHeight; }
            set { rightHeelHeight = value; }
        }

        public RoofOverhangEndDetailType LeftOverhangType
        {
            get { return leftOverhangType; }
            set { leftOverhangType = value; }
        }

        public RoofOverhangEndDetailType RightOverhangType
        {
            get { return rightOverhangType; }
            set { rightOverhangType = value; }
        }

        public float LeftSeatCut
        {
            get { return leftSeatCut; }
            set { leftSeatCut = value; }
        }

        public float RightSeatCut
        {
            get { return rightSeatCut; }
            set { rightSeatCut = value; }
        }

        public float LeftButtCut
        {
            get { return leftButtCut; }
            set { leftButtCut = value; }
        }

        public float RightButtCut
        {
            get { return rightButtCut; }
            set { rightButtCut = value; }
        }

        /// <summary>
        /// Pitches are compared in AreSame with the same LargeDistance tolerance as the lengths, so
        /// a pitch difference inside that tolerance counts as equal.
        /// </summary>
        public float LeftTopChordPitch
        {
            get { return leftTopChordPitch; }
            set { leftTopChordPitch = value; }
        }

        public float RightTopChordPitch
        {
            get { return rightTopChordPitch; }
            set { rightTopChordPitch = value; }
        }

        public float LeftBottomChordPitch
        {
            get { return leftBottomChordPitch; }
            set { leftBottomChordPitch = value; }
        }

        public float RightBottomChordPitch
        {
            get { return rightBottomChordPitch; }
            set { rightBottomChordPitch = value; }
        }

        public float LeftOverallHeelHeight
        {
            get { return leftOverallHeelHeight; }
            set { leftOverallHeelHeight = value; }
        }

        public float RightOverallHeelHeight
        {
            get { return rightOverallHeelHeight; }
            set { rightOverallHeelHeight = value; }
        }

        public float Span
        {
            get { return span; }
            set { span = value; }
        }

        /// <summary>
        /// This reverses the left to right, so the left is the right and the right is the left.
        /// </summary>
        public void ReverseLeftRight()
        {
            // Each left value is saved before the left fields are overwritten; without these
            // temporaries both ends would end up holding the right side's values. Example: left
            // overhang 12 and right overhang 18 become left 18 and right 12.
            RoofOverhangEndDetailType tmpOverhangType = LeftOverhangType;
            float tempLeftBottomChordPitch = leftBottomChordPitch;
            float tempLeftButtCut = leftButtCut;
            float tempLeftHeelHeight = leftHeelHeight;
            float tempLeftOverallHeelHeight = leftOverallHeelHeight;
            float tempLeftOverhangLength = leftOverhangLength;
            float tempLeftSeatCut = leftSeatCut;
            float tempLeftTopChordPitch = leftTopChordPitch;

            // Writes go straight to the fields, not through the setters, so a subclass cannot
            // intercept the swap.
            this.leftOverhangType = this.rightOverhangType;
            this.leftBottomChordPitch = this.rightBottomChordPitch;
            this.leftButtCut = this.rightButtCut;
            this.leftHeelHeight = this.rightHeelHeight;
            this.leftOverallHeelHeight = this.rightOverallHeelHeight;
            this.leftOverhangLength = this.rightOverhangLength;
            this.leftSeatCut = this.rightSeatCut;
            this.leftTopChordPitch = this.rightTopChordPitch;


            // The saved left values become the right side, completing the swap; calling
            // ReverseLeftRight twice restores the original values.
            this.rightOverhangType = tmpOverhangType;
            this.rightBottomChordPitch = tempLeftBottomChordPitch;
            this.rightButtCut = tempLeftButtCut;
            this.rightHeelHeight = tempLeftHeelHeight;
            this.rightOverallHeelHeight = tempLeftOverallHeelHeight;
            this.rightOverhangLength = tempLeftOverhangLength;
            this.rightSeatCut = tempLeftSeatCut;
            this.rightTopChordPitch = tempLeftTopChordPitch;
        }

        public void CalulateTrussBasicsFromProfilePoints(List<Point2D> topProfilePoints, List<Point2D> bottomProfilePints)
        {

        }

        /// <summary>
        /// Compare the TrussBasics with the given TrussBasics and Returns true if the TrussBasics are same.
        /// </summary>
        public virtual bool AreSame(StructureTrussBasics structureTrussBasics)
        { 
            // A null argument returns false rather than throwing.
            if (structureTrussBasics == null)
                return false;

            // Fields are checked in a fixed order and the method returns at the first mismatch, so
            // only an instance whose every value passes reaches the final true. It is virtual, so
            // a subclass can override it to compare more state.
            if (!Tolerance.IsNearEqual(leftOverhangLength, structureTrussBasics.LeftOverhangLength, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightOverhangLength, structureTrussBasics.RightOverhangLength, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(leftHeelHeight, structureTrussBasics.LeftHeelHeight, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightHeelHeight, structureTrussBasics.RightHeelHeight, Tolerance.LargeDistance))
                return false;

            // End types are enum values and are compared exactly, with no tolerance.
            if (leftOverhangType != structureTrussBasics.LeftOverhangType)
                return false;

            if (rightOverhangType != structureTrussBasics.RightOverhangType)
                return false;

            if (!Tolerance.IsNearEqual(leftSeatCut, structureTrussBasics.LeftSeatCut, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightSeatCut, structureTrussBasics.RightSeatCut, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(leftButtCut, structureTrussBasics.LeftButtCut, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightButtCut, structureTrussBasics.RightButtCut, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(leftTopChordPitch, structureTrussBasics.LeftTopChordPitch, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightTopChordPitch, structureTrussBasics.RightTopChordPitch, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(leftBottomChordPitch, structureTrussBasics.LeftBottomChordPitch, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightBottomChordPitch, structureTrussBasics.RightBottomChordPitch, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(leftOverallHeelHeight, structureTrussBasics.LeftOverallHeelHeight, Tolerance.LargeDistance))
                return false;

            if (!Tolerance.IsNearEqual(rightOverallHeelHeight, structureTrussBasics.RightOverallHeelHeight, Tolerance.LargeDistance))
                return false;

            // Span takes part too. So an instance compared with a reversed copy of itself is the
            // same only if each left value is within tolerance of its right partner.
            if (!Tolerance.IsNearEqual(span, structureTrussBasics.Span, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftOverhangLength are same.
        /// </summary>
        public bool IsLeftOverhangLengthSame(float fLeftOverhangLength)
        {
            // Each single-value check uses the same tolerance as AreSame, so it agrees with the
            // matching step there. Example: IsSpanSame(x) is true exactly when the span step of
            // AreSame would pass for a truss whose span is x.
            if (!Tolerance.IsNearEqual(leftOverhangLength, fLeftOverhangLength, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightOverhangLength are same.
        /// </summary>
        public bool IsRightOverhangLengthSame(float fRightOverhangLength)
        {
            if (!Tolerance.IsNearEqual(rightOverhangLength, fRightOverhangLength, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftHeelHeight are same.
        /// </summary>
        public bool IsLeftHeelHeightSame(float fLeftHeelHeight)
        {
            if (!Tolerance.IsNearEqual(leftHeelHeight, fLeftHeelHeight, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightHeelHeight are same.
        /// </summary>
        public bool IsRightHeelHeightSame(float fRightHeelHeight)
        {
            if (!Tolerance.IsNearEqual(rightHeelHeight, fRightHeelHeight, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        /// Compares this instance's own two heel heights, not another truss's, and is true when
        /// both ends have the same heel height within tolerance.
        /// </summary>
        public bool IsLeftHeelHeightSameAsRightHeelHeight()
        {
            if (!Tolerance.IsNearEqual(leftHeelHeight, rightHeelHeight, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftOverhangType are same.
        /// </summary>
        public bool IsLeftOverhangTypeSame(RoofOverhangEndDetailType comingLeftOverhangType)
        {
            // Exact enum comparison, as in AreSame.
            if (leftOverhangType != comingLeftOverhangType)
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightOverhangType are same.
        /// </summary>
        public bool IsRightOverhangTypeSame(RoofOverhangEndDetailType comingRightOverhangType)
        {
            if (rightOverhangType != comingRightOverhangType)
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftSeatCut are same.
        /// </summary>
        public bool IsLeftSeatCutSame(float fLeftSeatCut)
        {
            if (!Tolerance.IsNearEqual(leftSeatCut, fLeftSeatCut, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightSeatCut are same.
        /// </summary>
        public bool IsRightSeatCutSame(float fRightSeatCut)
        {
            if (!Tolerance.IsNearEqual(rightSeatCut, fRightSeatCut, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftButtCut are same.
        /// </summary>
        public bool IsLeftButtCutSame(float fLeftButtCut)
        {
            if (!Tolerance.IsNearEqual(leftButtCut, fLeftButtCut, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightButtCut are same.
        /// </summary>
        public bool IsRightButtCutSame(float fRightButtCut)
        {
            if (!Tolerance.IsNearEqual(rightButtCut, fRightButtCut, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftTopChordPitch are same.
        /// </summary>
        public bool IsLeftTopChordPitchSame(float fLeftTopChordPitch)
        {
            if (!Tolerance.IsNearEqual(leftTopChordPitch, fLeftTopChordPitch, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightTopChordPitch are same.
        /// </summary>
        public bool IsRightTopChordPitchSame(float fRightTopChordPitch)
        {
            if (!Tolerance.IsNearEqual(rightTopChordPitch, fRightTopChordPitch, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftBottomChordPitch are same.
        /// </summary>
        public bool IsLeftBottomChordPitchSame(float fLeftBottomChordPitch)
        {
            if (!Tolerance.IsNearEqual(leftBottomChordPitch, fLeftBottomChordPitch, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightBottomChordPitch are same.
        /// </summary>
        public bool IsRightBottomChordPitchSame(float fRightBottomChordPitch)
        {
            if (!Tolerance.IsNearEqual(rightBottomChordPitch, fRightBottomChordPitch, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the leftOverallHeelHeight are same.
        /// </summary>
        public bool IsLeftOverallHeelHeightSame(float fLeftOverallHeelHeight)
        {
            if (!Tolerance.IsNearEqual(leftOverallHeelHeight, fLeftOverallHeelHeight, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the rightOverallHeelHeight are same.
        /// </summary>
        public bool IsRightOverallHeelHeightSame(float fRightOverallHeelHeight)
        {
            if (!Tolerance.IsNearEqual(rightOverallHeelHeight, fRightOverallHeelHeight, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        ///  Returns true if the span are same.
        /// </summary>
        public bool IsSpanSame(float fSpan)
        {
            if (!Tolerance.IsNearEqual(span, fSpan, Tolerance.LargeDistance))
                return false;

            return true;
        }

        /// <summary>
        /// Copies the attributes from the TrussBasics specified into this.
        /// </summary>
        /// <param name="from"></param>
        public void Copy(StructureTrussBasics from)
        {
            // A null source or copying onto itself does nothing, so the existing values are kept.
            if (from == null || object.ReferenceEquals(this, from))
                return;

            // Reads the source through its public properties and writes this instance's fields
            // directly, one pair of ends at a time.
            leftOverhangLength = from.LeftOverhangLength;
            rightOverhangLength = from.RightOverhangLength;

            leftHeelHeight = from.LeftHeelHeight;
            rightHeelHeight = from.RightHeelHeight;

            leftOverhangType = from.LeftOverhangType;
            rightOverhangType = from.RightOverhangType;
            
            leftSeatCut = from.LeftSeatCut;
            rightSeatCut = from.RightSeatCut;

            leftButtCut = from.LeftButtCut;
            rightButtCut = from.RightButtCut;

            leftTopChordPitch = from.LeftTopChordPitch;
            rightTopChordPitch = from.RightTopChordPitch;

            leftBottomChordPitch = from.LeftBottomChordPitch;
            rightBottomChordPitch = from.RightBottomChordPitch;

            leftOverallHeelHeight = from.LeftOverallHeelHeight;
            rightOverallHeelHeight = from.RightOverallHeelHeight;

            // Span is copied last, so every field AreSame checks is now taken from the source.
            span = from.Span;
        }
    }
}
