/*
 * Models a product catalogue as protobuf-net contracts with no logic of their own. The root
 * BCCalcProductBasicData holds two repeated lists: products and inventory schemes. Each product
 * pairs an integer id with an optional display and classification block, an optional engineering
 * block of sizes and limits, and a list of per-locale entries. Each inventory scheme pairs a
 * scheme enum and a locale enum with a list of integer product ids. Values arrive and leave only
 * through the protobuf-net serializer, which maps each ProtoMember tag to a wire field. Each class
 * keeps unrecognised fields in its own extension store, so a decode followed by an encode writes
 * them back.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BCCalcProductBasicProto
{
    [ProtoContract(Name = @"BCCalcProductBasicData")]
    [global::System.Serializable]
    public partial class BCCalcProductBasicData : IExtensible
    {
        /// <summary>
        /// Tag 1 is this field's identity on the wire. Renaming the property is harmless, but
        /// changing the number makes stored payloads show up as unknown data instead of products.
        /// The list is created eagerly and has no setter, so protobuf-net appends decoded items to
        /// it, and a message without this field yields an empty list, never null.
        /// </summary>
        [ProtoMember(1, Name = @"productDataList", DataFormat = DataFormat.Default)]
        public List<BCProductData> productDataList { get; } = new List<BCProductData>();

        /// <summary>
        /// Same pattern as the product list: get-only, never null, and filled by appending during a
        /// decode. Nothing here keeps two scheme entries from describing the same scheme.
        /// </summary>
        [ProtoMember(2, Name = @"inventorySchemeDataList", DataFormat = DataFormat.Default)]
        public List<BCInventorySchemeData> inventorySchemeDataList { get; } = new List<BCInventorySchemeData>();

        /// <summary>
        /// Holds fields whose tags this class does not declare. It stays null until the library
        /// asks for it with createIfMissing true, so a message made only of known fields allocates
        /// nothing here.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Explicit IExtensible implementation. The library helper creates the store in the ref
        /// field on demand and returns it, or returns null when none exists and creation was not
        /// requested.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"BCProductData")]
    [global::System.Serializable]
    public partial class BCProductData : IExtensible
    {
        /// <summary>
        /// The initializer matches the DefaultValue attribute. protobuf-net omits a non-required
        /// member whose value equals that default, so a product with id 0 writes no field 1 and
        /// reads back as 0 only because this initializer also gives 0.
        /// </summary>
        private int _productId = default(int);
        /// <summary>
        /// TwosComplement writes the int as an ordinary varint, so a negative id takes ten bytes on
        /// the wire. Changing the format would change the encoding, and existing data would then
        /// decode differently.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"productId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int productId
        {
            get => _productId;
            set => _productId = value;
        }
        /// <summary>
        /// Null by default, and nothing is written while it is null. Code reading a decoded product
        /// must null-check this block before using it.
        /// </summary>
        private BCUniversalData _universalData = null;
        [ProtoMember(2, IsRequired = false, Name = @"universalData", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BCUniversalData universalData
        {
            get => _universalData;
            set => _universalData = value;
        }
        /// <summary>
        /// Optional engineering block. It stays null unless the incoming message contained tag 3 or
        /// a caller assigns one.
        /// </summary>
        private BCEngineeringUniversalData _engineeringUniversalData = null;
        [ProtoMember(3, IsRequired = false, Name = @"engineeringUniversalData", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BCEngineeringUniversalData engineeringUniversalData
        {
            get => _engineeringUniversalData;
            set => _engineeringUniversalData = value;
        }

        /// <summary>
        /// Repeated per-locale entries. Nothing stops two entries from having the same localeId, so
        /// a lookup by locale has to choose among duplicates itself.
        /// </summary>
        [ProtoMember(4, Name = @"engineeringLocaleDataList", DataFormat = DataFormat.Default)]
        public List<BCEngineeringLocaleData> engineeringLocaleDataList { get; } = new List<BCEngineeringLocaleData>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"BCUniversalData")]
    [global::System.Serializable]
    public partial class BCUniversalData : IExtensible
    {
        /// <summary>
        /// Strings start as "" to match DefaultValue(""). An unset or empty text is therefore not
        /// written and decodes as "" rather than null. The setter stores whatever it is given,
        /// including null.
        /// </summary>
        private string _displayString = "";
        [ProtoMember(1, IsRequired = false, Name = @"displayString", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string displayString
        {
            get => _displayString;
            set => _displayString = value;
        }
        private string _displayStringShort = "";
        [ProtoMember(2, IsRequired = false, Name = @"displayStringShort", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string displayStringShort
        {
            get => _displayStringShort;
            set => _displayStringShort = value;
        }
        /// <summary>
        /// The enum starts at its None member, which matches the attribute. PCT_None is therefore
        /// never written, and an absent field reads back as PCT_None.
        /// </summary>
        private BCCalcProductEnumProto.BCProductClassType _classId = BCCalcProductEnumProto.BCProductClassType.PCT_None;
        /// <summary>
        /// Tags only identify fields and need not be contiguous, so 6 can follow 2. Any new member
        /// must use a number not already taken in this class.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"classId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BCCalcProductEnumProto.BCProductClassType.PCT_None)]
        public BCCalcProductEnumProto.BCProductClassType classId
        {
            get => _classId;
            set => _classId = value;
        }
        /// <summary>
        /// A family id of 0 cannot be told apart on the wire from an unset one, because both are
        /// omitted.
        /// </summary>
        private int _familyId = default(int);
        [ProtoMember(7, IsRequired = false, Name = @"familyId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int familyId
        {
            get => _familyId;
            set => _familyId = value;
        }
        private string _familyName = "";
        [ProtoMember(8, IsRequired = false, Name = @"familyName", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string familyName
        {
            get => _familyName;
            set => _familyName = value;
        }
        private string _typeName = "";
        [ProtoMember(9, IsRequired = false, Name = @"typeName", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string typeName
        {
            get => _typeName;
            set => _typeName = value;
        }
        /// <summary>
        /// This is a plain int. The product list keeps its decoded order, and any sorting by this
        /// value is left to the caller.
        /// </summary>
        private int _sortOrder = default(int);
        [ProtoMember(10, IsRequired = false, Name = @"sortOrder", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int sortOrder
        {
            get => _sortOrder;
            set => _sortOrder = value;
        }
        private string _seriesText = "";
        [ProtoMember(11, IsRequired = false, Name = @"seriesText", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string seriesText
        {
            get => _seriesText;
            set => _seriesText = value;
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"BCEngineeringUniversalData")]
    [global::System.Serializable]
    public partial class BCEngineeringUniversalData : IExtensible
    {
        /// <summary>
        /// Engineering values default to 0.0, which is also the value assumed for an omitted field.
        /// A width of zero and a missing width decode identically.
        /// </summary>
        private double _width = default(double);
        [ProtoMember(1, IsRequired = false, Name = @"width", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double width
        {
            get => _width;
            set => _width = value;
        }
        private double _depth = default(double);
        [ProtoMember(2, IsRequired = false, Name = @"depth", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double depth
        {
            get => _depth;
            set => _depth = value;
        }
        private double _maxLen = default(double);
        [ProtoMember(3, IsRequired = false, Name = @"maxLen", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double maxLen
        {
            get => _maxLen;
            set => _maxLen = value;
        }
        /// <summary>
        /// minMembers and maxMembers are independent ints that both default to 0. No check here
        /// keeps minMembers at or below maxMembers.
        /// </summary>
        private int _minMembers = default(int);
        [ProtoMember(4, IsRequired = false, Name = @"minMembers", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minMembers
        {
            get => _minMembers;
            set => _minMembers = value;
        }
        private int _maxMembers = default(int);
        [ProtoMember(5, IsRequired = false, Name = @"maxMembers", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxMembers
        {
            get => _maxMembers;
            set => _maxMembers = value;
        }
        private double _minimumEndBearing = default(double);
        [ProtoMember(6, IsRequired = false, Name = @"minimumEndBearing", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double minimumEndBearing
        {
            get => _minimumEndBearing;
            set => _minimumEndBearing = value;
        }
        private double _minimumIntBearing = default(double);
        [ProtoMember(7, IsRequired = false, Name = @"minimumIntBearing", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double minimumIntBearing
        {
            get => _minimumIntBearing;
            set => _minimumIntBearing = value;
        }
        private double _flangeDepth = default(double);
        [ProtoMember(8, IsRequired = false, Name = @"flangeDepth", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(double))]
        public double flangeDepth
        {
            get => _flangeDepth;
            set => _flangeDepth = value;
        }
        /// <summary>
        /// Defaults to false, so only a true value produces a field 9 on the wire.
        /// </summary>
        private bool _webStiffenersRequired = default(bool);
        [ProtoMember(9, IsRequired = false, Name = @"webStiffenersRequired", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool webStiffenersRequired
        {
            get => _webStiffenersRequired;
            set => _webStiffenersRequired = value;
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"BCEngineeringLocaleData")]
    [global::System.Serializable]
    public partial class BCEngineeringLocaleData : IExtensible
    {
        /// <summary>
        /// The locale enum has the same type as BCInventorySchemeData.localeId, so both use the
        /// same LT_ values.
        /// </summary>
        private BCCalcProductEnumProto.BCLocaleType _localeId = BCCalcProductEnumProto.BCLocaleType.LT_None;
        [ProtoMember(1, IsRequired = false, Name = @"localeId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BCCalcProductEnumProto.BCLocaleType.LT_None)]
        public BCCalcProductEnumProto.BCLocaleType localeId
        {
            get => _localeId;
            set => _localeId = value;
        }
        private string _codeName = "";
        [ProtoMember(2, IsRequired = false, Name = @"codeName", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string codeName
        {
            get => _codeName;
            set => _codeName = value;
        }
        /// <summary>
        /// Status sits on tag 99 and defaults to PS_NotApplicable. The initializer and the
        /// attribute must name the same member. If they differed, a status equal to the attribute
        /// value would be omitted on write and then come back as the initializer's value on read.
        /// </summary>
        private BCCalcProductEnumProto.BCProductStatus _status = BCCalcProductEnumProto.BCProductStatus.PS_NotApplicable;
        [ProtoMember(99, IsRequired = false, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BCCalcProductEnumProto.BCProductStatus.PS_NotApplicable)]
        public BCCalcProductEnumProto.BCProductStatus status
        {
            get => _status;
            set => _status = value;
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [ProtoContract(Name = @"BCInventorySchemeData")]
    [global::System.Serializable]
    public partial class BCInventorySchemeData : IExtensible
    {
        /// <summary>
        /// The scheme id and locale sit side by side. Nothing enforces that each pair appears only
        /// once across the root's scheme list.
        /// </summary>
        private BCCalcProductEnumProto.BCInventorySchemeType _inventorySchemeId = BCCalcProductEnumProto.BCInventorySchemeType.IST_None;
        [ProtoMember(1, IsRequired = false, Name = @"inventorySchemeId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BCCalcProductEnumProto.BCInventorySchemeType.IST_None)]
        public BCCalcProductEnumProto.BCInventorySchemeType inventorySchemeId
        {
            get => _inventorySchemeId;
            set => _inventorySchemeId = value;
        }
        private BCCalcProductEnumProto.BCLocaleType _localeId = BCCalcProductEnumProto.BCLocaleType.LT_None;
        [ProtoMember(2, IsRequired = false, Name = @"localeId", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(BCCalcProductEnumProto.BCLocaleType.LT_None)]
        public BCCalcProductEnumProto.BCLocaleType localeId
        {
            get => _localeId;
            set => _localeId = value;
        }
        /// <summary>
        /// Repeated int ids, kept in the order they were read. No code here checks that an id
        /// matches any productId in the root product list.
        /// </summary>
        [ProtoMember(3, Name = @"productIdList", DataFormat = DataFormat.TwosComplement)]
        public List<int> productIdList { get; } = new List<int>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }


}
