/*
 * Holds one hanger's specification as a protobuf-net message with twelve optional fields and an
 * extension slot. Each property only reads or writes its backing field. Every backing field starts
 * at the value its DefaultValue attribute names. As a result, a new instance and one decoded from
 * a message without that field agree, and protobuf-net can leave fields at their default off the
 * wire.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace QuadeVan
{
    [Serializable, ProtoContract(Name = @"Hanger")]
    public class Hanger : IExtensible
    {
        private string _model = "";
        /// <summary>
        /// Tags 1 to 12 identify the fields on the wire, and renumbering one breaks reading of
        /// messages already stored.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"model"), DefaultValue("")]
        public string model
        {
            get { return _model; }
            set { _model = value; }
        }
        private string _seat = "";
        [ProtoMember(2, IsRequired = false, Name = @"seat"), DefaultValue("")]
        public string seat
        {
            get { return _seat; }
            set { _seat = value; }
        }
        /// <summary>
        /// Dimensions, loads and nail counts are kept as text. Nothing here parses them or checks
        /// units, so any string round-trips unchanged.
        /// </summary>
        private string _width = "";
        [ProtoMember(3, IsRequired = false, Name = @"width"), DefaultValue("")]
        public string width
        {
            get { return _width; }
            set { _width = value; }
        }
        private string _height = "";
        [ProtoMember(4, IsRequired = false, Name = @"height"), DefaultValue("")]
        public string height
        {
            get { return _height; }
            set { _height = value; }
        }
        private string _maxLoad = "";
        [ProtoMember(5, IsRequired = false, Name = @"maxLoad"), DefaultValue("")]
        public string maxLoad
        {
            get { return _maxLoad; }
            set { _maxLoad = value; }
        }
        private string _maxUplift = "";
        [ProtoMember(6, IsRequired = false, Name = @"maxUplift"), DefaultValue("")]
        public string maxUplift
        {
            get { return _maxUplift; }
            set { _maxUplift = value; }
        }
        private string _faceNails = "";
        [ProtoMember(7, IsRequired = false, Name = @"faceNails"), DefaultValue("")]
        public string faceNails
        {
            get { return _faceNails; }
            set { _faceNails = value; }
        }
        private string _tfNails = "";
        [ProtoMember(8, IsRequired = false, Name = @"tfNails"), DefaultValue("")]
        public string tfNails
        {
            get { return _tfNails; }
            set { _tfNails = value; }
        }
        private string _joistNails = "";
        [ProtoMember(9, IsRequired = false, Name = @"joistNails"), DefaultValue("")]
        public string joistNails
        {
            get { return _joistNails; }
            set { _joistNails = value; }
        }
        private string _note = "";
        [ProtoMember(10, IsRequired = false, Name = @"note"), DefaultValue("")]
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }
        /// <summary>
        /// False matches DefaultValue(false), so a flag that stays unset is omitted when
        /// serializing.
        /// </summary>
        private bool _webstiffenerRequired = false;
        [ProtoMember(11, IsRequired = false, Name = @"webstiffenerRequired"), DefaultValue(false)]
        public bool webstiffenerRequired
        {
            get { return _webstiffenerRequired; }
            set { _webstiffenerRequired = value; }
        }
        private string _ici = "";
        [ProtoMember(12, IsRequired = false, Name = @"ici"), DefaultValue("")]
        public string ici
        {
            get { return _ici; }
            set { _ici = value; }
        }
        /// <summary>
        /// Keeps fields read from the stream whose tags this class does not declare, so they
        /// survive a read-then-write round trip.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// The extension object is created lazily. With createIfMissing false this can return null
        /// if nothing has been stored yet.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
