/*
 * Holds counts and measures for a truss layout as plain read-write properties with no checks:
 * chord, brace, bevel, screw, pitch-break and unplated-joint counts, sheathing values, span
 * carried, gable type, jigging origin and creation info. A shallow Clone is also provided.
 */
using System;

using LormeNix.Geometry;
using LormeNix.TrussBase;

namespace LormeNix.Truss
{
    public class Information : IInformation, ICloneable
    {
        /// <summary>
        /// Held as an interface reference; Clone hands the same object to the copy rather than
        /// duplicating it.
        /// </summary>
        private ICreationInfo creationInfo;
        /// <summary>
        /// Stored as a raw byte; the setter enforces no range.
        /// </summary>
        private Byte gableType;
        private Point2D   jiggingOrigin;
        /// <summary>
        /// Counts are plain Int32 with no lower bound, so negative values pass through the setters
        /// unchanged.
        /// </summary>
        private Int32     numberOfBottomChords;
        private Int32     unplatedJoints;
        private Int32     numberOfBraces;
        private Int32     numberOfComplexBevels;
        private Int32     numberOfDoubleBevels;
        private Int32     numberOfPitchBreaks;
        private Int32     numberOfScrews;
        private Int32     numberOfSingleBevels;
        private Int32     numberOfTopChords;
        private Double    sheathingBack;
        private Double    sheathingFront;
        private Double    spanCarried;


        /// <summary>
        /// Sets nothing, so numeric fields start at 0 and creationInfo at null.
        /// </summary>
        public Information()
        {
        }

        public ICreationInfo CreationInfo
        {
            get { return creationInfo; }
            set { creationInfo = value; }
        }

        public Byte GableType
        {
            get { return gableType; }
            set { gableType = value; }
        }

        public Point2D JiggingOrigin
        {
            get { return jiggingOrigin; }
            set { jiggingOrigin = value; }
        }

        public Int32 NumberOfBottomChords
        {
            get { return numberOfBottomChords; }
            set { numberOfBottomChords = value; }
        }

        public Int32 NumberOfBraces
        {
            get { return numberOfBraces; }
            set { numberOfBraces = value; }
        }

        public Int32 NumberOfComplexBevels
        {
            get { return numberOfComplexBevels; }
            set { numberOfComplexBevels = value; }
        }

        public Int32 NumberOfDoubleBevels
        {
            get { return numberOfDoubleBevels; }
            set { numberOfDoubleBevels = value; }
        }

        public Int32 NumberOfPitchBreaks
        {
            get { return numberOfPitchBreaks; }
            set { numberOfPitchBreaks = value; }
        }

        public Int32 NumberOfScrews
        {
            get { return numberOfScrews; }
            set { numberOfScrews = value; }
        }

        public Int32 NumberOfSingleBevels
        {
            get { return numberOfSingleBevels; }
            set { numberOfSingleBevels = value; }
        }

        public Int32 NumberOfTopChords
        {
            get { return numberOfTopChords; }
            set { numberOfTopChords = value; }
        }

        public Double SheathingBack
        {
            get { return sheathingBack; }
            set { sheathingBack = value; }
        }

        public Double SheathingFront
        {
            get { return sheathingFront; }
            set { sheathingFront = value; }
        }

        public Double SpanCarried
        {
            get { return spanCarried; }
            set { spanCarried = value; }
        }

        public Int32 UnplatedJoints
        {
            get { return unplatedJoints; }
            set { unplatedJoints = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this.
        /// </summary>
        public Object Clone()
        {
            // MemberwiseClone copies each field as it stands, so the numbers become independent
            // while CreationInfo stays the same object in both instances.
            return MemberwiseClone();
        }

        #endregion
    }
}
