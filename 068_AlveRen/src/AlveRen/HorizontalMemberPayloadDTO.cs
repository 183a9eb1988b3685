/*
 * Defines a protobuf-net message that carries one horizontal structural member between processes
 * or to storage, together with the nested message types it owns. A caller creates an instance,
 * sets its scalar properties, assigns any nested objects, and adds items to its read-only lists;
 * protobuf-net then writes each non-default member under its numeric tag. On reading, protobuf-net
 * builds the instance through its parameterless constructor, so the field initializers supply
 * defaults first. It then overwrites only the fields present in the data and appends list
 * elements. Each message instance keeps its own extension object, so fields with unknown tags
 * survive a read-and-write round trip.
 */
namespace AlveRen
{
    /// <summary>
    /// The contract name is the message name protobuf-net uses for this type. The separate
    /// Serializable attribute marks the class for .NET runtime serialization and has no effect on
    /// the protobuf wire format.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HorizontalMemberPayloadDTO")]
    public class HorizontalMemberPayloadDTO : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net builds an instance through this constructor before it reads any field. The
        /// field initializers below therefore run first and decide what a field holds when the
        /// incoming data leaves it out.
        /// </summary>
        public HorizontalMemberPayloadDTO() { }

        /// <summary>
        /// Each scalar in this class uses the same pattern: an initializer value and a DefaultValue
        /// attribute that match. A value equal to the default is not written, and on reading the
        /// initializer restores it. For example, a slope of 0 takes no bytes on the wire and comes
        /// back as 0.
        /// </summary>
        private float _slope = default(float);
        /// <summary>
        /// Tag 1 identifies this field on the wire, and the Name is only informational. If the tag
        /// number changes, data written earlier will no longer map to this property, so tags must
        /// stay fixed once data exists.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"slope", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
        public float slope
        {
            get { return _slope; }
            set { _slope = value; }
        }
        /// <summary>
        /// The two cantilever flags are separate members. The code does not tie either flag to
        /// spanLengthColl or supportColl, so any agreement between these values is up to whoever
        /// fills the message.
        /// </summary>
        private bool _hasLeftCantilever = default(bool);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"hasLeftCantilever", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool hasLeftCantilever
        {
            get { return _hasLeftCantilever; }
            set { _hasLeftCantilever = value; }
        }
        private bool _hasRightCantilever = default(bool);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"hasRightCantilever", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool hasRightCantilever
        {
            get { return _hasRightCantilever; }
            set { _hasRightCantilever = value; }
        }
        /// <summary>
        /// This list has no setter, so protobuf-net adds the decoded elements to the list that
        /// already exists. Deserializing into a fresh instance gives exactly the values sent.
        /// Merging into an instance that already holds [3.0, 4.5] and receiving the same two values
        /// leaves four entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<double> _spanLengthColl = new global::System.Collections.Generic.List<double>();
        /// <summary>
        /// The attribute does not set IsPacked, so each span length is written as its own entry
        /// under tag 4. The element order in the list is kept on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = @"spanLengthColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<double> spanLengthColl
        {
            get { return _spanLengthColl; }
        }

        /// <summary>
        /// Each Support is written as a nested message under tag 5. The Support type is declared
        /// outside this class, and its contents follow that type's own contract.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Support> _supportColl = new global::System.Collections.Generic.List<Support>();
        [global::ProtoBuf.ProtoMember(5, Name = @"supportColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Support> supportColl
        {
            get { return _supportColl; }
        }

        private readonly global::System.Collections.Generic.List<Notch> _notchColl = new global::System.Collections.Generic.List<Notch>();
        [global::ProtoBuf.ProtoMember(6, Name = @"notchColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Notch> notchColl
        {
            get { return _notchColl; }
        }

        /// <summary>
        /// Hole elements use the nested Hole contract below. A Hole can itself hold further Holes,
        /// so this list may be the root of a tree and not a flat set.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> _holeColl = new global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole>();
        [global::ProtoBuf.ProtoMember(7, Name = @"holeColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> holeColl
        {
            get { return _holeColl; }
        }

        /// <summary>
        /// Tag 51 and tag 50 on the next list sit far from the rest of the numbering. Only the tag
        /// numbers fix the wire layout, so the order in which properties appear in the source makes
        /// no difference. New members must pick a tag that no other member of this class uses.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> _holeRepairColl = new global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole>();
        [global::ProtoBuf.ProtoMember(51, Name = @"holeRepairColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> holeRepairColl
        {
            get { return _holeRepairColl; }
        }

        /// <summary>
        /// NotchRepair elements carry their own location, type and size. This list is separate from
        /// notchColl, and no code here links an entry in one list to an entry in the other.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.NotchRepair> _notchRepairColl = new global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.NotchRepair>();
        [global::ProtoBuf.ProtoMember(50, Name = @"notchRepairColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.NotchRepair> notchRepairColl
        {
            get { return _notchRepairColl; }
        }

        /// <summary>
        /// The three load lists share the element type Load. Only their tags (8, 9 and 11) decide
        /// which list a decoded Load lands in, so a Load that is moved between lists changes
        /// meaning without changing shape.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Load> _trapezoidalLoadColl = new global::System.Collections.Generic.List<Load>();
        [global::ProtoBuf.ProtoMember(8, Name = @"trapezoidalLoadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Load> trapezoidalLoadColl
        {
            get { return _trapezoidalLoadColl; }
        }

        private readonly global::System.Collections.Generic.List<Load> _distributedLoadColl = new global::System.Collections.Generic.List<Load>();
        [global::ProtoBuf.ProtoMember(9, Name = @"distributedLoadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Load> distributedLoadColl
        {
            get { return _distributedLoadColl; }
        }

        private readonly global::System.Collections.Generic.List<Load> _concentratedLoadColl = new global::System.Collections.Generic.List<Load>();
        [global::ProtoBuf.ProtoMember(11, Name = @"concentratedLoadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Load> concentratedLoadColl
        {
            get { return _concentratedLoadColl; }
        }

        /// <summary>
        /// The field starts as default(FloorPerformance), and the DefaultValue attribute uses the
        /// same expression. A value equal to that default is left off the wire and comes back from
        /// the initializer.
        /// </summary>
        private FloorPerformance _floorPerformance = default(FloorPerformance);
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"floorPerformance", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(FloorPerformance))]
        public FloorPerformance floorPerformance
        {
            get { return _floorPerformance; }
            set { _floorPerformance = value; }
        }
        /// <summary>
        /// fullySupported and hasLongBearing are plain flags that default to false. A false value
        /// is not written, and a message without the field reads back as false.
        /// </summary>
        private bool _fullySupported = default(bool);
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"fullySupported", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool fullySupported
        {
            get { return _fullySupported; }
            set { _fullySupported = value; }
        }
        private bool _hasLongBearing = default(bool);
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"hasLongBearing", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool hasLongBearing
        {
            get { return _hasLongBearing; }
            set { _hasLongBearing = value; }
        }
        /// <summary>
        /// The member length is stored separately from spanLengthColl. Nothing in this class adds
        /// up the spans or checks them against this value.
        /// </summary>
        private double _length = default(double);
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"length", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
        public double length
        {
            get { return _length; }
            set { _length = value; }
        }
        /// <summary>
        /// modifiedProductData starts as null, and a null reference is not written. A message that
        /// omits tag 17 therefore reads back with null here, so consumers must handle the null
        /// case.
        /// </summary>
        private ModifiedProductData _modifiedProductData = null;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"modifiedProductData", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public ModifiedProductData modifiedProductData
        {
            get { return _modifiedProductData; }
            set { _modifiedProductData = value; }
        }
        /// <summary>
        /// DeflectionCriteriaHorizontalMember is a class, so default() here is null. The nested
        /// criteria object does not exist until a caller assigns one or the incoming data contains
        /// tag 18.
        /// </summary>
        private HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember _deflectionCriteriaHorizontalMember = default(HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember);
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"deflectionCriteriaHorizontalMember", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember))]
        public HorizontalMemberPayloadDTO.DeflectionCriteriaHorizontalMember deflectionCriteriaHorizontalMember
        {
            get { return _deflectionCriteriaHorizontalMember; }
            set { _deflectionCriteriaHorizontalMember = value; }
        }
        /// <summary>
        /// The identifier is a raw byte array, written as a length-delimited field. This code does
        /// not check its length or content. Because null is the declared default, an unassigned
        /// GUID adds nothing to the output.
        /// </summary>
        private byte[] _GUID = default(byte[]);
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// This field is also null by default, because HorizontalBracingDetails is a class. Its own
        /// defaults, such as BRACED_AT_MEMBER_ENDS, only apply once an instance of it exists.
        /// </summary>
        private HorizontalMemberPayloadDTO.HorizontalBracingDetails _horizontalBracingDetails = default(HorizontalMemberPayloadDTO.HorizontalBracingDetails);
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"horizontalBracingDetails", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(HorizontalMemberPayloadDTO.HorizontalBracingDetails))]
        public HorizontalMemberPayloadDTO.HorizontalBracingDetails horizontalBracingDetails
        {
            get { return _horizontalBracingDetails; }
            set { _horizontalBracingDetails = value; }
        }
        /// <summary>
        /// The flag and bestSubroutineInput below are independent fields. Setting the flag does not
        /// create the input object, and an input object can be present while the flag is false.
        /// </summary>
        private bool _allowRunBestSubroutine = default(bool);
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"allowRunBestSubroutine", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool allowRunBestSubroutine
        {
            get { return _allowRunBestSubroutine; }
            set { _allowRunBestSubroutine = value; }
        }
        /// <summary>
        /// This field stays null until it is assigned. When it is null, nothing under tag 27 is
        /// written.
        /// </summary>
        private HorizontalMemberPayloadDTO.BestSubroutineInputData _bestSubroutineInput = default(HorizontalMemberPayloadDTO.BestSubroutineInputData);
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"bestSubroutineInput", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(HorizontalMemberPayloadDTO.BestSubroutineInputData))]
        public HorizontalMemberPayloadDTO.BestSubroutineInputData bestSubroutineInput
        {
            get { return _bestSubroutineInput; }
            set { _bestSubroutineInput = value; }
        }
        /// <summary>
        /// The property name is all lowercase, unlike the type. Only tag 28 matters for the wire
        /// format, so renaming the property would not affect data already stored.
        /// </summary>
        private ConstructionDetails _constructiondetails = default(ConstructionDetails);
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"constructiondetails", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(ConstructionDetails))]
        public ConstructionDetails constructiondetails
        {
            get { return _constructiondetails; }
            set { _constructiondetails = value; }
        }
        /// <summary>
        /// EndCut is null until assigned. Once an EndCut exists, its SquareCut field starts at
        /// SQUARE_CUT and not at the enum's zero value.
        /// </summary>
        private HorizontalMemberPayloadDTO.EndCut _endCut = default(HorizontalMemberPayloadDTO.EndCut);
        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"endCut", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(HorizontalMemberPayloadDTO.EndCut))]
        public HorizontalMemberPayloadDTO.EndCut endCut
        {
            get { return _endCut; }
            set { _endCut = value; }
        }
        /// <summary>
        /// These two display flags are stored independently. This class does not prevent both from
        /// being true at the same time.
        /// </summary>
        private bool _showReactionsAsTotal = default(bool);
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"showReactionsAsTotal", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool showReactionsAsTotal
        {
            get { return _showReactionsAsTotal; }
            set { _showReactionsAsTotal = value; }
        }
        private bool _showReactionsInLineal = default(bool);
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"showReactionsInLineal", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
        public bool showReactionsInLineal
        {
            get { return _showReactionsInLineal; }
            set { _showReactionsInLineal = value; }
        }
        /// <summary>
        /// The initializer and the DefaultValue both name OUT_TO_OUT, so that mode is left off the
        /// wire and restored on read. Any other mode is written explicitly. The two must stay
        /// identical; otherwise a value equal to the attribute would be skipped on write and
        /// replaced by the initializer on read.
        /// </summary>
        private BearingInputModeEnum _bearingInputMode = BearingInputModeEnum.OUT_TO_OUT;
        [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name = @"bearingInputMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(BearingInputModeEnum.OUT_TO_OUT)]
        public BearingInputModeEnum bearingInputMode
        {
            get { return _bearingInputMode; }
            set { _bearingInputMode = value; }
        }
        /// <summary>
        /// SideLoadConnection elements are written as nested messages under tag 33. As with the
        /// other read-only lists, reading appends to the existing contents.
        /// </summary>
        private readonly global::System.Collections.Generic.List<SideLoadConnection> _sideLoadConnectionColl = new global::System.Collections.Generic.List<SideLoadConnection>();
        [global::ProtoBuf.ProtoMember(33, Name = @"sideLoadConnectionColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<SideLoadConnection> sideLoadConnectionColl
        {
            get { return _sideLoadConnectionColl; }
        }

        /// <summary>
        /// hipAngle is stored as given. This class does not convert it or check its range.
        /// </summary>
        private double _hipAngle = default(double);
        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"hipAngle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
        public double hipAngle
        {
            get { return _hipAngle; }
            set { _hipAngle = value; }
        }
        /// <summary>
        /// This field holds any fields read from the wire whose tags this class does not declare,
        /// so they are written back out unchanged. It stays null until protobuf-net asks for it
        /// with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This explicit interface method delegates to Extensible.GetExtensionObject, passing the
        /// field by reference. That lets the helper create and store the extension object only when
        /// it is first needed.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

        /// <summary>
        /// Hole describes one opening by position, size, shape and reference sides. Its holeGrpColl
        /// lets a Hole contain child Holes of the same type.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Hole")]
        public class Hole : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Only the numeric values 0 and 1 are used on the wire. The names matter only where
            /// protobuf-net produces a schema.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"HoleOrientationEnum")]
            public enum HoleOrientationEnum
            {

                [global::ProtoBuf.ProtoEnum(Name = @"VERTICAL", Value = 0)]
                VERTICAL = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"HORIZONTAL", Value = 1)]
                HORIZONTAL = 1
            }

            /// <summary>
            /// The ten shape values are distinct on the wire even where the names look alike. For
            /// example, RECTANGULAR is 0 and Rectangle is 6, and CIRCULAR is 1 while Circle is 5.
            /// Code that switches on shape must list each value it accepts.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"HoleShapeEnum")]
            public enum HoleShapeEnum
            {

                [global::ProtoBuf.ProtoEnum(Name = @"RECTANGULAR", Value = 0)]
                RECTANGULAR = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"CIRCULAR", Value = 1)]
                CIRCULAR = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"OBROUND", Value = 2)]
                OBROUND = 2,
                [global::ProtoBuf.ProtoEnum(Name = @"ROUNDED_RECTANGULAR", Value = 3)]
                ROUNDED_RECTANGULAR = 3,
                [global::ProtoBuf.ProtoEnum(Name = @"ExactHemiElps", Value = 4)]
                ExactHemiElps = 4,
                [global::ProtoBuf.ProtoEnum(Name = @"Circle", Value = 5)]
                Circle = 5,
                [global::ProtoBuf.ProtoEnum(Name = @"Rectangle", Value = 6)]
                Rectangle = 6,
                [global::ProtoBuf.ProtoEnum(Name = @"RoundedLine", Value = 7)]
                RoundedLine = 7,
                [global::ProtoBuf.ProtoEnum(Name = @"RoundedRectangle", Value = 8)]
                RoundedRectangle = 8,
                [global::ProtoBuf.ProtoEnum(Name = @"Stadium", Value = 9)]
                Stadium = 9
            }

            /// <summary>
            /// BOTTOM is both the zero value and the default of vertReference, so a
            /// bottom-referenced hole writes nothing for tag 12.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"HoleVerticalReference")]
            public enum HoleVerticalReference
            {

                [global::ProtoBuf.ProtoEnum(Name = @"BOTTOM", Value = 0)]
                BOTTOM = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"CENTER", Value = 1)]
                CENTER = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"TOP", Value = 2)]
                TOP = 2
            }

            /// <summary>
            /// As with the outer class, field initializers run here before deserialization. That
            /// gives orientation its HORIZONTAL default even when tag 9 is absent.
            /// </summary>
            public Hole() { }

            /// <summary>
            /// Both an empty id and a null id produce no bytes on the wire, because "" is the
            /// declared default and nulls are not written. Either way, the value reads back as ""
            /// from the initializer.
            /// </summary>
            private string _id = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
            public string id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// center, width, Height and elevation are plain numbers. This class does not check
            /// that they are positive or fit within the member, and it does not state their units.
            /// </summary>
            private double _center = default(double);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"center", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double center
            {
                get { return _center; }
                set { _center = value; }
            }
            private double _width = default(double);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double width
            {
                get { return _width; }
                set { _width = value; }
            }
            private double _Height = default(double);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double Height
            {
                get { return _Height; }
                set { _Height = value; }
            }
            /// <summary>
            /// The default shape is RECTANGULAR, which is 0. Any other shape is written explicitly
            /// under tag 5.
            /// </summary>
            private HorizontalMemberPayloadDTO.Hole.HoleShapeEnum _shape = HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.RECTANGULAR;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"shape", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.RECTANGULAR)]
            public HorizontalMemberPayloadDTO.Hole.HoleShapeEnum shape
            {
                get { return _shape; }
                set { _shape = value; }
            }
            /// <summary>
            /// description follows the same rule as id: null and "" both round-trip as "".
            /// </summary>
            private string _description = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
            public string description
            {
                get { return _description; }
                set { _description = value; }
            }
            private double _elevation = default(double);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"elevation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double elevation
            {
                get { return _elevation; }
                set { _elevation = value; }
            }
            /// <summary>
            /// Each Hole carries its own GUID, separate from the outer member's GUID. Null means no
            /// identifier is written.
            /// </summary>
            private byte[] _GUID = default(byte[]);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
            public byte[] GUID
            {
                get { return _GUID; }
                set { _GUID = value; }
            }
            /// <summary>
            /// The default here is HORIZONTAL (1), not the enum's zero value. So a horizontal hole
            /// writes nothing, while a VERTICAL hole (0) is written explicitly as 0. The
            /// initializer is what turns an absent tag back into HORIZONTAL.
            /// </summary>
            private HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum _orientation = HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.HORIZONTAL;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"orientation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.HORIZONTAL)]
            public HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum orientation
            {
                get { return _orientation; }
                set { _orientation = value; }
            }
            /// <summary>
            /// rightReference is a flag stored independently of center. The class does not itself
            /// reinterpret center from one end or the other.
            /// </summary>
            private bool _rightReference = default(bool);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"rightReference", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
            public bool rightReference
            {
                get { return _rightReference; }
                set { _rightReference = value; }
            }
            /// <summary>
            /// The list holds Holes of the same type, so nesting can go any number of levels deep.
            /// Serializing walks each child in turn, and this class sets no depth limit.
            /// </summary>
            private readonly global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> _holeGrpColl = new global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole>();
            [global::ProtoBuf.ProtoMember(11, Name = @"holeGrpColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<HorizontalMemberPayloadDTO.Hole> holeGrpColl
            {
                get { return _holeGrpColl; }
            }

            /// <summary>
            /// Together with elevation, this enum records which edge the vertical position is
            /// measured from. This class does not convert between the three references.
            /// </summary>
            private HorizontalMemberPayloadDTO.Hole.HoleVerticalReference _vertReference = HorizontalMemberPayloadDTO.Hole.HoleVerticalReference.BOTTOM;
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"vertReference", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.Hole.HoleVerticalReference.BOTTOM)]
            public HorizontalMemberPayloadDTO.Hole.HoleVerticalReference vertReference
            {
                get { return _vertReference; }
                set { _vertReference = value; }
            }
            /// <summary>
            /// Each Hole keeps its own store of unknown fields, separate from the one on the outer
            /// message.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// NotchRepair records one notch repair: where it is, from which end, on which flange, what
        /// kind of cut, and how deep and long it is.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"NotchRepair")]
        public class NotchRepair : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TOP_FLANGE (0), BOTTOM_FLANGE (1) and Bottom (2) are three separate wire values.
            /// Code reading flange has to treat BOTTOM_FLANGE and Bottom as different cases unless
            /// it maps them itself.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"NotchFlange")]
            public enum NotchFlange
            {

                [global::ProtoBuf.ProtoEnum(Name = @"TOP_FLANGE", Value = 0)]
                TOP_FLANGE = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"BOTTOM_FLANGE", Value = 1)]
                BOTTOM_FLANGE = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"Bottom", Value = 2)]
                Bottom = 2
            }

            /// <summary>
            /// TOP_CUT, SIDE_CUT and Side encode as 0, 1 and 2. As with the flange values, SIDE_CUT
            /// and Side do not compare equal.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"NotchType")]
            public enum NotchType
            {

                [global::ProtoBuf.ProtoEnum(Name = @"TOP_CUT", Value = 0)]
                TOP_CUT = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"SIDE_CUT", Value = 1)]
                SIDE_CUT = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"Side", Value = 2)]
                Side = 2
            }

            /// <summary>
            /// The initializers run in this constructor, so flange and type start at their zero
            /// values.
            /// </summary>
            public NotchRepair() { }

            private byte[] _GUID = default(byte[]);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
            public byte[] GUID
            {
                get { return _GUID; }
                set { _GUID = value; }
            }
            /// <summary>
            /// TwosComplement writes the int as a plain varint. A negative tag therefore takes ten
            /// bytes on the wire, while small positive values take one or two.
            /// </summary>
            private int _tag = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"tag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
            public int tag
            {
                get { return _tag; }
                set { _tag = value; }
            }
            private string _description = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
            public string description
            {
                get { return _description; }
                set { _description = value; }
            }
            /// <summary>
            /// location and rightReference work together to place the repair along the member. This
            /// class does not apply that interpretation itself.
            /// </summary>
            private double _location = default(double);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double location
            {
                get { return _location; }
                set { _location = value; }
            }
            private bool _rightReference = default(bool);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"rightReference", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
            public bool rightReference
            {
                get { return _rightReference; }
                set { _rightReference = value; }
            }
            /// <summary>
            /// TOP_FLANGE is both the default and 0, so a top-flange repair writes nothing for tag
            /// 6.
            /// </summary>
            private HorizontalMemberPayloadDTO.NotchRepair.NotchFlange _flange = HorizontalMemberPayloadDTO.NotchRepair.NotchFlange.TOP_FLANGE;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"flange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.NotchRepair.NotchFlange.TOP_FLANGE)]
            public HorizontalMemberPayloadDTO.NotchRepair.NotchFlange flange
            {
                get { return _flange; }
                set { _flange = value; }
            }
            private HorizontalMemberPayloadDTO.NotchRepair.NotchType _type = HorizontalMemberPayloadDTO.NotchRepair.NotchType.TOP_CUT;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.NotchRepair.NotchType.TOP_CUT)]
            public HorizontalMemberPayloadDTO.NotchRepair.NotchType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// depth and length default to 0 and are not checked against the member's own
            /// dimensions.
            /// </summary>
            private double _depth = default(double);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"depth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double depth
            {
                get { return _depth; }
                set { _depth = value; }
            }
            private double _length = default(double);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"length", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double length
            {
                get { return _length; }
                set { _length = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// EndCut holds the end cut choices and two numeric values. The class only carries these
        /// values and computes nothing from them.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EndCut")]
        public class EndCut : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// None is the last value (2), not 0. So choosing None writes the field explicitly,
            /// while CONNECTOR_ATTACHMENT, the default, writes nothing.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"BirdsMouthCutEnum")]
            public enum BirdsMouthCutEnum
            {

                [global::ProtoBuf.ProtoEnum(Name = @"CONNECTOR_ATTACHMENT", Value = 0)]
                CONNECTOR_ATTACHMENT = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"BIRDS_MOUTH_CUT", Value = 1)]
                BIRDS_MOUTH_CUT = 1,
                [global::ProtoBuf.ProtoEnum(Name=@"None", Value=2)]
                None = 2,
            }

            /// <summary>
            /// This enum puts None at 2, after its two cut types, as BirdsMouthCutEnum does.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"SquareCutEnum")]
            public enum SquareCutEnum
            {

                [global::ProtoBuf.ProtoEnum(Name = @"PLUMB_CUT", Value = 0)]
                PLUMB_CUT = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"SQUARE_CUT", Value = 1)]
                SQUARE_CUT = 1,
                [global::ProtoBuf.ProtoEnum(Name=@"None", Value=2)]
                None = 2,
            }

            public EndCut() { }

            /// <summary>
            /// The default is SQUARE_CUT (1), not PLUMB_CUT (0). So a plumb cut is written as an
            /// explicit 0, and a message without tag 1 reads back as SQUARE_CUT.
            /// </summary>
            private HorizontalMemberPayloadDTO.EndCut.SquareCutEnum _SquareCut = HorizontalMemberPayloadDTO.EndCut.SquareCutEnum.SQUARE_CUT;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"SquareCut", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.EndCut.SquareCutEnum.SQUARE_CUT)]
            public HorizontalMemberPayloadDTO.EndCut.SquareCutEnum SquareCut
            {
                get { return _SquareCut; }
                set { _SquareCut = value; }
            }
            /// <summary>
            /// CONNECTOR_ATTACHMENT is both the default and 0, so it is never written.
            /// </summary>
            private HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum _BirdsMouthCut = HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum.CONNECTOR_ATTACHMENT;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"BirdsMouthCut", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum.CONNECTOR_ATTACHMENT)]
            public HorizontalMemberPayloadDTO.EndCut.BirdsMouthCutEnum BirdsMouthCut
            {
                get { return _BirdsMouthCut; }
                set { _BirdsMouthCut = value; }
            }
            /// <summary>
            /// FacialDepth and CalcLength are stored values only. Nothing in this class derives
            /// CalcLength from FacialDepth or from the member length.
            /// </summary>
            private double _FacialDepth = default(double);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"FacialDepth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double FacialDepth
            {
                get { return _FacialDepth; }
                set { _FacialDepth = value; }
            }
            private double _CalcLength = default(double);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"CalcLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(double))]
            public double CalcLength
            {
                get { return _CalcLength; }
                set { _CalcLength = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// BestSubroutineInputData holds five lists. Any match between them by index depends on the
        /// code that fills them, because this class does not keep their lengths equal.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BestSubroutineInputData")]
        public class BestSubroutineInputData : global::ProtoBuf.IExtensible
        {
            public BestSubroutineInputData() { }

            /// <summary>
            /// Like the other get-only lists, depthColl and OCS_Width receive decoded values by
            /// appending, so reusing an instance for a second read adds to the earlier contents.
            /// </summary>
            private readonly global::System.Collections.Generic.List<double> _depthColl = new global::System.Collections.Generic.List<double>();
            [global::ProtoBuf.ProtoMember(1, Name = @"depthColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<double> depthColl
            {
                get { return _depthColl; }
            }

            private readonly global::System.Collections.Generic.List<double> _OCS_Width = new global::System.Collections.Generic.List<double>();
            [global::ProtoBuf.ProtoMember(2, Name = @"OCS_Width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<double> OCS_Width
            {
                get { return _OCS_Width; }
            }

            /// <summary>
            /// Series names are written one string per entry under tag 3, in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _seriesColl = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(3, Name = @"seriesColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> seriesColl
            {
                get { return _seriesColl; }
            }

            /// <summary>
            /// quantityColl and idColl use plain varint encoding, so negative entries cost ten
            /// bytes each.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _quantityColl = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name = @"quantityColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> quantityColl
            {
                get { return _quantityColl; }
            }

            private readonly global::System.Collections.Generic.List<int> _idColl = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name = @"idColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> idColl
            {
                get { return _idColl; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Each of the five criteria is a separate DeflectionCriteria value, and each is left off
        /// the wire while it equals its default. The second-plane criterion has no cantilever
        /// counterpart here.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DeflectionCriteriaHorizontalMember")]
        public class DeflectionCriteriaHorizontalMember : global::ProtoBuf.IExtensible
        {
            public DeflectionCriteriaHorizontalMember() { }

            private DeflectionCriteria _spanLiveLoadDeflection = default(DeflectionCriteria);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"spanLiveLoadDeflection", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(DeflectionCriteria))]
            public DeflectionCriteria spanLiveLoadDeflection
            {
                get { return _spanLiveLoadDeflection; }
                set { _spanLiveLoadDeflection = value; }
            }
            private DeflectionCriteria _cantileverLiveLoadDeflection = default(DeflectionCriteria);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cantileverLiveLoadDeflection", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(DeflectionCriteria))]
            public DeflectionCriteria cantileverLiveLoadDeflection
            {
                get { return _cantileverLiveLoadDeflection; }
                set { _cantileverLiveLoadDeflection = value; }
            }
            private DeflectionCriteria _spanTotalLoadDeflection = default(DeflectionCriteria);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"spanTotalLoadDeflection", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(DeflectionCriteria))]
            public DeflectionCriteria spanTotalLoadDeflection
            {
                get { return _spanTotalLoadDeflection; }
                set { _spanTotalLoadDeflection = value; }
            }
            private DeflectionCriteria _cantileverTotalLoadDeflection = default(DeflectionCriteria);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"cantileverTotalLoadDeflection", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(DeflectionCriteria))]
            public DeflectionCriteria cantileverTotalLoadDeflection
            {
                get { return _cantileverTotalLoadDeflection; }
                set { _cantileverTotalLoadDeflection = value; }
            }
            private DeflectionCriteria _spanTotalLoadDeflection2ndPlane = default(DeflectionCriteria);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"spanTotalLoadDeflection2ndPlane", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(DeflectionCriteria))]
            public DeflectionCriteria spanTotalLoadDeflection2ndPlane
            {
                get { return _spanTotalLoadDeflection2ndPlane; }
                set { _spanTotalLoadDeflection2ndPlane = value; }
            }
            /// <summary>
            /// Tag 100 is well apart from tags 1 to 5. That leaves room for more criteria without
            /// reusing the number of any existing field.
            /// </summary>
            private byte[] _GUID = default(byte[]);
            [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name = @"GUID", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
            public byte[] GUID
            {
                get { return _GUID; }
                set { _GUID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// HorizontalBracingDetails records the unbraced lengths and bracing types for the top and
        /// bottom edges, plus where the bracing data came from.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HorizontalBracingDetails")]
        public class HorizontalBracingDetails : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// BRACING_SOURCE_UNKNOWN is the zero value and the default, so a message that omits
            /// tag 3 reads back as unknown.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"BracingSourceEnum")]
            public enum BracingSourceEnum
            {

                [global::ProtoBuf.ProtoEnum(Name = @"BRACING_SOURCE_UNKNOWN", Value = 0)]
                BRACING_SOURCE_UNKNOWN = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"BRACING_SOURCE_GEOMETRY", Value = 1)]
                BRACING_SOURCE_GEOMETRY = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"BRACING_SOURCE_USER", Value = 2)]
                BRACING_SOURCE_USER = 2
            }

            /// <summary>
            /// There are seven bracing types, numbered 0 to 6. BRACED_AT_MEMBER_ENDS (2), not value
            /// 0, is the default for both edges.
            /// </summary>
            [global::ProtoBuf.ProtoContract(Name = @"MemberBracingType")]
            public enum MemberBracingType
            {

                [global::ProtoBuf.ProtoEnum(Name = @"BRACED_AT_ALL_SUPPORTS", Value = 0)]
                BRACED_AT_ALL_SUPPORTS = 0,
                [global::ProtoBuf.ProtoEnum(Name = @"FULLY_BRACED", Value = 1)]
                FULLY_BRACED = 1,
                [global::ProtoBuf.ProtoEnum(Name = @"BRACED_AT_MEMBER_ENDS", Value = 2)]
                BRACED_AT_MEMBER_ENDS = 2,
                [global::ProtoBuf.ProtoEnum(Name = @"SPECIFY_UNBRACED_LENGTH", Value = 3)]
                SPECIFY_UNBRACED_LENGTH = 3,
                [global::ProtoBuf.ProtoEnum(Name = @"FULLY_UNBRACED", Value = 4)]
                FULLY_UNBRACED = 4,
                [global::ProtoBuf.ProtoEnum(Name = @"BRACED_AT_BEARING_POINT", Value = 5)]
                BRACED_AT_BEARING_POINT = 5,
                [global::ProtoBuf.ProtoEnum(Name=@"MEMBER_BRACING_TYPE_EFFECTIVE_TS150", Value=6)]
                MEMBER_BRACING_TYPE_EFFECTIVE_TS150 = 6,
            }

            public HorizontalBracingDetails() { }

            /// <summary>
            /// The unbraced lengths are floats defaulting to 0. This class does not connect them to
            /// the bracing type; for example, it does not require a length when
            /// SPECIFY_UNBRACED_LENGTH is chosen.
            /// </summary>
            private float _UnbracedLengthAtTop = default(float);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"UnbracedLengthAtTop", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
            public float UnbracedLengthAtTop
            {
                get { return _UnbracedLengthAtTop; }
                set { _UnbracedLengthAtTop = value; }
            }
            private float _UnbracedLengthAtBottom = default(float);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"UnbracedLengthAtBottom", DataFormat = global::ProtoBuf.DataFormat.FixedSize), global::System.ComponentModel.DefaultValue(default(float))]
            public float UnbracedLengthAtBottom
            {
                get { return _UnbracedLengthAtBottom; }
                set { _UnbracedLengthAtBottom = value; }
            }
            /// <summary>
            /// bracingSource is stored as given. Nothing here changes it when the bracing types
            /// below are edited.
            /// </summary>
            private HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum _bracingSource = HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum.BRACING_SOURCE_UNKNOWN;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"bracingSource", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum.BRACING_SOURCE_UNKNOWN)]
            public HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum bracingSource
            {
                get { return _bracingSource; }
                set { _bracingSource = value; }
            }
            /// <summary>
            /// Because the default is BRACED_AT_MEMBER_ENDS (2), BRACED_AT_ALL_SUPPORTS (0) is
            /// written explicitly while an ends-only choice is omitted. The top and bottom settings
            /// are independent, and each defaults separately.
            /// </summary>
            private HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType _memberBracingTypeTop = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"memberBracingTypeTop", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS)]
            public HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType memberBracingTypeTop
            {
                get { return _memberBracingTypeTop; }
                set { _memberBracingTypeTop = value; }
            }
            private HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType _memberBracingTypeBottom = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"memberBracingTypeBottom", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS)]
            public HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType memberBracingTypeBottom
            {
                get { return _memberBracingTypeBottom; }
                set { _memberBracingTypeBottom = value; }
            }
            /// <summary>
            /// This store of unknown fields belongs only to the bracing details object, not to the
            /// outer member.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    }
}
