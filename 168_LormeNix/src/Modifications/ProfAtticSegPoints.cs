using System;
using LormeNix.Defaults;

namespace LormeNix.Modifications
{
    /// <summary>
    /// This represents the class of points on the Attic profile.
    /// </summary>
    [Serializable]
    public class ProfAtticSegPoints : ICloneable
    {
        #region Private Members
        /// <summary>
        /// Initialize creates two points, which appear to be the segment's start and end.
        /// </summary>
        private AtticPoint[] fSegpoly;
        private AtticProfSegmentTypeEnum segmentType;
        private int iSegment = 0;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets and Sets The AtticFSegpoly
        /// </summary>
        public AtticPoint[] FSegpoly
        {
            get
            {
                return fSegpoly;
            }
            set
            {
                fSegpoly = value;
            }
        }
        /// <summary>
        /// Gets and Sets The AtticProfSegmentType
        /// </summary>
        public AtticProfSegmentTypeEnum SegmentType
        {
            get
            {
                return segmentType;
            }
            set
            {
                segmentType = value;
            }
        }
        
        /// <summary>
        /// Gets and Sets The iSegment 
        /// </summary>
        public int ISegment
        {
            get
            {
                return iSegment;
            }
            set
            {
                iSegment = value;
            }
        }
        #endregion Public Properties

        #region Constructor

        public ProfAtticSegPoints()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            // Gives two non-null, empty points so callers can index 0 and 1 right away.
            FSegpoly = new AtticPoint[2];
            FSegpoly[0] = new AtticPoint();
            FSegpoly[1] = new AtticPoint();

            SegmentType = AtticProfSegmentTypeEnum.VertSegment;
            ISegment = 0;
        }

        #endregion Constructor

        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public virtual object Clone()
        {
            ProfAtticSegPoints clone = (ProfAtticSegPoints)this.MemberwiseClone();
            // Array.Clone is shallow: the new array holds the same AtticPoint objects, so a point
            // edited through one copy also changes in the other.
            clone.fSegpoly = fSegpoly == null ? null : (AtticPoint[])this.fSegpoly.Clone();
            return clone;
        }
        /// <summary>
        /// Copy Method which makes a copy of the passed argument instance to the current instance.
        /// </summary>
        /// <param name="from">Source Profile Attic to Copy</param>
        public virtual void Copy(ProfAtticSegPoints from)
        {
            if (from == null || this == from)
                return;

            this.ISegment = from.ISegment;
            this.SegmentType = from.SegmentType;

            // As in Clone, the array is new but the AtticPoint elements are shared with the
            // source.
            this.FSegpoly = from.FSegpoly == null ? null : (AtticPoint[])from.FSegpoly.Clone();
        }
        #endregion
    }
}
