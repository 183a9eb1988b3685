namespace LormeNix.Reporting.Resources.Properties
{
    internal partial class Resources {

        internal static string ExpressionEditor_MethodValidParameterValues {
            get {
                return ResourceManager.GetString("ExpressionEditor_MethodValidParameterValues", resourceCulture);
            }
        }

        internal static string ExpressionEditor_NamedValuesNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_NamedValuesNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_NamedValuesNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_NamedValuesNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_NoImagesInRichText {
            get {
                return ResourceManager.GetString("ExpressionEditor_NoImagesInRichText", resourceCulture);
            }
        }

        internal static string ExpressionEditor_OperatorsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_OperatorsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_OperatorsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_OperatorsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ParametersNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ParametersNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ParametersNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ParametersNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ParentFieldsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ParentFieldsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ParentFieldsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ParentFieldsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ReportSettingsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ReportSettingsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ReportSettingsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ReportSettingsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_SchemeNamedValue_DisplayNameFormat {
            get {
                return ResourceManager.GetString("ExpressionEditor_SchemeNamedValue_DisplayNameFormat", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopedFieldsNode_CurrentDataRegionDescription {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopedFieldsNode_CurrentDataRegionDescription", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopedFieldsNode_DataRegionDescription {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopedFieldsNode_DataRegionDescription", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopedFieldsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopedFieldsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopedFieldsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopedFieldsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_GlobalTableGroupingDisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_GlobalTableGroupingDisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_ListGroupingDisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_ListGroupingDisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_MatrixColumnGroupingDisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_MatrixColumnGroupingDisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_MatrixRowGroupingDisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_MatrixRowGroupingDisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_ScopeGroupDescriptionFormat {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_ScopeGroupDescriptionFormat", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ScopesNode_TableGroupingDisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ScopesNode_TableGroupingDisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_SharedParametersNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_SharedParametersNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_SharedParametersNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_SharedParametersNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_SharedSettingsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_SharedSettingsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_SharedSettingsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_SharedSettingsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_StaticClassesNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_StaticClassesNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_StaticClassesNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_StaticClassesNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_Title {
            get {
                return ResourceManager.GetString("ExpressionEditor_Title", resourceCulture);
            }
        }

        internal static string ExpressionEditor_UserNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_UserNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_UserNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_UserNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_BadValue {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_BadValue", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_CombinationNotSupported {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_CombinationNotSupported", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_Exception {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_Exception", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_ExceptionFormat {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_ExceptionFormat", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_FieldNotSupported {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_FieldNotSupported", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_MessageRoot {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_MessageRoot", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_OperatorNotSupported {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_OperatorNotSupported", resourceCulture);
            }
        }

        internal static string ExternalFilterValidation_UnexpectedResult {
            get {
                return ResourceManager.GetString("ExternalFilterValidation_UnexpectedResult", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_CentralPoint {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_CentralPoint", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_InnerAndOuterMostEdges {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_InnerAndOuterMostEdges", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_InnerMostEdge {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_InnerMostEdge", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_LeftEdge {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_LeftEdge", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_OuterMostEdge {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_OuterMostEdge", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_RightEdge {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_RightEdge", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_TopEdge {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_TopEdge", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_TopLeftPoint {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_TopLeftPoint", resourceCulture);
            }
        }

        internal static string ExtremeBearingPoint_TopRightPoint {
            get {
                return ResourceManager.GetString("ExtremeBearingPoint_TopRightPoint", resourceCulture);
            }
        }

        internal static string FileNameValidValues_AllFilesFilterName {
            get {
                return ResourceManager.GetString("FileNameValidValues_AllFilesFilterName", resourceCulture);
            }
        }

        internal static string FileNameValidValues_BadAllowedTypeName {
            get {
                return ResourceManager.GetString("FileNameValidValues_BadAllowedTypeName", resourceCulture);
            }
        }

        internal static string FileNameValidValues_BadAllowedTypeValue {
            get {
                return ResourceManager.GetString("FileNameValidValues_BadAllowedTypeValue", resourceCulture);
            }
        }

        internal static string FileNameValidValues_DuplcateTypeName {
            get {
                return ResourceManager.GetString("FileNameValidValues_DuplcateTypeName", resourceCulture);
            }
        }

        internal static string FileNameValidValues_FolderBrowsePrompt {
            get {
                return ResourceManager.GetString("FileNameValidValues_FolderBrowsePrompt", resourceCulture);
            }
        }

        internal static string FileNameValidValues_NameContainsPipeFormat {
            get {
                return ResourceManager.GetString("FileNameValidValues_NameContainsPipeFormat", resourceCulture);
            }
        }

        internal static string FileNameValidValues_PreviewExceptionFormat {
            get {
                return ResourceManager.GetString("FileNameValidValues_PreviewExceptionFormat", resourceCulture);
            }
        }

        internal static string FileNameValidValues_PreviewValidationErrors {
            get {
                return ResourceManager.GetString("FileNameValidValues_PreviewValidationErrors", resourceCulture);
            }
        }

        internal static string FileNameValidValues_ValueContainsPipeFormat {
            get {
                return ResourceManager.GetString("FileNameValidValues_ValueContainsPipeFormat", resourceCulture);
            }
        }

        internal static string FileTargetConfiguration_LogicalProgramMustBeSpecified {
            get {
                return ResourceManager.GetString("FileTargetConfiguration_LogicalProgramMustBeSpecified", resourceCulture);
            }
        }

        internal static string FileTargetConfiguration_PhysicalProgramMustBeSpecified {
            get {
                return ResourceManager.GetString("FileTargetConfiguration_PhysicalProgramMustBeSpecified", resourceCulture);
            }
        }

        internal static string FileTargetConfiguration_TheHTMLCannotAppendTheNewData {
            get {
                return ResourceManager.GetString("FileTargetConfiguration_TheHTMLCannotAppendTheNewData", resourceCulture);
            }
        }

        internal static string FileTargetConfigurationViewModel_FileName_ContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("FileTargetConfigurationViewModel_FileName_ContainsInvalidCharacters", resourceCulture);
            }
        }

        internal static string FileTargetConfigurationViewModel_FilePath_ContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("FileTargetConfigurationViewModel_FilePath_ContainsInvalidCharacters", resourceCulture);
            }
        }

        internal static string FileTargetConfigurationViewModel_LogicalProgram_IsNotMapped {
            get {
                return ResourceManager.GetString("FileTargetConfigurationViewModel_LogicalProgram_IsNotMapped", resourceCulture);
            }
        }

        internal static string FilterExpressions_FieldRequired {
            get {
                return ResourceManager.GetString("FilterExpressions_FieldRequired", resourceCulture);
            }
        }

        internal static string FilterExpressions_NotFunction {
            get {
                return ResourceManager.GetString("FilterExpressions_NotFunction", resourceCulture);
            }
        }

        internal static string FilterExpressions_OperatorRequired {
            get {
                return ResourceManager.GetString("FilterExpressions_OperatorRequired", resourceCulture);
            }
        }

        internal static string FilterExpressions_ValueRequired {
            get {
                return ResourceManager.GetString("FilterExpressions_ValueRequired", resourceCulture);
            }
        }

        internal static string FilterExpressions_ValuesRequired {
            get {
                return ResourceManager.GetString("FilterExpressions_ValuesRequired", resourceCulture);
            }
        }

        internal static string FilterExpressions_WrongValueCount {
            get {
                return ResourceManager.GetString("FilterExpressions_WrongValueCount", resourceCulture);
            }
        }

        internal static string FilterOperator_Between {
            get {
                return ResourceManager.GetString("FilterOperator_Between", resourceCulture);
            }
        }

        internal static string FilterOperator_BottomN {
            get {
                return ResourceManager.GetString("FilterOperator_BottomN", resourceCulture);
            }
        }

        internal static string FilterOperator_BottomPercent {
            get {
                return ResourceManager.GetString("FilterOperator_BottomPercent", resourceCulture);
            }
        }

        internal static string FilterOperator_Equal {
            get {
                return ResourceManager.GetString("FilterOperator_Equal", resourceCulture);
            }
        }

        internal static string FilterOperator_GreaterThan {
            get {
                return ResourceManager.GetString("FilterOperator_GreaterThan", resourceCulture);
            }
        }

        internal static string FilterOperator_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("FilterOperator_GreaterThanOrEqual", resourceCulture);
            }
        }

        internal static string FilterOperator_In {
            get {
                return ResourceManager.GetString("FilterOperator_In", resourceCulture);
            }
        }

        internal static string FilterOperator_LessThan {
            get {
                return ResourceManager.GetString("FilterOperator_LessThan", resourceCulture);
            }
        }

        internal static string FilterOperator_LessThanOrEqual {
            get {
                return ResourceManager.GetString("FilterOperator_LessThanOrEqual", resourceCulture);
            }
        }

        internal static string FilterOperator_Like {
            get {
                return ResourceManager.GetString("FilterOperator_Like", resourceCulture);
            }
        }

        internal static string FilterOperator_NotEqual {
            get {
                return ResourceManager.GetString("FilterOperator_NotEqual", resourceCulture);
            }
        }

        internal static string FilterOperator_NotIn {
            get {
                return ResourceManager.GetString("FilterOperator_NotIn", resourceCulture);
            }
        }

        internal static string FilterOperator_Regex {
            get {
                return ResourceManager.GetString("FilterOperator_Regex", resourceCulture);
            }
        }

        internal static string FilterOperator_TopN {
            get {
                return ResourceManager.GetString("FilterOperator_TopN", resourceCulture);
            }
        }

        internal static string FilterOperator_TopPercent {
            get {
                return ResourceManager.GetString("FilterOperator_TopPercent", resourceCulture);
            }
        }

        internal static string FindModeHint_Charts {
            get {
                return ResourceManager.GetString("FindModeHint_Charts", resourceCulture);
            }
        }

        internal static string FindModeHint_Cris {
            get {
                return ResourceManager.GetString("FindModeHint_Cris", resourceCulture);
            }
        }

        internal static string FindModeHint_Images {
            get {
                return ResourceManager.GetString("FindModeHint_Images", resourceCulture);
            }
        }

        internal static string FindModeHint_ItemContent {
            get {
                return ResourceManager.GetString("FindModeHint_ItemContent", resourceCulture);
            }
        }

        internal static string FindModeHint_ItemName {
            get {
                return ResourceManager.GetString("FindModeHint_ItemName", resourceCulture);
            }
        }

        internal static string FindModeHint_ItemNameOrContent {
            get {
                return ResourceManager.GetString("FindModeHint_ItemNameOrContent", resourceCulture);
            }
        }

        internal static string FindModeHint_ItemScope {
            get {
                return ResourceManager.GetString("FindModeHint_ItemScope", resourceCulture);
            }
        }

        internal static string FindModeHint_Lines {
            get {
                return ResourceManager.GetString("FindModeHint_Lines", resourceCulture);
            }
        }

        internal static string FindModeHint_Lists {
            get {
                return ResourceManager.GetString("FindModeHint_Lists", resourceCulture);
            }
        }

        internal static string FindModeHint_Matricies {
            get {
                return ResourceManager.GetString("FindModeHint_Matricies", resourceCulture);
            }
        }

        internal static string FindModeHint_Panels {
            get {
                return ResourceManager.GetString("FindModeHint_Panels", resourceCulture);
            }
        }

        internal static string FindModeHint_Properties {
            get {
                return ResourceManager.GetString("FindModeHint_Properties", resourceCulture);
            }
        }

        internal static string FindModeHint_PropertyNames {
            get {
                return ResourceManager.GetString("FindModeHint_PropertyNames", resourceCulture);
            }
        }

        internal static string FindModeHint_Subreports {
            get {
                return ResourceManager.GetString("FindModeHint_Subreports", resourceCulture);
            }
        }

        internal static string FindModeHint_Tables {
            get {
                return ResourceManager.GetString("FindModeHint_Tables", resourceCulture);
            }
        }

        internal static string FindModeHint_TextBoxes {
            get {
                return ResourceManager.GetString("FindModeHint_TextBoxes", resourceCulture);
            }
        }

        internal static string FindResultSet_ResultType_Field {
            get {
                return ResourceManager.GetString("FindResultSet_ResultType_Field", resourceCulture);
            }
        }

        internal static string FindResultSet_ResultType_QueryParam {
            get {
                return ResourceManager.GetString("FindResultSet_ResultType_QueryParam", resourceCulture);
            }
        }

        internal static string FindResultSet_ResultType_ResultSet {
            get {
                return ResourceManager.GetString("FindResultSet_ResultType_ResultSet", resourceCulture);
            }
        }

        internal static string FloorPoints_BottomChord {
            get {
                return ResourceManager.GetString("FloorPoints_BottomChord", resourceCulture);
            }
        }

        internal static string FloorPoints_ConcreteFloor {
            get {
                return ResourceManager.GetString("FloorPoints_ConcreteFloor", resourceCulture);
            }
        }

        internal static string FloorPoints_ConcreteFloorAndBottomChord {
            get {
                return ResourceManager.GetString("FloorPoints_ConcreteFloorAndBottomChord", resourceCulture);
            }
        }

        internal static string FloorPoints_ConcreteFloorOrBottomChord {
            get {
                return ResourceManager.GetString("FloorPoints_ConcreteFloorOrBottomChord", resourceCulture);
            }
        }

        internal static string FrameImage_ColourScheme_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_ColourScheme_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_ColourScheme_InUse {
            get {
                return ResourceManager.GetString("FrameImage_ColourScheme_InUse", resourceCulture);
            }
        }

        internal static string FrameImage_ColourScheme_NameBlank {
            get {
                return ResourceManager.GetString("FrameImage_ColourScheme_NameBlank", resourceCulture);
            }
        }

        internal static string FrameImage_ColourScheme_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_ColourScheme_NameExists", resourceCulture);
            }
        }

        internal static string FrameImage_ColourScheme_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_ColourScheme_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_ColourSchemeEntry_BadColour {
            get {
                return ResourceManager.GetString("FrameImage_ColourSchemeEntry_BadColour", resourceCulture);
            }
        }

        internal static string FrameImage_ConfirmClose {
            get {
                return ResourceManager.GetString("FrameImage_ConfirmClose", resourceCulture);
            }
        }

        internal static string FrameImage_Cri_Category {
            get {
                return ResourceManager.GetString("FrameImage_Cri_Category", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramStyle_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_DiagramStyle_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramStyle_NameBlank {
            get {
                return ResourceManager.GetString("FrameImage_DiagramStyle_NameBlank", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramStyle_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_DiagramStyle_NameExists", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramStyle_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_DiagramStyle_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramStyle_NoParent {
            get {
                return ResourceManager.GetString("FrameImage_DiagramStyle_NoParent", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_AnalogJoint {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_AnalogJoint", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_EntireFrame {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_EntireFrame", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_FramePlan {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_FramePlan", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_Plate {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_Plate", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_ScabJoint {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_ScabJoint", resourceCulture);
            }
        }

        internal static string FrameImage_DiagramType_StackChord {
            get {
                return ResourceManager.GetString("FrameImage_DiagramType_StackChord", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_DefaultDescription {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_DefaultDescription", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_DefaultName {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_DefaultName", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_InUse {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_InUse", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_NameBlank {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_NameBlank", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_NameExists", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_NoName {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_NoName", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionDefinition_NoPoints {
            get {
                return ResourceManager.GetString("FrameImage_DimensionDefinition_NoPoints", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionInstance_DefaultsTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionInstance_DefaultsTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionInstance_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionInstance_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionInstance_LabelInUse {
            get {
                return ResourceManager.GetString("FrameImage_DimensionInstance_LabelInUse", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionInstance_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionInstance_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionPoint_EditDefaultsTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionPoint_EditDefaultsTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionPoint_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionPoint_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionPoint_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionPoint_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionPoint_NoOptions {
            get {
                return ResourceManager.GetString("FrameImage_DimensionPoint_NoOptions", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_AlreadyExists {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_AlreadyExists", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_ApplicationSummary {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_ApplicationSummary", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_BaseSetSummary {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_BaseSetSummary", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_PartSummary {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_PartSummary", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_TrussTypeBlank {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_TrussTypeBlank", resourceCulture);
            }
        }

        internal static string FrameImage_DimensionSet_TrussTypeSummary {
            get {
                return ResourceManager.GetString("FrameImage_DimensionSet_TrussTypeSummary", resourceCulture);
            }
        }

        internal static string FrameImage_ExportSettings_Title {
            get {
                return ResourceManager.GetString("FrameImage_ExportSettings_Title", resourceCulture);
            }
        }

        internal static string FrameImage_ImportSettings_Title {
            get {
                return ResourceManager.GetString("FrameImage_ImportSettings_Title", resourceCulture);
            }
        }

        internal static string FrameImage_LiveUpdate_Cancel {
            get {
                return ResourceManager.GetString("FrameImage_LiveUpdate_Cancel", resourceCulture);
            }
        }

        internal static string FrameImage_LiveUpdate_Close {
            get {
                return ResourceManager.GetString("FrameImage_LiveUpdate_Close", resourceCulture);
            }
        }

        internal static string FrameImage_Logging_FilePathBlank {
            get {
                return ResourceManager.GetString("FrameImage_Logging_FilePathBlank", resourceCulture);
            }
        }

        internal static string FrameImage_Logging_FilePathInvalid {
            get {
                return ResourceManager.GetString("FrameImage_Logging_FilePathInvalid", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_BadOffset {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_BadOffset", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_BadTextSize {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_BadTextSize", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_BadVerticalOffset {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_BadVerticalOffset", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_DefaultStyle {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_DefaultStyle", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_InUse {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_InUse", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_NameBlank {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_NameBlank", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_NameExists", resourceCulture);
            }
        }

        internal static string FrameImage_MemberTextStyle_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_MemberTextStyle_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_BadDefinition {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_BadDefinition", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_EditTitle {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_EditTitle", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_InUse {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_InUse", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_NameExists", resourceCulture);
            }
        }
    }
}
