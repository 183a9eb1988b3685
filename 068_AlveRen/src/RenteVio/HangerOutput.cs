/*
 * Reports a hanger against a bearing index as a protobuf-net message, with model and manufacturer
 * as strings and load, uplift and seat-length figures as floats. Values of 0, 0f or empty string
 * equal their defaults and are omitted on write.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace RenteVio
{
    [ProtoContract]
    [Serializable]
    public class HangerOutput : IExtensible
    {
        private int _bearingIndex;
        [ProtoMember(1), DefaultValue(0)]
        public int bearingIndex
        {
            get { return _bearingIndex; }
            set { _bearingIndex = value; }
        }
        private string _model = "";
        [ProtoMember(2), DefaultValue("")]
        public string model
        {
            get { return _model; }
            set { _model = value; }
        }
        /// <summary>
        /// manufacturer is a string here, while HangerModel.Identity holds a Manufacturer enum;
        /// this class does no conversion between the two.
        /// </summary>
        private string _manufacturer = "";
        [ProtoMember(3), DefaultValue("")]
        public string manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        /// <summary>
        /// The capacities and seatLength are float, narrower than the double values in HangerModel.
        /// Assigning one of those doubles here needs an explicit cast and can lose precision.
        /// </summary>
        private float _loadCap;
        [ProtoMember(4), DefaultValue(0f)]
        public float loadCap
        {
            get { return _loadCap; }
            set { _loadCap = value; }
        }
        private float _upliftCap;
        [ProtoMember(5), DefaultValue(0f)]
        public float upliftCap
        {
            get { return _upliftCap; }
            set { _upliftCap = value; }
        }
        private float _seatLength;
        [ProtoMember(6), DefaultValue(0f)]
        public float seatLength
        {
            get { return _seatLength; }
            set { _seatLength = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
