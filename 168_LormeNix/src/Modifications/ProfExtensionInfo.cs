/*
 * Holds a flat segment index, two two-element arrays (flags and float values), a corner thickness,
 * a front angle and a dropped flag. The constructor runs Initialize to set defaults. Clone makes a
 * new instance and Copy overwrites an existing one, and both give the target its own copies of the
 * two arrays.
 */
using System;
using System.Linq;
namespace LormeNix.Modifications
{
    /// <summary>
    /// To keep ProfExtension flat point space distance.
    /// </summary>
    [Serializable()]
    public  class ProfExtensionInfo : System.ICloneable
    {

        #region Fields
        /// <summary>
        /// Initialize sets this to -1, which no array index can equal.
        /// </summary>
        private int flatSegmentIndex;
        /// <summary>
        /// Initialize creates this array and calHipExtension with length 2, but the setters accept
        /// arrays of any length, or null.
        /// </summary>
        private bool[] bExist;
        private float[] calHipExtension;
        private float cornerThickness;
        private float frontAngle;
        private bool bDropped;
        #endregion

        #region Properties
        public int FlatSegmentIndex
        {
            get { return flatSegmentIndex; }
            set { flatSegmentIndex = value; }
        }
            public bool[] BExist
        {
            get { return bExist; }
            set { bExist = value; }
        }
            public float[] CalHipExtension
        {
            get { return calHipExtension; }
            set { calHipExtension = value; }
        }
           public float CornerThickness
        {
            get { return cornerThickness; }
            set { cornerThickness = value; }
        }
           public float FrontAngle
         {
             get { return frontAngle; }
             set { frontAngle = value; }
         }
           public bool BDropped
           {
               get { return bDropped; }
               set { bDropped = value; }
           }
           #endregion
        public ProfExtensionInfo()
        {
            Initialize();
        }
        #region Instance Initializer

        /// <summary>
        /// Initialize is public, so it can reset an instance after construction. It assigns new
        /// arrays rather than clearing the old ones, so arrays read earlier through the properties
        /// keep their values.
        /// </summary>
        public void Initialize()
        {

            FlatSegmentIndex = -1;
            BExist = new Boolean[2]; 
            CalHipExtension = new Single[2]; 
            CornerThickness = 0;
            FrontAngle = 0;
            BDropped = false;

        }

        #endregion

        #region Implementation
        public virtual object Clone()
        {
            // MemberwiseClone copies the value fields but leaves both arrays shared with this
            // instance, so the next two lines replace them with copies.
            ProfExtensionInfo o = (ProfExtensionInfo)MemberwiseClone();
            o.bExist = (bool[])this.bExist.Clone();
            o.calHipExtension = (float[])this.calHipExtension.Clone();
            return o;
        }
        /// <summary>
        /// Copy returns without change when from is null or is this instance. Otherwise it throws
        /// if either array in from is null.
        /// </summary>
        public virtual void Copy(LormeNix.Modifications.ProfExtensionInfo from)
            {
                // Only attempt to copy if valid
                if ((from == null) || ((System.Object)this == (System.Object)from))
                    return;
                FlatSegmentIndex = from.FlatSegmentIndex;
            CornerThickness = from.CornerThickness;
            FrontAngle = from.FrontAngle;
            BDropped = from.BDropped;

                // Cloning here means later writes to one instance's arrays do not reach the other.
                BExist = (bool[])from.BExist.Clone();
                CalHipExtension = (float[])from.CalHipExtension.Clone();
            }
        #endregion
    }//class
}//namespace
