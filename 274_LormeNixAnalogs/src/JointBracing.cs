using LormeNix.Defaults;
using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Analogs
{
    /// <summary>
    /// JointBraceInfo populates the structure created in the BP_BraceInfo for a joint to hold information
    /// of diagonal lateral bracing
    /// </summary>
    [Serializable]
    public class JointBracing : ICloneable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the bracing type.
        /// </summary>
        public BracingTypeFlag BracingType
        {
            get { return _bracingType; }
            set { _bracingType = value; }
        }

        /// <summary>
        /// Gets or sets the braces per location.
        /// </summary>
        public int BracesPerLocation 
        {
            get { return _bracesPerLocation; } 
            set { _bracesPerLocation = value; }
        }

        /// <summary>
        /// Gets or sets the status for stabilizer failure.
        /// </summary>
        public bool StabilizerFailed 
        {
            get { return _stabilizerFailed; }
            set { _stabilizerFailed = value; }   
        }

        #endregion

        #region Member Fields

        // This is not equal to braces_used, there is a maximum spacing rule applied at a higher level.
        private BracingTypeFlag _bracingType;
        private int _bracesPerLocation;
        private bool _stabilizerFailed;

        #endregion Member Fields

        #region Cosntructor

        /// <summary>
        /// Bracing details for a joint, starting with no bracing and zero braces per location.
        /// </summary>
        public JointBracing()
        {
            Initialize();
        }

        #endregion

        #region Methods

        public virtual void Initialize()
        {
            BracingType = BracingTypeFlag.BT_NONE;
            BracesPerLocation = 0;
            StabilizerFailed = false;
        }

        /// <summary>
        /// Copy values from another JointBraceInfo
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(JointBracing from)
        {
            // A null source or copying onto itself does nothing.
            if (from == null || this == from)
                return;

            this.BracingType = from.BracingType;
            this.BracesPerLocation = from.BracesPerLocation;
            this.StabilizerFailed = from.StabilizerFailed;
        }

        /// <summary>
        /// Clone this JointBraceInfo
        /// </summary>
        public virtual object Clone()
        {
            // Every field is a value type, so a memberwise copy is fully independent of the
            // original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
