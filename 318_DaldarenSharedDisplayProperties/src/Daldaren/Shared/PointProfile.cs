/*
 * Holds one chord result from AtticTrussProfile.BuildProfile: the inside point line, the outside
 * point line, and one area polygon per paired segment. It stores exactly what the constructor
 * receives and hands the same references back through read-only properties. Serialization in both
 * directions is delegated to SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;

namespace Daldaren.Shared
{
    [Serializable]
    public class PointProfile : Daldaren.Interfaces.IPersist, ISerializable
    {
        private PolygonN _insideLine;
        private PolygonN _outsideLine;
        private PolygonN[] _area;

        public PolygonN InsideLine {
            get {
                return _insideLine;
            }
        }
        public PolygonN OutsideLine {
            get {
                return _outsideLine;
            }
        }
        public PolygonN[] Area {
            get {
                return _area;
            }
        }

        public PointProfile(PolygonN insideLine, PolygonN outsideLine, PolygonN[] area) {
            _insideLine = insideLine;
            _outsideLine = outsideLine;
            _area = area;
        }

        #region Serialize / DeSerialize

        /// <summary>
        /// Runtime deserialization constructor; filling the fields is left to
        /// SerializeHelper.DataIn.
        /// </summary>
        private PointProfile(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
