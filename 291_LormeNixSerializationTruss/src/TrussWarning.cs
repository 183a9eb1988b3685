namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// TrussWarning - warning types
    /// Note! When adding new warning types, make sure to add them to WarningDetail and to serv_project_unit.cpp (child proc) and to data_adapter.cpp (masas adapter)
    /// Finally review that the new warning type is added to the proper type - summary/detail
    /// </summary>
    /// 01/07/2022 MDLMain, add new warning for TR warning to design or manufacturing TrussWarning_DegradationLostDesignedStrength
    /// 06/21/2021 MDLMain, strongback overlapping the web TrussWarning_StrongbackOverlap
    /// 02/06/2020 MDLMain, new warning type TrussWarning_ScabMinLength
    /// 03/13/2018 MDLMain, added three new warning types TrussWarning_MinTopDeadLoad, TrussWarning_CreepDeferFromRecommended, and TrussWarnign_MinGirderHgtAtBrg
    /// <summary>
    /// The truss warning ids.
    /// </summary>
    public enum TrussWarning : ulong
    {
        /// <summary>
        /// Backed by ulong so more than 32 bits fit.
        /// </summary>
        WNG_NULL = 0,
        WNG_ADDED_BEARINGS = 1 << 0,
        WNG_HEEL_REDUCTION = 1 << 1,
        WNG_ATTIC_VERSATRUSS = 1 << 2,
        WNG_BEARING_UNDERSIZED = 1 << 3,
        WNG_LAYOUT_PLY_DIFFERENT = 1 << 4,
        WNG_REMOVED = 1 << 5,
        WNG_BIRDSMOUTH = 1 << 6,
        WNG_LONG_CUT = 1 << 7,
        WNG_SHIPPING_OVERSIZE = 1 << 8,
        WNG_OBSOLETE_POSISTRUT = 1 << 9,
        WNG_LSL_LENGTH_EXCEEDED = 1 << 10,
        WNG_TC_REAC_EXCEEDED = 1 << 11,
        WNG_HEEL_COVERAGE = 1 << 12,
        WNG_UNDESIGNED_HANGER = 1 << 13,
        WNG_UNSPECIFIED = 1 << 14,
        WNG_ATTIC_ROOM_DEFLN_LIMIT_EXCEEDED = 1 << 15,
        WNG_HANGERS_NEED_CHECKED = 1 << 16,
        WNG_LOADING_WARN1 = 1 << 17,
        WNG_SLOPE_OUT_OF_RNG = 1 << 18,
        WNG_SOLID_BLOCKING_REQD = 1 << 19,
        WNG_STRONGBACK_OVERLAP = 1 << 20,
        WNG_MIN_TOP_DEAD_LOAD = 1 << 21,
        WNG_MIN_GIRDER_HGT_AT_BRG = 1 << 22,
        WNG_STRONGBACK_SPACING = 1 << 23,
        WNG_PROF_LOAD_OVERRIDE = 1 << 24,
        WNG_PROF_PLT_OPT_OVERRIDE = 1 << 25,
        WNG_PROF_ANALOG_OVERRIDE = 1 << 26,
        WNG_FLAT_ROOF_ANALYSIS_REQD = 1 << 27,
        WNG_RESTRAINTS = 1 << 28,
        WNG_OVERLAPPING_PLATES = 1 << 29,
        WNG_BRG_BLOCK_ENHANCER_ADDED = 1 << 30,
        /// <summary>
        /// From bit 31 upward the shift uses 1LU; an int shift of 1 &lt;&lt; 32 or higher would not
        /// give these bits, and 1 &lt;&lt; 31 would be negative.
        /// </summary>
        WNG_PLATE_FAILURE = 1LU << 31,
        WNG_PANEL_RACKING_DEFLN_LIMIT_EXCEEDED = 1LU << 32,
        WNG_SCAB_MIMIMUM_LENGTH = 1LU << 33,
        WNG_CREEP_DEFER_FROM_RECOMMENDED = 1LU << 34,
        WNG_INVALID_WIND_LOAD_SETTING_DETECTED = 1LU << 35,
        WNG_T2T_LOAD_TRANSFER_MISMATCH = 1LU << 36,
        WNG_INVALID_CONNECTION = 1LU << 37,
        WNG_LARGE_SEPARATION_CONNECTION = 1LU << 38,
        WNG_LOW_SLOPE_ROOF = 1LU << 39,
        /// <summary>
        /// Bits 41 to 63 remain free; keep one bit per warning so values can be OR-ed together.
        /// </summary>
        WNG_REPAIR_LEGACYREPS = 1LU << 40,
        // check WarningDetail dictionary and server-side cpp file before adding new warning...
    }
}
