namespace LormeNix.AddIn.Resources.IFC {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class IFCResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal IFCResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LormeNix.AddIn.Resources.IFC.IFCResources", typeof(IFCResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ApplyElementMappingsOnImportIFC {
            get {
                return ResourceManager.GetString("ApplyElementMappingsOnImportIFC", resourceCulture);
            }
        }
        
        internal static string ApplyElementMappingsOnImportIFC_Desc {
            get {
                return ResourceManager.GetString("ApplyElementMappingsOnImportIFC_Desc", resourceCulture);
            }
        }
        
        internal static string ApplyJobSettingMappingsOnImportIFC {
            get {
                return ResourceManager.GetString("ApplyJobSettingMappingsOnImportIFC", resourceCulture);
            }
        }
        
        internal static string ApplyJobSettingMappingsOnImportIFC_Desc {
            get {
                return ResourceManager.GetString("ApplyJobSettingMappingsOnImportIFC_Desc", resourceCulture);
            }
        }
        
        internal static string ASPMappingControll_ToolTip_ButtonEdit {
            get {
                return ResourceManager.GetString("ASPMappingControll_ToolTip_ButtonEdit", resourceCulture);
            }
        }
        
        internal static string AssociatedActionType_Convert {
            get {
                return ResourceManager.GetString("AssociatedActionType_Convert", resourceCulture);
            }
        }
        
        internal static string AssociatedActionType_Delete {
            get {
                return ResourceManager.GetString("AssociatedActionType_Delete", resourceCulture);
            }
        }
        
        internal static string AssociatedActionType_InputExternalReference {
            get {
                return ResourceManager.GetString("AssociatedActionType_InputExternalReference", resourceCulture);
            }
        }
        
        internal static string AssociatedGeometryOverride_IFC {
            get {
                return ResourceManager.GetString("AssociatedGeometryOverride_IFC", resourceCulture);
            }
        }
        
        internal static string AssociatedGeometryOverride_Scheme {
            get {
                return ResourceManager.GetString("AssociatedGeometryOverride_Scheme", resourceCulture);
            }
        }
        
        internal static string AssociatedStructurePropertiesCategory {
            get {
                return ResourceManager.GetString("AssociatedStructurePropertiesCategory", resourceCulture);
            }
        }
        
        internal static string ConversionMappingDataGridRow_CategoryName {
            get {
                return ResourceManager.GetString("ConversionMappingDataGridRow_CategoryName", resourceCulture);
            }
        }
        
        internal static string ConversionStatus_Failure {
            get {
                return ResourceManager.GetString("ConversionStatus_Failure", resourceCulture);
            }
        }
        
        internal static string ConversionStatus_MarkedForDeletion {
            get {
                return ResourceManager.GetString("ConversionStatus_MarkedForDeletion", resourceCulture);
            }
        }
        
        internal static string ConversionStatus_NotReady {
            get {
                return ResourceManager.GetString("ConversionStatus_NotReady", resourceCulture);
            }
        }
        
        internal static string ConversionStatus_Ready {
            get {
                return ResourceManager.GetString("ConversionStatus_Ready", resourceCulture);
            }
        }
        
        internal static string ConversionStatus_Success {
            get {
                return ResourceManager.GetString("ConversionStatus_Success", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_CommandName {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_CommandName", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_CreatingEntities {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_CreatingEntities", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_Deletion {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_Deletion", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_ErrorGeneral {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_ErrorGeneral", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_ErrorsMessage {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_ErrorsMessage", resourceCulture);
            }
        }
        
        internal static string ConvertIFCCommand_Finalizing {
            get {
                return ResourceManager.GetString("ConvertIFCCommand_Finalizing", resourceCulture);
            }
        }
        
        internal static string DefaultConversionMappingName {
            get {
                return ResourceManager.GetString("DefaultConversionMappingName", resourceCulture);
            }
        }
        
        internal static string DefaultPropertyMappingName {
            get {
                return ResourceManager.GetString("DefaultPropertyMappingName", resourceCulture);
            }
        }
        
        internal static string DefaultValueMappingName {
            get {
                return ResourceManager.GetString("DefaultValueMappingName", resourceCulture);
            }
        }
        
        internal static string ExportCommand {
            get {
                return ResourceManager.GetString("ExportCommand", resourceCulture);
            }
        }
        
        internal static string ExportCommand_ErrorsMessage {
            get {
                return ResourceManager.GetString("ExportCommand_ErrorsMessage", resourceCulture);
            }
        }
        
        internal static string FileCategoryName {
            get {
                return ResourceManager.GetString("FileCategoryName", resourceCulture);
            }
        }
        
        internal static string Generic_BCCovePlane {
            get {
                return ResourceManager.GetString("Generic_BCCovePlane", resourceCulture);
            }
        }
        
        internal static string Generic_Beam {
            get {
                return ResourceManager.GetString("Generic_Beam", resourceCulture);
            }
        }
        
        internal static string Generic_BuildingCodeSettings {
            get {
                return ResourceManager.GetString("Generic_BuildingCodeSettings", resourceCulture);
            }
        }
        
        internal static string Generic_Cancel {
            get {
                return ResourceManager.GetString("Generic_Cancel", resourceCulture);
            }
        }
        
        internal static string Generic_Category {
            get {
                return ResourceManager.GetString("Generic_Category", resourceCulture);
            }
        }
        
        internal static string Generic_CeilingPlane {
            get {
                return ResourceManager.GetString("Generic_CeilingPlane", resourceCulture);
            }
        }
        
        internal static string Generic_Close {
            get {
                return ResourceManager.GetString("Generic_Close", resourceCulture);
            }
        }
        
        internal static string Generic_Custom {
            get {
                return ResourceManager.GetString("Generic_Custom", resourceCulture);
            }
        }
        
        internal static string Generic_FloorAccessory {
            get {
                return ResourceManager.GetString("Generic_FloorAccessory", resourceCulture);
            }
        }
        
        internal static string Generic_FloorContainer {
            get {
                return ResourceManager.GetString("Generic_FloorContainer", resourceCulture);
            }
        }
        
        internal static string Generic_FloorJoist {
            get {
                return ResourceManager.GetString("Generic_FloorJoist", resourceCulture);
            }
        }
        
        internal static string Generic_FloorTruss {
            get {
                return ResourceManager.GetString("Generic_FloorTruss", resourceCulture);
            }
        }
        
        internal static string Generic_FloorTrussAccessory {
            get {
                return ResourceManager.GetString("Generic_FloorTrussAccessory", resourceCulture);
            }
        }
        
        internal static string Generic_GangBox {
            get {
                return ResourceManager.GetString("Generic_GangBox", resourceCulture);
            }
        }
        
        internal static string Generic_Hangers {
            get {
                return ResourceManager.GetString("Generic_Hangers", resourceCulture);
            }
        }
        
        internal static string Generic_IFCSlab {
            get {
                return ResourceManager.GetString("Generic_IFCSlab", resourceCulture);
            }
        }
        
        internal static string Generic_IFCWall {
            get {
                return ResourceManager.GetString("Generic_IFCWall", resourceCulture);
            }
        }
        
        internal static string Generic_ModelFixture {
            get {
                return ResourceManager.GetString("Generic_ModelFixture", resourceCulture);
            }
        }
        
        internal static string Generic_None {
            get {
                return ResourceManager.GetString("Generic_None", resourceCulture);
            }
        }
        
        internal static string Generic_Planes {
            get {
                return ResourceManager.GetString("Generic_Planes", resourceCulture);
            }
        }
        
        internal static string Generic_Post {
            get {
                return ResourceManager.GetString("Generic_Post", resourceCulture);
            }
        }
        
        internal static string Generic_ReferenceObject {
            get {
                return ResourceManager.GetString("Generic_ReferenceObject", resourceCulture);
            }
        }
        
        internal static string Generic_RoofPlane {
            get {
                return ResourceManager.GetString("Generic_RoofPlane", resourceCulture);
            }
        }
        
        internal static string Generic_RoofTruss {
            get {
                return ResourceManager.GetString("Generic_RoofTruss", resourceCulture);
            }
        }
        
        internal static string Generic_Save {
            get {
                return ResourceManager.GetString("Generic_Save", resourceCulture);
            }
        }
        
        internal static string Generic_Scheme {
            get {
                return ResourceManager.GetString("Generic_Scheme", resourceCulture);
            }
        }
        
        internal static string Generic_SolidWall {
            get {
                return ResourceManager.GetString("Generic_SolidWall", resourceCulture);
            }
        }
        
        internal static string Generic_StructureFloorContainer {
            get {
                return ResourceManager.GetString("Generic_StructureFloorContainer", resourceCulture);
            }
        }
        
        internal static string Generic_StructureWall {
            get {
                return ResourceManager.GetString("Generic_StructureWall", resourceCulture);
            }
        }
        
        internal static string Generic_WallBlocking {
            get {
                return ResourceManager.GetString("Generic_WallBlocking", resourceCulture);
            }
        }
        
        internal static string Generic_WallMember {
            get {
                return ResourceManager.GetString("Generic_WallMember", resourceCulture);
            }
        }
        
        internal static string Generic_WallOpening {
            get {
                return ResourceManager.GetString("Generic_WallOpening", resourceCulture);
            }
        }
        
        internal static string Generic_WoodWall {
            get {
                return ResourceManager.GetString("Generic_WoodWall", resourceCulture);
            }
        }
        
        internal static string IFC {
            get {
                return ResourceManager.GetString("IFC", resourceCulture);
            }
        }
        
        internal static string IFCBuilding {
            get {
                return ResourceManager.GetString("IFCBuilding", resourceCulture);
            }
        }
        
        internal static string IFCBuildingPropertiesCategory {
            get {
                return ResourceManager.GetString("IFCBuildingPropertiesCategory", resourceCulture);
            }
        }
        
        internal static string IFCBuildingStorey {
            get {
                return ResourceManager.GetString("IFCBuildingStorey", resourceCulture);
            }
        }
        
        internal static string IFCBuildingStoreyPropertiesCategory {
            get {
                return ResourceManager.GetString("IFCBuildingStoreyPropertiesCategory", resourceCulture);
            }
        }
        
        internal static string IFCConversionMappingContainer_DisplayPropertyName {
            get {
                return ResourceManager.GetString("IFCConversionMappingContainer_DisplayPropertyName", resourceCulture);
            }
        }
        
        internal static string IFCEntity {
            get {
                return ResourceManager.GetString("IFCEntity", resourceCulture);
            }
        }
        
        internal static string IFCExport_CurrentViewScheme {
            get {
                return ResourceManager.GetString("IFCExport_CurrentViewScheme", resourceCulture);
            }
        }
        
        internal static string IFCExport_ExportHidden {
            get {
                return ResourceManager.GetString("IFCExport_ExportHidden", resourceCulture);
            }
        }
        
        internal static string IFCExport_ExportHidden_Desc {
            get {
                return ResourceManager.GetString("IFCExport_ExportHidden_Desc", resourceCulture);
            }
        }
        
        internal static string IFCExport_FavoritePropertyFilter {
            get {
                return ResourceManager.GetString("IFCExport_FavoritePropertyFilter", resourceCulture);
            }
        }
        
        internal static string IFCExport_FavoritePropertyFilter_Desc {
            get {
                return ResourceManager.GetString("IFCExport_FavoritePropertyFilter_Desc", resourceCulture);
            }
        }
        
        internal static string IFCExport_FavoritePropertyFilter_None {
            get {
                return ResourceManager.GetString("IFCExport_FavoritePropertyFilter_None", resourceCulture);
            }
        }
        
        internal static string IFCExport_FileFilter {
            get {
                return ResourceManager.GetString("IFCExport_FileFilter", resourceCulture);
            }
        }
        
        internal static string IFCExport_FileName {
            get {
                return ResourceManager.GetString("IFCExport_FileName", resourceCulture);
            }
        }
        
        internal static string IFCExport_FileType {
            get {
                return ResourceManager.GetString("IFCExport_FileType", resourceCulture);
            }
        }
        
        internal static string IFCExport_IFC4 {
            get {
                return ResourceManager.GetString("IFCExport_IFC4", resourceCulture);
            }
        }
        
        internal static string IFCExport_IFCSchema {
            get {
                return ResourceManager.GetString("IFCExport_IFCSchema", resourceCulture);
            }
        }
        
        internal static string IFCExport_IFCSchema_Desc {
            get {
                return ResourceManager.GetString("IFCExport_IFCSchema_Desc", resourceCulture);
            }
        }
        
        internal static string IFCExport_LOD200 {
            get {
                return ResourceManager.GetString("IFCExport_LOD200", resourceCulture);
            }
        }
        
        internal static string IFCExport_LOD350 {
            get {
                return ResourceManager.GetString("IFCExport_LOD350", resourceCulture);
            }
        }
        
        internal static string IFCExport_LOD400 {
            get {
                return ResourceManager.GetString("IFCExport_LOD400", resourceCulture);
            }
        }
        
        internal static string IFCExport_TrussLOD {
            get {
                return ResourceManager.GetString("IFCExport_TrussLOD", resourceCulture);
            }
        }
        
        internal static string IFCExport_TrussLOD_Desc {
            get {
                return ResourceManager.GetString("IFCExport_TrussLOD_Desc", resourceCulture);
            }
        }
        
        internal static string IFCExport_Units_Imperial_IN {
            get {
                return ResourceManager.GetString("IFCExport_Units_Imperial_IN", resourceCulture);
            }
        }
        
        internal static string IFCExport_Units_Metric_MM {
            get {
                return ResourceManager.GetString("IFCExport_Units_Metric_MM", resourceCulture);
            }
        }
        
        internal static string IFCExport_VisibilityScheme {
            get {
                return ResourceManager.GetString("IFCExport_VisibilityScheme", resourceCulture);
            }
        }
        
        internal static string IFCExport_VisibilitySchemeFilter {
            get {
                return ResourceManager.GetString("IFCExport_VisibilitySchemeFilter", resourceCulture);
            }
        }
        
        internal static string IFCExport_VisibilitySchemeFilter_Desc {
            get {
                return ResourceManager.GetString("IFCExport_VisibilitySchemeFilter_Desc", resourceCulture);
            }
        }
        
        internal static string IFCExport_WallLOD {
            get {
                return ResourceManager.GetString("IFCExport_WallLOD", resourceCulture);
            }
        }
        
        internal static string IFCExport_WallLOD_Desc {
            get {
                return ResourceManager.GetString("IFCExport_WallLOD_Desc", resourceCulture);
            }
        }
        
        internal static string IFCFactoryProgressStatus {
            get {
                return ResourceManager.GetString("IFCFactoryProgressStatus", resourceCulture);
            }
        }
        
        internal static string IFCJobSettingsConversionMappingContainer_DisplayPropertyName {
            get {
                return ResourceManager.GetString("IFCJobSettingsConversionMappingContainer_DisplayPropertyName", resourceCulture);
            }
        }
        
        internal static string IFCProject {
            get {
                return ResourceManager.GetString("IFCProject", resourceCulture);
            }
        }
        
        internal static string IFCProjectPropertiesCategory {
            get {
                return ResourceManager.GetString("IFCProjectPropertiesCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedActionType {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedActionType", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedActionType_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedActionType_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedGeometryOverride {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedGeometryOverride", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedGeometryOverride_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedGeometryOverride_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedLevel {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedLevel", resourceCulture);
            }
        }
        
        internal static string IFCProperties_AssociatedLevel_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_AssociatedLevel_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Author {
            get {
                return ResourceManager.GetString("IFCProperties_Author", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Author_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Author_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Description {
            get {
                return ResourceManager.GetString("IFCProperties_Description", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Description_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Description_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElementDescription_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ElementDescription_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElementName_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ElementName_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Elevation {
            get {
                return ResourceManager.GetString("IFCProperties_Elevation", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Elevation_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Elevation_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOffset {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOffset", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOffset_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOffset_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOfRefHeight {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOfRefHeight", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOfRefHeight_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOfRefHeight_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOfTerrain {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOfTerrain", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ElevationOfTerrain_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ElevationOfTerrain_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ExtendToStructure {
            get {
                return ResourceManager.GetString("IFCProperties_ExtendToStructure", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ExtendToStructure_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_ExtendToStructure_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_ExternalReferenceFileFilter {
            get {
                return ResourceManager.GetString("IFCProperties_ExternalReferenceFileFilter", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FileName {
            get {
                return ResourceManager.GetString("IFCProperties_FileName", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FileName_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_FileName_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FilePath {
            get {
                return ResourceManager.GetString("IFCProperties_FilePath", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FilePath_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_FilePath_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FileSchema {
            get {
                return ResourceManager.GetString("IFCProperties_FileSchema", resourceCulture);
            }
        }
        
        internal static string IFCProperties_FileSchema_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_FileSchema_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Height {
            get {
                return ResourceManager.GetString("IFCProperties_Height", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Height_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Height_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IFCBeamCategory {
            get {
                return ResourceManager.GetString("IFCProperties_IFCBeamCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IFCColumnCategory {
            get {
                return ResourceManager.GetString("IFCProperties_IFCColumnCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IFCOpeningCategory {
            get {
                return ResourceManager.GetString("IFCProperties_IFCOpeningCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IFCSlabCategory {
            get {
                return ResourceManager.GetString("IFCProperties_IFCSlabCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IFCWallCategory {
            get {
                return ResourceManager.GetString("IFCProperties_IFCWallCategory", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IsExternal {
            get {
                return ResourceManager.GetString("IFCProperties_IsExternal", resourceCulture);
            }
        }
        
        internal static string IFCProperties_IsExternal_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_IsExternal_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Justification {
            get {
                return ResourceManager.GetString("IFCProperties_Justification", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Justification_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Justification_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LabelOverride {
            get {
                return ResourceManager.GetString("IFCProperties_LabelOverride", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LabelOverride_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_LabelOverride_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LoadBearing {
            get {
                return ResourceManager.GetString("IFCProperties_LoadBearing", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LoadBearing_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_LoadBearing_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LongName {
            get {
                return ResourceManager.GetString("IFCProperties_LongName", resourceCulture);
            }
        }
        
        internal static string IFCProperties_LongName_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_LongName_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MaterialLayerPositiveDirection {
            get {
                return ResourceManager.GetString("IFCProperties_MaterialLayerPositiveDirection", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MaterialLayerPositiveDirection_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_MaterialLayerPositiveDirection_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MirrorX {
            get {
                return ResourceManager.GetString("IFCProperties_MirrorX", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MirrorX_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_MirrorX_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MirrorY {
            get {
                return ResourceManager.GetString("IFCProperties_MirrorY", resourceCulture);
            }
        }
        
        internal static string IFCProperties_MirrorY_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_MirrorY_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Name {
            get {
                return ResourceManager.GetString("IFCProperties_Name", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Name_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Name_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OriginatingSystem {
            get {
                return ResourceManager.GetString("IFCProperties_OriginatingSystem", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OriginatingSystem_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_OriginatingSystem_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OverallHeight {
            get {
                return ResourceManager.GetString("IFCProperties_OverallHeight", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OverallHeight_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_OverallHeight_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OverallWidth {
            get {
                return ResourceManager.GetString("IFCProperties_OverallWidth", resourceCulture);
            }
        }
        
        internal static string IFCProperties_OverallWidth_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_OverallWidth_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_PitchAngle {
            get {
                return ResourceManager.GetString("IFCProperties_PitchAngle", resourceCulture);
            }
        }
        
        internal static string IFCProperties_PitchAngle_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_PitchAngle_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_PreprocessorSystem {
            get {
                return ResourceManager.GetString("IFCProperties_PreprocessorSystem", resourceCulture);
            }
        }
        
        internal static string IFCProperties_PreprocessorSystem_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_PreprocessorSystem_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_RefElevation {
            get {
                return ResourceManager.GetString("IFCProperties_RefElevation", resourceCulture);
            }
        }
        
        internal static string IFCProperties_RefElevation_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_RefElevation_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Rotation {
            get {
                return ResourceManager.GetString("IFCProperties_Rotation", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Rotation_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Rotation_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Tag {
            get {
                return ResourceManager.GetString("IFCProperties_Tag", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Tag_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Tag_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_TimeStamp {
            get {
                return ResourceManager.GetString("IFCProperties_TimeStamp", resourceCulture);
            }
        }
        
        internal static string IFCProperties_TimeStamp_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_TimeStamp_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_TypeName_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_TypeName_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Width {
            get {
                return ResourceManager.GetString("IFCProperties_Width", resourceCulture);
            }
        }
        
        internal static string IFCProperties_Width_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_Width_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_XOffset {
            get {
                return ResourceManager.GetString("IFCProperties_XOffset", resourceCulture);
            }
        }
        
        internal static string IFCProperties_XOffset_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_XOffset_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperties_YOffset {
            get {
                return ResourceManager.GetString("IFCProperties_YOffset", resourceCulture);
            }
        }
        
        internal static string IFCProperties_YOffset_Desc {
            get {
                return ResourceManager.GetString("IFCProperties_YOffset_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ConversionStatus {
            get {
                return ResourceManager.GetString("IFCProperty_ConversionStatus", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ConversionStatus_Desc {
            get {
                return ResourceManager.GetString("IFCProperty_ConversionStatus_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperty_CreationInfo {
            get {
                return ResourceManager.GetString("IFCProperty_CreationInfo", resourceCulture);
            }
        }
        
        internal static string IFCProperty_DynmaicPropertiesName {
            get {
                return ResourceManager.GetString("IFCProperty_DynmaicPropertiesName", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ElementType {
            get {
                return ResourceManager.GetString("IFCProperty_ElementType", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ElementType_Desc {
            get {
                return ResourceManager.GetString("IFCProperty_ElementType_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ObjectType {
            get {
                return ResourceManager.GetString("IFCProperty_ObjectType", resourceCulture);
            }
        }
        
        internal static string IFCProperty_ObjectType_Desc {
            get {
                return ResourceManager.GetString("IFCProperty_ObjectType_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperty_Scheme {
            get {
                return ResourceManager.GetString("IFCProperty_Scheme", resourceCulture);
            }
        }
        
        internal static string IFCProperty_Scheme_Desc {
            get {
                return ResourceManager.GetString("IFCProperty_Scheme_Desc", resourceCulture);
            }
        }
        
        internal static string IFCProperty_Type {
            get {
                return ResourceManager.GetString("IFCProperty_Type", resourceCulture);
            }
        }
        
        internal static string IFCProperty_Type_Desc {
            get {
                return ResourceManager.GetString("IFCProperty_Type_Desc", resourceCulture);
            }
        }
        
        internal static string IFCPropertyCategoryInfo {
            get {
                return ResourceManager.GetString("IFCPropertyCategoryInfo", resourceCulture);
            }
        }
        
        internal static string IFCSettings_DisplayPropertyName {
            get {
                return ResourceManager.GetString("IFCSettings_DisplayPropertyName", resourceCulture);
            }
        }
        
        internal static string IFCSite {
            get {
                return ResourceManager.GetString("IFCSite", resourceCulture);
            }
        }
        
        internal static string IFCSitePropertiesCategory {
            get {
                return ResourceManager.GetString("IFCSitePropertiesCategory", resourceCulture);
            }
        }
        
        internal static string IFCSpace {
            get {
                return ResourceManager.GetString("IFCSpace", resourceCulture);
            }
        }
        
        internal static string IFCSpacePropertiesCategory {
            get {
                return ResourceManager.GetString("IFCSpacePropertiesCategory", resourceCulture);
            }
        }
        
        internal static string IFCXmlExport_FileFilter {
            get {
                return ResourceManager.GetString("IFCXmlExport_FileFilter", resourceCulture);
            }
        }
        
        internal static string ImportBaseFilter {
            get {
                return ResourceManager.GetString("ImportBaseFilter", resourceCulture);
            }
        }
        
        internal static string ImportCommand {
            get {
                return ResourceManager.GetString("ImportCommand", resourceCulture);
            }
        }
        
        internal static string ImportPrompt {
            get {
                return ResourceManager.GetString("ImportPrompt", resourceCulture);
            }
        }
        
        internal static string Justification_BottomContainer {
            get {
                return ResourceManager.GetString("Justification_BottomContainer", resourceCulture);
            }
        }
        
        internal static string Justification_BottomEdge {
            get {
                return ResourceManager.GetString("Justification_BottomEdge", resourceCulture);
            }
        }
        
        internal static string Justification_CenterLine {
            get {
                return ResourceManager.GetString("Justification_CenterLine", resourceCulture);
            }
        }
        
        internal static string Justification_PrimaryEdge {
            get {
                return ResourceManager.GetString("Justification_PrimaryEdge", resourceCulture);
            }
        }
        
        internal static string Justification_SecondaryEdge {
            get {
                return ResourceManager.GetString("Justification_SecondaryEdge", resourceCulture);
            }
        }
        
        internal static string Justification_TopEdge {
            get {
                return ResourceManager.GetString("Justification_TopEdge", resourceCulture);
            }
        }
        
        internal static string LaunchJobSettingsMappingManager_CommandName {
            get {
                return ResourceManager.GetString("LaunchJobSettingsMappingManager_CommandName", resourceCulture);
            }
        }
        
        internal static string LaunchJobSettingsMappingManager_DialogHeader {
            get {
                return ResourceManager.GetString("LaunchJobSettingsMappingManager_DialogHeader", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_ActionsHeader {
            get {
                return ResourceManager.GetString("LaunchMappingManager_ActionsHeader", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_AddParameters {
            get {
                return ResourceManager.GetString("LaunchMappingManager_AddParameters", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_ApplyingChanges {
            get {
                return ResourceManager.GetString("LaunchMappingManager_ApplyingChanges", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_CommandName {
            get {
                return ResourceManager.GetString("LaunchMappingManager_CommandName", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_DialogHeader {
            get {
                return ResourceManager.GetString("LaunchMappingManager_DialogHeader", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_ParameterHeader {
            get {
                return ResourceManager.GetString("LaunchMappingManager_ParameterHeader", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_RuleInfoHeader {
            get {
                return ResourceManager.GetString("LaunchMappingManager_RuleInfoHeader", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_RuleName {
            get {
                return ResourceManager.GetString("LaunchMappingManager_RuleName", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_RuleType {
            get {
                return ResourceManager.GetString("LaunchMappingManager_RuleType", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_RunConversion {
            get {
                return ResourceManager.GetString("LaunchMappingManager_RunConversion", resourceCulture);
            }
        }
        
        internal static string LaunchMappingManager_Saving {
            get {
                return ResourceManager.GetString("LaunchMappingManager_Saving", resourceCulture);
            }
        }
        
        internal static string ManagerFriendlyName {
            get {
                return ResourceManager.GetString("ManagerFriendlyName", resourceCulture);
            }
        }
        
        internal static string ManagerImportExportFriendlyName {
            get {
                return ResourceManager.GetString("ManagerImportExportFriendlyName", resourceCulture);
            }
        }
        
        internal static string MappingItemControl_ToolTip_ButtonAddAction {
            get {
                return ResourceManager.GetString("MappingItemControl_ToolTip_ButtonAddAction", resourceCulture);
            }
        }
        
        internal static string MappingItemControl_ToolTip_ButtonAddParam {
            get {
                return ResourceManager.GetString("MappingItemControl_ToolTip_ButtonAddParam", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_CopySelected {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_CopySelected", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_DeleteSelected {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_DeleteSelected", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_DisableSelected {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_DisableSelected", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_EnableSelected {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_EnableSelected", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_MoveSelectedDown {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_MoveSelectedDown", resourceCulture);
            }
        }
        
        internal static string MappingListForm_MenuItem_MoveSelectedUp {
            get {
                return ResourceManager.GetString("MappingListForm_MenuItem_MoveSelectedUp", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonAdd {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonAdd", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonAddScheme {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonAddScheme", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonApply {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonApply", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonCancel {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonCancel", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonClose {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonClose", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonCopy {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonCopy", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonDelete {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonDelete", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonMoveRowDown {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonMoveRowDown", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonMoveRowUp {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonMoveRowUp", resourceCulture);
            }
        }
        
        internal static string MappingListForm_ToolTip_ButtonOK {
            get {
                return ResourceManager.GetString("MappingListForm_ToolTip_ButtonOK", resourceCulture);
            }
        }
        
        internal static string MappingSaveChangesDialog_ButtonClose {
            get {
                return ResourceManager.GetString("MappingSaveChangesDialog_ButtonClose", resourceCulture);
            }
        }
        
        internal static string MappingSaveChangesDialog_ButtonOk {
            get {
                return ResourceManager.GetString("MappingSaveChangesDialog_ButtonOk", resourceCulture);
            }
        }
        
        internal static string MappingSaveChangesDialog_Message {
            get {
                return ResourceManager.GetString("MappingSaveChangesDialog_Message", resourceCulture);
            }
        }
        
        internal static string MaterialLayerPropertiesCategory {
            get {
                return ResourceManager.GetString("MaterialLayerPropertiesCategory", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_Cell_SelectProp {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_Cell_SelectProp", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_Column_IFCProperty {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_Column_IFCProperty", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_Column_StructureProperty {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_Column_StructureProperty", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_LabelParameters {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_LabelParameters", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_LabelRuleInfo {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_LabelRuleInfo", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_LabelRuleName {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_LabelRuleName", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_LabelRuleType {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_LabelRuleType", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_SelectIFC {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_SelectIFC", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_SelectProp {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_SelectProp", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_SelectProps {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_SelectProps", resourceCulture);
            }
        }
        
        internal static string PropertyMappingItemControl_ToolTip_ButtonAddParam {
            get {
                return ResourceManager.GetString("PropertyMappingItemControl_ToolTip_ButtonAddParam", resourceCulture);
            }
        }
        
        internal static string TypedByPropertiesCategory {
            get {
                return ResourceManager.GetString("TypedByPropertiesCategory", resourceCulture);
            }
        }
        
        internal static string ValueMappingItemControl_LabelParameters {
            get {
                return ResourceManager.GetString("ValueMappingItemControl_LabelParameters", resourceCulture);
            }
        }
        
        internal static string ValueMappingItemControl_LabelRuleInfo {
            get {
                return ResourceManager.GetString("ValueMappingItemControl_LabelRuleInfo", resourceCulture);
            }
        }
        
        internal static string ValueMappingItemControl_ToolTip_ButtonAddValue {
            get {
                return ResourceManager.GetString("ValueMappingItemControl_ToolTip_ButtonAddValue", resourceCulture);
            }
        }
        
        internal static string VisSwitchAlignment {
            get {
                return ResourceManager.GetString("VisSwitchAlignment", resourceCulture);
            }
        }
        
        internal static string VisSwitchAssembly {
            get {
                return ResourceManager.GetString("VisSwitchAssembly", resourceCulture);
            }
        }
        
        internal static string VisSwitchBeam {
            get {
                return ResourceManager.GetString("VisSwitchBeam", resourceCulture);
            }
        }
        
        internal static string VisSwitchColumn {
            get {
                return ResourceManager.GetString("VisSwitchColumn", resourceCulture);
            }
        }
        
        internal static string VisSwitchDEBUGElevationBackground {
            get {
                return ResourceManager.GetString("VisSwitchDEBUGElevationBackground", resourceCulture);
            }
        }
        
        internal static string VisSwitchDEBUGElevationBottomChord {
            get {
                return ResourceManager.GetString("VisSwitchDEBUGElevationBottomChord", resourceCulture);
            }
        }
        
        internal static string VisSwitchDEBUGElevationTopChord {
            get {
                return ResourceManager.GetString("VisSwitchDEBUGElevationTopChord", resourceCulture);
            }
        }
        
        internal static string VisSwitchDEBUGFamily {
            get {
                return ResourceManager.GetString("VisSwitchDEBUGFamily", resourceCulture);
            }
        }
        
        internal static string VisSwitchElectrical {
            get {
                return ResourceManager.GetString("VisSwitchElectrical", resourceCulture);
            }
        }
        
        internal static string VisSwitchFurnishing {
            get {
                return ResourceManager.GetString("VisSwitchFurnishing", resourceCulture);
            }
        }
        
        internal static string VisSwitchMechanical {
            get {
                return ResourceManager.GetString("VisSwitchMechanical", resourceCulture);
            }
        }
        
        internal static string VisSwitchOpening {
            get {
                return ResourceManager.GetString("VisSwitchOpening", resourceCulture);
            }
        }
        
        internal static string VisSwitchOther {
            get {
                return ResourceManager.GetString("VisSwitchOther", resourceCulture);
            }
        }
        
        internal static string VisSwitchPlumbing {
            get {
                return ResourceManager.GetString("VisSwitchPlumbing", resourceCulture);
            }
        }
        
        internal static string VisSwitchRoof {
            get {
                return ResourceManager.GetString("VisSwitchRoof", resourceCulture);
            }
        }
        
        internal static string VisSwitchSlab {
            get {
                return ResourceManager.GetString("VisSwitchSlab", resourceCulture);
            }
        }
        
        internal static string VisSwitchStair {
            get {
                return ResourceManager.GetString("VisSwitchStair", resourceCulture);
            }
        }
        
        internal static string VisSwitchWall {
            get {
                return ResourceManager.GetString("VisSwitchWall", resourceCulture);
            }
        }
    }
}
