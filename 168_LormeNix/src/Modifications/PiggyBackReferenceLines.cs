/*
 * Holds an on/off switch and five optional LineMember reference lines: butt-cut lines for the left
 * and right top and bottom chords, plus a tail offset line. Initialize, which the constructor
 * calls, turns it off and sets all five lines to null. Clone and Copy both carry over only
 * references, so afterwards the copy and the original refer to the same LineMember objects.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Bearings.Objects;
using LormeNix.Geometry.Objects;
using LormeNix.Parts;
using LormeNix.Bearings.ListObjects;
using LormeNix.Bearings.Objects;

namespace LormeNix.Modifications
{
    [Serializable]
	public class PiggyBackReferenceLines : ICloneable
	{
        #region Fields and Properties

        /// <summary>
        /// Starts false and is set back to false by Initialize.
        /// </summary>
        bool _enabled = false;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        LineMember _leftTopChordButtCutReferenceLine;
        public LineMember LeftTopChordButtCutReferenceLine
        {
            get { return _leftTopChordButtCutReferenceLine; }
            set { _leftTopChordButtCutReferenceLine = value; }
        }

        LineMember _leftBottomChordButtCutReferenceLine;
        public LineMember LeftBottomChordButtCutReferenceLine
        {
            get { return _leftBottomChordButtCutReferenceLine; }
            set { _leftBottomChordButtCutReferenceLine = value; }
        }

        LineMember _rightTopChordButtCutReferenceLine;
        public LineMember RightTopChordButtCutReferenceLine
        {
            get { return _rightTopChordButtCutReferenceLine; }
            set { _rightTopChordButtCutReferenceLine = value; }
        }

        LineMember _rightBottomChordButtCutReferenceLine;
        public LineMember RightBottomChordButtCutReferenceLine
        {
            get { return _rightBottomChordButtCutReferenceLine; }
            set { _rightBottomChordButtCutReferenceLine = value; }
        }

        // Tool Usually used on attic trusses
        LineMember _tailOffsetLineMember;
        public LineMember TailOffsetLineMember
        {
            get { return _tailOffsetLineMember; }
            set { _tailOffsetLineMember = value; }
        }

        #endregion

        #region Public Methods

        public PiggyBackReferenceLines()
        {
            Initialize();
        }

        #endregion

        #region Virtual Methods
        /// <summary>
        /// Virtual and called from the constructor, so an override runs before a derived class's
        /// constructor body. Any of the five lines may be null afterwards, so callers must check
        /// before use.
        /// </summary>
        public virtual void Initialize()
        {
            Enabled = false;
            LeftTopChordButtCutReferenceLine = null;
            LeftBottomChordButtCutReferenceLine = null;
            RightTopChordButtCutReferenceLine = null;
            RightBottomChordButtCutReferenceLine = null;
            TailOffsetLineMember = null;
        }

        #endregion Virtual Methods

        #region IClonable Members

        public virtual object Clone()
        {
            // Shallow: the clone shares all five LineMember objects with this instance.
            return MemberwiseClone();
        }

        /// <summary>
        /// Returns early when from is null or is this same instance.
        /// </summary>
        public virtual void Copy(PiggyBackReferenceLines from)
        {
            if (from == null || this == from)
                return;

            Enabled = from.Enabled;
            // Assigns references, not copies, so a change made to a LineMember through one object
            // shows through the other.
            LeftTopChordButtCutReferenceLine = from.LeftTopChordButtCutReferenceLine;
            LeftBottomChordButtCutReferenceLine = from.LeftBottomChordButtCutReferenceLine;
            RightTopChordButtCutReferenceLine = from.RightTopChordButtCutReferenceLine;
            RightBottomChordButtCutReferenceLine = from.RightBottomChordButtCutReferenceLine;
            TailOffsetLineMember = from.TailOffsetLineMember;
        }
        #endregion IClonable Members
	}
}
