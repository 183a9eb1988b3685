/*
 * This file declares the enum vocabularies shared by the product calculations as protobuf-net enum
 * contracts. They cover text justification, bracing location, connection type, connector vendor
 * codes, culture, decking attachment, eccentricity, floor recommendation, bearing input mode,
 * lateral connection, load type and load category. Each member pairs a schema name with an
 * explicit number, and protobuf-net writes the number. That number, not the member's position or
 * C# name, is what stored or exchanged data depends on. Several enums mix members in two naming
 * styles with similar names; these are distinct numbers and never compare equal.
 */
using AlveRen;

namespace AlveRen
{
    /// <summary>
    /// The numbering starts at 1 with no member for 0. A field of this type that is never assigned
    /// holds 0, which Enum.IsDefined reports as undefined.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"JustificationTypeEnum")]
    public enum JustificationTypeEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"TOP_LEFT", Value = 1)]
        TOP_LEFT = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"TOP_MIDDLE", Value = 2)]
        TOP_MIDDLE = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"TOP_RIGHT", Value = 3)]
        TOP_RIGHT = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"MIDDLE_LEFT", Value = 4)]
        MIDDLE_LEFT = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"MIDDLE_MIDDLE", Value = 5)]
        MIDDLE_MIDDLE = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"MIDDLE_RIGHT", Value = 6)]
        MIDDLE_RIGHT = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"BOTTOM_LEFT", Value = 7)]
        BOTTOM_LEFT = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"BOTTOM_MIDDLE", Value = 8)]
        BOTTOM_MIDDLE = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"BOTTOM_RIGHT", Value = 9)]
        BOTTOM_RIGHT = 9,
        /// <summary>
        /// From 10 onward the members use other naming styles. For example, BOTTOM_MIDDLE (8),
        /// BottomCenter (10) and JustificationTypeBottomCenter (14) are three separate values, so a
        /// switch must list every member it means to handle.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BottomCenter", Value = 10)]
        BottomCenter = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"Center", Value = 11)]
        Center = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"CenterLeft", Value = 12)]
        CenterLeft = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"CenterRight", Value = 13)]
        CenterRight = 13,
        /// <summary>
        /// The JustificationType-prefixed members occupy 14 to 22. Adding a member means taking 24
        /// or above so that existing numbers keep their meaning.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeBottomCenter", Value = 14)]
        JustificationTypeBottomCenter = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeBottomLeft", Value = 15)]
        JustificationTypeBottomLeft = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeBottomRight", Value = 16)]
        JustificationTypeBottomRight = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeMiddleCenter", Value = 17)]
        JustificationTypeMiddleCenter = 17,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeMiddleLeft", Value = 18)]
        JustificationTypeMiddleLeft = 18,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeMiddleRight", Value = 19)]
        JustificationTypeMiddleRight = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeTopCenter", Value = 20)]
        JustificationTypeTopCenter = 20,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeTopLeft", Value = 21)]
        JustificationTypeTopLeft = 21,
        [global::ProtoBuf.ProtoEnum(Name = @"JustificationTypeTopRight", Value = 22)]
        JustificationTypeTopRight = 22,
        [global::ProtoBuf.ProtoEnum(Name = @"TopCenter", Value = 23)]
        TopCenter = 23
    }

    /// <summary>
    /// The values run from 1 to 12 with no gaps, and there is no member for 0. An unassigned field
    /// therefore holds a value that matches no member here.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BracingLocationEnum")]
    public enum BracingLocationEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"BL_TOP", Value = 1)]
        BL_TOP = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"BL_ON_WEAK_AXIS", Value = 2)]
        BL_ON_WEAK_AXIS = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"BL_ON_STRONG_AXIS", Value = 3)]
        BL_ON_STRONG_AXIS = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"BL_BOTH_AXIS", Value = 4)]
        BL_BOTH_AXIS = 4,
        /// <summary>
        /// Base (5) through PRIMARYDIRECT (12) follow the BL_-prefixed members in the same number
        /// space, so a value here may use either style.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Base", Value = 5)]
        Base = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"FrontBack", Value = 6)]
        FrontBack = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"FrontLeftLocation", Value = 7)]
        FrontLeftLocation = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"LeftRight", Value = 8)]
        LeftRight = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"LeftStructuralOutside", Value = 9)]
        LeftStructuralOutside = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"SideStructuralOutside", Value = 10)]
        SideStructuralOutside = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"TopLocation", Value = 11)]
        TopLocation = 11,
        [global::ProtoBuf.ProtoEnum(Name=@"PRIMARYDIRECT", Value=12)]
        PRIMARYDIRECT = 12,
    }

    /// <summary>
    /// NOCONNECTION is 0, so it is what an unset field of this type reads as.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ConnectionTypeEnum")]
    public enum ConnectionTypeEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"NOCONNECTION", Value = 0)]
        NOCONNECTION = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"THROUGHBOLT", Value = 1)]
        THROUGHBOLT = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"THROUGHBOLTSTAGGERED", Value = 2)]
        THROUGHBOLTSTAGGERED = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"COMMONNAILS", Value = 3)]
        COMMONNAILS = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"BOXNAILS", Value = 4)]
        BOXNAILS = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"SCREWS", Value = 5)]
        SCREWS = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"SINKERNAILS", Value = 6)]
        SINKERNAILS = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"PNEUMATIC", Value = 7)]
        PNEUMATIC = 7,
        /// <summary>
        /// Bolt, ASTM_Bolts, BoltANSI and BoltMetric (8 to 11) are separate values from THROUGHBOLT
        /// (1) and THROUGHBOLTSTAGGERED (2). Code that tests for bolts must name each one it
        /// accepts.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Bolt", Value = 8)]
        Bolt = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"ASTM_Bolts", Value = 9)]
        ASTM_Bolts = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"BoltANSI", Value = 10)]
        BoltANSI = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"BoltMetric", Value = 11)]
        BoltMetric = 11,
        /// <summary>
        /// NAIL here is 12, while DeckingAttachmentTypeEnum.NAIL is 5. Casting between the two
        /// enums by number gives unrelated results: ConnectionTypeEnum.NAIL cast to
        /// DeckingAttachmentTypeEnum is 12, which has no member there.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"NAIL", Value = 12)]
        NAIL = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"COILED_NAIL", Value = 13)]
        COILED_NAIL = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"FRAMING_NAIL", Value = 14)]
        FRAMING_NAIL = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"STAPLE", Value = 15)]
        STAPLE = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"SmoothNail", Value = 16)]
        SmoothNail = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"BarkScrewThreadedSpike", Value = 17)]
        BarkScrewThreadedSpike = 17,
        [global::ProtoBuf.ProtoEnum(Name = @"Spike", Value = 18)]
        Spike = 18,
        [global::ProtoBuf.ProtoEnum(Name = @"Dowel", Value = 19)]
        Dowel = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"Nail_500Series", Value = 20)]
        Nail_500Series = 20,
        [global::ProtoBuf.ProtoEnum(Name = @"Nail_2200Series", Value = 21)]
        Nail_2200Series = 21,
        [global::ProtoBuf.ProtoEnum(Name = @"Nail_WireNail", Value = 22)]
        Nail_WireNail = 22,
        [global::ProtoBuf.ProtoEnum(Name = @"Nail_WSWH", Value = 23)]
        Nail_WSWH = 23,
        [global::ProtoBuf.ProtoEnum(Name = @"UK_Stud_Flat_Head", Value = 24)]
        UK_Stud_Flat_Head = 24,
        [global::ProtoBuf.ProtoEnum(Name = @"UK_Stud_Oval_Head", Value = 25)]
        UK_Stud_Oval_Head = 25,
        [global::ProtoBuf.ProtoEnum(Name = @"TIMBER_RIVET", Value = 26)]
        TIMBER_RIVET = 26,
        /// <summary>
        /// NoConnection (27) differs from NOCONNECTION (0) by number as well as case. An equality
        /// check against one never matches the other.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"NoConnection", Value=27)]
        NoConnection = 27,
    }

    /// <summary>
    /// The values are 0 to 3, then 99, then 100 to 103. A loop over a plain integer range would
    /// produce undefined values, so use Enum.GetValues to enumerate the members.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ConnectorVendorEnum")]
    public enum ConnectorVendorEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerSimpson", Value = 0)]
        kFastenerSimpson = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerUSP", Value = 1)]
        kFastenerUSP = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerTrussLok", Value = 2)]
        kFastenerTrussLok = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerMaster", Value = 3)]
        kFastenerMaster = 3,
        /// <summary>
        /// 99 sits alone between the two groups. Its number must stay fixed because stored data
        /// refers to it by number only.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerNeutral", Value = 99)]
        kFastenerNeutral = 99,
        [global::ProtoBuf.ProtoEnum(Name = @"ConnectorVendorSTP", Value = 100)]
        ConnectorVendorSTP = 100,
        [global::ProtoBuf.ProtoEnum(Name = @"ConnectorVendorUSP", Value = 101)]
        ConnectorVendorUSP = 101,
        [global::ProtoBuf.ProtoEnum(Name = @"kSimpsonStrongTie", Value = 102)]
        kSimpsonStrongTie = 102,
        [global::ProtoBuf.ProtoEnum(Name = @"kUSPStructuralConnectors", Value = 103)]
        kUSPStructuralConnectors = 103
    }

    /// <summary>
    /// Only 1 and 2 are defined, so an unset field holds 0 and matches neither member.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CultureEnum")]
    public enum CultureEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"English", Value = 1)]
        English = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"French", Value = 2)]
        French = 2,
    }

    /// <summary>
    /// The values run from 0 to 5. DAT_GLUEDANDNAILED (0) is the default for an unset field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"DeckingAttachmentTypeEnum")]
    public enum DeckingAttachmentTypeEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"DAT_GLUEDANDNAILED", Value = 0)]
        DAT_GLUEDANDNAILED = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"DAT_NAILED", Value = 1)]
        DAT_NAILED = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"DAT_OTHER", Value = 2)]
        DAT_OTHER = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"DAT_NONE", Value = 3)]
        DAT_NONE = 3,
        /// <summary>
        /// GLUE_NAIL (4) and NAIL (5) are separate numbers from DAT_GLUEDANDNAILED (0) and
        /// DAT_NAILED (1). Mapping code must handle both sets.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"GLUE_NAIL", Value = 4)]
        GLUE_NAIL = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"NAIL", Value = 5)]
        NAIL = 5
    }

    /// <summary>
    /// The values run from 0 to 5. KCONCENTRIC (0) is what an unset field reads as.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EccentricityEnum")]
    public enum EccentricityEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"KCONCENTRIC", Value = 0)]
        KCONCENTRIC = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"KACCIDENTALECC", Value = 1)]
        KACCIDENTALECC = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"KUSERECC", Value = 2)]
        KUSERECC = 2,
        /// <summary>
        /// BiDirectional and UniDirectional (3, 4) and ECCENTRICY_CALC (5) share the number space
        /// with the K-prefixed members. The schema name strings match the C# names exactly, so
        /// renaming either side changes the text form.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BiDirectional", Value = 3)]
        BiDirectional = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"UniDirectional", Value = 4)]
        UniDirectional = 4,
        [global::ProtoBuf.ProtoEnum(Name=@"ECCENTRICY_CALC", Value=5)]
        ECCENTRICY_CALC = 5,
    }
    /// <summary>
    /// This enum has two values, and an unset field reads as RT_Member (0).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"FloorRecommendationType")]
    public enum FloorRecommendationType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"RT_Member", Value = 0)]
        RT_Member = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"RT_Sheating", Value = 1)]
        RT_Sheating = 1
    }

    /// <summary>
    /// The values run from 0 to 3, with OUT_TO_OUT (0) as the default for an unset field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"BearingInputModeEnum")]
    public enum BearingInputModeEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"OUT_TO_OUT", Value = 0)]
        OUT_TO_OUT = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"CLEAR_SPAN", Value = 1)]
        CLEAR_SPAN = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CUSTOM", Value = 2)]
        CUSTOM = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"CENTER", Value = 3)]
        CENTER = 3
    }

    /// <summary>
    /// The values run from 0 to 2, with NAILS (0) as the default.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"LateralConnectionTypeEnum")]
    public enum LateralConnectionTypeEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"NAILS", Value = 0)]
        NAILS = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"ONESIDE", Value = 1)]
        ONESIDE = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"BOTHSIDES", Value = 2)]
        BOTHSIDES = 2
    }

    /// <summary>
    /// The numbers run from 0 to 78 without gaps. A value is therefore a defined member exactly
    /// when it lies in that range.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GenericLoadType")]
    public enum GenericLoadType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"LT_AreaLoad", Value = 0)]
        LT_AreaLoad = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_LinearLoad", Value = 1)]
        LT_LinearLoad = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_TrapezoidalLinearLoad", Value = 2)]
        LT_TrapezoidalLinearLoad = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_PointLoad", Value = 3)]
        LT_PointLoad = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_ConcentratedLoad", Value = 4)]
        LT_ConcentratedLoad = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_PartitionLoad", Value = 5)]
        LT_PartitionLoad = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_LinearAxialLoad", Value = 6)]
        LT_LinearAxialLoad = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_AxialLoad", Value = 7)]
        LT_AxialLoad = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_PointLoadLeftRight", Value = 8)]
        LT_PointLoadLeftRight = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_PointLoadFrontBack", Value = 9)]
        LT_PointLoadFrontBack = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_LinearLoadLeftRight", Value = 10)]
        LT_LinearLoadLeftRight = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_LinearLoadFrontBack", Value = 11)]
        LT_LinearLoadFrontBack = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_EquivalentLoad", Value = 12)]
        LT_EquivalentLoad = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_AreaLoadFrontBack", Value = 13)]
        LT_AreaLoadFrontBack = 13,
        [global::ProtoBuf.ProtoEnum(Name = @"LT_TrapezoidalFrontBack", Value = 14)]
        LT_TrapezoidalFrontBack = 14,
        /// <summary>
        /// From DEAD (15) on, the members use other naming styles. The LT_-prefixed members 0 to 14
        /// are separate values, so code that groups loads by kind must list members from both sets.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"DEAD", Value = 15)]
        DEAD = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"WIND", Value = 16)]
        WIND = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"WIND_MOVE", Value = 17)]
        WIND_MOVE = 17,
        [global::ProtoBuf.ProtoEnum(Name = @"SNOW", Value = 18)]
        SNOW = 18,
        [global::ProtoBuf.ProtoEnum(Name = @"MOMENT", Value = 19)]
        MOMENT = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"MEMBER_OPERATING_LOAD", Value = 20)]
        MEMBER_OPERATING_LOAD = 20,
        [global::ProtoBuf.ProtoEnum(Name = @"BRACED_WALL_POINT", Value = 21)]
        BRACED_WALL_POINT = 21,
        [global::ProtoBuf.ProtoEnum(Name = @"BRACED_WALLS_CORNER", Value = 22)]
        BRACED_WALLS_CORNER = 22,
        [global::ProtoBuf.ProtoEnum(Name = @"AREA_FLOOR", Value = 23)]
        AREA_FLOOR = 23,
        [global::ProtoBuf.ProtoEnum(Name = @"AREA_TERMINAL", Value = 24)]
        AREA_TERMINAL = 24,
        [global::ProtoBuf.ProtoEnum(Name = @"AREA_WIND", Value = 25)]
        AREA_WIND = 25,
        [global::ProtoBuf.ProtoEnum(Name = @"Beam", Value = 26)]
        Beam = 26,
        [global::ProtoBuf.ProtoEnum(Name = @"CANTILEVERED_LINEAR", Value = 27)]
        CANTILEVERED_LINEAR = 27,
        [global::ProtoBuf.ProtoEnum(Name = @"CONCRETE", Value = 28)]
        CONCRETE = 28,
        [global::ProtoBuf.ProtoEnum(Name = @"CONCRETE_DOWN", Value = 29)]
        CONCRETE_DOWN = 29,
        [global::ProtoBuf.ProtoEnum(Name = @"DISTRIBUTED_DEAD", Value = 30)]
        DISTRIBUTED_DEAD = 30,
        [global::ProtoBuf.ProtoEnum(Name = @"DISTRIBUTED_LIVE", Value = 31)]
        DISTRIBUTED_LIVE = 31,
        [global::ProtoBuf.ProtoEnum(Name = @"DISTRIBUTED_WIND", Value = 32)]
        DISTRIBUTED_WIND = 32,
        [global::ProtoBuf.ProtoEnum(Name = @"DROPPED_MALE_HEADER", Value = 33)]
        DROPPED_MALE_HEADER = 33,
        [global::ProtoBuf.ProtoEnum(Name = @"DistributedRoof", Value = 34)]
        DistributedRoof = 34,
        [global::ProtoBuf.ProtoEnum(Name = @"GROUP_END_LOAD", Value = 35)]
        GROUP_END_LOAD = 35,
        [global::ProtoBuf.ProtoEnum(Name = @"GROUP_LOAD", Value = 36)]
        GROUP_LOAD = 36,
        [global::ProtoBuf.ProtoEnum(Name = @"HEADER", Value = 37)]
        HEADER = 37,
        [global::ProtoBuf.ProtoEnum(Name = @"HIP_HVL", Value = 38)]
        HIP_HVL = 38,
        [global::ProtoBuf.ProtoEnum(Name = @"Horizontal", Value = 39)]
        Horizontal = 39,
        [global::ProtoBuf.ProtoEnum(Name = @"HorzPoint", Value = 40)]
        HorzPoint = 40,
        [global::ProtoBuf.ProtoEnum(Name = @"IceSolar", Value = 41)]
        IceSolar = 41,
        [global::ProtoBuf.ProtoEnum(Name = @"JOIST_PORCH", Value = 42)]
        JOIST_PORCH = 42,
        [global::ProtoBuf.ProtoEnum(Name = @"LINE_FLOORLIVE", Value = 43)]
        LINE_FLOORLIVE = 43,
        [global::ProtoBuf.ProtoEnum(Name = @"LineDownward", Value = 44)]
        LineDownward = 44,
        [global::ProtoBuf.ProtoEnum(Name = @"LineUpward", Value = 45)]
        LineUpward = 45,
        [global::ProtoBuf.ProtoEnum(Name = @"MUDSILL", Value = 46)]
        MUDSILL = 46,
        [global::ProtoBuf.ProtoEnum(Name = @"OutOfPlaneDownward", Value = 47)]
        OutOfPlaneDownward = 47,
        [global::ProtoBuf.ProtoEnum(Name = @"OutOfPlaneForward", Value = 48)]
        OutOfPlaneForward = 48,
        [global::ProtoBuf.ProtoEnum(Name = @"OutOfPlaneRearward", Value = 49)]
        OutOfPlaneRearward = 49,
        [global::ProtoBuf.ProtoEnum(Name = @"POINT_DEAD", Value = 50)]
        POINT_DEAD = 50,
        [global::ProtoBuf.ProtoEnum(Name = @"POINT_LIVE", Value = 51)]
        POINT_LIVE = 51,
        [global::ProtoBuf.ProtoEnum(Name = @"POINT_WIND", Value = 52)]
        POINT_WIND = 52,
        [global::ProtoBuf.ProtoEnum(Name = @"Partial", Value = 53)]
        Partial = 53,
        [global::ProtoBuf.ProtoEnum(Name = @"PointDownward", Value = 54)]
        PointDownward = 54,
        [global::ProtoBuf.ProtoEnum(Name = @"PointUpward", Value = 55)]
        PointUpward = 55,
        [global::ProtoBuf.ProtoEnum(Name = @"RectangularLoad", Value = 56)]
        RectangularLoad = 56,
        [global::ProtoBuf.ProtoEnum(Name = @"SALVAGE", Value = 57)]
        SALVAGE = 57,
        [global::ProtoBuf.ProtoEnum(Name = @"Segment", Value = 58)]
        Segment = 58,
        [global::ProtoBuf.ProtoEnum(Name = @"SelfWeight", Value = 59)]
        SelfWeight = 59,
        [global::ProtoBuf.ProtoEnum(Name = @"StudAreaLoad", Value = 60)]
        StudAreaLoad = 60,
        [global::ProtoBuf.ProtoEnum(Name = @"StudLinearLoad", Value = 61)]
        StudLinearLoad = 61,
        [global::ProtoBuf.ProtoEnum(Name = @"StudPointLoad", Value = 62)]
        StudPointLoad = 62,
        /// <summary>
        /// TrapeziodalDownward (63) and TrapazoidalDown (77) are distinct values. Their names are
        /// kept exactly as spelled because the Name strings are part of the schema.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"TrapeziodalDownward", Value = 63)]
        TrapeziodalDownward = 63,
        [global::ProtoBuf.ProtoEnum(Name = @"TrapeziodalUpward", Value = 64)]
        TrapeziodalUpward = 64,
        /// <summary>
        /// Uniform (65) and UNIFORM (78) differ only in case. C# treats them as two members, and
        /// they travel as two different numbers.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"Uniform", Value = 65)]
        Uniform = 65,
        [global::ProtoBuf.ProtoEnum(Name = @"VerticalAreaLoad", Value = 66)]
        VerticalAreaLoad = 66,
        [global::ProtoBuf.ProtoEnum(Name = @"VerticalMemberLoad", Value = 67)]
        VerticalMemberLoad = 67,
        [global::ProtoBuf.ProtoEnum(Name=@"ALT_POINT", Value=68)]
        ALT_POINT = 68,
        [global::ProtoBuf.ProtoEnum(Name=@"ALT_UNIFORM", Value=69)]
        ALT_UNIFORM = 69,
        [global::ProtoBuf.ProtoEnum(Name=@"Distributed", Value=70)]
        Distributed = 70,
        [global::ProtoBuf.ProtoEnum(Name=@"EDGE_POINT", Value=71)]
        EDGE_POINT = 71,
        [global::ProtoBuf.ProtoEnum(Name=@"EDGE_UNIFORM", Value=72)]
        EDGE_UNIFORM = 72,
        [global::ProtoBuf.ProtoEnum(Name=@"PL", Value=73)]
        PL = 73,
        [global::ProtoBuf.ProtoEnum(Name=@"POINT", Value=74)]
        POINT = 74,
        [global::ProtoBuf.ProtoEnum(Name=@"POINT_AXIAL", Value=75)]
        POINT_AXIAL = 75,
        [global::ProtoBuf.ProtoEnum(Name=@"TAPERED", Value=76)]
        TAPERED = 76,
        [global::ProtoBuf.ProtoEnum(Name=@"TrapazoidalDown", Value=77)]
        TrapazoidalDown = 77,
        [global::ProtoBuf.ProtoEnum(Name=@"UNIFORM", Value=78)]
        UNIFORM = 78,
    }

    /// <summary>
    /// The values run from 0 to 8 without gaps, with LC_Analysis (0) as the default for an unset
    /// field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"GenericLoadCategory")]
    public enum GenericLoadCategory
    {
        [global::ProtoBuf.ProtoEnum(Name = @"LC_Analysis", Value = 0)]
        LC_Analysis = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"LC_Report", Value = 1)]
        LC_Report = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"GeneralDistributed", Value = 2)]
        GeneralDistributed = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"Applied", Value = 3)]
        Applied = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"Design", Value = 4)]
        Design = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"Load", Value = 5)]
        Load = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"Static", Value = 6)]
        Static = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"Tags", Value = 7)]
        Tags = 7,
        [global::ProtoBuf.ProtoEnum(Name=@"IN_PLACE", Value=8)]
        IN_PLACE = 8,
    }
}
