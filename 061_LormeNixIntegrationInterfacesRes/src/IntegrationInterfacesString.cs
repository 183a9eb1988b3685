namespace LormeNix.IntegrationInterfaces.Resources
{
  /// <summary>
  /// Each member is a lookup key into the string table, so renaming one breaks its text unless the
  /// string table entry is renamed too.
  /// </summary>
  public enum IntegrationInterfacesString
  {
    #region InterfaceMemberTestCases

    /// <summary>
    /// Keys are grouped by a prefix naming the option set they belong to, followed by an underscore
    /// and the option itself.
    /// </summary>
    CustomDetailSplicingMethods_DetailThenSplice,
    CustomDetailSplicingMethods_SpliceThenDetail,
    CustomDetailSplicingMethods_FixedSplice,

    #endregion

    #region SplitGableDetails

    /// <summary>
    /// This is used within SplitGable and controls the availability of webbing for the Ends of the End Member,
    /// keeping in mind that there may be a chord load in the daylight zone
    /// </summary>
    HybridWebbingOption_None,
    
    /// <summary>
    /// This is used within SplitGable and controls the availability of webbing for the Ends of the End Member
    /// </summary>
    HybridWebbingOption_EndsOnly,
    
    /// <summary>
    /// This is used within SplitGable when chase in enabled.
    /// </summary>
    HybridWebbingOption_EndsAndChase,

    #endregion

    #region Floor Details

    /// <summary>
    /// The Left and Right keys are a pair; adding a side means adding both a key here and its text
    /// in the string table.
    /// </summary>
    FloorZoneProps_FixedDiagonalCountEnd_Left,
    FloorZoneProps_FixedDiagonalCountEnd_Right,

    // pertains to the UI and End Vertical.
    StrongbackVerticalsChasePlacement_InsideChase,
    /// <summary>
    /// Inside and Outside are the only two chase placements with text here.
    /// </summary>
    StrongbackVerticalsChasePlacement_OutsideChase,

    // Spine placement 
    StrongbackVerticalsHorizontalPlacement_LeftSide,
    /// <summary>
    /// Horizontal placement takes one side key and vertical placement one edge key, as two
    /// independent choices.
    /// </summary>
    StrongbackVerticalsHorizontalPlacement_RightSide,
    StrongbackVerticalsVerticalPlacement_FromTop,
    StrongbackVerticalsVerticalPlacement_FromBottom,

    // Vertical webbing controls. This serves as the controller of the user interface.
    VerticalsWebbingStyle_SameWebbingDirection,
    /// <summary>
    /// Verticals either follow the same webbing direction or point out.
    /// </summary>
    VerticalsWebbingStyle_VerticalOut,
    
    /// <summary>
    /// A collection of the bracing ledger options.
    /// </summary>
    BracingLedgerOptions_None,
    /// <summary>
    /// The numbered ledger options sit between None and Other; a new numbered option belongs before
    /// Other to keep the group readable.
    /// </summary>
    BracingLedgerOptions_Option1,
    BracingLedgerOptions_Option2,
    BracingLedgerOptions_Option3,
    BracingLedgerOptions_Option4,
    BracingLedgerOptions_Other,
    
    #endregion
    
    #region FavoritePane.cs
    /// <summary>
    /// The text for this key sits in the string table like any other.
    /// </summary>
    EmptyString,

    #endregion


    #region Various Member Labeling Types Names
    /// <summary>
    /// Used to Describe Labeling Algo :- Joint to Joint 0.0 --> 0.5 ,0.5 -->1.0
    /// </summary>
    MemberLabelingType_LABEL_JT_TO_JT,

    /// <summary>
    /// Used to Describe Labeling Algo :- Left to  Right  0.0-->0.5 ,0.5-->1.0
    /// </summary>
    MemberLabelingType_LABEL_LEFT_TO_RIGHT,

    /// <summary>
    /// Used to Describe Labeling Algo :- Same = Same Members Labels, L = Size Sept Labelling
    /// </summary>
    MemberLabelingType_LABEL_DUPLICATES,

    /// <summary>
    /// Used to Describe Labeling Algo :- Labels the Vertical Members :- IDENTICAL WEB PAIR 1 ..
    /// </summary>
    MemberLabelingType_LABEL_INTERNAL,

    /// <summary>
    /// Used to Describe Labeling Algo :- User saved Labelling :Labels changed by the User and
    /// </summary>
    MemberLabelingType_LABEL_USE_SAVED,

    /// <summary>
    /// Used to Describe Labeling Algo :- Left to Right Duplicate Labels joints
    /// </summary>
    MemberLabelingType_LABEL_DUPLICATES_L_TO_R,
    #endregion

    #region Member Naming

    /// <summary>
    /// Default labeling option (labels members without size)
    /// </summary>
    MemberLabelingOptions_LABEL_WITHOUT_SIZE,
    
    /// <summary>
    /// Default labeling option, as previously set behavior (labels member with size)
    /// </summary>
    MemberLabelingOptions_LABEL_WITH_SIZE,

    /// <summary>
    /// Modified Default labeling option (labels member with size only)
    /// </summary>
    MemberLabelingOptions_LABEL_SIZE_ONLY,

    /// <summary>
    ///  Do not include any trimmer information of size information in member name.
    /// </summary>
    MemberLabelingOptions_LABEL_NONE,

    /// <summary>
    /// Custom has no summary; its meaning rests on the text held in the string table.
    /// </summary>
    MemberLabelingOptions_LABEL_CUSTOM,
    #endregion

    #region Loadcase

    /// <summary>
    /// None, first load case only and all load cases are the three choices shown here.
    /// </summary>
    LoadcaseSelectionOptions_None,
    LoadcaseSelectionOptions_FirstLoadcaseOnly,
    LoadcaseSelectionOptions_AllLoadcases,
    
    #endregion

    #region Strings for Partial Gable and Pitched Hip related loads settings

    /// <summary>
    /// Setting indicating that the default shorts will not bear on anything 
    /// and for loads:the load on the short will be dispersed to it's adjacent members
    /// </summary>
    Infill_PartialGablePitched_None,

    /// <summary>
    /// Setting indicating that the default shorts will not bear on anything 
    /// 
    /// </summary>
    Infill_PartialGablePitched_LetInMember,

    /// <summary>
    /// Setting indicating that the  shorts is replaced with a  strap and supporting stud
    /// </summary>
    Infill_PartialGablePitched_DualRidge,
    
    #endregion

    #region 
    /// <summary>
    /// Wall design grouping keys; the region has no name, and the WDE prefix is kept as it stands.
    /// </summary>
    WDE_DesignGrouping_Stud,
    WDE_DesignGrouping_OpeningShoulder,
    WDE_DesignGrouping_Header,
    WDE_DesignGrouping_TopPlate,
    WDE_DesignGrouping_BottomPlate,
    WDE_DesignGrouping_Trimmer,
    WDE_DesignGrouping_Sill,
    WDE_DesignGrouping_UnderOvers,
    WDE_DesignGrouping_Junction,
    WDE_DesignGrouping_BeamPocket,
    
    #endregion

    #region ReportingOutput
    /// <summary>
    /// None, PerTruss and PerBatch give the report scope; the Display keys that follow name
    /// individual reports.
    /// </summary>
    ReportingOutput_Option_None,
    ReportingOutput_Option_PerTruss,
    ReportingOutput_Option_PerBatch,
    ReportingOutput_DisplayShopDrawing,
    ReportingOutput_DisplayLandscapeShopDrawing,
    ReportingOutput_DisplayEngineeringDrawing,
    ReportingOutput_DisplayThreeColEngineeringDrawing,
    ReportingOutput_DisplayEstimatingReport,
    ReportingOutput_DisplaySettingDesc,

    /// <summary>
    /// Has no prefix underscore, unlike its neighbours, so a lookup that splits keys on the
    /// underscore would not fit it.
    /// </summary>
    ReportingOutputSettings,
    /// <summary>
    /// Indicates which type of Report Setting this category affects.
    /// </summary>
    ReportingOutput_DisplayCategory,
    /// <summary>
    /// Listed among the Display report keys, though placed after the category key.
    /// </summary>
    ReportingOutput_DisplayJointBlowupsReport,


    /// <summary>
    /// The setting goes into a Category for Batch Reports.
    /// </summary>
    ReportingOutput_PerBatchReports,
    /// <summary>
    /// This is the setting description for the setting asks user if they want to generate a report for a Batch.
    /// </summary>
    ReportingOutput_PerBatchReportDesc,

    /// <summary>
    /// The setting goes into a Category for Truss Reports.
    /// </summary>
    ReportingOutput_PerTrussReports,
    /// <summary>
    /// This is the setting description for the setting asks user if they want to generate a report specified on a Truss.
    /// </summary>
    ReportingOutput_PerTrussReportsDesc,

    /// <summary>
    /// This string is for the setting that allows the user to select which report to generate.
    /// </summary>
    ReportingOutput_ReportToGenerate,
    /// <summary>
    /// This is the setting description that asks the user which report to generate.
    /// </summary>
    ReportingOutput_ReportToGenerateDesc,

    /// <summary>
    /// This is the setting category that indciates that the setting affects the Report Generation.
    /// </summary>
    ReportingOutput_ReportCategory,
    #endregion

    #region Quantity

    /// <summary>
    /// Quantity comes from the model, the model plus user-added units, or a user-defined value.
    /// </summary>
    QuantityPropertyControl_Model,
    QuantityPropertyControl_ModelPlusUserAdded,
    QuantityPropertyControl_UserDefined,

    #endregion

    #region IDesignFinalAssemblyPropertiesInterface

    /// <summary>
    /// AsNeeded is the third choice besides a plain yes or no.
    /// </summary>
    SpliceAlignmentOption_Yes,
    SpliceAlignmentOption_No,
    SpliceAlignmentOption_AsNeeded,

    #endregion

    #region Editor Splice & Hinge Plates

    /// <summary>
    /// The plate type names are kept as they stand; renaming one needs a matching string table
    /// entry.
    /// </summary>
    HingeSplicePlateType_MTH18D,
    HingeSplicePlateType_SMH18D,
    /// <summary>
    /// The HingePlatedType spelling differs from HingeSplicePlateType, and both spellings are
    /// lookup keys as written.
    /// </summary>
    HingePlatedType_Symmetric,
    HingePlatedType_Offset,

    #endregion

    #region Roof Methods
    /// <summary>
    /// These keys carry no underscore, so the four vertical step methods share a plain prefix
    /// instead.
    /// </summary>
    RoofBottomChordVerticalStepStructural,
    RoofBottomChordVerticalStepFiller,
    RoofBottomChordVerticalStepByPitch,
    RoofBottomChordVerticalStepByRun,
    #endregion

    #region Industry Variant

    // Girder Member ******************************************************************************
    Girder_Loads_Missing_Message,
    /// <summary>
    /// The caption pairs with the message key above for one notice.
    /// </summary>
    Girder_Loads_Missing_Caption,

    // Load Labelling Member **********************************************************************
    LoadLabellingOption_No,
    /// <summary>
    /// No, DifferentLabellingGroup and VariantLabellingGroup are the three load labelling choices.
    /// </summary>
    LoadLabellingOption_DifferentLabellingGroup,
    LoadLabellingOption_VariantLabellingGroup,

    // Truss Member *******************************************************************************
    Truss_Loads_Missing_Message,
    /// <summary>
    /// Truss notices add an AdditionalInfo key that the girder notices lack.
    /// </summary>
    Truss_Loads_Missing_Caption,
    Truss_Loads_Missing_AdditionalInfo,

    // Interior Peak Member ***********************************************************************
    InteriorPeakStyle_Plumb,
    /// <summary>
    /// Plumb alone, or plumb with a level cut.
    /// </summary>
    InteriorPeakStyle_PlumbAndLevel,

    #region Scab Frame

    /// <summary>
    /// Both covers front and back together; InPlane is separate from either face.
    /// </summary>
    ScabFrame_ApplicationFace_InPlane,
    ScabFrame_ApplicationFace_Front,
    ScabFrame_ApplicationFace_Back,
    ScabFrame_ApplicationFace_Both,

    #endregion

    #endregion

    #region Drop Top

    /// <summary>
    /// Advanced is offered besides a plain yes or no.
    /// </summary>
    DropTopPropertyOption_Yes,
    DropTopPropertyOption_No,
    DropTopPropertyOption_Advanced,

    #endregion

    #region Mech Zone

    /// <summary>
    /// BestFit is offered besides a plain yes or no.
    /// </summary>
    MechZoneCollarTieOptions_Yes,
    MechZoneCollarTieOptions_No,
    MechZoneCollarTieOptions_BestFit,

    /// <summary>
    /// No is the first stacked bottom chord type; Structural and NonStructural are variants besides
    /// Full.
    /// </summary>
    MechZoneStackedBCType_No,
    MechZoneStackedBCType_Full,
    MechZoneStackedBCType_Structural,
    MechZoneStackedBCType_NonStructural,

    MechZoneACLoadType_None,
    /// <summary>
    /// The numbers name fixed load choices; UserDefined covers any other value.
    /// </summary>
    MechZoneACLoadType_120,
    MechZoneACLoadType_150,
    MechZoneACLoadType_200,
    MechZoneACLoadType_UserDefined,

    /// <summary>
    /// The design method is set by room width, wall height or wall offset.
    /// </summary>
    MechZoneDesignMethod_RoomWidth,
    MechZoneDesignMethod_WallHeight,
    MechZoneDesignMethod_WallOffset,

    /// <summary>
    /// Top, bottom or internal chord is where the load is applied.
    /// </summary>
    MechZoneACAppliedLocation_TopChord,
    MechZoneACAppliedLocation_BottomChord,
    MechZoneACAppliedLocation_InternalChord,

    #endregion

    #region DescriptiveTruss

    /// <summary>
    /// How a descriptive truss is created: from a detail, a shape, a template or a profile.
    /// </summary>
    GGS_DCMN_DETAIL,
    GGS_DCMN_SHAPE,
    GGS_DCMN_TEMPLATE,
    GGS_DCMN_PROFILE,

    #endregion

    #region ReportLayouts

    /// <summary>
    /// The display names of the engineering reports a batch or a truss prints by default.
    /// </summary>
    StandardReportLayout,
    JointBlowupsReportLayout,
    EngineeringReportLayout,
    EstimatingReportLayout,

    #endregion

  }
}
