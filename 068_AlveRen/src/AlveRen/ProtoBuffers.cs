/*
 * Defines the protobuf-net message contracts for hanger filters, notches, column cap filters and
 * column cap models, so these objects can be written to and read from the protocol buffer wire
 * format. Each property is bound to a numeric field tag, and the tag, not the property name or the
 * order of declaration, identifies the field on the wire. Properties that hold their DefaultValue
 * are not written, and a reader leaves such fields at their initial values. Several enums are
 * declared once and reused across messages, so ColumnCapFilter and ColumnCapModel depend on enums
 * nested in HangerFilter and ColumnCapFilter. Every class implements IExtensible, so fields with
 * tags it does not know are kept and written back out.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace AlveRen
{
  /// <summary>
  /// Search criteria for hangers: a header count, header and load figures held as text, and enum
  /// choices for header type, slope, skew, mount type and manufacturer, with tags 1 to 12 spread
  /// over those properties.
  /// </summary>
  [Serializable, ProtoContract(Name=@"HangerFilter")]
  public class HangerFilter : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Encoded as a varint under key byte 0x08 (field 1, wire type 0), so a count of 3 takes two
    /// bytes; a negative count takes ten bytes of varint, and 0 matches the DefaultValue and is not
    /// written.
    /// </summary>
    private int _headerQty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"headerQty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int headerQty
    {
      get { return _headerQty; }
      set { _headerQty = value; }
    }
    /// <summary>
    /// Dimensions are carried as strings, not numbers; "" is both the initial value and the
    /// DefaultValue, so an empty width is left off the wire and reads back as "".
    /// </summary>
    private string _headerWidth = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"headerWidth", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string headerWidth
    {
      get { return _headerWidth; }
      set { _headerWidth = value; }
    }
    private string _headerDepth = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"headerDepth", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string headerDepth
    {
      get { return _headerDepth; }
      set { _headerDepth = value; }
    }
    /// <summary>
    /// Tag 8 sits between tags 3 and 4 in declaration order; moving the property does not change
    /// the format, but changing the number would break data already written. LVL is 0, so an unset
    /// header type is omitted.
    /// </summary>
    private HangerFilter.HeaderTypeEnum _headerType;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"headerType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.HeaderTypeEnum.LVL)]
    public HangerFilter.HeaderTypeEnum headerType
    {
      get { return _headerType; }
      set { _headerType = value; }
    }
    /// <summary>
    /// Load is free text like the dimensions; nothing here parses or checks it, so any conversion
    /// to a number happens in the code that reads the filter.
    /// </summary>
    private string _load = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"load", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string load
    {
      get { return _load; }
      set { _load = value; }
    }
    private string _slope = "";
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"slope", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string slope
    {
      get { return _slope; }
      set { _slope = value; }
    }
    /// <summary>
    /// Pairs with the slope string at tag 5; NONE_S is 0 and is the DefaultValue, so a filter with
    /// no slope direction writes nothing for tag 9.
    /// </summary>
    private HangerFilter.SlopeTypeEnum _slopeType;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"slopeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.SlopeTypeEnum.NONE_S)]
    public HangerFilter.SlopeTypeEnum slopeType
    {
      get { return _slopeType; }
      set { _slopeType = value; }
    }
    private string _skew = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"skew", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string skew
    {
      get { return _skew; }
      set { _skew = value; }
    }
    /// <summary>
    /// Pairs with the skew string at tag 6; NONE_SK is 0, so an unskewed filter omits tag 10.
    /// </summary>
    private HangerFilter.SkewTypeEnum _skewType;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"skewType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.SkewTypeEnum.NONE_SK)]
    public HangerFilter.SkewTypeEnum skewType
    {
      get { return _skewType; }
      set { _skewType = value; }
    }
    private string _uplift = "";
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"uplift", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string uplift
    {
      get { return _uplift; }
      set { _uplift = value; }
    }
    /// <summary>
    /// The default Top_Flange_Or_Face_Mount is 0, so it is omitted when written; field 11 encodes
    /// as key byte 88, that is 11 shifted left 3 with wire type 0.
    /// </summary>
    private HangerFilter.TypeEnum _type;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.TypeEnum.Top_Flange_Or_Face_Mount)]
    public HangerFilter.TypeEnum type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// SIMPSON is 0 and the DefaultValue, so a filter for that manufacturer writes no tag 12.
    /// </summary>
    private HangerFilter.FilterManufacturerEnum _manufacturer;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.FilterManufacturerEnum.SIMPSON)]
    public HangerFilter.FilterManufacturerEnum manufacturer
    {
      get { return _manufacturer; }
      set { _manufacturer = value; }
    }
    /// <summary>
    /// Holds unknown fields met while reading, so a message from a newer contract round-trips
    /// through this class without losing them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it is reachable only through IExtensible; the protobuf-net helper
    /// creates the store on first use when createIfMissing is true and otherwise returns whatever
    /// store already exists.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// Shared with ColumnCapFilter.manufacturer, so adding or renumbering a member changes both
    /// messages; the integer value is what is written on the wire.
    /// </summary>
    [ProtoContract(Name=@"FilterManufacturerEnum")]
    public enum FilterManufacturerEnum
    {
      
      [ProtoEnum(Name=@"SIMPSON", Value=0)]
      SIMPSON = 0,
      
      [ProtoEnum(Name=@"USP", Value=1)]
      USP = 1,
      
      [ProtoEnum(Name=@"TRUSSLOCK", Value=2)]
      TRUSSLOCK = 2,
      All = 3,
      Simpson = 4,
    }
  
    /// <summary>
    /// Values 0 to 20 are contiguous, and each number is the wire value, so reordering members is
    /// harmless but changing a Value breaks stored data.
    /// </summary>
    [ProtoContract(Name=@"HeaderTypeEnum")]
    public enum HeaderTypeEnum
    {
      
      [ProtoEnum(Name=@"LVL", Value=0)]
      LVL = 0,
      
      [ProtoEnum(Name=@"LSL", Value=1)]
      LSL = 1,
      
      [ProtoEnum(Name=@"Glulam", Value=2)]
      Glulam = 2,
      
      [ProtoEnum(Name=@"DF", Value=3)]
      DF = 3,
      
      [ProtoEnum(Name=@"HF", Value=4)]
      HF = 4,
      
      [ProtoEnum(Name=@"SP", Value=5)]
      SP = 5,
      
      [ProtoEnum(Name=@"SPF", Value=6)]
      SPF = 6,
      
      [ProtoEnum(Name=@"Series1000", Value=7)]
      Series1000 = 7,
      
      [ProtoEnum(Name=@"Series10", Value=8)]
      Series10 = 8,
      
      [ProtoEnum(Name=@"AJS", Value=9)]
      AJS = 9,
      
      [ProtoEnum(Name=@"NewLVL", Value=10)]
      NewLVL = 10,
      
      [ProtoEnum(Name=@"IJoist", Value=11)]
      IJoist = 11,
      
      [ProtoEnum(Name=@"Nailer", Value=12)]
      Nailer = 12,
      
      [ProtoEnum(Name=@"NewGlulam", Value=13)]
      NewGlulam = 13,
      
      [ProtoEnum(Name=@"Ledger", Value=14)]
      Ledger = 14,
      
      [ProtoEnum(Name=@"SolidSawn", Value=15)]
      SolidSawn = 15,
      
      [ProtoEnum(Name=@"StructuralSteel", Value=16)]
      StructuralSteel = 16,
      
      [ProtoEnum(Name=@"WallDryWallFlush", Value=17)]
      WallDryWallFlush = 17,
      
      [ProtoEnum(Name=@"WallDryWallGap", Value=18)]
      WallDryWallGap = 18,
      
      [ProtoEnum(Name=@"WallSheatedFlush", Value=19)]
      WallSheatedFlush = 19,
      
      [ProtoEnum(Name=@"WallSheatedGap", Value=20)]
      WallSheatedGap = 20
    }
  
    /// <summary>
    /// Three states, with 0 meaning no skew, which is also the property's default.
    /// </summary>
    [ProtoContract(Name=@"SkewTypeEnum")]
    public enum SkewTypeEnum
    {
      
      [ProtoEnum(Name=@"NONE_SK", Value=0)]
      NONE_SK = 0,
      
      [ProtoEnum(Name=@"LEFT", Value=1)]
      LEFT = 1,
      
      [ProtoEnum(Name=@"RIGHT", Value=2)]
      RIGHT = 2
    }
  
    /// <summary>
    /// Three states, with 0 meaning no slope; UP and DOWN are encoded as varints 1 and 2.
    /// </summary>
    [ProtoContract(Name=@"SlopeTypeEnum")]
    public enum SlopeTypeEnum
    {
      
      [ProtoEnum(Name=@"NONE_S", Value=0)]
      NONE_S = 0,
      
      [ProtoEnum(Name=@"UP", Value=1)]
      UP = 1,
      
      [ProtoEnum(Name=@"DOWN", Value=2)]
      DOWN = 2
    }
  
    /// <summary>
    /// Top_Flange_Or_Face_Mount at 0 is the combined choice and also the default; Face_Mount and
    /// Top_Flange select one mounting style each.
    /// </summary>
    [ProtoContract(Name=@"TypeEnum")]
    public enum TypeEnum
    {
      
      [ProtoEnum(Name=@"Top_Flange_Or_Face_Mount", Value=0)]
      Top_Flange_Or_Face_Mount = 0,
      
      [ProtoEnum(Name=@"Face_Mount", Value=1)]
      Face_Mount = 1,
      
      [ProtoEnum(Name=@"Top_Flange", Value=2)]
      Top_Flange = 2,
      All = 3,
    }
  
  }
  
  /// <summary>
  /// Describes a notch or bevel cut: four float measurements and three enum choices for where the
  /// notch is, how it is cut and which side it is on, under tags 1 to 7.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Notch")]
  public class Notch : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// FixedSize makes each float a 4-byte fixed32 value with wire type 5, whatever its magnitude;
    /// 0 matches the DefaultValue and is omitted.
    /// </summary>
    private float _notchingHeight;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"notchingHeight", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float notchingHeight
    {
      get { return _notchingHeight; }
      set { _notchingHeight = value; }
    }
    /// <summary>
    /// BOTTOM is 0 and the default, so a bottom notch writes nothing for tag 2.
    /// </summary>
    private Notch.NotchConfigurationTypeEnum _notchLocation;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"notchLocation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(Notch.NotchConfigurationTypeEnum.BOTTOM)]
    public Notch.NotchConfigurationTypeEnum notchLocation
    {
      get { return _notchLocation; }
      set { _notchLocation = value; }
    }
    /// <summary>
    /// NB_NONE is 0 and the default; the other values choose among notch, bevel and reversed heel
    /// bevel.
    /// </summary>
    private Notch.EnumNotchBevel _notchBevel;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"notchBevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(Notch.EnumNotchBevel.NB_NONE)]
    public Notch.EnumNotchBevel notchBevel
    {
      get { return _notchBevel; }
      set { _notchBevel = value; }
    }
    private float _notchLength;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"notchLength", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float notchLength
    {
      get { return _notchLength; }
      set { _notchLength = value; }
    }
    private float _heelDepth;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heelDepth", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float heelDepth
    {
      get { return _heelDepth; }
      set { _heelDepth = value; }
    }
    /// <summary>
    /// Stored as a plain float; no unit or range is enforced here, and 0 is left off the wire.
    /// </summary>
    private float _bevelSlope;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"bevelSlope", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [DefaultValue(default(float))]
    public float bevelSlope
    {
      get { return _bevelSlope; }
      set { _bevelSlope = value; }
    }
    /// <summary>
    /// LEFT is 0 and the default, so a left notch writes no tag 7.
    /// </summary>
    private Notch.EnumNotchPosition _position;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(Notch.EnumNotchPosition.LEFT)]
    public Notch.EnumNotchPosition position
    {
      get { return _position; }
      set { _position = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    /// <summary>
    /// Wire values 0 to 3; HeelReversedBevel is 3.
    /// </summary>
    [ProtoContract(Name=@"EnumNotchBevel")]
    public enum EnumNotchBevel
    {
      
      [ProtoEnum(Name=@"NB_NONE", Value=0)]
      NB_NONE = 0,
      
      [ProtoEnum(Name=@"NB_NOTCH", Value=1)]
      NB_NOTCH = 1,
      
      [ProtoEnum(Name=@"NB_BEVEL", Value=2)]
      NB_BEVEL = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"HeelReversedBevel", Value=3)]
      HeelReversedBevel = 3
    }
  
    /// <summary>
    /// LEFT and RIGHT take 0 and 1, and the bearing-relative positions take 2 and 3.
    /// </summary>
    [ProtoContract(Name=@"EnumNotchPosition")]
    public enum EnumNotchPosition
    {
      
      [ProtoEnum(Name=@"LEFT", Value=0)]
      LEFT = 0,
      
      [ProtoEnum(Name=@"RIGHT", Value=1)]
      RIGHT = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"LBEARING", Value=2)]
      LBEARING = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"RBEARING", Value=3)]
      RBEARING = 3
    }
  
    /// <summary>
    /// BOTTOM and TOP take 0 and 1, and Member and Support continue the same range at 2 and 3.
    /// </summary>
    [ProtoContract(Name=@"NotchConfigurationTypeEnum")]
    public enum NotchConfigurationTypeEnum
    {
      
      [ProtoEnum(Name=@"BOTTOM", Value=0)]
      BOTTOM = 0,
      
      [ProtoEnum(Name=@"TOP", Value=1)]
      TOP = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"Member", Value=2)]
      Member = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"Support", Value=3)]
      Support = 3
    }
  
  }
  
  /// <summary>
  /// Filter for column caps: the cap type, the manufacturer (through HangerFilter's enum), a
  /// repeated list of connecting members, and which position the current beam takes among them.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ColumnCapFilter")]
  public class ColumnCapFilter : global::ProtoBuf.IExtensible
  {
    private ColumnCapFilter.CapTypeEnum _columnCapType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"columnCapType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(ColumnCapFilter.CapTypeEnum.End_Cap)]
    public ColumnCapFilter.CapTypeEnum columnCapType
    {
      get { return _columnCapType; }
      set { _columnCapType = value; }
    }
    /// <summary>
    /// Reuses HangerFilter.FilterManufacturerEnum, so the same integer values mean the same
    /// manufacturer in both filters.
    /// </summary>
    private HangerFilter.FilterManufacturerEnum _manufacturer;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"manufacturer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(HangerFilter.FilterManufacturerEnum.SIMPSON)]
    public HangerFilter.FilterManufacturerEnum manufacturer
    {
      get { return _manufacturer; }
      set { _manufacturer = value; }
    }
    /// <summary>
    /// A repeated field with no setter; the list is created with the filter and never replaced, so
    /// a reader adds items into it, and reading into an instance that already holds members appends
    /// to them. Each item is written as its own length-delimited tag 10 entry in list order, and an
    /// empty list writes nothing.
    /// </summary>
    private readonly List<ColumnCapFilter.ConnectingMember> _member = new List<ColumnCapFilter.ConnectingMember>();
    [global::ProtoBuf.ProtoMember(10, Name=@"member", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ColumnCapFilter.ConnectingMember> member
    {
      get { return _member; }
    }

    /// <summary>
    /// Starts at Main_Beam, which is 1, matching the DefaultValue, so a new filter omits tag 11 and
    /// a reader that finds no tag 11 keeps Main_Beam rather than falling back to Column at 0.
    /// </summary>
    private ColumnCapFilter.ConnectingMember.MemberPosition _thisBeam = ColumnCapFilter.ConnectingMember.MemberPosition.Main_Beam;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"thisBeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(ColumnCapFilter.ConnectingMember.MemberPosition.Main_Beam)]
    public ColumnCapFilter.ConnectingMember.MemberPosition thisBeam
    {
      get { return _thisBeam; }
      set { _thisBeam = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// One member meeting at the cap: its position, material class, species text, ply count, and
    /// float width, depth, load and uplift under tags 1 and 10 to 24.
    /// </summary>
    [Serializable, ProtoContract(Name=@"ConnectingMember")]
    public class ConnectingMember : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Column is 0 and the default, so a member in the column position writes no tag 1.
      /// </summary>
      private ColumnCapFilter.ConnectingMember.MemberPosition _position;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(ColumnCapFilter.ConnectingMember.MemberPosition.Column)]
      public ColumnCapFilter.ConnectingMember.MemberPosition position
      {
        get { return _position; }
        set { _position = value; }
      }
      /// <summary>
      /// Tags skip from 1 to 10 and from 12 to 21; unused numbers cost nothing, and new fields can
      /// take them without clashing.
      /// </summary>
      private ColumnCapFilter.ConnectingMember.MemberMaterial _productClass;
      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"productClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(ColumnCapFilter.ConnectingMember.MemberMaterial.Column_LVL)]
      public ColumnCapFilter.ConnectingMember.MemberMaterial productClass
      {
        get { return _productClass; }
        set { _productClass = value; }
      }
      private string _productSpecies = "";
      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"productSpecies", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [DefaultValue("")]
      public string productSpecies
      {
        get { return _productSpecies; }
        set { _productSpecies = value; }
      }
      /// <summary>
      /// Varint-encoded; 0 plies matches the DefaultValue and is not written.
      /// </summary>
      private int _plies;
      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"plies", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int plies
      {
        get { return _plies; }
        set { _plies = value; }
      }
      /// <summary>
      /// Tags 21 to 24 are above 15, so each key needs two bytes: field 21 with wire type 5 gives
      /// 173, written as 0xAD 0x01, then 4 bytes of float.
      /// </summary>
      private float _width;
      [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"width", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float width
      {
        get { return _width; }
        set { _width = value; }
      }
      private float _depth;
      [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"depth", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float depth
      {
        get { return _depth; }
        set { _depth = value; }
      }
      private float _load;
      [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"load", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float load
      {
        get { return _load; }
        set { _load = value; }
      }
      /// <summary>
      /// Kept separate from load; both default to 0 and are omitted when zero.
      /// </summary>
      private float _uplift;
      [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"uplift", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
      [DefaultValue(default(float))]
      public float uplift
      {
        get { return _uplift; }
        set { _uplift = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      /// <summary>
      /// Column materials use 0 to 9 and beam materials start at 101, with gaps at 3 to 7 and 104;
      /// the explicit Values fix the wire numbers, so a new member needs a number that is not yet
      /// used.
      /// </summary>
      [ProtoContract(Name=@"MemberMaterial")]
      public enum MemberMaterial
      {
        
        [ProtoEnum(Name=@"Column_LVL", Value=0)]
        Column_LVL = 0,
        
        [ProtoEnum(Name=@"Column_SolidSawn", Value=1)]
        Column_SolidSawn = 1,
        
        [ProtoEnum(Name=@"Column_Glulam", Value=2)]
        Column_Glulam = 2,
        
        [ProtoEnum(Name=@"Column_StructuralSteel", Value=8)]
        Column_StructuralSteel = 8,
        
        [ProtoEnum(Name=@"Column_Masonry", Value=9)]
        Column_Masonry = 9,
        
        [ProtoEnum(Name=@"Beam_IJoist", Value=101)]
        Beam_IJoist = 101,
        
        [ProtoEnum(Name=@"Beam_VersaLam", Value=102)]
        Beam_VersaLam = 102,
        
        [ProtoEnum(Name=@"Beam_Glulam", Value=103)]
        Beam_Glulam = 103,
        
        [ProtoEnum(Name=@"Beam_SolidSawn", Value=105)]
        Beam_SolidSawn = 105,
        [ProtoEnum(Name = @"LVL", Value = 106)]
        LVL = 106,
        [ProtoEnum(Name = @"LVLRotated", Value = 107)]
        LVLRotated = 107,
        [ProtoEnum(Name = @"Glulam", Value = 108)]
        Glulam = 108,
        [ProtoEnum(Name = @"GlulamRotated", Value = 109)]
        GlulamRotated = 109,
        [ProtoEnum(Name = @"DForSP", Value = 110)]
        DForSP = 110,
        [ProtoEnum(Name = @"DForSPRotated", Value = 111)]
        DForSPRotated = 111,
        [ProtoEnum(Name = @"Steel", Value = 112)]
        Steel = 112,
        [ProtoEnum(Name = @"Masonry", Value = 113)]
        Masonry = 113,
      }
    
      /// <summary>
      /// Used both for ConnectingMember.position and for ColumnCapFilter.thisBeam; values 0 to 7
      /// are the wire numbers.
      /// </summary>
      [ProtoContract(Name=@"MemberPosition")]
      public enum MemberPosition
      {
        
        [ProtoEnum(Name=@"Column", Value=0)]
        Column = 0,
        
        [ProtoEnum(Name=@"Main_Beam", Value=1)]
        Main_Beam = 1,
        
        [ProtoEnum(Name=@"Side_Beam_A", Value=2)]
        Side_Beam_A = 2,
        
        [ProtoEnum(Name=@"Side_Beam_B", Value=3)]
        Side_Beam_B = 3,
        [global::ProtoBuf.ProtoEnum(Name=@"AtToggle", Value=4)]
        AtToggle = 4,
        [global::ProtoBuf.ProtoEnum(Name=@"LeftOfToggle", Value=5)]
        LeftOfToggle = 5,
        [global::ProtoBuf.ProtoEnum(Name=@"None", Value=6)]
        None = 6,
        [global::ProtoBuf.ProtoEnum(Name=@"RightOfToggle", Value=7)]
        RightOfToggle = 7
      }
    
    }
  
    /// <summary>
    /// Shared with ColumnCapModel.capStyle; values 0 to 13 are contiguous, and End_Cap at 0 is the
    /// default in both messages.
    /// </summary>
    [ProtoContract(Name=@"CapTypeEnum")]
    public enum CapTypeEnum
    {
      
      [ProtoEnum(Name=@"End_Cap", Value=0)]
      End_Cap = 0,
      
      [ProtoEnum(Name=@"Mid_Cap", Value=1)]
      Mid_Cap = 1,
      
      [ProtoEnum(Name=@"L_Cap", Value=2)]
      L_Cap = 2,
      
      [ProtoEnum(Name=@"T_Cap", Value=3)]
      T_Cap = 3,
      
      [ProtoEnum(Name=@"Cross_Cap", Value=4)]
      Cross_Cap = 4,
      [ProtoEnum(Name = @"StandardCap", Value = 5)]
      StandardCap = 5,
      [ProtoEnum(Name = @"StraddleCap", Value = 6)]
      StraddleCap = 6,
      [ProtoEnum(Name = @"TripleCap", Value = 7)]
      TripleCap = 7,
      [ProtoEnum(Name = @"FourMemberCap", Value = 8)]
      FourMemberCap = 8,
      [global::ProtoBuf.ProtoEnum(Name=@"Both", Value=9)]
      Both = 9,
      [global::ProtoBuf.ProtoEnum(Name=@"Left", Value=10)]
      Left = 10,
      [global::ProtoBuf.ProtoEnum(Name=@"Right", Value=11)]
      Right = 11,
      [global::ProtoBuf.ProtoEnum(Name=@"Single", Value=12)]
      Single = 12,
      [global::ProtoBuf.ProtoEnum(Name=@"Triple", Value=13)]
      Triple = 13
    }
  
  }
  
  /// <summary>
  /// Describes one column cap product by name, cap style, whether it is inverted, and its fastening
  /// method as text, under tags 1, 2, 3 and 10.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ColumnCapModel")]
  public class ColumnCapModel : global::ProtoBuf.IExtensible
  {
    private string _name = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Typed by ColumnCapFilter's CapTypeEnum, so a model's style can be compared directly with a
    /// filter's columnCapType.
    /// </summary>
    private ColumnCapFilter.CapTypeEnum _capStyle;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"capStyle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [DefaultValue(ColumnCapFilter.CapTypeEnum.End_Cap)]
    public ColumnCapFilter.CapTypeEnum capStyle
    {
      get { return _capStyle; }
      set { _capStyle = value; }
    }
    /// <summary>
    /// A bool is written as a varint 0 or 1; false is the DefaultValue, so only an inverted model
    /// writes tag 3.
    /// </summary>
    private bool _inverted;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"inverted", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(default(bool))]
    public bool inverted
    {
      get { return _inverted; }
      set { _inverted = value; }
    }
    /// <summary>
    /// Tag 10 leaves 4 to 9 free; "" is the default, so an empty fastening method is omitted.
    /// </summary>
    private string _fasteningMethod = "";
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"fasteningMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue("")]
    public string fasteningMethod
    {
      get { return _fasteningMethod; }
      set { _fasteningMethod = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
