/*
 * Declares enumerations marked as protobuf-net contracts, so the only thing they do is give fixed
 * integer codes names for serialization and comparison. They cover load kinds, fastener patterns,
 * member positions, side-load faces, data sources, structural element types, top-plate and wall
 * slope modes, report print scopes and wall validation codes. Every member's ProtoEnum attribute
 * repeats the member's own name and number. Protobuf writes an enum field as the number, not the
 * text, so renumbering a member changes what existing serialized data means. Several enums reuse
 * similar names under different numbers, so matching goes by the number alone.
 */
namespace AlveRen
{
    /// <summary>
    /// Members from POINTLOAD to PARTITION_U_AREA each hold exactly one bit, doubling from 1 to
    /// 8388608, so they can be tested or combined with bitwise operators. The run skips 524288 (bit
    /// 19): no member holds that bit. No member equals 0, so default(LoadTypeEnum), which is what
    /// an unassigned field or a new array element holds, has no name in this enum, and
    /// Enum.IsDefined reports false for it.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"LoadTypeEnum")]
    public enum LoadTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"POINTLOAD", Value=1)]
      POINTLOAD = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TRAPEZOIDAL_LINE_PARALLEL", Value=2)]
      TRAPEZOIDAL_LINE_PARALLEL = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TRAPEZOIDAL_LINE_CROSSING", Value=4)]
      TRAPEZOIDAL_LINE_CROSSING = 4,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TRAPEZOIDAL_AREA", Value=8)]
      TRAPEZOIDAL_AREA = 8,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"UNIFORM_LINE_PARALLEL", Value=16)]
      UNIFORM_LINE_PARALLEL = 16,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"UNIFORM_LINE_CROSSING", Value=32)]
      UNIFORM_LINE_CROSSING = 32,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"UNIFORM_AREA", Value=64)]
      UNIFORM_AREA = 64,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"UNIFORM_RESERVED", Value=128)]
      UNIFORM_RESERVED = 128,
            
      /// <summary>
      /// The CONCENTRATED members fill bits 8 to 18 without a gap (256 up to 262144). The PARTITION
      /// members that follow start at bit 20 (1048576).
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_SAFE_POINT", Value=256)]
      CONCENTRATED_SAFE_POINT = 256,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_SAFE_U_LINE_P", Value=512)]
      CONCENTRATED_SAFE_U_LINE_P = 512,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_SAFE_U_LINE_C", Value=1024)]
      CONCENTRATED_SAFE_U_LINE_C = 1024,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_SAFE_U_AREA", Value=2048)]
      CONCENTRATED_SAFE_U_AREA = 2048,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_GARAGE_POINT", Value=4096)]
      CONCENTRATED_GARAGE_POINT = 4096,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_PAIR_GARAGE_POINT", Value=8192)]
      CONCENTRATED_PAIR_GARAGE_POINT = 8192,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_MAN", Value=16384)]
      CONCENTRATED_MAN = 16384,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_GARAGE_U_AREA", Value=32768)]
      CONCENTRATED_GARAGE_U_AREA = 32768,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_COMMERCIAL_POINT", Value=65536)]
      CONCENTRATED_COMMERCIAL_POINT = 65536,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_COMMERCIAL_U_LINE_P", Value=131072)]
      CONCENTRATED_COMMERCIAL_U_LINE_P = 131072,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"CONCENTRATED_COMMERCIAL_U_AREA", Value=262144)]
      CONCENTRATED_COMMERCIAL_U_AREA = 262144,
            
      /// <summary>
      /// PARTITION_U_AREA, at 8388608 (bit 23), is the highest single bit in the enum. Every later
      /// member is built on top of this bit.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"PARTITION_POINT", Value=1048576)]
      PARTITION_POINT = 1048576,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"PARTITION_U_LINE_P", Value=2097152)]
      PARTITION_U_LINE_P = 2097152,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"PARTITION_U_LINE_C", Value=4194304)]
      PARTITION_U_LINE_C = 4194304,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"PARTITION_U_AREA", Value=8388608)]
      PARTITION_U_AREA = 8388608,
      /// <summary>
      /// From here the numbers count up by one, from 8388609 to 8388619, so these members are plain
      /// codes rather than single bits. Worked example: 8388609 = 8388608 + 1, the same bit pattern
      /// as PARTITION_U_AREA | POINTLOAD, and 8388610 equals PARTITION_U_AREA |
      /// TRAPEZOIDAL_LINE_PARALLEL. A mask test such as (value &amp; LoadTypeEnum.PARTITION_U_AREA)
      /// != 0 is therefore also true for every member from Axial onward.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"Axial", Value=8388609)]
      Axial = 8388609,
      [ProtoBuf.ProtoEnumAttribute(Name=@"BEAM", Value=8388610)]
      BEAM = 8388610,
      [ProtoBuf.ProtoEnumAttribute(Name=@"Concentrated", Value=8388611)]
      Concentrated = 8388611,
      [ProtoBuf.ProtoEnumAttribute(Name=@"HORIZONTAL", Value=8388612)]
      HORIZONTAL = 8388612,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SEGMENT", Value=8388613)]
      SEGMENT = 8388613,
      [ProtoBuf.ProtoEnumAttribute(Name=@"TaperedLoad", Value=8388614)]
      TaperedLoad = 8388614,
      [ProtoBuf.ProtoEnumAttribute(Name=@"TrapezoidalLinear", Value=8388615)]
      TrapezoidalLinear = 8388615,
      [ProtoBuf.ProtoEnumAttribute(Name=@"UniformLinear", Value=8388616)]
      UniformLinear = 8388616,
      [ProtoBuf.ProtoEnumAttribute(Name=@"UniformPsf", Value=8388617)]
      UniformPsf = 8388617,
      /// <summary>
      /// POINT_LOAD (8388618) and POINTLOAD (1) are different values. A comparison or switch case
      /// for one never matches the other. On the wire, 8388618 takes four varint bytes, while 1
      /// takes one.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"POINT_LOAD", Value=8388618)]
      POINT_LOAD = 8388618,
      /// <summary>
      /// STANDARD_MEMBER_LOAD is the largest value and still fits the default int underlying type.
      /// Because each protobuf varint byte carries seven bits, values from 16384 up take three
      /// bytes and values from 2097152 up take four.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"STANDARD_MEMBER_LOAD", Value=8388619)]
      STANDARD_MEMBER_LOAD = 8388619,
    }
  
    /// <summary>
    /// Values run 0 to 3 with no gaps. STAGGERED is 0, so default(PatternTypeEnum) and any field
    /// never assigned read as STAGGERED.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"PatternTypeEnum")]
    public enum PatternTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STAGGERED", Value=0)]
      STAGGERED = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ALIGNED", Value=1)]
      ALIGNED = 1,
      /// <summary>
      /// BOLT and SCREW_CONTINUOUS continue the sequence at 2 and 3. Adding a member after them at
      /// 4 leaves every existing code unchanged.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name = @"BOLT", Value = 2)]
      BOLT = 2,
      [ProtoBuf.ProtoEnumAttribute(Name = @"SCREW_CONTINUOUS", Value = 3)]
      SCREW_CONTINUOUS = 3,
    }
  
    /// <summary>
    /// The numbers have gaps. They run 0 to 7, then 16, 17, 19, 25, 41, 43, 44, 50, 51, 55, 56,
    /// then 60 to 64, 66 to 113, and finally 115. So 8 to 15, 65 and 114, among others, belong to
    /// no member, and casting such an integer gives an unnamed value that Enum.IsDefined rejects.
    /// NO_TYPE is 0 and is the default for unassigned fields.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"PositionMemberTypeEnum")]
    public enum PositionMemberTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"NO_TYPE", Value=0)]
      NO_TYPE = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"END_LEFT", Value=1)]
      END_LEFT = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"END_RIGHT", Value=2)]
      END_RIGHT = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD", Value=3)]
      STUD = 3,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_CRITICAL", Value=4)]
      STUD_CRITICAL = 4,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"INTERIOR_T", Value=5)]
      INTERIOR_T = 5,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_INFLECTION", Value=6)]
      STUD_INFLECTION = 6,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_PERMANENT", Value=7)]
      STUD_PERMANENT = 7,
            
      /// <summary>
      /// Left and right forms are separate codes: KING_LEFT 16 and KING_RIGHT 44, JACK_LEFT 17 and
      /// JACK_RIGHT 43, SILL_LEFT 19 and SILL_RIGHT 41. KING_SHARED 25 is separate from both. Code
      /// that handles both sides has to test each number.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"KING_LEFT", Value=16)]
      KING_LEFT = 16,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"JACK_LEFT", Value=17)]
      JACK_LEFT = 17,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"SILL_LEFT", Value=19)]
      SILL_LEFT = 19,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"KING_SHARED", Value=25)]
      KING_SHARED = 25,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"SILL_RIGHT", Value=41)]
      SILL_RIGHT = 41,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"JACK_RIGHT", Value=43)]
      JACK_RIGHT = 43,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"KING_RIGHT", Value=44)]
      KING_RIGHT = 44,
            
      /// <summary>
      /// The pocket codes 50, 51, 55 and 56 are distinct from KING_LEFT, JACK_LEFT and KING_RIGHT.
      /// A test for the plain king or jack codes does not include them.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"POCKET_KING_LEFT", Value=50)]
      POCKET_KING_LEFT = 50,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"POCKET_JACK", Value=51)]
      POCKET_JACK = 51,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"POCKET_PLATE", Value=55)]
      POCKET_PLATE = 55,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"POCKET_KING_RIGHT", Value=56)]
      POCKET_KING_RIGHT = 56,
            
      /// <summary>
      /// HEADER is 60. This is a different number from eMemberStatusHeader (93) and
      /// HEADER_TOP_PLATE (63), so each needs its own comparison.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"HEADER", Value=60)]
      HEADER = 60,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WINDOW_SILL", Value=61)]
      WINDOW_SILL = 61,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TOP_SILL", Value=62)]
      TOP_SILL = 62,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"HEADER_TOP_PLATE", Value=63)]
      HEADER_TOP_PLATE = 63,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"HEADER_BOTTOM_PLATE", Value=64)]
      HEADER_BOTTOM_PLATE = 64,
      /// <summary>
      /// The STUD_POS_TYPE codes 66 to 68 share words with STUD (3), JACK_LEFT/JACK_RIGHT and
      /// KING_LEFT/KING_RIGHT but have their own numbers. A check for one set does not catch the
      /// other.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_POS_TYPE_CRIPPLE_STUD", Value=66)]
      STUD_POS_TYPE_CRIPPLE_STUD = 66,
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_POS_TYPE_JACK_STUD", Value=67)]
      STUD_POS_TYPE_JACK_STUD = 67,
      [ProtoBuf.ProtoEnumAttribute(Name=@"STUD_POS_TYPE_KING_STUD", Value=68)]
      STUD_POS_TYPE_KING_STUD = 68,
      /// <summary>
      /// The _BC_member_ codes fill 69 to 80 without a gap. The attribute Name keeps the leading
      /// and trailing underscores exactly as in the identifier.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bot_", Value=69)]
      _BC_member_bot_ = 69,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bot_plt_8ft_", Value=70)]
      _BC_member_bot_plt_8ft_ = 70,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bxb_dbl_strap_", Value=71)]
      _BC_member_bxb_dbl_strap_ = 71,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bxb_link_out_", Value=72)]
      _BC_member_bxb_link_out_ = 72,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bxb_sill_", Value=73)]
      _BC_member_bxb_sill_ = 73,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_bxb_strap_", Value=74)]
      _BC_member_bxb_strap_ = 74,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_hcs_bottom_", Value=75)]
      _BC_member_hcs_bottom_ = 75,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_hdr_bcript_", Value=76)]
      _BC_member_hdr_bcript_ = 76,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_nog_", Value=77)]
      _BC_member_nog_ = 77,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_rim_", Value=78)]
      _BC_member_rim_ = 78,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_top_", Value=79)]
      _BC_member_top_ = 79,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_member_tox_jack_", Value=80)]
      _BC_member_tox_jack_ = 80,
      /// <summary>
      /// From 81 onward the identifiers use mixed case. Each ProtoEnum Name copies the identifier
      /// text unchanged, so the schema name and the C# name stay identical.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"alignLeft", Value=81)]
      alignLeft = 81,
      [ProtoBuf.ProtoEnumAttribute(Name=@"alignRight", Value=82)]
      alignRight = 82,
      [ProtoBuf.ProtoEnumAttribute(Name=@"crossStudImage", Value=83)]
      crossStudImage = 83,
      /// <summary>
      /// The eMemberStatus codes run 84 to 97 in one contiguous block.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusBasementIPSheathing", Value=84)]
      eMemberStatusBasementIPSheathing = 84,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusBeamPocketLeft", Value=85)]
      eMemberStatusBeamPocketLeft = 85,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusBeamPocketRight", Value=86)]
      eMemberStatusBeamPocketRight = 86,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusCrippleBeamPocket", Value=87)]
      eMemberStatusCrippleBeamPocket = 87,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusCrippleOpening", Value=88)]
      eMemberStatusCrippleOpening = 88,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusFramingIPSheathing", Value=89)]
      eMemberStatusFramingIPSheathing = 89,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusFullStudBeamPocket", Value=90)]
      eMemberStatusFullStudBeamPocket = 90,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusFullStudOpening", Value=91)]
      eMemberStatusFullStudOpening = 91,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusFullStudSill", Value=92)]
      eMemberStatusFullStudSill = 92,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusHeader", Value=93)]
      eMemberStatusHeader = 93,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusInterpanelSheathing", Value=94)]
      eMemberStatusInterpanelSheathing = 94,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusKingStud", Value=95)]
      eMemberStatusKingStud = 95,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusKingStudOpening", Value=96)]
      eMemberStatusKingStudOpening = 96,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eMemberStatusSheathing", Value=97)]
      eMemberStatusSheathing = 97,
      [ProtoBuf.ProtoEnumAttribute(Name=@"endStudImage", Value=98)]
      endStudImage = 98,
      [ProtoBuf.ProtoEnumAttribute(Name=@"frontCap", Value=99)]
      frontCap = 99,
      /// <summary>
      /// insulatedWallPanelR 100 is followed by the kineticWall codes, which fill 101 to 113
      /// without a gap.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"insulatedWallPanelR", Value=100)]
      insulatedWallPanelR = 100,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWall", Value=101)]
      kineticWall = 101,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallBehind", Value=102)]
      kineticWallBehind = 102,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallBlue", Value=103)]
      kineticWallBlue = 103,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallBlueBehind", Value=104)]
      kineticWallBlueBehind = 104,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallBlueEdge", Value=105)]
      kineticWallBlueEdge = 105,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallFront", Value=106)]
      kineticWallFront = 106,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallRed", Value=107)]
      kineticWallRed = 107,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallRedBehind", Value=108)]
      kineticWallRedBehind = 108,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallRedEdge", Value=109)]
      kineticWallRedEdge = 109,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallRedFront", Value=110)]
      kineticWallRedFront = 110,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallStudImage", Value=111)]
      kineticWallStudImage = 111,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallStudImageForText", Value=112)]
      kineticWallStudImageForText = 112,
      [ProtoBuf.ProtoEnumAttribute(Name=@"kineticWallVertical", Value=113)]
      kineticWallVertical = 113,
      /// <summary>
      /// stackedStudPanelR is 115, and no member takes 114. This is the enum's last member, written
      /// without a trailing comma.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"stackedStudPanelR", Value=115)]
      stackedStudPanelR = 115
    }
  
    /// <summary>
    /// Values run 0 to 6 with no gaps, and NONE is 0, so an unassigned field reads as NONE. TOP (4)
    /// and TOP_SIDE (6) are separate values.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"SideLoadTypeEnum")]
    public enum SideLoadTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"NONE", Value=0)]
      NONE = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"FRONTSIDE", Value=1)]
      FRONTSIDE = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"BACKSIDE", Value=2)]
      BACKSIDE = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"AREA", Value=3)]
      AREA = 3,
      [ProtoBuf.ProtoEnumAttribute(Name=@"TOP", Value=4)]
      TOP = 4,
      [ProtoBuf.ProtoEnumAttribute(Name=@"BOTTOM_SIDE", Value=5)]
      BOTTOM_SIDE = 5,
      [ProtoBuf.ProtoEnumAttribute(Name=@"TOP_SIDE", Value=6)]
      TOP_SIDE = 6,
    }
  
    /// <summary>
    /// Values run 0 to 5, then 99, then 100 to 109. Integers 6 to 98 have no member. Other is 0, so
    /// an unassigned source reads as Other.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"SourceEnum")]
    public enum SourceEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Other", Value=0)]
      Other = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Public_BCCalc", Value=1)]
      Public_BCCalc = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TalmeRa_BCCalc", Value=2)]
      TalmeRa_BCCalc = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"MiveLor", Value=3)]
      MiveLor = 3,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TalmeRa_Offline_BCCalc", Value=4)]
      TalmeRa_Offline_BCCalc = 4,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"Public_Offline_BCCalc", Value=5)]
      Public_Offline_BCCalc = 5,
            
      /// <summary>
      /// ClickOnce_BCCalc at 99 stands alone between the 0 to 5 block and the block starting at
      /// 100.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"ClickOnce_BCCalc", Value=99)]
      ClickOnce_BCCalc = 99,
      /// <summary>
      /// The eSource codes fill 100 to 105, and the four members after them continue without a gap
      /// through 109.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourceAPIOther", Value=100)]
      eSourceAPIOther = 100,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourceConnect", Value=101)]
      eSourceConnect = 101,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourceDesktop", Value=102)]
      eSourceDesktop = 102,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourceFramer", Value=103)]
      eSourceFramer = 103,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourceLegacy", Value=104)]
      eSourceLegacy = 104,
      [ProtoBuf.ProtoEnumAttribute(Name=@"eSourcePublic", Value=105)]
      eSourcePublic = 105,
      [ProtoBuf.ProtoEnumAttribute(Name=@"Calculator", Value=106)]
      Calculator = 106,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SPE", Value=107)]
      SPE = 107,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SourceLormenixFramer", Value=108)]
      SourceLormenixFramer = 108,
      [ProtoBuf.ProtoEnumAttribute(Name=@"BCCalcStandAlone", Value=109)]
      BCCalcStandAlone = 109,
    }
  
    /// <summary>
    /// Values come in blocks: 0 to 4, 9 to 12, 16, 18 to 34, and 50 to 53. Integers such as 5 to 8,
    /// 13 to 15, 17 and 35 to 49 have no member. ST_BaseWall is 0, so an unassigned field reads as
    /// ST_BaseWall.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"StructuralType")]
    public enum StructuralType   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_BaseWall", Value=0)]
      ST_BaseWall = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_WoodWall", Value=1)]
      ST_WoodWall = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Beam", Value=2)]
      ST_Beam = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_RoofBeam", Value=3)]
      ST_RoofBeam = 3,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_RoofMaterial", Value=4)]
      ST_RoofMaterial = 4,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_RoofJoist", Value=9)]
      ST_RoofJoist = 9,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_FloorJoist", Value=10)]
      ST_FloorJoist = 10,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Blocking", Value=11)]
      ST_Blocking = 11,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Rimboard", Value=12)]
      ST_Rimboard = 12,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_CantileverClosure", Value=16)]
      ST_CantileverClosure = 16,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Post", Value=18)]
      ST_Post = 18,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Opening", Value=19)]
      ST_Opening = 19,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Obstruction", Value=20)]
      ST_Obstruction = 20,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_FloorContainer", Value=21)]
      ST_FloorContainer = 21,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_FloorSheathing", Value=22)]
      ST_FloorSheathing = 22,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_FloorTruss", Value=23)]
      ST_FloorTruss = 23,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Outlooker", Value=24)]
      ST_Outlooker = 24,
            
      /// <summary>
      /// ST_Undefined is 25, not 0. A field that was never set therefore reads as ST_BaseWall, not
      /// as ST_Undefined.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Undefined", Value=25)]
      ST_Undefined = 25,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Ribbon", Value=26)]
      ST_Ribbon = 26,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_RoofTruss", Value=27)]
      ST_RoofTruss = 27,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_WallOpening", Value=28)]
      ST_WallOpening = 28,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_WallSheathing", Value=29)]
      ST_WallSheathing = 29,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_LayinGable", Value=30)]
      ST_LayinGable = 30,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Subassembly", Value=31)]
      ST_Subassembly = 31,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_Ledger", Value=32)]
      ST_Ledger = 32,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_RibbonBlock", Value=33)]
      ST_RibbonBlock = 33,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_CurtainWall", Value=34)]
      ST_CurtainWall = 34,
            
      /// <summary>
      /// A new block starts at 50, so integers 35 to 49 between ST_CurtainWall and ST_DroppedBeam
      /// belong to no member.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_DroppedBeam", Value=50)]
      ST_DroppedBeam = 50,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_OpeningTrimmer", Value=51)]
      ST_OpeningTrimmer = 51,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"ST_OpeningHeader", Value=52)]
      ST_OpeningHeader = 52,
      /// <summary>
      /// FLOOR_LINEAR_GIRDER continues the 50s block at 53. Its attribute Name has no ST_ prefix,
      /// matching the identifier.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"FLOOR_LINEAR_GIRDER", Value=53)]
      FLOOR_LINEAR_GIRDER = 53,
    }
  
    /// <summary>
    /// Values run 0 to 2, and STARTEND is 0, so an unassigned field reads as STARTEND.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"TopPlateSlopeTypeEnum")]
    public enum TopPlateSlopeTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"STARTEND", Value=0)]
      STARTEND = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"SLOPE", Value=1)]
      SLOPE = 1,
      [ProtoBuf.ProtoEnumAttribute(Name=@"UNITS_NATTER", Value=2)]
      UNITS_NATTER = 2,
    }
  
    /// <summary>
    /// Values start at 1 and run to 7 without gaps. No member is 0, so
    /// default(WallReportPrintTypeEnum) has no name and Enum.IsDefined rejects it.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"WallReportPrintTypeEnum")]
    public enum WallReportPrintTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"wrp_Summary", Value=1)]
      wrp_Summary = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"wrp_All", Value=2)]
      wrp_All = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"wrp_Critical", Value=3)]
      wrp_Critical = 3,
      /// <summary>
      /// CriticalAndGoverning, GoverningMemberOnly and the two _BC_ scopes continue the sequence at
      /// 4 to 7.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"CriticalAndGoverning", Value=4)]
      CriticalAndGoverning = 4,
      [ProtoBuf.ProtoEnumAttribute(Name=@"GoverningMemberOnly", Value=5)]
      GoverningMemberOnly = 5,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_All_Framing_Plans", Value=6)]
      _BC_All_Framing_Plans = 6,
      [ProtoBuf.ProtoEnumAttribute(Name=@"_BC_Wall_Design_Composite", Value=7)]
      _BC_Wall_Design_Composite = 7
    }
  
    /// <summary>
    /// Values run 0 to 8 with no gaps, and NO_SLOPE is 0, so an unassigned field reads as NO_SLOPE.
    /// SINGLE_SLOPE (1), SLOPED (7) and SLOPED_TO_POINT (8) are three distinct codes.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"WallSlopeTypeEnum")]
    public enum WallSlopeTypeEnum   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"NO_SLOPE", Value=0)]
      NO_SLOPE = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"SINGLE_SLOPE", Value=1)]
      SINGLE_SLOPE = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"DOUBLE_SLOPE", Value=2)]
      DOUBLE_SLOPE = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"TRIPLE_SLOPE", Value=3)]
      TRIPLE_SLOPE = 3,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"USER_DEFINED", Value=4)]
      USER_DEFINED = 4,
      [ProtoBuf.ProtoEnumAttribute(Name=@"verticalWall", Value=5)]
      verticalWall = 5,
      [ProtoBuf.ProtoEnumAttribute(Name=@"GATHERED", Value=6)]
      GATHERED = 6,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SLOPED", Value=7)]
      SLOPED = 7,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SLOPED_TO_POINT", Value=8)]
      SLOPED_TO_POINT = 8,
    }
  
    /// <summary>
    /// Values run 0 to 20 with no gaps. WVC_BEAMPOCKET is 0, so an unassigned validation code reads
    /// as WVC_BEAMPOCKET and not as an absence of code.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute(Name=@"WallValidationCode")]
    public enum WallValidationCode   {
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_BEAMPOCKET", Value=0)]
      WVC_BEAMPOCKET = 0,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_JUNCTION", Value=1)]
      WVC_JUNCTION = 1,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_CORNER", Value=2)]
      WVC_CORNER = 2,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_MULTIPLEBOTTOMPLATES", Value=3)]
      WVC_MULTIPLEBOTTOMPLATES = 3,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_MULTIPLETOPPLATES", Value=4)]
      WVC_MULTIPLETOPPLATES = 4,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_DISCONTINUOUSTOPPLATE", Value=5)]
      WVC_DISCONTINUOUSTOPPLATE = 5,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_DISCONTINUOUSBOTTOMPLATE", Value=6)]
      WVC_DISCONTINUOUSBOTTOMPLATE = 6,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_SLOPEDBOTTOMPLATE", Value=7)]
      WVC_SLOPEDBOTTOMPLATE = 7,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_MERGEDHEADER", Value=8)]
      WVC_MERGEDHEADER = 8,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_HEADERABOVE", Value=9)]
      WVC_HEADERABOVE = 9,
            
      [ProtoBuf.ProtoEnumAttribute(Name=@"WVC_ROTATEDSTUDS", Value=10)]
      WVC_ROTATEDSTUDS = 10,
      /// <summary>
      /// The codes from 11 onward are distinct from the WVC_ codes that share words with them:
      /// BeamPocket 11 versus WVC_BEAMPOCKET 0, Corner 13 versus WVC_CORNER 2, WallJunction 20
      /// versus WVC_JUNCTION 1. A check for one number does not match its namesake.
      /// </summary>
      [ProtoBuf.ProtoEnumAttribute(Name=@"BeamPocket", Value=11)]
      BeamPocket = 11,
      [ProtoBuf.ProtoEnumAttribute(Name=@"BrickLedge", Value=12)]
      BrickLedge = 12,
      [ProtoBuf.ProtoEnumAttribute(Name=@"Corner", Value=13)]
      Corner = 13,
      [ProtoBuf.ProtoEnumAttribute(Name=@"LvlPlatesDontMatch", Value=14)]
      LvlPlatesDontMatch = 14,
      [ProtoBuf.ProtoEnumAttribute(Name=@"MultiLevelWall", Value=15)]
      MultiLevelWall = 15,
      [ProtoBuf.ProtoEnumAttribute(Name=@"MultiSlopedWall", Value=16)]
      MultiSlopedWall = 16,
      [ProtoBuf.ProtoEnumAttribute(Name=@"OutOfPlaneHeader", Value=17)]
      OutOfPlaneHeader = 17,
      [ProtoBuf.ProtoEnumAttribute(Name=@"RotatedStudOrJack", Value=18)]
      RotatedStudOrJack = 18,
      [ProtoBuf.ProtoEnumAttribute(Name=@"SlopesDontMatch", Value=19)]
      SlopesDontMatch = 19,
      [ProtoBuf.ProtoEnumAttribute(Name=@"WallJunction", Value=20)]
      WallJunction = 20,
    }
}
