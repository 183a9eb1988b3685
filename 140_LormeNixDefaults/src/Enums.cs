using System;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Enumeration of the Truss Status
    /// </summary>
    [Serializable]
    public enum TrussStatus
    {
        /// <summary>
        /// Unknown Truss Status
        /// </summary>
        DSN_UNKNOWN = 0,
        /// <summary>
        /// Truss passes the design analysis
        /// </summary>
        DSN_OK,
        /// <summary>
        /// Truss fails the design analysis
        /// </summary>
        DSN_FAIL,
        /// <summary>
        /// Truss design analysis was skipped because the truss type is non-structural
        /// </summary>
        [Obsolete]
        DSN_DETAILONLY,
        /// <summary>
        /// Truss design analysis was skipped because the truss type is nonstructural
        /// </summary>
        DSN_NONSTRUCTURAL = 3,
        /// <summary>
        /// Truss passes the design analysis, but there are warnings
        /// </summary>
        DSN_WARNING,
        /// <summary>
        /// Truss passes the design analysis, but there are notes
        /// </summary>
        DSN_NOTE,
        /// <summary>
        /// Truss fails the design analysis but will pass after recycling
        /// </summary>
        DSN_FAIL_UNTIL_RECYCLE,
        /// <summary>
        /// Truss passes, but with warnings, after recycling
        /// </summary>
        DSN_WARNING_UNTIL_RECYCLE,
        /// <summary>
        /// Truss passes, but with notes, after recycling
        /// </summary>
        DSN_NOTE_UNTIL_RECYCLE,
        /// <summary>
        /// Truss passes, but with warnings about checks that are designer responsiblity.
        /// </summary>
        DSN_WARNING_DESIGN,
        /// <summary>
        /// Truss passes but with warnings about checks that are responsibility of the manufacturing facility. 
        /// </summary>
        DSN_WARNING_MANUFACTURE,
        /// <summary>
        /// Invalid
        /// </summary>
        DSN_MAX,
        // Read by the truss defaults (part 276) under these names.
        Preliminary,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        FabricationIncomplete = 13,
    }

    /// <summary>
    /// Enumeration of the TrussWarning List
    /// </summary>
    [Serializable]
    [Flags]
    public enum TrussWarning : ulong
    {
        /// <summary>
        /// No warning
        /// </summary>
        WNG_NULL = 0u,
        /// <summary>
        /// The IFrame design method has automatically added bearings here to reduce the number of plate points
        /// </summary>
        WNG_ADDED_BEARINGS = 1u,
        /// <summary>
        /// Flag indicating truss heel bird's mouth cuts were adjusted due to scab steps or deep heels
        /// </summary>
        WNG_HEEL_REDUCTION = 2u,
        /// <summary>
        /// Flag indicating the truss contains an attic room Versatruss member
        /// </summary>
        WNG_ATTIC_VERSATRUSS = 4u,
        /// <summary>
        /// Flag indicating the bearing block or hanger is undersized for the supported number of trusses
        /// </summary>
        WNG_BEARING_UNDERSIZED = 8u,
        /// <summary>
        /// Flag indicating one or more layout plys do not match the truss members by size, grade or species
        /// </summary>
        WNG_LAYOUT_PLY_DIFFERENT = 16u,
        /// <summary>
        /// Flag indicating the truss has removed plates
        /// </summary>
        WNG_REMOVED = 32u,
        /// <summary>
        /// Flag indicating the truss contains a bird's mouth on the inboard end of the cantilever
        /// </summary>
        WNG_BIRDSMOUTH = 64u,
        /// <summary>
        /// Flag indicating the truss required a long cut to control the heel or tail position
        /// </summary>
        WNG_LONG_CUT = 128u,
        /// <summary>
        /// Flag indicating the truss exceeds shipping depth or width parameters
        /// </summary>
        WNG_SHIPPING_OVERSIZE = 256u,
        /// <summary>
        /// Flag indicating the truss has been changed to accommodate a parallel vertical
        /// </summary>
        WNG_OBSOLETE_POSISTRUT = 512u,
        /// <summary>
        /// Flag indicating the truss has a Posistrut that exceeds the maximum allowable length
        /// </summary>
        WNG_LSL_LENGTH_EXCEEDED = 1024u,
        /// <summary>
        /// Flag indicating the truss has a member in the panel(s) adjacent to a support reaction under tension or compression that exceeds the allowable limit
        /// </summary>
        WNG_TC_REAC_EXCEEDED = 2048u,
        /// <summary>
        /// Flag indicating the truss still needs coverage at the heel (eg. Mortise and Tenon joint for a scissor truss)
        /// </summary>
        WNG_HEEL_COVERAGE = 4096u,
        /// <summary>
        /// Flag indicating the item (eg. hanger or bolt) has been left off the truss
        /// </summary>
        WNG_UNDESIGNED_HANGER = 8192u,
        /// <summary>
        /// Flag indicating a generic (unspecified) warning is present for this truss
        /// </summary>
        WNG_UNSPECIFIED = 16384u,
        /// <summary>
        /// Flag indicating the truss attic room has exceeded the deflection limit
        /// </summary>
        WNG_ATTIC_ROOM_DEFLN_LIMIT_EXCEEDED = 32768u,
        /// <summary>
        /// Flag indicating one more hangers may need a closer look (for large load, etc)
        /// </summary>
        WNG_HANGERS_NEED_CHECKED = 65536u,
        /// <summary>
        /// Info indicating modified loading
        /// </summary>
        WNG_LOADING_WARN1 = 131072u,
        /// <summary>
        /// Flag indicating an angled vertical is out of the allowable horizontal range
        /// </summary>
        WNG_SLOPE_OUT_OF_RNG = 262144u,
        /// <summary>
        /// Flag indicating the truss contains a large cantilever that will require solid bottom chord blocking
        /// </summary>
        WNG_SOLID_BLOCKING_REQD = 524288u,
        /// <summary>
        /// Flag indicating the strongback beam would overlap the truss web layout
        /// </summary>
        WNG_STRONGBACK_OVERLAP = 1048576u,
        /// <summary>
        /// Flag that indicates a minimum top chord dead loading.
        /// </summary>
        WNG_MIN_TOP_DEAD_LOAD = 2097152u,
        /// <summary>
        /// Flag that indicates the truss requires a deeper girder depth for the bearing points.
        /// </summary>
        WNG_MIN_GIRDER_HGT_AT_BRG = 4194304u,
        /// <summary>
        /// Flag indicating the strongback beam spacing has been exceeded
        /// </summary>
        WNG_STRONGBACK_SPACING = 8388608u,
        /// <summary>
        /// Flag indicating load parameters have been overridden
        /// </summary>
        WNG_PROF_LOAD_OVERRIDE = 16777216u,
        /// <summary>
        /// Flag indicating plant parameters have been overridden
        /// </summary>
        WNG_PROF_PLT_OPT_OVERRIDE = 33554432u,
        /// <summary>
        /// Flag indicating profile analog parameters have been overridden
        /// </summary>
        WNG_PROF_ANALOG_OVERRIDE = 67108864u,
        /// <summary>
        /// Flag indicating the truss requires flat roof analysis
        /// </summary>
        WNG_FLAT_ROOF_ANALYSIS_REQD = 134217728u,
        /// <summary>
        /// Flag indicating whether or not the truss has handling or erecting restraints applied
        /// </summary>
        WNG_RESTRAINTS = 268435456u,
        /// <summary>
        /// Warning indicating whether or not the truss has overlapped joint generated by the webber algorithm
        /// </summary>
        WNG_OVERLAPPING_PLATES = 536870912u,
        /// <summary>
        /// Warning indicating whether or not a block enhancer is inserted automatically in the bearing end trimmer
        /// </summary>
        WNG_BRG_BLOCK_ENHANCER_ADDED = 1073741824u,
        /// <summary>
        /// Flag indicating whether or not a plate has yielded. Only applies to before placement analysis.
        /// </summary>
        WNG_PLATE_FAILURE = 2147483648u,
        /// <summary>
        /// Flag indicating the truss racking has exceeded the deflection limit
        /// </summary>
        WNG_PANEL_RACKING_DEFLN_LIMIT_EXCEEDED = 4294967296u,
        /// <summary> 
        /// Flag indicating scab is mimimum length
        /// </summary>
        WNG_SCAB_MIMIMUM_LENGTH = 8589934592u,
        /// <summary>
        /// Flag indicating the joist creep multiplier setting differs from the recommended value
        /// </summary>
        WNG_CREEP_DEFER_FROM_RECOMMENDED = 17179869184u,
        /// <summary>
        /// Flag indicating the detail's wind entry is set to "Component & Cladding" but roof or truss are set as MWFRS
        /// </summary>
        WNG_INVALID_WIND_LOAD_SETTING_DETECTED = 34359738368u,
        /// <summary>
        /// Flag indicating the vertical top chord dead load of adjacent trusses do not match
        /// </summary>
        WNG_T2T_LOAD_TRANSFER_MISMATCH = 68719476736u,
        /// <summary>
        /// Flag indicating bottom chord pointing out from bearing is set for the option that is currently invalid
        /// </summary>
        WNG_INVALID_CONNECTION = 137438953472u,
        /// <summary>
        /// Flag indicating bottom chord pointing out does not appear to support the bearing location and suggested manual edit
        /// </summary>
        WNG_LARGE_SEPARATION_CONNECTION = 274877906944u,
        /// <summary>
        /// Flag indicating the roof slope is low and has the flat roof analysis thus producing alarm messages
        /// </summary>
        WNG_LOW_SLOPE_ROOF = 549755813888u,
    }

    /// <summary>
    /// Web type of truss
    /// </summary>
    [Serializable]
    public enum WebType
    {
        /// <summary>
        /// Normal trusses using WoodWorks webber
        /// </summary>
        NORMAL_WEB,

        /// <summary>
        /// LormeNix normal truss web configuration
        /// </summary>
        TURBO_WEB,

        /// <summary>
        /// LormeNix Matrix truss web type
        /// </summary>
        MATRIX_WEB,
    }
}
