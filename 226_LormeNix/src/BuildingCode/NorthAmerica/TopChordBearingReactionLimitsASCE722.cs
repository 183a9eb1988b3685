using System;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Parser for ASCE 722 Table 16 reaction limits
    /// </summary>
    [Serializable]
    public class TopChordBearingReactionLimitsASCE722 : TopChordBearingReactionLimitsASCE
    {
        #region Members

        /// <summary>
        /// The instance
        /// </summary>
        private static TopChordBearingReactionLimitsASCE722 _instance = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="TopChordBearingReactionLimitsASCE722"/> class from being created.
        /// </summary>
        protected TopChordBearingReactionLimitsASCE722()
        {
        }

        #endregion

        #region Deserialization Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="TopChordBearingReactionLimitsASCE722" /> class from being created.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
    private TopChordBearingReactionLimitsASCE722(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Restores the fields written by GetObjectData into a new object that is not the one
            // held in _instance.
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ITopChordReacLimit Instance
        {
            get
            {
                // Created lazily once and shared by all callers. The table data lives in the base
                // class, so this edition returns the same limits as ASCE710.
                if (_instance == null)
                    _instance = new TopChordBearingReactionLimitsASCE722();
                return _instance;
            }
        }

        #endregion


    }
}
