/*
 * Defines the protobuf-net messages for a wall material list: a WallMaterialList holds five double
 * values and two repeated fields of row messages, one for product rows and one for connector rows.
 * Each row class carries its own defaults through initializers that match its DefaultValue
 * attributes, so values equal to a default are left off the wire and restored by the initializer
 * on reading. The two lists are read-only properties over lists created at construction, so
 * protobuf-net adds items to those lists during deserialization. Unknown fields are preserved
 * through each class's extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WallProductListRow")]
    public partial class WallProductListRow : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The parameterless constructor runs the field initializers, so a new row starts with
        /// plies and quantity at 1 and its strings empty.
        /// </summary>
        public WallProductListRow() {}

        private string _productName = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string productName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        private int _plies = 1;
        /// <summary>
        /// Default 1 rather than 0: a row with plies = 1 writes no field 2, while plies = 0 is
        /// written explicitly. Both read back exactly as they were set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"plies", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)1)]
        public int plies
        {
            get { return _plies; }
            set { _plies = value; }
        }
        private int _quantity = 1;
        /// <summary>
        /// Follows the same rule as plies. A quantity of 1 is implied by a missing field 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"quantity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)1)]
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        private double _length;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"length", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double length
        {
            get { return _length; }
            set { _length = value; }
        }
        private string _description = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// An empty string is not written and reads back as empty, so an empty value and a missing
        /// one cannot be told apart after reading.
        /// </summary>
        private string _lateralConnector = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"lateralConnector", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string lateralConnector
        {
            get { return _lateralConnector; }
            set { _lateralConnector = value; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WallConnectorListRow")]
    public partial class WallConnectorListRow : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This row is independent of WallProductListRow. Its field numbers 1 to 3 are separate,
        /// because protobuf field numbers belong to a single message.
        /// </summary>
        public WallConnectorListRow() {}

        private int _quantity = 1;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"quantity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)1)]
        public int quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        private string _description = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        private ConnectorVendorEnum _manufacturer;
        /// <summary>
        /// DefaultValue names kFastenerSimpson but no initializer sets it, so a new instance holds
        /// the enum's zero value until assigned or read. A value equal to kFastenerSimpson is not
        /// written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ConnectorVendorEnum.kFastenerSimpson)]
        public ConnectorVendorEnum manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"WallMaterialList")]
    public partial class WallMaterialList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both lists exist from construction, so productList and connectorList are never null, and
        /// callers fill them with Add instead of assigning.
        /// </summary>
        public WallMaterialList() {}

        private double _shortCripple;
        /// <summary>
        /// All five doubles default to 0.0, which is not written. A read instance has 0 for any of
        /// them missing from the stream.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"shortCripple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double shortCripple
        {
            get { return _shortCripple; }
            set { _shortCripple = value; }
        }
        private double _shortStud;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"shortStud", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double shortStud
        {
            get { return _shortStud; }
            set { _shortStud = value; }
        }
        private double _shortJack;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"shortJack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double shortJack
        {
            get { return _shortJack; }
            set { _shortJack = value; }
        }
        private double _fireBlocks;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fireBlocks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double fireBlocks
        {
            get { return _fireBlocks; }
            set { _fireBlocks = value; }
        }
        private double _shortThreshold;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"shortThreshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double shortThreshold
        {
            get { return _shortThreshold; }
            set { _shortThreshold = value; }
        }
        /// <summary>
        /// The readonly field with a getter-only property means deserialization appends to this
        /// list. Deserializing into an instance that already has rows adds to them instead of
        /// replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<WallProductListRow> _productList = new global::System.Collections.Generic.List<WallProductListRow>();
        /// <summary>
        /// Has no IsRequired or DefaultValue. Each element is written as its own field-6 entry in
        /// list order, so an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name=@"productList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<WallProductListRow> productList
        {
            get { return _productList; }
        }
        
        private readonly global::System.Collections.Generic.List<WallConnectorListRow> _connectorList = new global::System.Collections.Generic.List<WallConnectorListRow>();
        /// <summary>
        /// Connector rows repeat under tag 7. Their element order is kept on a round trip.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name=@"connectorList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<WallConnectorListRow> connectorList
        {
            get { return _connectorList; }
        }

        /// <summary>
        /// Unknown fields read from a stream are held here and written back out with the message.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
