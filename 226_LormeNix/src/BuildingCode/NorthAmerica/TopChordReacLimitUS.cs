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

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
           
        }

        #endregion
    }
}
