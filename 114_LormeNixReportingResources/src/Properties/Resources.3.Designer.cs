#pragma warning disable 1591

namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string Backstage_UnitsAware_No {
            get {
                return ResourceManager.GetString("Backstage_UnitsAware_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string Backstage_UnitsAware_Yes {
            get {
                return ResourceManager.GetString("Backstage_UnitsAware_Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Tab.
        /// </summary>
        internal static string BackstageInfoTabTitleFormat {
            get {
                return ResourceManager.GetString("BackstageInfoTabTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open {0}.
        /// </summary>
        internal static string BdsTrayApp_MenuOpen {
            get {
                return ResourceManager.GetString("BdsTrayApp_MenuOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop {0}.
        /// </summary>
        internal static string BdsTrayApp_MenuStop {
            get {
                return ResourceManager.GetString("BdsTrayApp_MenuStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string BdsTrayApp_ToolTip {
            get {
                return ResourceManager.GetString("BdsTrayApp_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Chords.
        /// </summary>
        internal static string BearingChordFilter_AllChords {
            get {
                return ResourceManager.GetString("BearingChordFilter_AllChords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Chord Only.
        /// </summary>
        internal static string BearingChordFilter_BottomChordOnly {
            get {
                return ResourceManager.GetString("BearingChordFilter_BottomChordOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Chord Only.
        /// </summary>
        internal static string BearingChordFilter_TopChordOnly {
            get {
                return ResourceManager.GetString("BearingChordFilter_TopChordOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any.
        /// </summary>
        internal static string BearingSupportFilter_Any {
            get {
                return ResourceManager.GetString("BearingSupportFilter_Any", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary Only.
        /// </summary>
        internal static string BearingSupportFilter_PrimaryOnly {
            get {
                return ResourceManager.GetString("BearingSupportFilter_PrimaryOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary Only.
        /// </summary>
        internal static string BearingSupportFilter_SecondaryOnly {
            get {
                return ResourceManager.GetString("BearingSupportFilter_SecondaryOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detail Directly Below.
        /// </summary>
        internal static string BevelBlowupType_DetailBelow {
            get {
                return ResourceManager.GetString("BevelBlowupType_DetailBelow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string BevelBlowupType_None {
            get {
                return ResourceManager.GetString("BevelBlowupType_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan Fragment At Right.
        /// </summary>
        internal static string BevelBlowupType_PlanRight {
            get {
                return ResourceManager.GetString("BevelBlowupType_PlanRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hatched.
        /// </summary>
        internal static string BevelOutputStyle_Hatched {
            get {
                return ResourceManager.GetString("BevelOutputStyle_Hatched", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outline Only.
        /// </summary>
        internal static string BevelOutputStyle_Outline {
            get {
                return ResourceManager.GetString("BevelOutputStyle_Outline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid Filled.
        /// </summary>
        internal static string BevelOutputStyle_Solid {
            get {
                return ResourceManager.GetString("BevelOutputStyle_Solid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chevron.
        /// </summary>
        internal static string BigBearingInnerStyle_Chevron {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_Chevron", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string BigBearingInnerStyle_Default {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hatched cross.
        /// </summary>
        internal static string BigBearingInnerStyle_HatchCross {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_HatchCross", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hatched left.
        /// </summary>
        internal static string BigBearingInnerStyle_HatchLeft {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_HatchLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hatched right.
        /// </summary>
        internal static string BigBearingInnerStyle_HatchRight {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_HatchRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No inner line.
        /// </summary>
        internal static string BigBearingInnerStyle_None {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid Grey.
        /// </summary>
        internal static string BigBearingInnerStyle_SolidGrey {
            get {
                return ResourceManager.GetString("BigBearingInnerStyle_SolidGrey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A Name is required to display this block. Please check the Block Editor Settings..
        /// </summary>
        internal static string BlockCategory_NameRequired {
            get {
                return ResourceManager.GetString("BlockCategory_NameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Block for the current Block Id could not be found.  The selected Block may have been deleted..
        /// </summary>
        internal static string BlockMetadata_MissingBlock_Description {
            get {
                return ResourceManager.GetString("BlockMetadata_MissingBlock_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Block.
        /// </summary>
        internal static string BlockMetadata_MissingBlock_DisplayName {
            get {
                return ResourceManager.GetString("BlockMetadata_MissingBlock_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Multivalue Parameter Selection.
        /// </summary>
        internal static string BrokenRulesErrorWindow_MultivalueParameter_Title {
            get {
                return ResourceManager.GetString("BrokenRulesErrorWindow_MultivalueParameter_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string ButtonText_Cancel {
            get {
                return ResourceManager.GetString("ButtonText_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string ButtonText_Close {
            get {
                return ResourceManager.GetString("ButtonText_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Most cavity wall point.
        /// </summary>
        internal static string CavityWallPoint_BottomMost {
            get {
                return ResourceManager.GetString("CavityWallPoint_BottomMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Most cavity wall point.
        /// </summary>
        internal static string CavityWallPoint_LeftMost {
            get {
                return ResourceManager.GetString("CavityWallPoint_LeftMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Most cavity wall point.
        /// </summary>
        internal static string CavityWallPoint_RightMost {
            get {
                return ResourceManager.GetString("CavityWallPoint_RightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Most cavity wall point.
        /// </summary>
        internal static string CavityWallPoint_TopMost {
            get {
                return ResourceManager.GetString("CavityWallPoint_TopMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1} Items).
        /// </summary>
        internal static string Chart_GroupHeader_Label {
            get {
                return ResourceManager.GetString("Chart_GroupHeader_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes available to be added to the Published Classes list.
        /// </summary>
        internal static string ClassSelection_AvailableClasses_Description {
            get {
                return ResourceManager.GetString("ClassSelection_AvailableClasses_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available Classes.
        /// </summary>
        internal static string ClassSelection_AvailableClasses_DisplayName {
            get {
                return ResourceManager.GetString("ClassSelection_AvailableClasses_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes which should be made available to be picked for Jobs..
        /// </summary>
        internal static string ClassSelection_PublishedClasses_Description {
            get {
                return ResourceManager.GetString("ClassSelection_PublishedClasses_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Published Classes.
        /// </summary>
        internal static string ClassSelection_PublishedClasses_DisplayName {
            get {
                return ResourceManager.GetString("ClassSelection_PublishedClasses_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -=&#xd;
        ///       ! {0} &#xd;
        ///       =-
        ///   EndOfBlock.
        /// </summary>
        internal static string CodeMerger_EndOfBlockFormat {
            get {
                return ResourceManager.GetString("CodeMerger_EndOfBlockFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -=&#xd;
        ///       ! {0} &#xd;
        ///       =-
        ///   BeginOfBlock.
        /// </summary>
        internal static string CodeMerger_StartOfBlockFormat {
            get {
                return ResourceManager.GetString("CodeMerger_StartOfBlockFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Closing Keyword: {0}..
        /// </summary>
        internal static string CodeMerger_UnknownClosingKeywordFormat {
            get {
                return ResourceManager.GetString("CodeMerger_UnknownClosingKeywordFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown control flow: {0}..
        /// </summary>
        internal static string CodeMerger_UnknownControlFlowExceptionFormat {
            get {
                return ResourceManager.GetString("CodeMerger_UnknownControlFlowExceptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown declarator: {0}..
        /// </summary>
        internal static string CodeMerger_UnknownDeclaratorExceptionFormat {
            get {
                return ResourceManager.GetString("CodeMerger_UnknownDeclaratorExceptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifier not mapped to a Composer string: {0}.
        /// </summary>
        internal static string CodeMerger_UnmappedIdentifierExceptionFormat {
            get {
                return ResourceManager.GetString("CodeMerger_UnmappedIdentifierExceptionFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lowest Point On Annotation Collar.
        /// </summary>
        internal static string CollarHeight_LowestAnnotationCollar {
            get {
                return ResourceManager.GetString("CollarHeight_LowestAnnotationCollar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lowest Point On Highest Collar.
        /// </summary>
        internal static string CollarHeight_LowestPointOnHighestCollar {
            get {
                return ResourceManager.GetString("CollarHeight_LowestPointOnHighestCollar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lowest Point On Lowest Collar.
        /// </summary>
        internal static string CollarHeight_LowestPointOnLowestCollar {
            get {
                return ResourceManager.GetString("CollarHeight_LowestPointOnLowestCollar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mid Point On Collar Annotation Left Sloping Ceiling.
        /// </summary>
        internal static string CollarHeight_MidPointAnnotationLeftSlopingCeiling {
            get {
                return ResourceManager.GetString("CollarHeight_MidPointAnnotationLeftSlopingCeiling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mid Point On Collar Annotation Right Sloping Ceiling.
        /// </summary>
        internal static string CollarHeight_MidPointAnnotationRightSlopingCeiling {
            get {
                return ResourceManager.GetString("CollarHeight_MidPointAnnotationRightSlopingCeiling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collated.
        /// </summary>
        internal static string Collation_Collated {
            get {
                return ResourceManager.GetString("Collation_Collated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Produce collated output..
        /// </summary>
        internal static string Collation_Collated_Description {
            get {
                return ResourceManager.GetString("Collation_Collated_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uncollated.
        /// </summary>
        internal static string Collation_Uncollated {
            get {
                return ResourceManager.GetString("Collation_Uncollated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Produce uncollated output..
        /// </summary>
        internal static string Collation_Uncollated_Description {
            get {
                return ResourceManager.GetString("Collation_Uncollated_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collation Flow Error.
        /// </summary>
        internal static string CollationFlow_ErrorTitle {
            get {
                return ResourceManager.GetString("CollationFlow_ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A Composer operation does not generate any output to collate. Please check inputs and operation criteria..
        /// </summary>
        internal static string CollationFlow_NoOutput {
            get {
                return ResourceManager.GetString("CollationFlow_NoOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Filter does not allow any design context. No files will be collated..
        /// </summary>
        internal static string CollationFlow_NoOutputContextFilter {
            get {
                return ResourceManager.GetString("CollationFlow_NoOutputContextFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Collection of Jobs did not generate any files. No files will be collated..
        /// </summary>
        internal static string CollationFlow_NoOutputFromDynamic {
            get {
                return ResourceManager.GetString("CollationFlow_NoOutputFromDynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This piece will have no impact: {0}.
        /// </summary>
        internal static string CollationFlow_UnreachableNodeFormat {
            get {
                return ResourceManager.GetString("CollationFlow_UnreachableNodeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary {0} is not reachable. Be sure to enable &quot;Use Secondary Order&quot; in the &quot;Collation Flow Settings&quot;..
        /// </summary>
        internal static string CollationFlow_UnreachableSecondaryFormat {
            get {
                return ResourceManager.GetString("CollationFlow_UnreachableSecondaryFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any Allowed Node can only be dropped to the root..
        /// </summary>
        internal static string CollationFlowNode_AnyAllowedNodeOnlyAtRoot {
            get {
                return ResourceManager.GetString("CollationFlowNode_AnyAllowedNodeOnlyAtRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicated Loop Node is not allowed..
        /// </summary>
        internal static string CollationFlowNode_DuplicatedContextLoop {
            get {
                return ResourceManager.GetString("CollationFlowNode_DuplicatedContextLoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node is already attached to the flow. Unable to have the node more than once..
        /// </summary>
        internal static string CollationFlowNode_NodeAttachedToFlow {
            get {
                return ResourceManager.GetString("CollationFlowNode_NodeAttachedToFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The node is not a valid target for this sibling drop..
        /// </summary>
        internal static string CollationFlowNode_NotValidTargetForSiblingDrop {
            get {
                return ResourceManager.GetString("CollationFlowNode_NotValidTargetForSiblingDrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The target node does not exist..
        /// </summary>
        internal static string CollationFlowNode_TargetNodeNotExisted {
            get {
                return ResourceManager.GetString("CollationFlowNode_TargetNodeNotExisted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Collation File Input &quot;{0}&quot;.
        /// </summary>
        internal static string CollationFlowViewModel_IncludeFileConfig_ProgressFormat {
            get {
                return ResourceManager.GetString("CollationFlowViewModel_IncludeFileConfig_ProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Collation Command &quot;{0}&quot;.
        /// </summary>
        internal static string CollationFlowViewModel_ProcessCommandConfig_ProgressFormat {
            get {
                return ResourceManager.GetString("CollationFlowViewModel_ProcessCommandConfig_ProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing File Input &quot;{0}&quot;.
        /// </summary>
        internal static string CollationProcessor_IncludeFileInput_ProgressFormat {
            get {
                return ResourceManager.GetString("CollationProcessor_IncludeFileInput_ProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sorting Items for &quot;{0}&quot;.
        /// </summary>
        internal static string CollationProcessor_LoopNodeSort_ProgressFormat {
            get {
                return ResourceManager.GetString("CollationProcessor_LoopNodeSort_ProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Email Target Defined.
        /// </summary>
        internal static string CollationProcessor_NoEmailTargetDefined {
            get {
                return ResourceManager.GetString("CollationProcessor_NoEmailTargetDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Launching Command &quot;{0}&quot;.
        ///Setting environment variables.
        ///Input Design Data at &quot;{1}&quot;.
        ///Output Design Data at &quot;{2}&quot;.
        ///Waiting for Command &quot;{0}&quot; to complete.
        ///Command Completed.
        ///Checking Command &quot;{0}&quot; results.
        ///.
        /// </summary>
        internal static string CollationProcessor_ProcessCommandInput_Prerequisites {
            get {
                return ResourceManager.GetString("CollationProcessor_ProcessCommandInput_Prerequisites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Command Input &quot;{0}&quot;.
        /// </summary>
        internal static string CollationProcessor_ProcessCommandInput_ProgressFormat {
            get {
                return ResourceManager.GetString("CollationProcessor_ProcessCommandInput_ProgressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string ColourDefault {
            get {
                return ResourceManager.GetString("ColourDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Stud.
        /// </summary>
        internal static string ColourEntity_AboveStud {
            get {
                return ResourceManager.GetString("ColourEntity_AboveStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accidental.
        /// </summary>
        internal static string ColourEntity_Accident {
            get {
                return ResourceManager.GetString("ColourEntity_Accident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog.
        /// </summary>
        internal static string ColourEntity_Analog {
            get {
                return ResourceManager.GetString("ColourEntity_Analog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Accidental.
        /// </summary>
        internal static string ColourEntity_AnalogAccident {
            get {
                return ResourceManager.GetString("ColourEntity_AnalogAccident", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Annotations.
        /// </summary>
        internal static string ColourEntity_Annotation {
            get {
                return ResourceManager.GetString("ColourEntity_Annotation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base Load Fill.
        /// </summary>
        internal static string ColourEntity_BaseLoad {
            get {
                return ResourceManager.GetString("ColourEntity_BaseLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base Load Outline.
        /// </summary>
        internal static string ColourEntity_BaseLoadOutline {
            get {
                return ResourceManager.GetString("ColourEntity_BaseLoadOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below Stud.
        /// </summary>
        internal static string ColourEntity_BelowStud {
            get {
                return ResourceManager.GetString("ColourEntity_BelowStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Chord Bracing.
        /// </summary>
        internal static string ColourEntity_BottomChordBracing {
            get {
                return ResourceManager.GetString("ColourEntity_BottomChordBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chevron Bracing.
        /// </summary>
        internal static string ColourEntity_ChevronBracing {
            get {
                return ResourceManager.GetString("ColourEntity_ChevronBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Horizontal Member Fill.
        /// </summary>
        internal static string ColourEntity_DefaultHorizontalMemberFill {
            get {
                return ResourceManager.GetString("ColourEntity_DefaultHorizontalMemberFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Vertical Member Fill.
        /// </summary>
        internal static string ColourEntity_DefaultVerticalMemberFill {
            get {
                return ResourceManager.GetString("ColourEntity_DefaultVerticalMemberFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension Box.
        /// </summary>
        internal static string ColourEntity_DimensionBox {
            get {
                return ResourceManager.GetString("ColourEntity_DimensionBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension End.
        /// </summary>
        internal static string ColourEntity_DimensionEnd {
            get {
                return ResourceManager.GetString("ColourEntity_DimensionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension Line.
        /// </summary>
        internal static string ColourEntity_DimensionLine {
            get {
                return ResourceManager.GetString("ColourEntity_DimensionLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension Text.
        /// </summary>
        internal static string ColourEntity_DimensionText {
            get {
                return ResourceManager.GetString("ColourEntity_DimensionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension Tick.
        /// </summary>
        internal static string ColourEntity_DimensionTick {
            get {
                return ResourceManager.GetString("ColourEntity_DimensionTick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eliminator Member Bracing.
        /// </summary>
        internal static string ColourEntity_EliminatorMemberBracing {
            get {
                return ResourceManager.GetString("ColourEntity_EliminatorMemberBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eliminator Member Bracing Outline.
        /// </summary>
        internal static string ColourEntity_EliminatorMemberBracingOutline {
            get {
                return ResourceManager.GetString("ColourEntity_EliminatorMemberBracingOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Jig Point.
        /// </summary>
        internal static string ColourEntity_ExternaJigPoint {
            get {
                return ResourceManager.GetString("ColourEntity_ExternaJigPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Bearing.
        /// </summary>
        internal static string ColourEntity_ExternalBearing {
            get {
                return ResourceManager.GetString("ColourEntity_ExternalBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Plates.
        /// </summary>
        internal static string ColourEntity_ExternalPlate {
            get {
                return ResourceManager.GetString("ColourEntity_ExternalPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Plate Highlight.
        /// </summary>
        internal static string ColourEntity_ExternalPlateHighlight {
            get {
                return ResourceManager.GetString("ColourEntity_ExternalPlateHighlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Far Posi.
        /// </summary>
        internal static string ColourEntity_FarPosi {
            get {
                return ResourceManager.GetString("ColourEntity_FarPosi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Stud.
        /// </summary>
        internal static string ColourEntity_FullStud {
            get {
                return ResourceManager.GetString("ColourEntity_FullStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden Member.
        /// </summary>
        internal static string ColourEntity_HiddenMember {
            get {
                return ResourceManager.GetString("ColourEntity_HiddenMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest CSI Shear Line.
        /// </summary>
        internal static string ColourEntity_HighestCSIShearLine {
            get {
                return ResourceManager.GetString("ColourEntity_HighestCSIShearLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Bearing.
        /// </summary>
        internal static string ColourEntity_InternalBearing {
            get {
                return ResourceManager.GetString("ColourEntity_InternalBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Jig Point.
        /// </summary>
        internal static string ColourEntity_InternalJigPoint {
            get {
                return ResourceManager.GetString("ColourEntity_InternalJigPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Plates.
        /// </summary>
        internal static string ColourEntity_InternalPlate {
            get {
                return ResourceManager.GetString("ColourEntity_InternalPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal Plate Highlight.
        /// </summary>
        internal static string ColourEntity_InternalPlateHighlight {
            get {
                return ResourceManager.GetString("ColourEntity_InternalPlateHighlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I-Stiffener Member Bracing.
        /// </summary>
        internal static string ColourEntity_IStiffenerMemberBracing {
            get {
                return ResourceManager.GetString("ColourEntity_IStiffenerMemberBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I-Stiffener Member Bracing Outline.
        /// </summary>
        internal static string ColourEntity_IStiffenerMemberBracingOutline {
            get {
                return ResourceManager.GetString("ColourEntity_IStiffenerMemberBracingOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jack Variants.
        /// </summary>
        internal static string ColourEntity_JackVariants {
            get {
                return ResourceManager.GetString("ColourEntity_JackVariants", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint Reference Point Fill.
        /// </summary>
        internal static string ColourEntity_JointReferencePointFill {
            get {
                return ResourceManager.GetString("ColourEntity_JointReferencePointFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint Reference Point Outline.
        /// </summary>
        internal static string ColourEntity_JointReferencePointLine {
            get {
                return ResourceManager.GetString("ColourEntity_JointReferencePointLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Diagram Text.
        /// </summary>
        internal static string ColourEntity_LoadDiagramText {
            get {
                return ResourceManager.GetString("ColourEntity_LoadDiagramText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member.
        /// </summary>
        internal static string ColourEntity_Member {
            get {
                return ResourceManager.GetString("ColourEntity_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member Outline.
        /// </summary>
        internal static string ColourEntity_MemberOutline {
            get {
                return ResourceManager.GetString("ColourEntity_MemberOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member Reduction.
        /// </summary>
        internal static string ColourEntity_MemberReduction {
            get {
                return ResourceManager.GetString("ColourEntity_MemberReduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member Reduction Outline.
        /// </summary>
        internal static string ColourEntity_MemberReductionOutline {
            get {
                return ResourceManager.GetString("ColourEntity_MemberReductionOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nail Cluster.
        /// </summary>
        internal static string ColourEntity_NailCluster {
            get {
                return ResourceManager.GetString("ColourEntity_NailCluster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nail Cluster Outline.
        /// </summary>
        internal static string ColourEntity_NailClusterOutline {
            get {
                return ResourceManager.GetString("ColourEntity_NailClusterOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Near Posi.
        /// </summary>
        internal static string ColourEntity_NearPosi {
            get {
                return ResourceManager.GetString("ColourEntity_NearPosi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Structural External Plates.
        /// </summary>
        internal static string ColourEntity_NonStructuralExternalPlate {
            get {
                return ResourceManager.GetString("ColourEntity_NonStructuralExternalPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Structural Internal Plates.
        /// </summary>
        internal static string ColourEntity_NonStructuralInternalPlate {
            get {
                return ResourceManager.GetString("ColourEntity_NonStructuralInternalPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Origin Mark.
        /// </summary>
        internal static string ColourEntity_OriginMark {
            get {
                return ResourceManager.GetString("ColourEntity_OriginMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate Reference Point Fill.
        /// </summary>
        internal static string ColourEntity_PlateReferencePointFill {
            get {
                return ResourceManager.GetString("ColourEntity_PlateReferencePointFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate Reference Point Outline.
        /// </summary>
        internal static string ColourEntity_PlateReferencePointLine {
            get {
                return ResourceManager.GetString("ColourEntity_PlateReferencePointLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plywood.
        /// </summary>
        internal static string ColourEntity_Plywood {
            get {
                return ResourceManager.GetString("ColourEntity_Plywood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posi Outline.
        /// </summary>
        internal static string ColourEntity_PosiOutline {
            get {
                return ResourceManager.GetString("ColourEntity_PosiOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posi Web.
        /// </summary>
        internal static string ColourEntity_PosiWeb {
            get {
                return ResourceManager.GetString("ColourEntity_PosiWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purlin Bracing.
        /// </summary>
        internal static string ColourEntity_PurlinBracing {
            get {
                return ResourceManager.GetString("ColourEntity_PurlinBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rafter Bracing.
        /// </summary>
        internal static string ColourEntity_RafterBracing {
            get {
                return ResourceManager.GetString("ColourEntity_RafterBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab.
        /// </summary>
        internal static string ColourEntity_Scab {
            get {
                return ResourceManager.GetString("ColourEntity_Scab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Bolt.
        /// </summary>
        internal static string ColourEntity_ScabBolt {
            get {
                return ResourceManager.GetString("ColourEntity_ScabBolt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Connector Centroid Fill.
        /// </summary>
        internal static string ColourEntity_ScabConnectorCentroid {
            get {
                return ResourceManager.GetString("ColourEntity_ScabConnectorCentroid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Nail.
        /// </summary>
        internal static string ColourEntity_ScabNail {
            get {
                return ResourceManager.GetString("ColourEntity_ScabNail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Nut.
        /// </summary>
        internal static string ColourEntity_ScabNut {
            get {
                return ResourceManager.GetString("ColourEntity_ScabNut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Outline.
        /// </summary>
        internal static string ColourEntity_ScabOutline {
            get {
                return ResourceManager.GetString("ColourEntity_ScabOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Screw.
        /// </summary>
        internal static string ColourEntity_ScabScrew {
            get {
                return ResourceManager.GetString("ColourEntity_ScabScrew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Tooth Plate.
        /// </summary>
        internal static string ColourEntity_ScabToothPlate {
            get {
                return ResourceManager.GetString("ColourEntity_ScabToothPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scab Washer.
        /// </summary>
        internal static string ColourEntity_ScabWasher {
            get {
                return ResourceManager.GetString("ColourEntity_ScabWasher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T-Brace.
        /// </summary>
        internal static string ColourEntity_TBrace {
            get {
                return ResourceManager.GetString("ColourEntity_TBrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Chord Bracing.
        /// </summary>
        internal static string ColourEntity_TopChordBracing {
            get {
                return ResourceManager.GetString("ColourEntity_TopChordBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T-Stiffener Member Bracing.
        /// </summary>
        internal static string ColourEntity_TStiffenerMemberBracing {
            get {
                return ResourceManager.GetString("ColourEntity_TStiffenerMemberBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to T-Stiffener Member Bracing Outline.
        /// </summary>
        internal static string ColourEntity_TStiffenerMemberBracingOutline {
            get {
                return ResourceManager.GetString("ColourEntity_TStiffenerMemberBracingOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turboweb Overlay.
        /// </summary>
        internal static string ColourEntity_TurboWebOverlayFill {
            get {
                return ResourceManager.GetString("ColourEntity_TurboWebOverlayFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turboweb Overlay Outline.
        /// </summary>
        internal static string ColourEntity_TurboWebOverlayOutline {
            get {
                return ResourceManager.GetString("ColourEntity_TurboWebOverlayOutline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Bracing.
        /// </summary>
        internal static string ColourEntity_WebBracing {
            get {
                return ResourceManager.GetString("ColourEntity_WebBracing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inherited.
        /// </summary>
        internal static string ColourInherited {
            get {
                return ResourceManager.GetString("ColourInherited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF Stream.
        /// </summary>
        internal static string CommandRunType_PrintPdfStream_DisplayName {
            get {
                return ResourceManager.GetString("CommandRunType_PrintPdfStream_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run and Complete When Idle.
        /// </summary>
        internal static string CommandRunType_RunAndCloseWhenIdle_DisplayName {
            get {
                return ResourceManager.GetString("CommandRunType_RunAndCloseWhenIdle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run and Return Immediately.
        /// </summary>
        internal static string CommandRunType_RunAndReturn_DisplayName {
            get {
                return ResourceManager.GetString("CommandRunType_RunAndReturn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run and Wait for Complete.
        /// </summary>
        internal static string CommandRunType_RunAndWaitForClose_DisplayName {
            get {
                return ResourceManager.GetString("CommandRunType_RunAndWaitForClose_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run and Wait for Idle.
        /// </summary>
        internal static string CommandRunType_RunAndWaitForIdle_DisplayName {
            get {
                return ResourceManager.GetString("CommandRunType_RunAndWaitForIdle_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclusive {0} Context Filter.
        /// </summary>
        internal static string Composer_ContextFilter_ExclusiveFilterFormat {
            get {
                return ResourceManager.GetString("Composer_ContextFilter_ExclusiveFilterFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (Ascending).
        /// </summary>
        internal static string Composer_ContextSort_AscendingFormat {
            get {
                return ResourceManager.GetString("Composer_ContextSort_AscendingFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (Descending).
        /// </summary>
        internal static string Composer_ContextSort_DescendingFormat {
            get {
                return ResourceManager.GetString("Composer_ContextSort_DescendingFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context type not supported for this report: {0}.
        /// </summary>
        internal static string Composer_Error_ContextNotSupported_Format {
            get {
                return ResourceManager.GetString("Composer_Error_ContextNotSupported_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All references to the Secondary Design Context must allow the same Design Context(s). These are the allowed context types either explicitly declared or inherited from context filters within the scope of the node.
        /// </summary>
        internal static string Composer_Error_IncompatibleAllowedContextTypes {
            get {
                return ResourceManager.GetString("Composer_Error_IncompatibleAllowedContextTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary design context does not match requested design context: Required=&quot;{0}&quot;, Actual=&quot;{1}&quot;.
        /// </summary>
        internal static string Composer_Error_MismatchedPrimaryContext_Format {
            get {
                return ResourceManager.GetString("Composer_Error_MismatchedPrimaryContext_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary design context does not match requested design context: Required=&quot;{0}&quot;, Actual=&quot;{1}&quot;.
        /// </summary>
        internal static string Composer_Error_MismatchedSecondaryContext_Format {
            get {
                return ResourceManager.GetString("Composer_Error_MismatchedSecondaryContext_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Page Only.
        /// </summary>
        internal static string Composer_FirstPageDataFilter_Name {
            get {
                return ResourceManager.GetString("Composer_FirstPageDataFilter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternate Blocks.
        /// </summary>
        internal static string ComposerItem_TypeName_AlternateBlockContainer {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_AlternateBlockContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Value.
        /// </summary>
        internal static string ComposerItem_TypeName_BlockParameterValue {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_BlockParameterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collections.
        /// </summary>
        internal static string ComposerItem_TypeName_Collection {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_Collection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        internal static string ComposerItem_TypeName_ComposedReport {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ComposedReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        internal static string ComposerItem_TypeName_ComposedReportPart {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ComposedReportPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context Filter.
        /// </summary>
        internal static string ComposerItem_TypeName_ContextFilter {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ContextFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context Group Summary.
        /// </summary>
        internal static string ComposerItem_TypeName_ContextGroup {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ContextGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Context Sort.
        /// </summary>
        internal static string ComposerItem_TypeName_ContextSort {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ContextSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Page Filter.
        /// </summary>
        internal static string ComposerItem_TypeName_FirstPageFilter {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_FirstPageFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floating Alternate Blocks.
        /// </summary>
        internal static string ComposerItem_TypeName_FloatingAlternateBlockContainer {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_FloatingAlternateBlockContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floating Block.
        /// </summary>
        internal static string ComposerItem_TypeName_FloatingBlock {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_FloatingBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floating Blocks.
        /// </summary>
        internal static string ComposerItem_TypeName_FloatingBlockContainer {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_FloatingBlockContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Referenced Block.
        /// </summary>
        internal static string ComposerItem_TypeName_ReportBlockInstance {
            get {
                return ResourceManager.GetString("ComposerItem_TypeName_ReportBlockInstance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string ComposerMainWindow_CloseCommandLabel {
            get {
                return ResourceManager.GetString("ComposerMainWindow_CloseCommandLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the current Composer operation..
        /// </summary>
        internal static string ComposerMainWindow_CloseCommandScreenTip {
            get {
                return ResourceManager.GetString("ComposerMainWindow_CloseCommandScreenTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        internal static string ComposerMainWindow_ExitCommandLabel {
            get {
                return ResourceManager.GetString("ComposerMainWindow_ExitCommandLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the current Composer operation and close the application..
        /// </summary>
        internal static string ComposerMainWindow_ExitCommandScreenTip {
            get {
                return ResourceManager.GetString("ComposerMainWindow_ExitCommandScreenTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to multiple errors need to be corrected.
        /// </summary>
        internal static string ComposerMainWindow_MultipleBlockErrorsFound {
            get {
                return ResourceManager.GetString("ComposerMainWindow_MultipleBlockErrorsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to Open Document.
        /// </summary>
        internal static string ComposerMainWindow_OpenError {
            get {
                return ResourceManager.GetString("ComposerMainWindow_OpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Composer Report.
        /// </summary>
        internal static string ComposerMainWindow_Report_DocumentName {
            get {
                return ResourceManager.GetString("ComposerMainWindow_Report_DocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Composer Report.
        /// </summary>
        internal static string ComposerMainWindow_Report_LocalizedDocumentName {
            get {
                return ResourceManager.GetString("ComposerMainWindow_Report_LocalizedDocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to a single error needs to be corrected.
        /// </summary>
        internal static string ComposerMainWindow_SingleBlockErrorsFound {
            get {
                return ResourceManager.GetString("ComposerMainWindow_SingleBlockErrorsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} - {1}.
        /// </summary>
        internal static string ComposerMainWindow_WindowTitle {
            get {
                return ResourceManager.GetString("ComposerMainWindow_WindowTitle", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
