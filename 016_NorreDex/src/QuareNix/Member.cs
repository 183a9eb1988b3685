/*
 * Protocol Buffers contract, serialized with protobuf-net, that describes a member's ranges and
 * capacities as integers: width, height, slope and skew limits, uplift and load values, plus a
 * nested Nailing record. Each integer has a nullable backing field, a getter that returns 0 when
 * unset, and ShouldSerialize and Reset methods, so protobuf-net writes only the fields that were
 * assigned. IExtensible keeps any wire fields this class does not declare in extensionData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace QuareNix
{
    [ProtoContract]
    public class Member : IExtensible
    {
        private IExtension extensionData;
        /// <summary>
        /// Sizes and angles are whole integers, unlike the double inputs in DaltatoHgrMemberIn, so
        /// callers must scale or round before comparing.
        /// </summary>
        private int? _width;
        /// <summary>
        /// Because unset min and max values read as 0, a caller that must tell a missing limit from
        /// a zero limit has to check the ShouldSerialize method rather than the property.
        /// </summary>
        private int? _maxHeight;
        private int? _minHeight;
        private int? _maxSlope;
        private int? _minSlope;
        private int? _maxSkew;
        private int? _minSkew;
        private int? _uplift160;
        private int? _uplift133;
        private int? _load100;
        private int? _load115;
        private int? _load125;
        private int? _load160;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        /// <summary>
        /// Tags run from 1 to 7, then 11 to 16, then 19. Values that arrive under the numbers in
        /// between have no property here and end up in extensionData.
        /// </summary>
        [ProtoMember(1)]
        public int width
        {
            get { return _width.GetValueOrDefault(); }
            set { _width = value; }
        }
        /// <summary>
        /// Setting width to 0 still counts as present and is written; Resetwidth is the only way
        /// back to unset.
        /// </summary>
        public bool ShouldSerializewidth() { return _width.HasValue; }
        public void Resetwidth() { _width = null; }

        [ProtoMember(2)]
        public int maxHeight
        {
            get { return _maxHeight.GetValueOrDefault(); }
            set { _maxHeight = value; }
        }
        public bool ShouldSerializemaxHeight() { return _maxHeight.HasValue; }
        public void ResetmaxHeight() { _maxHeight = null; }

        [ProtoMember(3)]
        public int minHeight
        {
            get { return _minHeight.GetValueOrDefault(); }
            set { _minHeight = value; }
        }
        public bool ShouldSerializeminHeight() { return _minHeight.HasValue; }
        public void ResetminHeight() { _minHeight = null; }

        [ProtoMember(4)]
        public int maxSlope
        {
            get { return _maxSlope.GetValueOrDefault(); }
            set { _maxSlope = value; }
        }
        public bool ShouldSerializemaxSlope() { return _maxSlope.HasValue; }
        public void ResetmaxSlope() { _maxSlope = null; }

        [ProtoMember(5)]
        public int minSlope
        {
            get { return _minSlope.GetValueOrDefault(); }
            set { _minSlope = value; }
        }
        public bool ShouldSerializeminSlope() { return _minSlope.HasValue; }
        public void ResetminSlope() { _minSlope = null; }

        [ProtoMember(6)]
        public int maxSkew
        {
            get { return _maxSkew.GetValueOrDefault(); }
            set { _maxSkew = value; }
        }
        public bool ShouldSerializemaxSkew() { return _maxSkew.HasValue; }
        public void ResetmaxSkew() { _maxSkew = null; }

        [ProtoMember(7)]
        public int minSkew
        {
            get { return _minSkew.GetValueOrDefault(); }
            set { _minSkew = value; }
        }
        public bool ShouldSerializeminSkew() { return _minSkew.HasValue; }
        public void ResetminSkew() { _minSkew = null; }

        /// <summary>
        /// uplift160 and uplift133 are separate stored values under their own tags; the caller
        /// picks which one to read, and nothing here derives one from the other.
        /// </summary>
        [ProtoMember(11)]
        public int uplift160
        {
            get { return _uplift160.GetValueOrDefault(); }
            set { _uplift160 = value; }
        }
        public bool ShouldSerializeuplift160() { return _uplift160.HasValue; }
        public void Resetuplift160() { _uplift160 = null; }
        [ProtoMember(12)]
        public int uplift133
        {
            get { return _uplift133.GetValueOrDefault(); }
            set { _uplift133 = value; }
        }
        public bool ShouldSerializeuplift133() { return _uplift133.HasValue; }
        public void Resetuplift133() { _uplift133 = null; }

        /// <summary>
        /// The four load values are independent fields. None falls back to another when absent, so
        /// an unset load125 reads as 0 even when load100 is set.
        /// </summary>
        [ProtoMember(13)]
        public int load100
        {
            get { return _load100.GetValueOrDefault(); }
            set { _load100 = value; }
        }
        public bool ShouldSerializeload100() { return _load100.HasValue; }
        public void Resetload100() { _load100 = null; }
        [ProtoMember(14)]
        public int load115
        {
            get { return _load115.GetValueOrDefault(); }
            set { _load115 = value; }
        }
        public bool ShouldSerializeload115() { return _load115.HasValue; }
        public void Resetload115() { _load115 = null; }
        [ProtoMember(15)]
        public int load125
        {
            get { return _load125.GetValueOrDefault(); }
            set { _load125 = value; }
        }
        public bool ShouldSerializeload125() { return _load125.HasValue; }
        public void Resetload125() { _load125 = null; }
        [ProtoMember(16)]
        public int load160
        {
            get { return _load160.GetValueOrDefault(); }
            set { _load160 = value; }
        }
        public bool ShouldSerializeload160() { return _load160.HasValue; }
        public void Resetload160() { _load160 = null; }

        /// <summary>
        /// nails has no nullable backing field or ShouldSerialize method. It stays null until it is
        /// assigned or read from the wire, and protobuf-net skips a null member when writing.
        /// </summary>
        [ProtoMember(19)]
        public Nailing nails { get; set; }
    }
}
