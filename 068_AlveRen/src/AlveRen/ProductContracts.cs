using AlveRen;

namespace AlveRen
{
    /// <summary>
    /// No member has value 0, yet a missing enum field reads back as 0. A field of this type left
    /// unset therefore holds a value outside the named members.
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
        BOTTOM_RIGHT = 9
    }

    /// <summary>
    /// Starts at 1 with no zero member, so an unset field gives 0, which matches no named location.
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
    }

    /// <summary>
    /// NOCONNECTION is 0, so an omitted connection type means no connection.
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
        [global::ProtoBuf.ProtoEnum(Name = @"Bolt", Value = 8)]
        Bolt = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"ASTM_Bolts", Value = 9)]
        ASTM_Bolts = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"BoltANSI", Value = 10)]
        BoltANSI = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"BoltMetric", Value = 11)]
        BoltMetric = 11,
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
    }

    /// <summary>
    /// Neutral uses 99, leaving room for more vendors at 4 and above without renumbering. An unset
    /// field reads as kFastenerSimpson (0).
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
        [global::ProtoBuf.ProtoEnum(Name = @"kFastenerNeutral", Value = 99)]
        kFastenerNeutral = 99
    }

    /// <summary>
    /// Starts at 1 with no zero member. An unset culture reads as 0, which is neither English nor
    /// French.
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
    /// Gluing and nailing is 0, so that is what an omitted attachment field is read as.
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
    }

    [global::ProtoBuf.ProtoContract(Name = @"EccentricityEnum")]
    public enum EccentricityEnum
    {
        [global::ProtoBuf.ProtoEnum(Name = @"KCONCENTRIC", Value = 0)]
        KCONCENTRIC = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"KACCIDENTALECC", Value = 1)]
        KACCIDENTALECC = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"KUSERECC", Value = 2)]
        KUSERECC = 2,
    }
    /// <summary>
    /// The member name RT_Sheating is also its wire name. Renaming it changes the name used in
    /// protobuf schema text.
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
    /// OUT_TO_OUT is 0 and is the mode assumed when the field is absent.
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
    /// Values 0 to 14 are wire numbers. New load types must take unused numbers so earlier messages
    /// keep their meaning.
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

    }

    /// <summary>
    /// LC_Analysis is 0, so an unset category reads as analysis.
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
    }
}
