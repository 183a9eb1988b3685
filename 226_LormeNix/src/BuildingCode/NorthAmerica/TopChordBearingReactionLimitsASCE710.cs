using System;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Parser for ASCE 710 Table 10 reaction limits
    /// </summary>
    [Serializable]
    public class TopChordBearingReactionLimitsASCE710 : TopChordBearingReactionLimitsASCE
    {
        #region Members

        /// <summary>
        /// The instance
        /// </summary>
        private static TopChordBearingReactionLimitsASCE710 _instance = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="TopChordBearingReactionLimitsASCE710"/> class from being created.
        /// </summary>
        protected TopChordBearingReactionLimitsASCE710()
          : base()
        {
        }

        #endregion
        #region Deserialization Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="TopChordBearingReactionLimitsASCE710" /> class from being created.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected TopChordBearingReactionLimitsASCE710(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Restores the fields written by GetObjectData. The deserialized object is separate
            // from Instance, because deserialization does not go through the singleton getter.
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
                // Created lazily once and shared by all callers. Each edition keeps its own
                // _instance, so this getter never returns the ASCE722 object.
                if (_instance == null)
                    _instance = new TopChordBearingReactionLimitsASCE710();
                return _instance;
            }
        }

        #endregion


    }
}
