using System;
using LormeNix.Geometry;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Loading
{
    public enum OddSpaceLocation
    {
        OSL_START,
        OSL_CENTER,
        OSL_END,
        OSL_START_N_END,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        NoWrappingOrSplit = 4,
    }

    [Serializable]
    public enum DirectionEnum
    {
        /// <summary>
        /// DIR_UNDEF (-1) marks an unset direction, and the real directions start at 0. The G_
        /// values are global, while the N_ and P_ values are relative to the member's orientation
        /// line.
        /// </summary>
        DIR_UNDEF = -1,
        G_DOWN = 0,        // from the perspective of the Global Coordinate system
        G_UP = G_DOWN + 1,
        G_RIGHT = G_UP + 1,
        G_LEFT = G_RIGHT + 1,
        N_DOWN = G_LEFT + 1,        // these are in the orientation direction!
        N_UP = N_DOWN + 1,            //  Tells you Normal DOWN from NORMAL UP 
        P_RIGHT = N_UP + 1, // tells you to the Right of the line P parallel to the orientation line
        P_LEFT = P_RIGHT + 1, // Tells you to the Left  " "
        G_CLOCKWISE = P_LEFT + 1,
        G_COUNTERCLOCKWISE = G_CLOCKWISE + 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        DirPerpLeft = 10,
        DirPerpRight = 11,
        DirTop = 12,
        DirTransLeft = 13,
        DirTransRight = 14,
    }
    /// <stereotype>enum</stereotype>
    [Serializable]
    public enum IncomingTrussMode   // Keep this in order of usage in the translations
    {
        /// <summary>
        /// Values run in sequence from 0 to END_LOAD at 31. Inserting a member shifts every stored
        /// value after it.
        /// </summary>
        NONE_LOAD = 0,		// Don't change order of these since the order is stored in database
        CONC_LOAD = NONE_LOAD + 1,			// "CONCENTRATED" Load ...Translation from a single ended attachment
        TC_LEFT_CONC_LOAD = CONC_LOAD + 1,	// and are points on the top chord of a truss
        TC_RIGHT_CONC_LOAD = TC_LEFT_CONC_LOAD + 1,	// Loads are Top chord Right point
        BC_LEFT_CONC_LOAD = TC_RIGHT_CONC_LOAD + 1,	// Loads are Bottom chord Left point
        BC_RIGHT_CONC_LOAD = BC_LEFT_CONC_LOAD + 1,	// Loads are Bottom chord Right Point
        UNIFORM_LOAD = BC_RIGHT_CONC_LOAD + 1,	// "Uniform" ...hangers w/ num of plies,trusses that aren't TG or DT etc. (rectangular uniform loads - credit)
        BC_LEFT_CONV_LOAD = UNIFORM_LOAD + 1,	// Load is called a "CONVENTIONAL"Load or Backer
        BC_RIGHT_CONV_LOAD = BC_LEFT_CONV_LOAD + 1,	// and typically does not inlcude credit for the load.
        TC_END_JACK_LOAD = BC_RIGHT_CONV_LOAD + 1,  // Loads are on the ends of Jacks
        BC_END_JACK_LOAD = TC_END_JACK_LOAD + 1,		// Loads are on the end of jacks.
        TC_TRAP_CORNER_LOAD = BC_END_JACK_LOAD + 1,			// Loads are Top chord
        BC_TRAP_CORNER_LOAD = TC_TRAP_CORNER_LOAD + 1,   	// Loads are Bottom chord
        BACK_TC_TRAP_CORNER_LOAD = BC_TRAP_CORNER_LOAD + 1,			// Loads are Top chord on the back of the truss
        BACK_BC_TRAP_CORNER_LOAD = BACK_TC_TRAP_CORNER_LOAD + 1,   	// Loads are Bottom chord on the back of the truss
        TRAP_LOAD = BACK_BC_TRAP_CORNER_LOAD + 1,	// "TRAPEZOIDAL"Load... any Hanger w/same geometry as truss
        TRUSS_LOAD = TRAP_LOAD + 1,	// Load is on the truss ...same as trapezoidal load except
        FRONT_CONC_LOAD = TRUSS_LOAD + 1,  // "CONCENTRATED" Load ...Translation from a single ended attachment
        FRONT_UNIFORM_LOAD = FRONT_CONC_LOAD + 1,    // "Uniform" ...hangers w/ num of plies,trusses that aren't TG or DT etc. (rectangular uniform loads - credit)
        FRONT_TRAP_LOAD = FRONT_UNIFORM_LOAD + 1,			// "TRAPEZOIDAL"Load... any Hanger w/same geometry as truss
        BACK_CONC_LOAD = FRONT_TRAP_LOAD + 1,  // "CONCENTRATED" Load ...Translation from a single ended attachment
        BACK_UNIFORM_LOAD = BACK_CONC_LOAD + 1,    // "Uniform" ...hangers w/ num of plies,trusses that aren't TG or DT etc. (rectangular uniform loads - credit)
        BACK_TRAP_LOAD = BACK_UNIFORM_LOAD + 1,		// "TRAPEZOIDAL"Load... any Hanger w/same geometry as truss
        FRONT_TC_TRAP_CORNER_LOAD1 = BACK_TRAP_LOAD + 1,	// Loads are Top chord
        FRONT_BC_TRAP_CORNER_LOAD1 = FRONT_TC_TRAP_CORNER_LOAD1 + 1, // Loads are Bottom chord
        BACK_TC_TRAP_CORNER_LOAD1 = FRONT_BC_TRAP_CORNER_LOAD1 + 1,	// Loads are Top chord
        BACK_BC_TRAP_CORNER_LOAD1 = BACK_TC_TRAP_CORNER_LOAD1 + 1, // Loads are Bottom chord
        FRONT_TC_TRAP_CORNER_LOAD2 = BACK_BC_TRAP_CORNER_LOAD1 + 1,	// Loads are Top chord
        FRONT_BC_TRAP_CORNER_LOAD2 = FRONT_TC_TRAP_CORNER_LOAD2 + 1, // Loads are Bottom chord
        BACK_TC_TRAP_CORNER_LOAD2 = FRONT_BC_TRAP_CORNER_LOAD2 + 1,	// Loads are Top chord
        BACK_BC_TRAP_CORNER_LOAD2 = BACK_TC_TRAP_CORNER_LOAD2 + 1, // Loads are Bottom chord
        // loadings that are at the end of a truss.
        END_LOAD = BACK_BC_TRAP_CORNER_LOAD2 + 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        PointLoad = CONC_LOAD,
        MechanicalZone = 32,
    };
    /// <stereotype>enum</stereotype> used for storing information on the Load Element
    [Serializable]

    public enum LoadDistribEnum             // determines if Load is Concentrated or Uniform
    {
        /// <summary>
        /// TRAP is 0, so a zeroed or default value reads back as TRAP rather than as UNIFORM or
        /// C_LOAD.
        /// </summary>
        TRAP		 = 0,		// Added to preserve previous versions
        UNIFORM      = TRAP+1,		// "UNIFORM"        made from Querand file ...counted Loads
        C_LOAD       = UNIFORM+1,	// "CONCENTRATED"   (default) user created (LBS)
        C_MOMENT     = C_LOAD+1,	// "MOMENT" User created Conc. moment. from Computer pack file (TIME X F-L)
        DEFL         = C_MOMENT+1,	// Deflection Load ...used for Creep calcs ...
        UNIF_PATTERN = DEFL + 1,	// Uniform Pattern Load used in Plan for 1 snow
        // Read by the load list as a distribution of its own, beside UNIFORM and C_LOAD.
        U_LOAD = UNIF_PATTERN + 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        POINT = C_LOAD,
        UDL = UNIFORM,
    };
    /// <stereotype>enum</stereotype>
    [Serializable]
    public enum LoadSetEnum
    {
        /// <summary>
        /// Real load sets run from DEAD (0) to Soil (13). MAXLOADSET (14) is a count, and
        /// LS_UNDEFINED (-1) lies outside that range.
        /// </summary>
        LS_UNDEFINED = -1,
        DEAD = 0,		// Equivalent to Daldaren Dead loads
        LTL = DEAD + 1,
        MTL = LTL + 1,
        LC = MTL + 1,     // LOADCASE..
        SNOW = LC + 1,
        ExW = SNOW + 1,		// externalWind
        InW = ExW + 1,      // internalWind
        E = InW + 1,		// earthquake
        LU = E + 1,		// Parking garage uniform live load +
        DS = LU + 1,		// Deferred submittal
        LR = DS + 1,
        // In DaldaRen of truss, the LD combination load is neither a dead nor live - we just
        // assume it's a live load here since daldaren will treat it as such.
        LD_COMB = LR + 1,
        NBCC_LIVE = LD_COMB + 1,	// Load for floor vibration
        Soil = NBCC_LIVE + 1,	// Earth pressure load
        MAXLOADSET = Soil + 1,
        // Read by the load list (the top chord dead and live sets); after the count, so the
        // stored sets keep their numbers.
        TCDC = MAXLOADSET + 1,
        TCLL = TCDC + 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        LSET0 = 17,
        LSET1 = 18,
        SLSET = 19,
        LoadSetAttic = 20,
        LoadSetCustomHorizontalOnly = 21,
        LoadSetCustomMemberAxial = 22,
        LoadSetCustomOnly = 23,
        LoadSetCustomVerticalOnly = 24,
        LoadSetInsuranceOrQualityControl = 25,
        LoadSetUSOnly = 26,
    };
    /// <stereotype>enum</stereotype>
    [Serializable]
    public enum LoadSubSetEnum
    {
        /// <summary>
        /// The native subsets run from TD (0) to WindUpliftMiwind (35), and MAXLOADSUBSET is 36.
        /// New native subsets go just before MAXLOADSUBSET, so the serialized values above it stay
        /// the same.
        /// </summary>
        LSS_UNDEFINED = -1,
        TD = 0,
        BD = TD + 1,
        FD = BD + 1,
        WT = FD + 1,
        BI1 = WT + 1,
        BI2 = BI1 + 1,
        FI = BI2 + 1,    // For Loading subsets that have front and back
        SU = FI + 1,
        SL = SU + 1,
        SR = SL + 1,
        R = SR + 1,
        MB = R + 1,
        MT = MB + 1,
        EP1 = MT + 1,
        EP2 = EP1 + 1,
        EP3 = EP2 + 1,
        EP4 = EP3 + 1,
        IP = EP4 + 1,
        CL = IP + 1,
        Eq = CL + 1,
        Lu = Eq + 1,    // parking garage load
        Lr = Lu + 1,
        DW = Lr + 1,
        WL = DW + 1,
        Ds = WL + 1,
        // IMPORTANT: no changes should be made above this line since serialized values are based in that length
        EP5 = Ds + 1,
        EP6 = EP5 + 1,
        IBCOH = EP6 + 1,
        // IMPORTANT: no changes should be made above this line since serialized values are based in that length
        Ew = IBCOH + 1,
        EP7 = Ew + 1,
        EP8 = EP7 + 1,
        NBCL = EP8 + 1,    // New NBC Live - load for floor vibration
        DeadSoil = NBCL + 1,     // Earth pressure load
        SheathingDeadLoad = DeadSoil + 1,
        // The wind uplift subsets whose load cases part 189 leaves out of the design of some standards.
        WindUplift = SheathingDeadLoad + 1,
        WindUpliftMiwind = WindUplift + 1,
        // add new ones listed below so as to not affect serialized results of the other loads.
        MAXLOADSUBSET = WindUpliftMiwind + 1,
        /// <summary>
        /// The DaldaRen subsets start at 1001, far above the native range. OptiDead through
        /// OptiTJSnowGround run from 1001 to 1023. The wind values restart at 1036 and end at
        /// MAXDALDARENLOADSUBSET, which is 1098.
        /// </summary>
        BASEOPTILOADSUBSET = 1000,
        OptiDead = 1001,
        OptiFloorLive,
        OptiMemberWeight,
        OptiRoofConstruction,
        OptiRoofLive,
        OptiRoofSpaceLive,
        OptiSeismic,
        OptiSnow_Balanced,
        OptiSnow_Overhang,
        OptiSnow_Unbalanced_PlanEast,
        OptiSnow_Unbalanced_PlanNorth,
        OptiSnow_Unbalanced_PlanSouth,
        OptiSnow_Unbalanced_PlanWest,
        OptiSnow_UserDefined_1,
        OptiSnow_UserDefined_2,
        OptiSnow_UserDefined_3,
        OptiSnow_UserDefined_4,
        OptiSnow_UserDefined_5,
        OptiSnow_UserDefined_6,
        OptiSnow_UserDefined_7,
        OptiSnow_UserDefined_8,
        OptiSnow_UserDefined_9,
        OptiTJSnowGround,
        /// <summary>
        /// The value is pinned to 1036, so adding snow subsets above it does not shift the wind
        /// values.
        /// </summary>
        OptiWind_Internal_Pressure = 1036,
        OptiWind_Primary_PlanEast_Neg,
        OptiWind_Primary_PlanEast_Pos,
        OptiWind_Primary_PlanNorth_Neg,
        OptiWind_Primary_PlanNorth_Pos,
        OptiWind_Primary_PlanNorthEast_Neg,
        OptiWind_Primary_PlanNorthEast_Pos,
        OptiWind_Primary_PlanNorthWest_Neg,
        OptiWind_Primary_PlanNorthWest_Pos,
        OptiWind_Primary_PlanSouth_Neg,
        OptiWind_Primary_PlanSouth_Pos,
        OptiWind_Primary_PlanSouthEast_Neg,
        OptiWind_Primary_PlanSouthEast_Pos,
        OptiWind_Primary_PlanSouthWest_Neg,
        OptiWind_Primary_PlanSouthWest_Pos,
        OptiWind_Primary_PlanWest_Neg,
        OptiWind_Primary_PlanWest_Pos,
        OptiWind_Secondary_Envelope_Neg,
        OptiWind_Secondary_Envelope_Pos,
        OptiWind_Secondary_LT_Envelope_Neg,
        OptiWind_Secondary_LT_Envelope_Pos,
        OptiWind_UserDefined_1,
        OptiWind_UserDefined_2,
        OptiWind_UserDefined_3,
        OptiWind_UserDefined_4,
        OptiWind_UserDefined_5,
        OptiWind_UserDefined_6,
        OptiWind_UserDefined_7,
        OptiWind_UserDefined_8,
        OptiWind_UserDefined_9,
        OptiWind_Internal_PlanEast_Neg,
        OptiWind_Internal_PlanEast_Pos,
        OptiWind_Internal_PlanNorth_Neg,
        OptiWind_Internal_PlanNorth_Pos,
        OptiWind_Internal_PlanNorthEast_Neg,
        OptiWind_Internal_PlanNorthEast_Pos,
        OptiWind_Internal_PlanNorthWest_Neg,
        OptiWind_Internal_PlanNorthWest_Pos,
        OptiWind_Internal_PlanSouth_Neg,
        OptiWind_Internal_PlanSouth_Pos,
        OptiWind_Internal_PlanSouthEast_Neg,
        OptiWind_Internal_PlanSouthEast_Pos,
        OptiWind_Internal_PlanSouthWest_Neg,
        OptiWind_Internal_PlanSouthWest_Pos,
        OptiWind_Internal_PlanWest_Neg,
        OptiWind_Internal_PlanWest_Pos,
        OptiWind_Alternative_Primary_PlanEast_Neg,
        OptiWind_Alternative_Primary_PlanEast_Pos,
        OptiWind_Alternative_Primary_PlanNorth_Neg,
        OptiWind_Alternative_Primary_PlanNorth_Pos,
        OptiWind_Alternative_Primary_PlanNorthEast_Neg,
        OptiWind_Alternative_Primary_PlanNorthEast_Pos,
        OptiWind_Alternative_Primary_PlanNorthWest_Neg,
        OptiWind_Alternative_Primary_PlanNorthWest_Pos,
        OptiWind_Alternative_Primary_PlanSouth_Neg,
        OptiWind_Alternative_Primary_PlanSouth_Pos,
        OptiWind_Alternative_Primary_PlanSouthEast_Neg,
        OptiWind_Alternative_Primary_PlanSouthEast_Pos,
        OptiWind_Alternative_Primary_PlanSouthWest_Neg,
        OptiWind_Alternative_Primary_PlanSouthWest_Pos,
        OptiWind_Alternative_Primary_PlanWest_Neg,
        OptiWind_Alternative_Primary_PlanWest_Pos,

        MAXDALDARENLOADSUBSET,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        DEAD = 1099,
        LoadSubSetSnowBalance = 1100,
        LoadSubSetSnowDrift = 1101,
        LoadSubSetSnowDrought = 1102,
        LoadSubSetSnowOther = 1103,
        LoadSubSetSnowSlippery = 1104,
        LoadSubSetSnowUnbalance = 1105,
        LoadSubSetCustomHorizontal1Bottom = 1106,
        LoadSubSetCustomHorizontal1Top = 1107,
        LoadSubSetCustomHorizontal2Bottom = 1108,
        LoadSubSetCustomHorizontal2Top = 1109,
        LoadSubSetCustomHorizontal3Bottom = 1110,
        LoadSubSetCustomHorizontal3Top = 1111,
        LoadSubSetCustomHorizontal4Bottom = 1112,
        LoadSubSetCustomHorizontal4Top = 1113,
        LoadSubSetCustomHorizontal5Bottom = 1114,
        LoadSubSetCustomHorizontal5Top = 1115,
        LoadSubSetCustomHorizontal6Bottom = 1116,
        LoadSubSetCustomHorizontal6Top = 1117,
        LoadSubSetCustomHorizontal7Bottom = 1118,
        LoadSubSetCustomHorizontal7Top = 1119,
        LoadSubSetCustomHorizontal8Bottom = 1120,
        LoadSubSetCustomHorizontal8Top = 1121,
        LoadSubSetCustomVertical1Bottom = 1122,
        LoadSubSetCustomVertical1Top = 1123,
        LoadSubSetCustomVertical2Bottom = 1124,
        LoadSubSetCustomVertical2Top = 1125,
        LoadSubSetCustomVertical3Bottom = 1126,
        LoadSubSetCustomVertical3Top = 1127,
        LoadSubSetCustomVertical4Bottom = 1128,
        LoadSubSetCustomVertical4Top = 1129,
        LoadSubSetCustomVertical5Bottom = 1130,
        LoadSubSetCustomVertical5Top = 1131,
        LoadSubSetCustomVertical6Bottom = 1132,
        LoadSubSetCustomVertical6Top = 1133,
        LoadSubSetCustomVertical7Bottom = 1134,
        LoadSubSetCustomVertical7Top = 1135,
        LoadSubSetCustomVertical8Bottom = 1136,
        LoadSubSetCustomVertical8Top = 1137,
    };
    /// <stereotype>enum</stereotype>
    [Serializable]
    [Flags]
    public enum LoadAttribApplyEnum  // designates on which sides of the truss the load is applied
    {
        /// <summary>
        /// This is a flags enum, so sides combine bitwise. OnTheSide (3) is OnTheBack | OnTheFront,
        /// and OnTheTopAndBottom (12) is OnTheTop | OnTheBottom; test with HasFlag or a mask rather
        /// than ==.
        /// </summary>
        NoApplied = 0,
        OnTheBack = 1,
        OnTheFront = 2,
        OnTheSide = 3,
        OnTheTop = 4,  //  concentrated load direction of VERTICAL  (this means Downward)
        OnTheBottom = 8,  //  concentrated load direction of VERTICAL UP. (this means Upward)
        OnTheTopAndBottom = 12,  //  load distributed on the entire truss....applied on both front and back
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        LoadAttribApplyApply = 16,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        HorizontalProjection = 32,
        Vertical = 64,
        // Part 189's names for values above.
        Side = OnTheSide,
    };
    /// <stereotype>enum</stereotype>
    [Serializable]
    public enum LoadAttribTypeEnum
    {
        /// <summary>
        /// USER_DEFINED is -1, and END_LOAD_TYPE_LIST is a count bound rather than a type.
        /// </summary>
        USER_DEFINED = -1,
        LOAD_TYPE_UNDEFINED = 0,  // uniform
        CEILING = LOAD_TYPE_UNDEFINED + 1,  // hanger
        WATER_TANK = CEILING + 1,  // hanger
        DEFAULT_WATER_TANK = WATER_TANK + 1,  // hanger
        BC_IMPOSED = DEFAULT_WATER_TANK + 1,  // concentrated
        DRAG_SEISMIC = BC_IMPOSED + 1,  // hanger
        DRAG_WIND = DRAG_SEISMIC + 1,  // hanger
        LIMITED_ACCESS_STORAGE = DRAG_WIND + 1,  // LAL
        END_LOAD_TYPE_LIST = LIMITED_ACCESS_STORAGE + 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        NODL = 9,
    };
    /// <stereotype>enum</stereotype>
    /// <summary>
    /// This is how you specify the loading method.
    /// </summary>
    [Serializable]
    public enum LoadingMethodEnum
    {
        CHORD_NAME = 0,
        CHORD_NUMBER = CHORD_NAME + 1,
        PANEL_NAME = CHORD_NUMBER + 1,
        PANEL_NUMBER = PANEL_NAME + 1,
        CHORD_AND_PANEL_NAME = PANEL_NUMBER + 1,
        CHORD_NUMBER_AND_PANEL_NAME = CHORD_AND_PANEL_NAME + 1,
        /// <summary>
        /// The invalid marker is -1, so the valid methods keep their values from 0 to 5.
        /// </summary>
        FALSE_LOADING_METHOD = -1
    };

    /// <stereotype>enum</stereotype>
    /// This is how you specify whether to add a moving load only to the chord that was indicated or to the
    /// related chord on the opposite side of the truss
    [Serializable]
    public enum MovingLoadApplyEnum
    {
        /// <summary>
        /// OnBoth (3) equals OnTopChordOnly | OnBotChordOnly, although the enum is not marked as
        /// flags.
        /// </summary>
        OnTopChordOnly = 1,
        OnBotChordOnly = 2,
        OnBoth = 3
    };

    /// <stereotype>enum</stereotype>
    [Serializable]
    public enum LoadAttribOriginEnum
    {
        /// <summary>
        /// From GIRDER on, each value is a single bit, so origins can be OR-combined into one
        /// value. NONAME, AUTO and EDIT (0, 1, 2) are not separate bits, because EDIT overlaps
        /// nothing but AUTO is bit 0.
        /// </summary>
        NONAME = 0,		// Originated from nowhere...last resort
        AUTO = NONAME + 1,		// AUTO...=> automatic load
        EDIT = AUTO + 1,		// EDITED...Load Added, Deleted or Changed through the Load Editor
        GIRDER = 4,				// Creation btwn loadWholeTruss and loadGirder
        LD1_LAYOUT = 8,		// Creation btwn loadWholeTruss and LD1_LAYOUT
        LOAD2 = 32,
        SPECIAL = 64,
        SELFWEIGHT = 128,		// A type of SPECIAL created for strength
        DUAL = 256,
        REACTION = 512,
        GRAPHIC = 1024,	    // GRAPHIC...Load is Added by Placing a Load on the Load Diagram drawing
        FINALLY = 2048,	    // Creation for Loading manipulators that may create more discretized loads from one bc load
        LOAD2_SAFEMID = 4096,	// Auto gen for SafeOnline or SafeMid...different
        LOAD2_SAFENOD = 8192,	// distributions.
        /// <summary>
        /// This is a combined mask of 4096 | 8192 = 12288, so it matches either Safe distribution.
        /// </summary>
        LOAD2_SAFE = LOAD2_SAFEMID | LOAD2_SAFENOD,
        EDIT_INDIVIDUAL_LOAD = 16384,
        TEMP = 32768,       // TEMPorary
        LOAD2_MANMID = 65536,
        LOAD2_MANNOD = 131072,
        LOAD2_FLRVIB = 262144,
        LOAD2_NBCC_BCLIVE = 524288,
        LOAD2_CHASE_SHEAR = 1048576,
        DALDAREN = 2097152,
        USER_MOVING = 4194304,
        REVERSE_LOAD = 8388608,
		MANUAL_LAYOUT = 16777216,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		INCHES = 16777217,
		LoadAttribOriginAbove = 16777218,
		LoadAttribOriginBelow = 16777219,
		LoadAttribOriginBetween = 16777220,
    };

    [Serializable]
    public enum LoadCaseOriginEnum
    {
        /// <summary>
        /// These origins are bit values like the load origins, so a load case can carry several at
        /// once. For example, SEED | MODIFIED = 192.
        /// </summary>
        NONAME = 0,				// Originated from nowhere...last resort
        AUTO = NONAME + 1,			// AUTO...=> automatic load
        EDIT = AUTO + 1,			// EDITED...Load Added, Deleted or Changed through the Load Editor
        CANTILEVER = 4,			// Creation btwn loadWholeTruss and Cantilever
        LD1_LAYOUT = 8,		// Creation btwn loadWholeTruss and LD1_LAYOUT
        LOAD2 = 32,
        MODIFIED = 64,		// MODIFIED --> THIS Will be set when editing took place on a LoadCase
        SEED = 128,		// SEED	    --> THIS Will be set when LoadCase was seeded at the beginning by default
        EDIT_INDIVIDUAL_LC = 16384,
    TEMP = 32768,       // TEMPorary
        DALDAREN = 2097152,   // GENERATED MO DALDAREN LOADS
        READONLY = 4194304,
        REVERSAL = 8388608,
		SOLAR_DESIGN_LC = 16777216,
        SNOW_PATTERN_LC = 33554432,
        SNOW_PARTIAL_LC = 67108864
    };

    [Serializable]
    public enum LoadCaseChangesEnum
    {
        NO_CHANGES = 0, // no changes
        DOL_CHANGED = 1 // duration of load was changed
    }

    // this is type of limited access load we are to make
    [Serializable]
    public enum LimitedAccessLoadEnum
    {
        /// <summary>
        /// NO_LAL is 0, so a default value means no limited access load.
        /// </summary>
        NO_LAL = 0,
        BOCA_LAL = 1,
        CAROLINA_LAL = 2,
        IBC_IRC_LAL = 3
    };
}
