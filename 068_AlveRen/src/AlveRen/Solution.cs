/*
 * Defines the protobuf-net data contracts that carry the outcome of an engineering run: a
 * top-level Solution and the nested result types it can hold. Solution gathers a pass flag, notes,
 * validation results, buffered control data, identifiers and one slot per kind of analysis result.
 * EngineeringReportSolution groups per-combination results with horizontal and vertical data.
 * EngineeringCombinationResult describes one combination with its limit state, loads and span,
 * bearing and column results, while CeilingQuantity and DeckingQuantity each pair a type enum with
 * a sheathing quantity. The classes hold no logic, and ProtoMember tag numbers, not property names
 * or declaration order, fix the binary layout.
 */
using ProtoBuf;
using System;
using C = ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;

// ReSharper disable InconsistentNaming

namespace AlveRen
{
    /// <summary>
    /// Holds the results of engineering execution. ONLY ONE will be populated, as per the InputPayload.RequestCode
    /// </summary>
    [global::System.Serializable, C.ProtoContract(Name = @"Solution")]
    public class Solution : C.IExtensible
    {
        /// <summary>
        /// These backing fields are the object's only state. Their initializers set what a new
        /// Solution holds, and, because a member equal to its DefaultValue is not written, they
        /// also set what a reader sees for any member absent on the wire.
        /// </summary>
        private bool _pass;
        /// <summary>
        /// Collection fields are readonly and never null. The serializer and callers add to the
        /// same instance through the getter, so a caller can Clear a list but never replace it.
        /// </summary>
        private readonly List<RenteVio.Note> _noteColl = new List<RenteVio.Note>();
        private bool _isValid;
        /// <summary>
        /// The result slots start null, and a null slot is left out when serializing. Nothing in
        /// the setters keeps more than one slot from being filled.
        /// </summary>
        private HorizontalSpanningSolution _horizontalSpanningSolution = null;
        private HorizontalCapacitySolution _horizontalCapacitySolution = null;
        private ColumnSolution _columnSolution = null;
        private ConnectionResults _connectionResults = null;
        /// <summary>
        /// Each entry is an opaque byte buffer that this class stores as given and neither inspects
        /// nor copies.
        /// </summary>
        private readonly List<byte[]> _controlCautionColl = new List<byte[]>();
        private readonly List<byte[]> _controlNoteColl = new List<byte[]>();
        private readonly List<byte[]> _controlGarageFloorNoteColl = new List<byte[]>();
        private readonly List<byte[]> _controlConnectorNoteColl = new List<byte[]>();
        private readonly List<RenteVio.ControlValueDO> _rawControlValuesColl = new List<RenteVio.ControlValueDO>();
        /// <summary>
        /// Identifiers are kept as raw byte arrays rather than System.Guid, and null means nothing
        /// is written for the tag.
        /// </summary>
        private byte[] _GUID = null;
        private readonly List<RenteVio.ValidationResult> _validationErrorColl = new List<RenteVio.ValidationResult>();
        private readonly List<RenteVio.BestSubroutineOutput> _bestSubroutineOutputColl = new List<RenteVio.BestSubroutineOutput>();

        private byte[] _payloadGUID = null;

        private FloorSolution _floorSolution = null;
        private readonly List<RenteVio.VMDDiagram> _diagramsColl = new List<RenteVio.VMDDiagram>();

        private byte[] _lateralConnectionNote = null;

        private EngineeringReportSolution _engineeringReportSolution = null;

        private int _buildNumber = default(int);
        private byte[] _codeReports = null;

        /// <summary>
        /// true if no errors, false otherwise
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"pass", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool pass
        {
            // With IsRequired false and DefaultValue false, a false pass is omitted from the
            // output. On read it comes back false from the field initializer, so "written as
            // false" and "never written" look the same.
            get { return _pass; }
            set { _pass = value; }
        }
        /// <summary>
        /// This list has no setter, so protobuf-net adds each decoded Note to the existing list.
        /// Deserializing into an object that already holds notes therefore appends to them rather
        /// than replacing them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"noteColl", DataFormat = DataFormat.Default)]
        public List<RenteVio.Note> noteColl
        {
            get { return _noteColl; }
        }

        /// <summary>
        /// This flag is stored independently of pass, and nothing here ties the two together. The
        /// same rule applies: false is omitted and restored by the initializer.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"isValid", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool isValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        /// <summary>
        /// Non-null if a Horizontal spanning table is requested;
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"horizontalSpanningSolution", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public HorizontalSpanningSolution horizontalSpanningSolution
        {
            // Assigning null clears the slot so that tag 4 is not written at all.
            get { return _horizontalSpanningSolution; }
            set { _horizontalSpanningSolution = value; }
        }
        /// <summary>
        /// Non-null if a Horizontal capacity calculation is requested;
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"horizontalCapacitySolution", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public HorizontalCapacitySolution horizontalCapacitySolution
        {
            get { return _horizontalCapacitySolution; }
            set { _horizontalCapacitySolution = value; }
        }
        /// <summary>
        /// Non-null if a Column performance or Column Sizing table is requested;
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"columnSolution", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public ColumnSolution columnSolution
        {
            get { return _columnSolution; }
            set { _columnSolution = value; }
        }
        /// <summary>
        /// Non-null if a Connection Analysis is requested;
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name = @"connectionResults", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public ConnectionResults connectionResults
        {
            // Tag 7 holds a single nested message. It is separate from the byte-buffer lists at
            // tags 8 to 11.
            get { return _connectionResults; }
            set { _connectionResults = value; }
        }
        /// <summary>
        /// These are buffered since separate connection analysis is requested
        /// </summary>
        [ProtoMember(8, Name = @"controlCautionColl", DataFormat = DataFormat.Default)]
        public List<byte[]> controlCautionColl
        {
            // The lists at tags 8 to 12 are written as repeated fields. An empty list writes
            // nothing, so to a reader an empty list and an untouched one are the same.
            get { return _controlCautionColl; }
        }

        /// <summary>
        /// These are buffered since separate connection analysis is requested
        /// </summary>
        [ProtoMember(9, Name = @"controlNoteColl", DataFormat = DataFormat.Default)]
        public List<byte[]> controlNoteColl
        {
            get { return _controlNoteColl; }
        }

        /// <summary>
        /// These are buffered since separate connection analysis is requested
        /// </summary>
        [ProtoMember(10, Name = @"controlGarageFloorNoteColl", DataFormat = DataFormat.Default)]
        public List<byte[]> controlGarageFloorNoteColl
        {
            get { return _controlGarageFloorNoteColl; }
        }

        /// <summary>
        /// These are buffered since separate connection analysis is requested
        /// </summary>
        [ProtoMember(11, Name = @"controlConnectorNoteColl", DataFormat = DataFormat.Default)]
        public List<byte[]> controlConnectorNoteColl
        {
            get { return _controlConnectorNoteColl; }
        }


        /// <summary>
        /// These are buffered since separate connection analysis is requested
        /// </summary>
        [ProtoMember(12, Name = @"rawControlValuesColl", DataFormat = DataFormat.Default)]
        public List<RenteVio.ControlValueDO> rawControlValuesColl
        {
            // Unlike tags 8 to 11, these entries are structured ControlValueDO messages rather
            // than raw byte buffers.
            get { return _rawControlValuesColl; }
        }


        /// <summary>
        /// This is the Solution's own identifier, distinct from payloadGUID at tag 16. Because ==
        /// on arrays compares references, any equality test on these values must compare contents.
        /// </summary>
        [ProtoMember(13, IsRequired = false, Name = @"GUID", DataFormat = DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// NON errors found during the validation of the RQ_ object
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, Name = @"validationErrorColl", DataFormat = DataFormat.Default)]
        public List<RenteVio.ValidationResult> validationErrorColl
        {
            // Like the other getter-only lists, this appends on read. Its entries are
            // ValidationResult messages, kept apart from noteColl.
            get { return _validationErrorColl; }
        }

        /// <summary>
        /// non null output from the BestSubroutine; used when solving for GE Forces
        /// </summary>
        [ProtoMember(15, Name = @"bestSubroutineOutputColl", DataFormat = DataFormat.Default)]
        public List<RenteVio.BestSubroutineOutput> bestSubroutineOutputColl
        {
            // Entries are appended in the order they are read from the wire, and an empty list
            // writes nothing.
            get { return _bestSubroutineOutputColl; }
        }

        /// <summary>
        /// The GUID of the InputPayload includes the GUID of the controlValues
        /// If the InputPayload.GUID equals the Solution.payloadGUID than the InputPayload was used to generate the solution.
        /// </summary>
        [ProtoMember(16, IsRequired = false, Name = @"payloadGUID", DataFormat = DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] payloadGUID
        {
            // To check the match described above, compare the two arrays element by element, for
            // example with SequenceEqual. A null value is omitted on the wire and reads back as
            // null.
            get { return _payloadGUID; }
            set { _payloadGUID = value; }
        }



        /// <summary>
        /// Non-null if a Floor Analysis is requested
        /// </summary>
        [ProtoMember(17, IsRequired = false, Name = @"floorSolution", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public FloorSolution floorSolution
        {
            // Tags of 16 and above take a two-byte field key. For example, tag 17 with the
            // length-delimited wire type gives (17 << 3) | 2 = 138, which exceeds 127 and so needs
            // two varint bytes. Tags 1 to 15 need only one.
            get { return _floorSolution; }
            set { _floorSolution = value; }
        }
        [ProtoMember(18, Name = @"diagramsColl", DataFormat = DataFormat.Default)]
        public List<RenteVio.VMDDiagram> diagramsColl
        {
            // This is a getter-only repeated field of VMDDiagram messages, filled by appending.
            get { return _diagramsColl; }
        }

        /// <summary>
        /// Updated with 1.1.0.0 - to guarantee Lateral connections are captured
        /// </summary>
        [ProtoMember(19, IsRequired = false, Name = @"lateralConnectionNote", DataFormat = DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] lateralConnectionNote
        {
            // This is a single buffer rather than a list, unlike controlConnectorNoteColl. A null
            // value leaves tag 19 out of the output.
            get { return _lateralConnectionNote; }
            set { _lateralConnectionNote = value; }
        }

        /// <summary>
        /// Non-null if a Engineering Analysis is requested
        /// </summary>
        [ProtoMember(20, IsRequired = false, Name = @"engineeringReportSolution", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public EngineeringReportSolution engineeringReportSolution
        {
            // The nested contract is EngineeringReportSolution, defined below. Null means no such
            // result is written.
            get { return _engineeringReportSolution; }
            set { _engineeringReportSolution = value; }
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative build number would take
        /// ten bytes, and 0 is omitted because of DefaultValue. The key for tag 100 is (100
        /// &lt;&lt; 3) = 800, which takes two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(100, IsRequired = false, Name = @"buildNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int buildNumber
        {
            get { return _buildNumber; }
            set { _buildNumber = value; }
        }
        /// <summary>
        /// Tag 101 is an opaque byte payload. The class stores the reference as given, and null is
        /// omitted.
        /// </summary>
        [ProtoMember(101, IsRequired = false, Name = @"codeReports", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] codeReports
        {
            get { return _codeReports; }
            set { _codeReports = value; }
        }
        /// <summary>
        /// This holds any fields read with tags the class does not declare.
        /// Extensible.GetExtensionObject creates it only when createIfMissing is true, and
        /// protobuf-net writes its contents back out, so unknown data survives a read-then-write
        /// round trip.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// Because this is an explicit interface implementation, it is reachable only through an
        /// IExtensible reference, not through a Solution variable.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Holds the results of the Engineering Analysis which is part of BCMCWindow, but analyzed
    /// by the APIEngine.
    /// </summary>
    [global::System.Serializable, C.ProtoContract(Name = @"EngineeringReportSolution")]
    public class EngineeringReportSolution : C.IExtensible
    {
        /// <summary>
        /// This list is declared first but carries tag 11, while the members below use 1 and 2.
        /// protobuf-net orders members by tag, and new members must not reuse 1, 2 or 11.
        /// </summary>
        private readonly List<EngineeringCombinationResult> _combinationResultColl = new List<EngineeringCombinationResult>();
        /// <summary>
        /// Both data objects start null and are omitted until assigned.
        /// </summary>
        private RenteVio.HorizontalEngineeringData _horizontalEngineeringData = null;
        private RenteVio.VerticalEngineeringData _verticalEngineeringData = null;




        /// <summary>
        /// Each entry is one combination result. Entries are appended on read in wire order, and
        /// their index property is independent of their position in this list.
        /// </summary>
        [ProtoMember(11, Name = @"combinationResultColl", DataFormat = DataFormat.Default)]
        public List<EngineeringCombinationResult> combinationResultColl
        {
            get { return _combinationResultColl; }
        }

        /// <summary>
        /// The input parameters and detailed results of each span of the horizontal solution
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name = @"horizontalEngineeringData", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RenteVio.HorizontalEngineeringData horizontalEngineeringData
        {
            get { return _horizontalEngineeringData; }
            set { _horizontalEngineeringData = value; }
        }

        /// <summary>
        /// The input parameters and detailed results of the vertical solution
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"verticalEngineeringData", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public RenteVio.VerticalEngineeringData verticalEngineeringData
        {
            get { return _verticalEngineeringData; }
            set { _verticalEngineeringData = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }



    /// <summary>
    /// This is the outcome of one load combination: its index, name and description, the limit
    /// state it checks, the loads applied, and results per span, per bearing and for a column.
    /// </summary>
    [global::System.Serializable, C.ProtoContract(Name = @"EngineeringCombinationResult")]
    public class EngineeringCombinationResult : C.IExtensible
    {

        /// <summary>
        /// The wire carries each member's ProtoEnum Value, not its position in the list.
        /// Declaration order is not numeric (3 follows 4), so code should rely on member names or
        /// values, never on an index.
        /// </summary>
        [C.ProtoContract(Name = @"LimitStatesEnum")]
        public enum LimitStatesEnum
        {
            /// <summary>
            /// No member has the value 0. Because STRENGTH = 1 is both the initializer and the
            /// DefaultValue, default(LimitStatesEnum), which is 0, is not a named member.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"STRENGTH", Value = 1)]
            STRENGTH = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"TOTAL_DEFLECTION", Value = 2)]
            TOTAL_DEFLECTION = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"LIVE_DEFLECTION", Value = 4)]
            LIVE_DEFLECTION = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"STRENGTH_OR_TOTAL", Value = 3)]
            STRENGTH_OR_TOTAL = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"DEFL_TEST", Value = 5)]
            DEFL_TEST = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"Fundamental", Value = 6)]
            Fundamental = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"LiveLoadDeflection", Value = 7)]
            LiveLoadDeflection = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"NegativeTotalLoadDeflection", Value = 8)]
            NegativeTotalLoadDeflection = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"Service", Value = 9)]
            Service = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"ServiceCUF", Value = 10)]
            ServiceCUF = 10,
            [global::ProtoBuf.ProtoEnum(Name = @"TotalLoadDeflection", Value = 11)]
            TotalLoadDeflection = 11,
            [global::ProtoBuf.ProtoEnum(Name = @"itDDLNotChecked", Value = 12)]
            itDDLNotChecked = 12
        }

        /// <summary>
        /// An index of 0 equals DefaultValue and is not written.
        /// </summary>
        private int _index = default(int);
        /// <summary>
        /// name and description start equal to their DefaultValue, so a fresh object writes
        /// neither. Nothing prevents assigning null.
        /// </summary>
        private string _name = "";
        private string _description = "";
        /// <summary>
        /// Because the initializer matches DefaultValue STRENGTH, STRENGTH is omitted when
        /// serializing and restored by this initializer on read.
        /// </summary>
        private EngineeringCombinationResult.LimitStatesEnum _limitState = EngineeringCombinationResult.LimitStatesEnum.STRENGTH;
        private readonly List<Load> _loadColl = new List<Load>();
        private readonly List<RenteVio.EngineeringSpanResult> _spanResultColl = new List<RenteVio.EngineeringSpanResult>();
        private readonly List<RenteVio.EngineeringBearingResult> _bearingResultColl = new List<RenteVio.EngineeringBearingResult>();
        private RenteVio.EngineeringColumnResult _columnResult = null;


        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
      
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
      
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// An enum travels as the varint of its numeric Value; for example, TotalLoadDeflection is
        /// written as 11.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"limitState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EngineeringCombinationResult.LimitStatesEnum.STRENGTH)]
        public EngineeringCombinationResult.LimitStatesEnum limitState
        {
            get { return _limitState; }
            set { _limitState = value; }
        }

        /// <summary>
        /// Loads are appended on read into this existing list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, Name = @"loadColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Load> loadColl
        {
            get { return _loadColl; }
        }
        /// <summary>
        /// Tags 21 and 22 are repeated fields, while columnResult at tag 31 is a single message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, Name = @"spanResultColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<RenteVio.EngineeringSpanResult> spanResultColl
        {
            get { return _spanResultColl; }
        }

        [global::ProtoBuf.ProtoMember(22, Name = @"bearingResultColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<RenteVio.EngineeringBearingResult> bearingResultColl
        {
            get { return _bearingResultColl; }
        }

        /// <summary>
        /// A null value means no column result is written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"columnResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RenteVio.EngineeringColumnResult columnResult
        {
            get { return _columnResult; }
            set { _columnResult = value; }
        }
        /// <summary>
        /// As in Solution, this keeps unknown tags so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// This pairs a ceiling type with a sheathing quantity. Because CT_HALF_INCH_GYPSUM is the
    /// default, it is not written, so a reader cannot tell that choice from an unset value.
    /// </summary>
    [global::System.Serializable, C.ProtoContract(Name = @"CeilingQuantity")]
    public class CeilingQuantity : global::ProtoBuf.IExtensible
    {
        private FloorPerformance.CeilingTypeEnum _eCeilingType = FloorPerformance.CeilingTypeEnum.CT_HALF_INCH_GYPSUM;
        private RenteVio.SheathingQuantity _sheathingQty = null;


        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"eCeilingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FloorPerformance.CeilingTypeEnum.CT_HALF_INCH_GYPSUM)]
        public FloorPerformance.CeilingTypeEnum eCeilingType
        {
            get { return _eCeilingType; }
            set { _eCeilingType = value; }
        }
        /// <summary>
        /// A null value leaves tag 2 out of the output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"sheathingQty", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RenteVio.SheathingQuantity sheathingQty
        {
            get { return _sheathingQty; }
            set { _sheathingQty = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// This has the same shape as CeilingQuantity, with DT_OSB as the omitted default decking type.
    /// </summary>
    [global::System.Serializable, C.ProtoContract(Name = @"DeckingQuantity")]
    public class DeckingQuantity : global::ProtoBuf.IExtensible
    {
        private FloorPerformance.DeckingTypeEnum _eDeckingType = FloorPerformance.DeckingTypeEnum.DT_OSB;
        private RenteVio.SheathingQuantity _sheathingQty = null;


        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"eDeckingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FloorPerformance.DeckingTypeEnum.DT_OSB)]
        public FloorPerformance.DeckingTypeEnum eDeckingType
        {
            get { return _eDeckingType; }
            set { _eDeckingType = value; }
        }
        /// <summary>
        /// As in CeilingQuantity, a null quantity is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"sheathingQty", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RenteVio.SheathingQuantity sheathingQty
        {
            get { return _sheathingQty; }
            set { _sheathingQty = value; }
        }
        /// <summary>
        /// This keeps unknown fields so they survive a read-then-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
