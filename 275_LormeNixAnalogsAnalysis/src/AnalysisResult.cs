namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// Zero is AR_NOT_ANALYZED, so a default value means the truss has not been analysed. Every later
  /// member is numbered by its position, so inserting or reordering members changes the stored
  /// numbers of all the members after it.
  /// </summary>
  public enum AnalysisResult
  {
     AR_NOT_ANALYZED = 0
    ,AR_SUCCESS
    ,AR_UNSTABLE
    ,AR_TRUSS_DEFL_FAILURE
    ,AR_PANEL_DEFL_FAILURE
    ,AR_REACTION_FAILURE
    ,AR_CSI_FAILURE
    ,AR_SSI_FAILURE
    ,AR_GEOCONVERT_FAILURE
    ,AR_HORZ_TOTL_DEFL_FAILURE
    ,AR_HORZ_LIVE_DEFL_FAILURE
    ,AR_BRG_OUT_OF_SCARF
    ,AR_WEDGE_FAILURE
    ,AR_HEEL_FAILURE
    ,AR_FLOOR_SPLICE_JT_FAILURE
    ,AR_BRG_NOT_AT_JT_FAILURE
    ,AR_BIRDSMOUTH_HEEL_FAILURE
    ,AR_LSL_FAILURE
    ,AR_MIN_CHD_GRADE_FAILURE
    ,AR_SPAN_2X3_EXCEEDED_IDS
    ,AR_MIN_2X3WEB_GRADE_FAILURE
    ,AR_MIN_2X4WEB_GRADE_FAILURE
    ,AR_DRY_LBR_WITH_METAL_WEB_FAILURE
    ,AR_MAX_ALLOWED_SPAN_EXCEEDED
    ,AR_NAILING_PATTERN_FAILED
    ,AR_MISSED_LOADING
    ,AR_UNSPECIFIED_DESIGN_FAILURE
    ,AR_CHANGED_REQUIREMENTS
    ,AR_ATTIC_DEFLECTION_FAILURE
    ,AR_VIBRATION_FAILURE
    ,AR_FLOOR_SPAN_DEPTH_RATIO_FAILURE
    ,AR_MISSING_STD_LDCASE
    ,AR_PANEL_RACKING_DEFLN_FAILURE
    ,AR_TRIMENDBLK_END_DIAGONAL_FAILURE
    ,AR_TRIMENDBLK_MINIMUM_BEARINGSIZE_FAILURE
    ,AR_TRIMENDBLK_DEPTH_FAILURE
    ,AR_LATERAL_BRACE_DESIGN_FAILURE
    ,AR_PERMISSIBLE_LUMBER_ON_FLAT_SIZE_FAILURE
    ,AR_DEFLECTION_LIMITS_BELOW_CODE_MINIMUM                    // cases where truss and/or roof/floor limit specs are below IRC code minimums
    ,AR_INCOMPATIBLE_BUILDING_CODES_OR_OCCUPANCY_CATEGORIES
    ,AR_80FT_LONG_SPAN_NEED_DRY_SERVICE_CONDITION               // > 80 ft long bottom chord or top chord must be used
    ,AR_80FT_LONG_SPAN_HAS_GREEN_LUMBER                         // > 80 ft long bottom chord or top chord can't be GRN
    ,AR_80FT_LONG_SPAN_BOTTOM_CHORD_WIDTH_CHECK                 // > 80 ft long bottom chords must be at least as wide as the webs
    ,AR_100FT_LONG_SPAN_NEED_TWO_PLYS_OR_MORE                   // > 100 ft long top chords must be 2 plys or more up to and including 5 plys
    ,AR_100FT_LONG_SPAN_CSI_CANNOT_EXCEED_090                   // > 100 ft long bottom chords must have chord stress ratios <= 0.9
    ,AR_100FT_LONG_SPAN_SSI_CANNOT_EXCEED_090                   // > 100 ft long bottom chords must have chord slip ratios <= 0.9
    // Part 077's name for a design to redo after a change: the value the truss's own invalidation stores.
    ,NeedsDesign = AR_CHANGED_REQUIREMENTS
  } // public enum AnalysisResult
} // namespace LormeNix.Analogs.Analysis
