using System;
using System.Runtime.Serialization;

using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.BuildingCode.NorthAmerica
{
    [Serializable]
    public partial class TopChordReacLimitCA : ITopChordReacLimit, ISerializable
    {
        /// <summary>
        /// Required by ISerializable for deserialization. It reads nothing from info, so state is
        /// not restored from the stream.
        /// </summary>
        protected TopChordReacLimitCA(SerializationInfo info, StreamingContext context)
        {
        }
        /// <summary>
        /// Kept for jobs saved with this type; its limits are those of the current tables
        /// (TopChordBearingReactionLimitsTPIC2014, as the building codes pick them).
        /// </summary>
        public NAEngineeringInterfaces.ITopChordReacLimitQueryResult GetTCBearingLimit(NAEngineeringInterfaces.ITopChordReacLimitQueryData queryData)
        {
            return TopChordBearingReactionLimitsTPIC2014.Instance.GetTCBearingLimit(queryData);
        }

        #region ISerializable Methods
        /// <summary>
        /// Writes no values into info, so serialized instances carry no state of their own.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion ISerializable Methods
    }
}
