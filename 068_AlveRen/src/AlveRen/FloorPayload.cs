/*
 * Defines the floor message that protobuf-net writes and reads as a whole: lists of members,
 * containers, loads, bearings, container results and user beams, three run flags, text fields, a
 * material list, settings and a GUID. Nested classes describe user-placed beams, floor settings
 * and the input for the best run, and that input in turn holds lists of RunBestIds grouped by
 * structural type. Each list is created with its owner and only filled in place, while scalars and
 * child messages sit behind plain setters and are written only when they differ from their
 * declared default. Every class keeps its own extension object, so fields it does not declare pass
 * through a read and write unchanged.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace AlveRen
{
    /// <summary>
    /// Field numbers jump from 2 to 10 and from 21 to 100. Data arriving under numbers this class
    /// does not declare goes to the extension object, and any new field must avoid every number
    /// already used here.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FloorPayload")]
    public class FloorPayload : global::ProtoBuf.IExtensible
    {
		
		/// <summary>
		/// This list is readonly and has no setter, so deserializing appends decoded FloorMember
		/// entries to it. An empty list writes nothing, so a reader cannot tell an empty list from
		/// an absent one.
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorMember> _memberColl = new global::System.Collections.Generic.List<FloorMember>();
		[global::ProtoBuf.ProtoMember(1, Name=@"memberColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorMember> memberColl
		{
			get { return _memberColl; }
		}

		/// <summary>
		/// Containers and their results are kept in separate lists, and nothing in this class ties
		/// an entry in containerColl to an entry in floorContainerResults.
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorContainer> _containerColl = new global::System.Collections.Generic.List<FloorContainer>();
		[global::ProtoBuf.ProtoMember(2, Name=@"containerColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorContainer> containerColl
		{
			get { return _containerColl; }
		}

		/// <summary>
		/// The three run flags are independent bools that default to false and are written only
		/// when true, and nothing here stops several of them being set at once.
		/// </summary>
		private bool _RunStructuralAnalysis;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"RunStructuralAnalysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool RunStructuralAnalysis
		{
			get { return _RunStructuralAnalysis; }
			set { _RunStructuralAnalysis = value; }
		}
		private bool _RunFloorValueAnalysis;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"RunFloorValueAnalysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool RunFloorValueAnalysis
		{
			get { return _RunFloorValueAnalysis; }
			set { _RunFloorValueAnalysis = value; }
		}
		private bool _RunBestAnalysis;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"RunBestAnalysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool RunBestAnalysis
		{
			get { return _RunBestAnalysis; }
			set { _RunBestAnalysis = value; }
		}
		/// <summary>
		/// Inside FloorPayload this type resolves to the nested RunBestFloorInputData declared
		/// below. Outside the class it must be written as FloorPayload.RunBestFloorInputData. The
		/// field starts null and is written only when set, so a message without field 13 reads back
		/// with null here whatever RunBestAnalysis says.
		/// </summary>
		private RunBestFloorInputData _bestSubroutineInput;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"bestSubroutineInput", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public RunBestFloorInputData bestSubroutineInput
		{
			get { return _bestSubroutineInput; }
			set { _bestSubroutineInput = value; }
		}
		private string _description = "";
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}
		private string _name = "";
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// This child is written as a nested length-delimited message only when it is not null.
		/// Field 16 gives tag 130 ((16 &lt;&lt; 3) | 2), which is above 127 and so takes two varint
		/// bytes.
		/// </summary>
		private FloorMaterialList _materialList;
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"materialList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public FloorMaterialList materialList
		{
			get { return _materialList; }
			set { _materialList = value; }
		}
		
		/// <summary>
		/// Loads and bearings follow the same pattern as the other lists: the reference is fixed,
		/// the deserializer fills it in place, and each entry is written as its own field 17 or 18
		/// record.
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorLoad> _floorLoads = new global::System.Collections.Generic.List<FloorLoad>();
		[global::ProtoBuf.ProtoMember(17, Name=@"floorLoads", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorLoad> floorLoads
		{
			get { return _floorLoads; }
		}

		private readonly global::System.Collections.Generic.List<FloorBearing> _floorBearings = new global::System.Collections.Generic.List<FloorBearing>();
		[global::ProtoBuf.ProtoMember(18, Name=@"floorBearings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorBearing> floorBearings
		{
			get { return _floorBearings; }
		}

		/// <summary>
		/// The type resolves to the nested FloorSetting below. It starts null and stays null after
		/// reading unless field 19 is present.
		/// </summary>
		private FloorSetting _floorSetting;
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"floorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public FloorSetting floorSetting
		{
			get { return _floorSetting; }
			set { _floorSetting = value; }
		}

		/// <summary>
		/// Each FloorContainerResult carries its own memberColl, separate from the payload-level
		/// memberColl above. Without reference tracking, the same member written in both places
		/// reads back as two distinct objects.
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorContainerResult> _floorContainerResults = new global::System.Collections.Generic.List<FloorContainerResult>();
		[global::ProtoBuf.ProtoMember(20, Name=@"floorContainerResults", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorContainerResult> floorContainerResults
		{
			get { return _floorContainerResults; }
		}
		
		/// <summary>
		/// The list is named in the singular but holds any number of nested FloorUserBeam messages.
		/// </summary>
		private readonly global::System.Collections.Generic.List<FloorUserBeam> _floorUserBeam = new global::System.Collections.Generic.List<FloorUserBeam>();
		[global::ProtoBuf.ProtoMember(21, Name=@"floorUserBeam", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<FloorUserBeam> floorUserBeam
		{
			get { return _floorUserBeam; }
		}

		/// <summary>
		/// The bytes are stored with no length check. Field 100 with wire type 2 gives tag 802
		/// ((100 &lt;&lt; 3) | 2), which takes two varint bytes, and a null array writes nothing.
		/// </summary>
		private byte[] _GUID;
		[global::ProtoBuf.ProtoMember(100, IsRequired = false, Name=@"GUID", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public byte[] GUID
		{
			get { return _GUID; }
			set { _GUID = value; }
		}

		/// <summary>
		/// protobuf-net creates this holder only when it calls GetExtensionObject with
		/// createIfMissing true, which happens when it meets a field this class does not declare.
		/// The holder then keeps those bytes so the next write includes them again.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		
		/// <summary>
		/// Describes one beam placed by the user: two centre-line points, a product, a position
		/// code, four coordinates, an elevation, two slopes, a status and an optional
		/// MemberPayload. Its field numbers 1 to 13 belong to this message alone and do not clash
		/// with FloorPayload's.
		/// </summary>
		[Serializable, ProtoContract(Name = @"FloorUserBeam")]
		public class FloorUserBeam : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// The Position, Product and MemberPayload children start null and are written only
			/// when assigned. The class does not keep the separate x1, y1, x2 and y2 values in step
			/// with these two points.
			/// </summary>
			private Position _centerLine_point1;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"centerLine_point1", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public Position centerLine_point1
			{
				get { return _centerLine_point1; }
				set { _centerLine_point1 = value; }
			}
			private Position _centerLine_point2;
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"centerLine_point2", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public Position centerLine_point2
			{
				get { return _centerLine_point2; }
				set { _centerLine_point2 = value; }
			}
			private Product _product;
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"product", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public Product product
			{
				get { return _product; }
				set { _product = value; }
			}
			/// <summary>
			/// This is a plain int rather than an enum type, so any value round-trips, and with
			/// TwosComplement a negative number costs ten bytes on the wire.
			/// </summary>
			private int _floorPositionTypeEnum = default(int);
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"floorPositionTypeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int floorPositionTypeEnum
			{
				get { return _floorPositionTypeEnum; }
				set { _floorPositionTypeEnum = value; }
			}
			/// <summary>
			/// The coordinates, elevation and slopes default to 0 and are left off the wire when
			/// exactly 0, so a reader sees 0 whether the value was set to 0 or never set.
			/// </summary>
			private double _x1 = default(double);
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"x1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double x1
			{
				get { return _x1; }
				set { _x1 = value; }
			}
			private double _y1 = default(double);
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"y1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double y1
			{
				get { return _y1; }
				set { _y1 = value; }
			}
			private double _x2 = default(double);
			[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"x2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double x2
			{
				get { return _x2; }
				set { _x2 = value; }
			}
			private double _y2 = default(double);
			[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"y2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double y2
			{
				get { return _y2; }
				set { _y2 = value; }
			}
			private double _topElevation = default(double);
			[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"topElevation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double topElevation
			{
				get { return _topElevation; }
				set { _topElevation = value; }
			}
			private double _topSlope = default(double);
			[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"topSlope", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double topSlope
			{
				get { return _topSlope; }
				set { _topSlope = value; }
			}
			private double _bottomSlope = default(double);
			[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"bottomSlope", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double bottomSlope
			{
				get { return _bottomSlope; }
				set { _bottomSlope = value; }
			}
			private int _status = default(int);
			[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int status
			{
				get { return _status; }
				set { _status = value; }
			}
			/// <summary>
			/// The whole MemberPayload is nested inside this beam record, so its size adds directly
			/// to every FloorUserBeam entry in the list.
			/// </summary>
			private MemberPayload _beam;
			[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"beam", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public MemberPayload beam
			{
				get { return _beam; }
				set { _beam = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Settings for the whole floor: a composite flag, six DeflectionCriteria children, and int
		/// or double values for subfloor, gypsum, blocking and strapping. Each DeflectionCriteria
		/// starts null and is written only once assigned, so a reader gets null for any criterion
		/// the sender left out.
		/// </summary>
		[Serializable, ProtoContract(Name = @"FloorSetting")]
		public class FloorSetting : global::ProtoBuf.IExtensible
		{
			private bool _composite = default(bool);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"composite", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool composite
			{
				get { return _composite; }
				set { _composite = value; }
			}
			private DeflectionCriteria _fixLiveDefl;
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fixLiveDefl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria fixLiveDefl
			{
				get { return _fixLiveDefl; }
				set { _fixLiveDefl = value; }
			}
			private DeflectionCriteria _cantileverSpanLiveDefl;
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cantileverSpanLiveDefl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria cantileverSpanLiveDefl
			{
				get { return _cantileverSpanLiveDefl; }
				set { _cantileverSpanLiveDefl = value; }
			}
			private DeflectionCriteria _fixTotalDefl;
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fixTotalDefl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria fixTotalDefl
			{
				get { return _fixTotalDefl; }
				set { _fixTotalDefl = value; }
			}
			private DeflectionCriteria _cantileverSpansTotal;
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cantileverSpansTotal", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria cantileverSpansTotal
			{
				get { return _cantileverSpansTotal; }
				set { _cantileverSpansTotal = value; }
			}
			private DeflectionCriteria _maxTotalDefl;
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"maxTotalDefl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria maxTotalDefl
			{
				get { return _maxTotalDefl; }
				set { _maxTotalDefl = value; }
			}
			private DeflectionCriteria _maxCantDefl;
			[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"maxCantDefl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(null)]
			public DeflectionCriteria maxCantDefl
			{
				get { return _maxCantDefl; }
				set { _maxCantDefl = value; }
			}
			/// <summary>
			/// subFloorMaterial is an int code, while subFloorThickness is a double and
			/// gypsumCeillingThickness is an int, so the two thicknesses are stored in different
			/// numeric types.
			/// </summary>
			private int _subFloorMaterial = default(int);
			[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"subFloorMaterial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int subFloorMaterial
			{
				get { return _subFloorMaterial; }
				set { _subFloorMaterial = value; }
			}
			private double _subFloorThickness = default(double);
			[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"subFloorThickness", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(double))]
			public double subFloorThickness
			{
				get { return _subFloorThickness; }
				set { _subFloorThickness = value; }
			}
			private int _gypsumCeillingThickness = default(int);
			[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"gypsumCeillingThickness", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int gypsumCeillingThickness
			{
				get { return _gypsumCeillingThickness; }
				set { _gypsumCeillingThickness = value; }
			}
			private int _blocking = default(int);
			[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"blocking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int blocking
			{
				get { return _blocking; }
				set { _blocking = value; }
			}
			private int _strapping = default(int);
			[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"strapping", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int strapping
			{
				get { return _strapping; }
				set { _strapping = value; }
			}
			/// <summary>
			/// The per-span counts default to 0 and are omitted at 0. They are stored apart from
			/// the blocking and strapping values above, and the class does not tie them together.
			/// </summary>
			private int _blockingNumberPerSpan = default(int);
			[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"blockingNumberPerSpan", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int blockingNumberPerSpan
			{
				get { return _blockingNumberPerSpan; }
				set { _blockingNumberPerSpan = value; }
			}
			private int _strappingNumberPerSpan = default(int);
			[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"strappingNumberPerSpan", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int strappingNumberPerSpan
			{
				get { return _strappingNumberPerSpan; }
				set { _strappingNumberPerSpan = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Input for the best run: id lists grouped by structural type, four matching flags, a
		/// sheathing level and five considerOCS flags. Numbers 7 to 9 are not declared here, so the
		/// considerOCS flags start at 10.
		/// </summary>
		[Serializable, ProtoContract(Name = @"RunBestFloorInputData")]
		public class RunBestFloorInputData : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// This list is readonly and filled by appending on read, and an empty list writes
			/// nothing.
			/// </summary>
			private readonly global::System.Collections.Generic.List<RunBestIds> _runBestIdsColl = new global::System.Collections.Generic.List<RunBestIds>();
			[global::ProtoBuf.ProtoMember(1, Name=@"runBestIdsColl", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public global::System.Collections.Generic.List<RunBestIds> runBestIdsColl
			{
				get { return _runBestIdsColl; }
			}

			private bool _flushBeamMatchDepth = default(bool);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"flushBeamMatchDepth", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool flushBeamMatchDepth
			{
				get { return _flushBeamMatchDepth; }
				set { _flushBeamMatchDepth = value; }
			}
			private bool _headerMatchJoist = default(bool);
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"headerMatchJoist", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool headerMatchJoist
			{
				get { return _headerMatchJoist; }
				set { _headerMatchJoist = value; }
			}
			private bool _trimmerMatchJoist = default(bool);
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"trimmerMatchJoist", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool trimmerMatchJoist
			{
				get { return _trimmerMatchJoist; }
				set { _trimmerMatchJoist = value; }
			}
			private bool _rimMatchDepth = default(bool);
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rimMatchDepth", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool rimMatchDepth
			{
				get { return _rimMatchDepth; }
				set { _rimMatchDepth = value; }
			}
			/// <summary>
			/// The field starts at UseDefault (-1) to match the DefaultValue attribute, so it is
			/// written only when another level is chosen. A message without field 6 therefore reads
			/// back as UseDefault, not CodeMinimum (0). For example, Premium = 3 is written as tag
			/// byte 48 ((6 &lt;&lt; 3) | 0) and then byte 3.
			/// </summary>
			private SheathingPerformance _sheathing = SheathingPerformance.UseDefault;
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"sheathing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(SheathingPerformance.UseDefault)]
			public SheathingPerformance sheathing
			{
				get { return _sheathing; }
				set { _sheathing = value; }
			}
			/// <summary>
			/// Each considerOCS flag is a separate bool; all default to false and are written only
			/// when true, and nothing here requires at least one of them to be set.
			/// </summary>
			private bool _considerOCS12 = default(bool);
			[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"considerOCS12", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool considerOCS12
			{
				get { return _considerOCS12; }
				set { _considerOCS12 = value; }
			}
			private bool _considerOCS16 = default(bool);
			[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"considerOCS16", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool considerOCS16
			{
				get { return _considerOCS16; }
				set { _considerOCS16 = value; }
			}
			private bool _considerOCS19 = default(bool);
			[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"considerOCS19", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool considerOCS19
			{
				get { return _considerOCS19; }
				set { _considerOCS19 = value; }
			}
			private bool _considerOCS24 = default(bool);
			[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"considerOCS24", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool considerOCS24
			{
				get { return _considerOCS24; }
				set { _considerOCS24 = value; }
			}
			private bool _considerOCS32 = default(bool);
			[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"considerOCS32", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue(default(bool))]
			public bool considerOCS32
			{
				get { return _considerOCS32; }
				set { _considerOCS32 = value; }
			}

			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// The ProtoEnum attributes set each wire value equal to the C# value, so changing a
            /// Value changes what stored data means.
            /// </summary>
            [ProtoContract(Name = @"SheathingPerformance")]
            public enum SheathingPerformance
            {
                
                /// <summary>
                /// This is the only negative member. Written as a varint it would take ten bytes,
                /// but because it is the declared default it is skipped when writing.
                /// </summary>
                [ProtoEnum(Name = @"UseDefault", Value = -1)]
                UseDefault = -1,
                
                [ProtoEnum(Name = @"CodeMinimum", Value = 0)]
                CodeMinimum = 0,
                
                [ProtoEnum(Name = @"Minimum", Value = 1)]
                Minimum = 1,
                
                [ProtoEnum(Name = @"Enhanced", Value = 2)]
                Enhanced = 2,
                
                [ProtoEnum(Name = @"Premium", Value = 3)]
                Premium = 3
            }
		}

		/// <summary>
		/// Groups ids under one structural type. runBestIdsColl can hold any number of these, and
		/// nothing here stops two entries sharing a structuralType or an id appearing twice.
		/// </summary>
		[Serializable, ProtoContract(Name = @"RunBestIds")]
		public class RunBestIds : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// The default is ST_Undefined, matching the DefaultValue attribute, so that value is
			/// not written and a reader that finds no field 1 keeps it.
			/// </summary>
			private StructuralType _structuralType = StructuralType.ST_Undefined;
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"structuralType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(StructuralType.ST_Undefined)]
			public StructuralType structuralType
			{
				get { return _structuralType; }
				set { _structuralType = value; }
			}
			
			/// <summary>
			/// The list is not packed, so each id is written as its own field 2 varint: ids 5 and 7
			/// become the bytes 16, 5, 16, 7, since the tag is (2 &lt;&lt; 3) | 0 = 16. Ids read
			/// back are appended to the existing list.
			/// </summary>
			private readonly global::System.Collections.Generic.List<int> _idColl = new global::System.Collections.Generic.List<int>();
			[global::ProtoBuf.ProtoMember(2, Name=@"idColl", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public global::System.Collections.Generic.List<int> idColl
			{
				get { return _idColl; }
			}

			/// <summary>
			/// Because each nested class keeps its own extension object, unknown fields are
			/// preserved per message and not only at the top level.
			/// </summary>
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
    }
}
