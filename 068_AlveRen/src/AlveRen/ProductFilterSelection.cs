/*
 * Holds a product filter as a protobuf-net message: lists of depths, widths and series names, plus
 * a quantity. The lists are read-only properties created with the object, so they are never null,
 * and deserialization fills them in place rather than replacing them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
namespace AlveRen
{
    [global::System.Serializable, ProtoContract(Name = @"ProductFilterSelection")]
    public class ProductFilterSelection : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// With no setter, protobuf-net adds each repeated entry to this existing list. Merging a
        /// stream into an instance that already has items therefore appends rather than replaces,
        /// and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<double> _depthColl = new global::System.Collections.Generic.List<double>();
        [ProtoMember(1, Name = @"depthColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<double> depthColl
        {
            get { return _depthColl; }
        }

        private readonly global::System.Collections.Generic.List<double> _widthColl = new global::System.Collections.Generic.List<double>();
        [ProtoMember(2, Name = @"widthColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<double> widthColl
        {
            get { return _widthColl; }
        }

        private readonly global::System.Collections.Generic.List<string> _seriesColl = new global::System.Collections.Generic.List<string>();
        [ProtoMember(3, Name = @"seriesColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> seriesColl
        {
            get { return _seriesColl; }
        }

        /// <summary>
        /// A quantity of 0 is the unwritten default. The lists need no default attribute because an
        /// empty list is simply not written.
        /// </summary>
        private int _quantity = default(int);
        [ProtoMember(4, IsRequired = false, Name = @"quantity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
