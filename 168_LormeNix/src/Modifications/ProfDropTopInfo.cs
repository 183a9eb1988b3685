/*
 * Holds drop-top settings for a profile: a flat segment index, an on/off flag, a drop hip
 * thickness and a drop hip angle. All four fields are value types, so the memberwise copy made by
 * Clone is independent of the original, and Copy transfers the same four values into an existing
 * instance.
 */
using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Summary description for ProfDropTopInfo.
    /// </summary>
    [Serializable]
    public class ProfDropTopInfo : ICloneable
    {
        /// <summary>
        /// Starts at -1, while bDropTop starts false and the two floats start at 0.
        /// </summary>
        int flatSegmentIndex = -1;
        public int FlatSegmentIndex
        {
            get { return flatSegmentIndex; }
            set { flatSegmentIndex = value; }
        }

        bool bDropTop;
        public bool BDropTop
        {
            get { return bDropTop; }
            set { bDropTop = value; }
        }

        float dropHipThickness;

        public float DropHipThickness
        {
            get { return dropHipThickness; }
            set { dropHipThickness = value; }
        }

        float dropHipAngle;

        public float DropHipAngle
        {
            get { return dropHipAngle; }
            set { dropHipAngle = value; }
        }

        public ProfDropTopInfo()
        {
        }
        #region ICloneable Members

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void Copy(ProfDropTopInfo from)
        {
            // Returns early when from is null or is this same instance.
            if (from == null || this == from)
                return;

            this.FlatSegmentIndex = from.FlatSegmentIndex;
            this.BDropTop = from.BDropTop;
            this.DropHipThickness = from.DropHipThickness;
            this.DropHipAngle = from.DropHipAngle;
        }

        #endregion
    }
}
