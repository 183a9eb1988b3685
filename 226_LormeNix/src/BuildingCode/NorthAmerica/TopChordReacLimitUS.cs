using System;
using System.Runtime.Serialization;

namespace LormeNix.BuildingCode.NorthAmerica
{
    [Serializable()]
    public class TopChordReacLimitUS : NAEngineeringInterfaces.ITopChordReacLimit, ISerializable
    {
        /// <summary>
        /// The class stores no state, so deserializing reads nothing and GetObjectData writes
        /// nothing.
        /// </summary>
        protected TopChordReacLimitUS(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Kept for jobs saved with this type; its limits are those of the current tables
        /// (TopChordBearingReactionLimitsASCE710, as the building codes pick them).
        /// </summary>
        public NAEngineeringInterfaces.ITopChordReacLimitQueryResult GetTCBearingLimit(NAEngineeringInterfaces.ITopChordReacLimitQueryData queryData)
        {
            return TopChordBearingReactionLimitsASCE710.Instance.GetTCBearingLimit(queryData);
        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
           
        }

        #endregion
    }
}
