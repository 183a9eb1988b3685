/*
 * Lists every string resource the IFC add-in can look up, one enum member per entry.
 * AddInStrings.Text turns a member into its key with ToString() and reads that key from the
 * IFCResources ResourceManager, so each member name must match a resource entry exactly.
 * IFCAddInStringFactory passes this enum type and the same resource name to AliasedStrings. No
 * member has an explicit value, so the numbers follow declaration order from zero. The #region
 * blocks only group members; they change neither values nor keys.
 */
namespace LormeNix.AddIn.Resources.IFC
{
    /// <summary>
    /// A IFC-specific version of the <see cref="LormeNix.Infrastructure.Resources.Strings"/> class.
    /// </summary>
    public enum IFCStrings
    {
        #region General

        /// <summary>
        /// ManagerFriendlyName is first, so its value is 0, which is also default(IFCStrings). An
        /// IFCStrings field that was never assigned therefore looks up this entry instead of
        /// failing.
        /// </summary>
        ManagerFriendlyName,
        /// <summary>
        /// Worked order: ManagerFriendlyName is 0, this member is 1, IFCEntity is 2, IFC is 3 and
        /// Generic_None is 4. Inserting a member above shifts every later value by one, but name
        /// lookups are unaffected.
        /// </summary>
        ManagerImportExportFriendlyName,
        IFCEntity,
        IFC,

        /// <summary>
        /// Generic_None and the later None member are separate keys. Each resolves its own resource
        /// entry, because lookup goes by the member name, not by meaning.
        /// </summary>
        Generic_None,

        Generic_Custom,

        Generic_Beam,

        Generic_FloorContainer,

        Generic_SolidWall,
        Generic_WoodWall,
        Generic_IFCWall,

        Generic_StructureWall,

        Generic_RoofPlane,

        Generic_CeilingPlane,

        Generic_BCCovePlane,

        Generic_WallOpening,

        Generic_FloorJoist,

        Generic_Category,

        Generic_Scheme,

        Generic_StructureFloorContainer,

        Generic_IFCSlab,

        Generic_ModelFixture,

        Generic_GangBox,

        Generic_Save,

        Generic_Cancel,

        Generic_Close,

        Generic_ReferenceObject,

        Generic_Post,

        Generic_RoofTruss,

        Generic_FloorAccessory,

        Generic_FloorTrussAccessory,

        Generic_WallMember,

        Generic_WallBlocking,

        Generic_Hangers,

        Generic_BuildingCodeSettings,

        Generic_Planes,

        Generic_FloorTruss,

        /// <summary>
        /// Each VisSwitch member is fetched on its own by name. Adding a switch needs both a member
        /// here and a resource entry of the same name; otherwise ResourceManager.GetString returns
        /// null for it.
        /// </summary>
        VisSwitchWall,
        VisSwitchBeam,
        VisSwitchColumn,
        VisSwitchOpening,
        VisSwitchStair,
        VisSwitchOther,
        VisSwitchSlab,
        VisSwitchRoof,
        VisSwitchFurnishing,
        VisSwitchAssembly,
        VisSwitchMechanical,
        VisSwitchElectrical,
        VisSwitchPlumbing,
        VisSwitchAlignment,

        /// <summary>
        /// The DEBUG members are ordinary enum members with no conditional compilation around them,
        /// so their keys need resource entries like any other.
        /// </summary>
        VisSwitchDEBUGFamily,
        VisSwitchDEBUGElevationBackground,
        VisSwitchDEBUGElevationTopChord,
        VisSwitchDEBUGElevationBottomChord,

        ImportPrompt,
        ImportCommand,

        ExportCommand,
        ExportCommand_ErrorsMessage,

        ImportBaseFilter,

        FileCategoryName,

        IFCPropertyCategoryInfo,

        /// <summary>
        /// Text(IFCStrings.IFCExport_LOD350) looks up the key "IFCExport_LOD350". ResourceManager
        /// tries the current UI culture first and then falls back to the neutral resources.
        /// </summary>
        IFCExport_IFC4,
        IFCExport_LOD200,
        IFCExport_LOD350,
        IFCExport_LOD400,

        IFCExport_FileType,
        IFCExport_FileFilter,
        IFCXmlExport_FileFilter,

        /// <summary>
        /// Each _Desc member pairs with the member before it only by naming convention. The two
        /// strings are fetched separately, and either can be missing without affecting the other.
        /// </summary>
        IFCExport_IFCSchema,
        IFCExport_IFCSchema_Desc,

        IFCExport_TrussLOD,
        IFCExport_TrussLOD_Desc,

        IFCExport_WallLOD,
        IFCExport_WallLOD_Desc,

        IFCExport_ExportHidden,
        IFCExport_ExportHidden_Desc,

        IFCExport_VisibilitySchemeFilter,
        IFCExport_VisibilitySchemeFilter_Desc,

        IFCExport_FileName,
        IFCExport_VisibilityScheme,
        IFCExport_CurrentViewScheme,

        IFCExport_Units_Imperial_IN,
        IFCExport_Units_Metric_MM,

        IFCExport_FavoritePropertyFilter,
        IFCExport_FavoritePropertyFilter_Desc,
        IFCExport_FavoritePropertyFilter_None,

        #endregion

        #region IFC Properties

        /// <summary>
        /// These category keys are plain members like the rest; their place in the IFC Properties
        /// region has no effect on lookup.
        /// </summary>
        IFCProjectPropertiesCategory,
        IFCSitePropertiesCategory,
        IFCBuildingPropertiesCategory,
        IFCBuildingStoreyPropertiesCategory,
        IFCSpacePropertiesCategory,
        AssociatedStructurePropertiesCategory,
        MaterialLayerPropertiesCategory,
        TypedByPropertiesCategory,

        IFCProject,
        IFCSite,
        IFCBuilding,
        IFCBuildingStorey,
        IFCSpace,

        /// <summary>
        /// Both IFCProperties_ and IFCProperty_ prefixes occur in this region. The key is the exact
        /// member name, so callers and resource entries must use the prefix the member actually
        /// has.
        /// </summary>
        IFCProperties_Name,
        IFCProperties_Name_Desc,
        IFCProperties_ElementName_Desc,

        IFCProperties_LongName,
        IFCProperties_LongName_Desc,

        IFCProperties_Description,
        IFCProperties_Description_Desc,
        IFCProperties_ElementDescription_Desc,

        IFCProperties_Tag,
        IFCProperties_Tag_Desc,

        IFCProperties_AssociatedLevel,
        IFCProperties_AssociatedLevel_Desc,

        IFCProperty_Type,
        IFCProperty_Type_Desc,
        IFCProperties_TypeName_Desc,

        IFCProperty_ElementType,
        IFCProperty_ElementType_Desc,

        IFCProperties_FileName,
        IFCProperties_FileName_Desc,

        IFCProperties_FileSchema,
        IFCProperties_FileSchema_Desc,

        IFCProperties_Author,
        IFCProperties_Author_Desc,

        IFCProperties_OriginatingSystem,
        IFCProperties_OriginatingSystem_Desc,

        IFCProperties_PreprocessorSystem,
        IFCProperties_PreprocessorSystem_Desc,

        IFCProperties_TimeStamp,
        IFCProperties_TimeStamp_Desc,

        IFCProperties_RefElevation,
        IFCProperties_RefElevation_Desc,

        IFCProperties_ElevationOfRefHeight,
        IFCProperties_ElevationOfRefHeight_Desc,

        IFCProperties_ElevationOfTerrain,
        IFCProperties_ElevationOfTerrain_Desc,

        IFCProperties_Elevation,
        IFCProperties_Elevation_Desc,

        IFCProperties_IFCBeamCategory,
        IFCProperties_IFCColumnCategory,
        IFCProperties_IFCSlabCategory,
        IFCProperties_IFCWallCategory,
        IFCProperties_IFCOpeningCategory,

        IFCProperties_IsExternal,
        IFCProperties_IsExternal_Desc,

        IFCProperties_LoadBearing,
        IFCProperties_LoadBearing_Desc,

        IFCProperties_PitchAngle,
        IFCProperties_PitchAngle_Desc,

        IFCProperties_ExtendToStructure,
        IFCProperties_ExtendToStructure_Desc,

        IFCProperty_Scheme,
        IFCProperty_Scheme_Desc,

        IFCProperty_ObjectType,
        IFCProperty_ObjectType_Desc,

        IFCProperties_Justification,
        IFCProperties_Justification_Desc,

        IFCProperty_ConversionStatus,
        IFCProperty_ConversionStatus_Desc,

        /// <summary>
        /// The resource key is this member name spelled exactly as declared, so renaming the member
        /// changes the key that Text looks up.
        /// </summary>
        IFCProperty_DynmaicPropertiesName,

        IFCProperty_CreationInfo,

        IFCProperties_OverallWidth,
        IFCProperties_OverallWidth_Desc,

        IFCProperties_OverallHeight,
        IFCProperties_OverallHeight_Desc,

        IFCProperties_Width,
        IFCProperties_Width_Desc,

        IFCProperties_Height,
        IFCProperties_Height_Desc,

        IFCProperties_AssociatedGeometryOverride,
        IFCProperties_AssociatedGeometryOverride_Desc,

        IFCProperties_FilePath,
        IFCProperties_FilePath_Desc,

        IFCProperties_Rotation,
        IFCProperties_Rotation_Desc,

        IFCProperties_ElevationOffset,
        IFCProperties_ElevationOffset_Desc,

        IFCProperties_XOffset,
        IFCProperties_XOffset_Desc,

        IFCProperties_YOffset,
        IFCProperties_YOffset_Desc,

        IFCProperties_MirrorX,
        IFCProperties_MirrorX_Desc,

        IFCProperties_MirrorY,
        IFCProperties_MirrorY_Desc,

        IFCProperties_ExternalReferenceFileFilter,

        IFCProperties_LabelOverride,
        IFCProperties_LabelOverride_Desc,

        IFCProperties_MaterialLayerPositiveDirection,
        IFCProperties_MaterialLayerPositiveDirection_Desc,

        #region ENUM CHOICES

        /// <summary>
        /// The ConversionStatus choices continue with ConversionStatus_MarkedForDeletion much
        /// further down, so their numeric values are not contiguous. Only their names tie them
        /// together.
        /// </summary>
        ConversionStatus_Ready,
        ConversionStatus_NotReady,
        ConversionStatus_Success,
        ConversionStatus_Failure,

        #endregion

        #endregion

        #region Conversion Factory
        
        /// <summary>
        /// This progress-status key, like the command keys below, is fetched by name only; its
        /// position under Conversion Factory does not affect it.
        /// </summary>
        IFCFactoryProgressStatus,

        #region Convert IFC Command

        ConvertIFCCommand_CommandName,
        ConvertIFCCommand_ErrorsMessage,
        ConvertIFCCommand_ErrorGeneral,
        ConvertIFCCommand_CreatingEntities,
        ConvertIFCCommand_Finalizing,
        ConvertIFCCommand_Deletion,

        #endregion

        #region Enum Choices

        /// <summary>
        /// The Justification members are keys for display text of justification choices. Their
        /// numeric values here come only from this enum's order and share nothing with values in
        /// any other enum.
        /// </summary>
        Justification_CenterLine,
        Justification_PrimaryEdge,
        Justification_SecondaryEdge,
        Justification_BottomContainer,
        Justification_TopEdge,
        Justification_BottomEdge,

        #endregion

        #endregion

        #region Conversion Mapping Manager

        #region Command

        /// <summary>
        /// The two command-name keys are fetched separately by name; the JobSettings variant does
        /// not fall back to the plain one.
        /// </summary>
        LaunchMappingManager_CommandName,
        LaunchJobSettingsMappingManager_CommandName,

        #endregion

        #region Forms

        #region ConversionMappingManagerForm.cs

        LaunchMappingManager_DialogHeader,
        LaunchJobSettingsMappingManager_DialogHeader,
        LaunchMappingManager_RunConversion,
        LaunchMappingManager_AddParameters,
        LaunchMappingManager_ParameterHeader,
        LaunchMappingManager_RuleInfoHeader,
        LaunchMappingManager_RuleName,
        LaunchMappingManager_RuleType,
        LaunchMappingManager_ActionsHeader,
        LaunchMappingManager_ApplyingChanges,
        LaunchMappingManager_Saving,

        #endregion

        #region IFCConversionMappingContainer.cs

        IFCConversionMappingContainer_DisplayPropertyName,

        #endregion

        #region IFCJobSettingsConversionMappingContainer.cs

        IFCJobSettingsConversionMappingContainer_DisplayPropertyName,

        #endregion

        #region ConversionMappingDataGridRow.cs

        ConversionMappingDataGridRow_CategoryName,

        #endregion

        #endregion

        #region AssociatedGeometryOverride Enum

        /// <summary>
        /// Moving these lines to another region changes the value of every member declared after
        /// the old or new position, but never a resource key.
        /// </summary>
        AssociatedGeometryOverride_IFC,
        AssociatedGeometryOverride_Scheme,

        #endregion

        #region AssociatedActionType Enum

        AssociatedActionType_Convert,
        AssociatedActionType_Delete,
        AssociatedActionType_InputExternalReference,

        #endregion
        
        #region IFCProperties_AssociatedActionType

        IFCProperties_AssociatedActionType,
        IFCProperties_AssociatedActionType_Desc,

        #endregion

        #region ConversionStatus

        /// <summary>
        /// This member sits apart from the other ConversionStatus keys, so code comparing
        /// ConversionStatus members by numeric range would not include it.
        /// </summary>
        ConversionStatus_MarkedForDeletion,

        #endregion

        #region Property Mapping

        PropertyMappingItemControl_LabelRuleInfo,
        PropertyMappingItemControl_LabelRuleName,
        PropertyMappingItemControl_LabelRuleType,
        PropertyMappingItemControl_LabelParameters,

        PropertyMappingItemControl_SelectIFC,
        PropertyMappingItemControl_SelectProp,
        PropertyMappingItemControl_SelectProps,
        PropertyMappingItemControl_ToolTip_ButtonAddParam,
        PropertyMappingItemControl_Column_IFCProperty,
        PropertyMappingItemControl_Column_StructureProperty,
        PropertyMappingItemControl_Cell_SelectProp,

        #endregion

        #region Value Mapping

        ValueMappingItemControl_LabelRuleInfo,
        ValueMappingItemControl_LabelParameters,
        ValueMappingItemControl_ToolTip_ButtonAddValue,

        #endregion

        #region MappingListForm

        /// <summary>
        /// The save-changes dialog strings are independent keys; a missing entry yields null for
        /// that one label only.
        /// </summary>
        MappingSaveChangesDialog_Message,
        MappingSaveChangesDialog_ButtonOk,
        MappingSaveChangesDialog_ButtonClose,

        MappingListForm_ToolTip_ButtonAdd,
        MappingListForm_ToolTip_ButtonDelete,
        MappingListForm_ToolTip_ButtonCopy,
        MappingListForm_ToolTip_ButtonMoveRowUp,
        MappingListForm_ToolTip_ButtonMoveRowDown,
        MappingListForm_ToolTip_ButtonOK,
        MappingListForm_ToolTip_ButtonClose,
        MappingListForm_ToolTip_ButtonCancel,
        MappingListForm_ToolTip_ButtonApply,
        MappingListForm_ToolTip_ButtonAddScheme,

        MappingListForm_MenuItem_EnableSelected,
        MappingListForm_MenuItem_DisableSelected,
        MappingListForm_MenuItem_CopySelected,
        MappingListForm_MenuItem_DeleteSelected,
        MappingListForm_MenuItem_MoveSelectedUp,
        MappingListForm_MenuItem_MoveSelectedDown,

        #endregion

        #region MappingItemControl

        MappingItemControl_ToolTip_ButtonAddParam,
        MappingItemControl_ToolTip_ButtonAddAction,

        #endregion

        #region ASPMappingControll

        ASPMappingControll_ToolTip_ButtonEdit,

        #endregion
        
        #region IFCSettings

        IFCSettings_DisplayPropertyName,

        ApplyElementMappingsOnImportIFC,
        ApplyElementMappingsOnImportIFC_Desc,

        ApplyJobSettingMappingsOnImportIFC,
        ApplyJobSettingMappingsOnImportIFC_Desc,

        #endregion

        #region Mapping settings
        /// <summary>
        /// These default mapping names are looked up like any display string, so changing their
        /// resource text changes the default names produced.
        /// </summary>
        DefaultValueMappingName,
        DefaultPropertyMappingName,
        DefaultConversionMappingName,
        #endregion Mapping settings

        // The IFC export dialog's filter choices (part 062's ExportFilterOptions).
        None,
        /// <summary>
        /// VisibilityScheme and IFCExport_VisibilityScheme are distinct members with distinct
        /// resource entries, and each must be present on its own.
        /// </summary>
        VisibilityScheme,
        // The import and export commands, their manager and the export dialog (part 062).
        ExportIFCv4Options,
        /// <summary>
        /// The Imperial and Metric unit keys here are separate from IFCExport_Units_Imperial_IN and
        /// IFCExport_Units_Metric_MM above. Each member reads only its own entry.
        /// </summary>
        IFCExportUnit_Imperial,
        IFCExportUnit_Metric,
        IFCImportExport_SaveFileFilter,
        IFCImportExport_SaveFileFilterXML,
        IFCMetaDataLOD_BoundingBox,
        IFCMetaDataLOD_FullLOD,
        IFCMetaDataLOD_NONE,
        IFCVersion_IFC4RV,
        ImportClearJobQuestion,
        ImportFileFilter,
        ImportFilenamePrompt,
        ManagerIFC,
        NavCmd,
        /// <summary>
        /// Lower-case member names become lower-case keys. ResourceManager matches names
        /// case-sensitively unless IgnoreCase is set, and AddInStrings does not set it.
        /// </summary>
        excel_export_label_AvailableSchemes,
        excel_export_label_AvailableSchemes_tooltip,
        excel_export_label_ExportHiddenElements,
        excel_export_label_ExportHiddenElements_tooltip,
        excel_export_label_FileName,
        excel_export_label_FileType,
        excel_export_label_IFCSchema,
        excel_export_label_IFCSchema_tooltip,
        excel_export_label_TrussLOD,
        excel_export_label_TrussLOD_tooltip,
        excel_export_label_WallLOD,
        excel_export_label_WallLOD_tooltip,
        /// <summary>
        /// Names this short are still used exactly as they stand as resource keys.
        /// </summary>
        ifc_co_nopropexport,
        ifc_co_viewvisibility,
        ifc_me_exporterrors,
        ifc_me_exportifc,
        menu_FavoriteJobProperties,
        /// <summary>
        /// This is the last member, so it has the highest value. A member added after it leaves
        /// every existing value unchanged, unlike one inserted earlier.
        /// </summary>
        menu_FavoriteJobProperties_tooltip,

        #endregion
    }
}
