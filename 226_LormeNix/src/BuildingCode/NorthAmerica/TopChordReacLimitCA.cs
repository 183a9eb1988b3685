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
