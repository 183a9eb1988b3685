/*
 * Carries the input for one vertical member as a protobuf-net message: length, bracing, axial
 * loads, supports, a deflection limit, column usage and two wind pressure calculation objects. The
 * nested types VerticalBracingDetails and LateralBracing are messages of their own, and
 * DeflectionCriteria is reused for the total-load deflection limit. Collections are get-only lists
 * created with the object, so callers add to them rather than replace them, and protobuf-net
 * appends decoded items to those same instances. Scalar properties only read and write their
 * backing fields, and each initializer matches its DefaultValue so that omitted fields read back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlveRen
{
	[Serializable]
	[ProtoContract(Name="VerticalMemberPayloadDTO")]
	public class VerticalMemberPayloadDTO : IExtensible
	{
		/// <summary>
		/// Numbering starts at 1, so the enum has no member for 0; the field starts at
		/// kColumnFreestand and DefaultValue names the same member, so a freestanding column is not
		/// written and is restored by the initializer on read. A default(ColumnUsageEnum) elsewhere
		/// would be 0, which no name covers.
		/// </summary>
		[ProtoContract(Name="ColumnUsageEnum")]
		public enum ColumnUsageEnum
		{
			[ProtoEnum(Name="kColumnFreestand", Value=1)]
			kColumnFreestand = 1,
			[ProtoEnum(Name="kColumnWall", Value=2)]
			kColumnWall = 2,
			[ProtoEnum(Name="kColumnCorner", Value=3)]
			kColumnCorner = 3,
			[ProtoEnum(Name="kStudWall", Value=4)]
			kStudWall = 4,
			[global::ProtoBuf.ProtoEnum(Name=@"TRUSS_CHORD_3D", Value=5)]
			TRUSS_CHORD_3D = 5,
			[global::ProtoBuf.ProtoEnum(Name=@"_BC_column_king_", Value=6)]
			_BC_column_king_ = 6,
			[global::ProtoBuf.ProtoEnum(Name=@"COLUMN_USAGE_BUILDING_COLUMN", Value=7)]
			COLUMN_USAGE_BUILDING_COLUMN = 7,
		}
		private VerticalBracingDetails _bracingDetail;

		/// <summary>
		/// readonly and initialized here so braceColl never returns null; protobuf-net adds decoded
		/// LateralBracing items to this list, and an empty list writes nothing.
		/// </summary>
		private readonly List<LateralBracing> _braceColl = new List<LateralBracing>();

		private double _length;

		private bool _repetitive;

		private AxialLoad _axialLoad;

		/// <summary>
		/// axialLoadColl on tag 19 sits alongside the single axialLoad on tag 6; no code here keeps
		/// the two in step.
		/// </summary>
		private readonly List<AxialLoad> _axialLoadColl = new List<AxialLoad>();

		private DeflectionCriteria _spanTotalLoadDeflection;

		private readonly List<Support> _supportColl = new List<Support>();

		/// <summary>
		/// Starts true to match DefaultValue(true) on tag 13: a true cap is not written, and
		/// without this initializer it would read back false.
		/// </summary>
		private bool _columnCap = true;

		private byte[] _GUID;

		private bool _allowMaxDepth;

		private string _maxDepth = "";

		private ColumnUsageEnum _columnUsage = ColumnUsageEnum.kColumnFreestand;

		private WallFrontBackPressureCalculationNBCC _windPressureCalculationNBCC;

		private WallFrontBackPressureCalculationUS _windPressureCalculationUS;

		private IExtension extensionObject;

		[DefaultValue(null)]
		[ProtoMember(1, IsRequired=false, Name="bracingDetail", DataFormat=DataFormat.Default)]
		public VerticalBracingDetails bracingDetail
		{
			get
			{
				return this._bracingDetail;
			}
			set
			{
				this._bracingDetail = value;
			}
		}

		/// <summary>
		/// Get-only: protobuf-net fills repeated fields through the existing list rather than a
		/// setter, so deserializing into an object that already holds braces appends to them.
		/// </summary>
		[ProtoMember(2, Name="braceColl", DataFormat=DataFormat.Default)]
		public List<LateralBracing> braceColl
		{
			get
			{
				return this._braceColl;
			}
		}

		[DefaultValue(0d)]
		[ProtoMember(3, IsRequired=false, Name="length", DataFormat=DataFormat.TwosComplement)]
		public double length
		{
			get
			{
				return this._length;
			}
			set
			{
				this._length = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(4, IsRequired=false, Name="repetitive", DataFormat=DataFormat.Default)]
		public bool repetitive
		{
			get
			{
				return this._repetitive;
			}
			set
			{
				this._repetitive = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(6, IsRequired=false, Name="axialLoad", DataFormat=DataFormat.Default)]
		public AxialLoad axialLoad
		{
			get
			{
				return this._axialLoad;
			}
			set
			{
				this._axialLoad = value;
			}
		}

		/// <summary>
		/// Field 19 is declared between 6 and 11; wire identity follows these numbers, not the
		/// order of members in the class.
		/// </summary>
		[ProtoMember(19, Name="axialLoadColl", DataFormat=DataFormat.Default)]
		public List<AxialLoad> axialLoadColl
		{
			get
			{
				return this._axialLoadColl;
			}
		}

		/// <summary>
		/// Reuses DeflectionCriteria as an embedded message; null by default, in which case the
		/// field is omitted.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(11, IsRequired=false, Name="spanTotalLoadDeflection", DataFormat=DataFormat.Default)]
		public DeflectionCriteria spanTotalLoadDeflection
		{
			get
			{
				return this._spanTotalLoadDeflection;
			}
			set
			{
				this._spanTotalLoadDeflection = value;
			}
		}

		[ProtoMember(12, Name="supportColl", DataFormat=DataFormat.Default)]
		public List<Support> supportColl
		{
			get
			{
				return this._supportColl;
			}
		}

		[DefaultValue(true)]
		[ProtoMember(13, IsRequired=false, Name="columnCap", DataFormat=DataFormat.Default)]
		public bool columnCap
		{
			get
			{
				return this._columnCap;
			}
			set
			{
				this._columnCap = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(14, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
		public byte[] GUID
		{
			get
			{
				return this._GUID;
			}
			set
			{
				this._GUID = value;
			}
		}

		[DefaultValue(false)]
		[ProtoMember(15, IsRequired=false, Name="allowMaxDepth", DataFormat=DataFormat.Default)]
		public bool allowMaxDepth
		{
			get
			{
				return this._allowMaxDepth;
			}
			set
			{
				this._allowMaxDepth = value;
			}
		}

		[DefaultValue("")]
		[ProtoMember(16, IsRequired=false, Name="maxDepth", DataFormat=DataFormat.Default)]
		public string maxDepth
		{
			get
			{
				return this._maxDepth;
			}
			set
			{
				this._maxDepth = value;
			}
		}

		[DefaultValue(ColumnUsageEnum.kColumnFreestand)]
		[ProtoMember(17, IsRequired=false, Name="columnUsage", DataFormat=DataFormat.TwosComplement)]
		public ColumnUsageEnum columnUsage
		{
			get
			{
				return this._columnUsage;
			}
			set
			{
				this._columnUsage = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(20, IsRequired=false, Name="windPressureCalculationNBCC", DataFormat=DataFormat.Default)]
		public WallFrontBackPressureCalculationNBCC windPressureCalculationNBCC
		{
			get
			{
				return this._windPressureCalculationNBCC;
			}
			set
			{
				this._windPressureCalculationNBCC = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(21, IsRequired=false, Name="windPressureCalculationUS", DataFormat=DataFormat.Default)]
		public WallFrontBackPressureCalculationUS windPressureCalculationUS
		{
			get
			{
				return this._windPressureCalculationUS;
			}
			set
			{
				this._windPressureCalculationUS = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Nested message for the two unbraced lengths, each a 4-byte float, with its own
		/// identifier and extension store; it is written as field 1 of the outer payload when
		/// bracingDetail is not null.
		/// </summary>
		[ProtoContract(Name="VerticalBracingDetails")]
		[Serializable]
		public class VerticalBracingDetails : IExtensible
		{
			private float _UnbracedLengthAlongStrongAxis;

			private float _UnbracedLengthAlongWeakAxis;

			private byte[] _GUID;

			private IExtension extensionObject;

			[DefaultValue(0f)]
			[ProtoMember(1, IsRequired=false, Name="UnbracedLengthAlongStrongAxis", DataFormat=DataFormat.FixedSize)]
			public float UnbracedLengthAlongStrongAxis
			{
				get
				{
					return this._UnbracedLengthAlongStrongAxis;
				}
				set
				{
					this._UnbracedLengthAlongStrongAxis = value;
				}
			}

			[DefaultValue(0f)]
			[ProtoMember(2, IsRequired=false, Name="UnbracedLengthAlongWeakAxis", DataFormat=DataFormat.FixedSize)]
			public float UnbracedLengthAlongWeakAxis
			{
				get
				{
					return this._UnbracedLengthAlongWeakAxis;
				}
				set
				{
					this._UnbracedLengthAlongWeakAxis = value;
				}
			}

			[DefaultValue(null)]
			[ProtoMember(3, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
			public byte[] GUID
			{
				get
				{
					return this._GUID;
				}
				set
				{
					this._GUID = value;
				}
			}

			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
			}
		}

		/// <summary>
		/// One lateral brace: where it sits, its elevation and whether sheathing braces either
		/// axis; each item in braceColl is written as its own embedded message under field 2.
		/// </summary>
		[Serializable]
		[ProtoContract(Name="LateralBracing")]
		public class LateralBracing : IExtensible
		{
			/// <summary>
			/// Starts at BL_TOP to match DefaultValue on tag 1, so a top brace location is left off
			/// the wire and restored by this initializer on read.
			/// </summary>
			private BracingLocationEnum _bracingLocationEnum = BracingLocationEnum.BL_TOP;

			private double _elevation;

			private bool _SheathingOnWeakAxis;

			private bool _SheathingOnStrongAxis;

			private byte[] _GUID;

			private IExtension extensionObject;

			[DefaultValue(BracingLocationEnum.BL_TOP)]
			[ProtoMember(1, IsRequired=false, Name="bracingLocationEnum", DataFormat=DataFormat.TwosComplement)]
			public BracingLocationEnum bracingLocationEnum
			{
				get
				{
					return this._bracingLocationEnum;
				}
				set
				{
					this._bracingLocationEnum = value;
				}
			}

			[DefaultValue(0d)]
			[ProtoMember(2, IsRequired=false, Name="elevation", DataFormat=DataFormat.TwosComplement)]
			public double elevation
			{
				get
				{
					return this._elevation;
				}
				set
				{
					this._elevation = value;
				}
			}

			[DefaultValue(false)]
			[ProtoMember(3, IsRequired=false, Name="SheathingOnWeakAxis", DataFormat=DataFormat.Default)]
			public bool SheathingOnWeakAxis
			{
				get
				{
					return this._SheathingOnWeakAxis;
				}
				set
				{
					this._SheathingOnWeakAxis = value;
				}
			}

			[DefaultValue(false)]
			[ProtoMember(4, IsRequired=false, Name="SheathingOnStrongAxis", DataFormat=DataFormat.Default)]
			public bool SheathingOnStrongAxis
			{
				get
				{
					return this._SheathingOnStrongAxis;
				}
				set
				{
					this._SheathingOnStrongAxis = value;
				}
			}

			[DefaultValue(null)]
			[ProtoMember(5, IsRequired=false, Name="GUID", DataFormat=DataFormat.Default)]
			public byte[] GUID
			{
				get
				{
					return this._GUID;
				}
				set
				{
					this._GUID = value;
				}
			}

			/// <summary>
			/// Same extension pattern as the outer class, with each nested instance keeping its own
			/// store of unknown fields.
			/// </summary>
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
			}
		}
	}
}
