using System;
using LormeNix.Modifications;

namespace LormeNix.Truss
{
    /// <summary>
    /// Wrapper class to represent a list of Analog modifications to a truss object
    /// </summary>
    [Serializable]
    public class AnalogModifications
    {
        #region Fields

        private AnalogFixityList analogFixityList;

        #endregion

        #region Properties

        public AnalogFixityList AnalogFixities
        {
            get { return analogFixityList; }
            set 
            { 
                // Null assignments are ignored, so once a list has been set it can never be
                // cleared back to null.
                if (value != null)
                {
                    this.analogFixityList = value;
                }
            }
        }

        #endregion

        #region Constructors

        public AnalogModifications(){}

        /// <summary>
        /// Performs a copy of the modification object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            AnalogModifications newModifications = (AnalogModifications)this.MemberwiseClone();
            // Gives the clone its own copy of the fixity list in place of the reference shared by
            // MemberwiseClone.
            newModifications.AnalogFixities = AnalogFixities == null ? null : (AnalogFixityList)this.AnalogFixities.Clone();
            return newModifications;
        }

        #endregion
    }
}
