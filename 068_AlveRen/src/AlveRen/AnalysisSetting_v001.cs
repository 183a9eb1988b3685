/*
 * Describes one configurable setting as a protobuf-net message: an ID, a name, a precision, a
 * choice string, visibility and default flags, a default value string and a units type taken from
 * the nested enum. Every member is optional on the wire and carries a DefaultValue equal to its
 * field initializer. protobuf-net therefore leaves out any member still at its default, and a
 * reader that finds the field absent gets that same initializer value back. Fields this class does
 * not declare survive a read-then-write through the extension object.
 */
using System;
namespace AlveRen
{
  using global::System.Collections.Generic;
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AnalysisSetting")]
  public partial class AnalysisSetting : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Only each member's number goes on the wire. Names can change freely, but renumbering or
    /// reusing a number changes how stored data reads back. Declaration order has no effect, which
    /// is why 42 sits between 21 and 22 below.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"UnitsTypeEnum")]
    public enum UnitsTypeEnum
    {
            
      /// <summary>
      /// Zero is also the initializer and DefaultValue of unitsTypeEnum, so a setting left at this
      /// member sends no field 8 at all.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"kUseDefaultFmt", Value=0)]
      kUseDefaultFmt = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kBCCalcFmt", Value=1)]
      kBCCalcFmt = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kBCCalcInchesFmt", Value=2)]
      kBCCalcInchesFmt = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMetersFmt", Value=3)]
      kMetersFmt = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kCmFmt", Value=4)]
      kCmFmt = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMmFmt", Value=5)]
      kMmFmt = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMetersWSuffixFmt", Value=6)]
      kMetersWSuffixFmt = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kCmWSuffixFmt", Value=7)]
      kCmWSuffixFmt = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMmWSuffixFmt", Value=8)]
      kMmWSuffixFmt = 8,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kImpFtFmt", Value=9)]
      kImpFtFmt = 9,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kImpFtWInchesFmt", Value=10)]
      kImpFtWInchesFmt = 10,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kInchesFmt", Value=11)]
      kInchesFmt = 11,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kInchesWSuffixFmt", Value=12)]
      kInchesWSuffixFmt = 12,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kArchiFmt", Value=13)]
      kArchiFmt = 13,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kLBSFmt", Value=14)]
      kLBSFmt = 14,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kFtLbsFmt", Value=15)]
      kFtLbsFmt = 15,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPLFFmt", Value=16)]
      kPLFFmt = 16,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPSFFmt", Value=17)]
      kPSFFmt = 17,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kkNFmt", Value=18)]
      kkNFmt = 18,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kkNmFmt", Value=19)]
      kkNmFmt = 19,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kkNpermFmt", Value=20)]
      kkNpermFmt = 20,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kkPaFmt", Value=21)]
      kkPaFmt = 21,
            
      /// <summary>
      /// This member is numbered 42, out of sequence with its neighbours. Only the number counts,
      /// so moving this line is harmless, while changing 42 alters stored data.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"kkNpM2Fmt", Value=42)]
      kkNpM2Fmt = 42,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgFmt", Value=22)]
      kKgFmt = 22,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgmFmt", Value=23)]
      kKgmFmt = 23,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgpMFmt", Value=24)]
      kKgpMFmt = 24,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgpM2Fmt", Value=25)]
      kKgpM2Fmt = 25,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNFmt", Value=26)]
      kNFmt = 26,
            
      /// <summary>
      /// Numbers 37 to 39 and 43 to 46 follow 26 in declaration order, not numeric order. The
      /// numbers in use are all distinct and cover 0 through 51 and 56 through 62, so a new member
      /// must avoid all of them.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"kNmFmt", Value=37)]
      kNmFmt = 37,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNpermFmt", Value=38)]
      kNpermFmt = 38,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPascalsFmt", Value=39)]
      kPascalsFmt = 39,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNpM2Fmt", Value=43)]
      kNpM2Fmt = 43,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNmmFmt", Value=44)]
      kNmmFmt = 44,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNpmmFmt", Value=45)]
      kNpmmFmt = 45,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNpmm2Fmt", Value=46)]
      kNpmm2Fmt = 46,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kDegrees", Value=27)]
      kDegrees = 27,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kRiseOver10", Value=28)]
      kRiseOver10 = 28,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kRiseOver12", Value=29)]
      kRiseOver12 = 29,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kDurationFmt", Value=30)]
      kDurationFmt = 30,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kDurationFactorFmt", Value=31)]
      kDurationFactorFmt = 31,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kLOverFmt", Value=32)]
      kLOverFmt = 32,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kLOverFactorFmt", Value=40)]
      kLOverFactorFmt = 40,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kLBSWSuffixFmt", Value=33)]
      kLBSWSuffixFmt = 33,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kFtLbsWSuffixFmt", Value=34)]
      kFtLbsWSuffixFmt = 34,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPLFWSuffixFmt", Value=35)]
      kPLFWSuffixFmt = 35,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPSFWSuffixFmt", Value=36)]
      kPSFWSuffixFmt = 36,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kDecimalInchesFmt", Value=41)]
      kDecimalInchesFmt = 41,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kPSIWSuffixFmt", Value=47)]
      kPSIWSuffixFmt = 47,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgpCm2WSuffixFmt", Value=48)]
      kKgpCm2WSuffixFmt = 48,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kKgCmWSuffixFmt", Value=49)]
      kKgCmWSuffixFmt = 49,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMetersToFourth", Value=50)]
      kMetersToFourth = 50,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kInchesToFourth", Value=51)]
      kInchesToFourth = 51,
            
      /// <summary>
      /// The numbering jumps from 51 to 56 here, so no member uses 52 through 55.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"kBoolean", Value=56)]
      kBoolean = 56,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kString", Value=57)]
      kString = 57,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kInt", Value=58)]
      kInt = 58,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kNumeric", Value=59)]
      kNumeric = 59,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMutipleSelection", Value=60)]
      kMutipleSelection = 60,
            
      [global::ProtoBuf.ProtoEnum(Name=@"kMilePerHour", Value=61)]
      kMilePerHour = 61,
            
      /// <summary>
      /// This is the highest number in use. The enum is stored as a varint, so every value here
      /// fits in one byte after the tag.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"kNoType", Value=62)]
      kNoType = 62
    }

    /// <summary>
    /// Encoded as a plain varint. Zero is omitted, and a negative ID would take ten bytes because
    /// int32 negatives are sign-extended.
    /// </summary>
    private int _ID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ID
    {
      get { return _ID; }
      set { _ID = value; }
    }
    /// <summary>
    /// Both "" and null leave field 2 unwritten, so after a round trip a null name comes back as ""
    /// from this initializer.
    /// </summary>
    private string _name = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Zero is omitted like the ID. The number is stored as given, with no range check here.
    /// </summary>
    private int _precision = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"precision", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int precision
    {
      get { return _precision; }
      set { _precision = value; }
    }
    /// <summary>
    /// Holds its choices as one string in field 4, not as a repeated field. An empty string is not
    /// written.
    /// </summary>
    private string _choiseList = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"choiseList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string choiseList
    {
      get { return _choiseList; }
      set { _choiseList = value; }
    }
    /// <summary>
    /// False is the default and is omitted, so only true values reach the wire.
    /// </summary>
    private bool _exposeToUser = default(bool);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"exposeToUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool exposeToUser
    {
      get { return _exposeToUser; }
      set { _exposeToUser = value; }
    }
    /// <summary>
    /// An empty string equals the DefaultValue and is never written, so field 6 alone cannot tell
    /// an empty default from none. hasDefault travels separately in field 7, and the code does not
    /// tie the two together.
    /// </summary>
    private string _defaultValue = "";
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"defaultValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string defaultValue
    {
      get { return _defaultValue; }
      set { _defaultValue = value; }
    }
    private bool _hasDefault = default(bool);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hasDefault", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hasDefault
    {
      get { return _hasDefault; }
      set { _hasDefault = value; }
    }
    /// <summary>
    /// Written as its enum number in field 8 and left out when it is kUseDefaultFmt.
    /// </summary>
    private UnitsTypeEnum _unitsTypeEnum = UnitsTypeEnum.kUseDefaultFmt;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"unitsTypeEnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AnalysisSetting.UnitsTypeEnum.kUseDefaultFmt)]
    public UnitsTypeEnum unitsTypeEnum
    {
      get { return _unitsTypeEnum; }
      set { _unitsTypeEnum = value; }
    }
    /// <summary>
    /// Null until protobuf-net needs it. GetExtensionObject creates the store only when
    /// createIfMissing is true, and the store keeps undeclared fields so they are written back out.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
