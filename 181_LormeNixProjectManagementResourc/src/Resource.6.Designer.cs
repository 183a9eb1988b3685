namespace LormeNix.ProjectManagement.Resources {
    public partial class Resource {
        
        public static string TriggerFail_MaterialCostEffectiveDate {
            get {
                return ResourceManager.GetString("TriggerFail_MaterialCostEffectiveDate", resourceCulture);
            }
        }
        
        public static string TriggerFail_MaterialCostType {
            get {
                return ResourceManager.GetString("TriggerFail_MaterialCostType", resourceCulture);
            }
        }
        
        public static string TriggerFail_ThirdParty {
            get {
                return ResourceManager.GetString("TriggerFail_ThirdParty", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_LeftBevelInfoHeader {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_LeftBevelInfoHeader", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_LeftBevelType_Angle {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_LeftBevelType_Angle", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_LeftBevelType_Double {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_LeftBevelType_Double", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_LeftBevelType_None {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_LeftBevelType_None", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_LeftBevelType_Single {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_LeftBevelType_Single", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_RightBevelInfoHeader {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_RightBevelInfoHeader", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_RightBevelType_Angle {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_RightBevelType_Angle", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_RightBevelType_Double {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_RightBevelType_Double", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_RightBevelType_None {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_RightBevelType_None", resourceCulture);
            }
        }
        
        public static string TrussImage_BevelZoom_RightBevelType_Single {
            get {
                return ResourceManager.GetString("TrussImage_BevelZoom_RightBevelType_Single", resourceCulture);
            }
        }
        
        public static string TrussImage_HangerLocationTooltip {
            get {
                return ResourceManager.GetString("TrussImage_HangerLocationTooltip", resourceCulture);
            }
        }
        
        public static string TrussImage_MemberPlateZoom_ZoomInButtonLabel {
            get {
                return ResourceManager.GetString("TrussImage_MemberPlateZoom_ZoomInButtonLabel", resourceCulture);
            }
        }
        
        public static string TrussImage_MemberPlateZoom_ZoomLabel {
            get {
                return ResourceManager.GetString("TrussImage_MemberPlateZoom_ZoomLabel", resourceCulture);
            }
        }
        
        public static string TrussImage_MemberPlateZoom_ZoomOutButtonLabel {
            get {
                return ResourceManager.GetString("TrussImage_MemberPlateZoom_ZoomOutButtonLabel", resourceCulture);
            }
        }
        
        public static string UnitCostDescriptionName {
            get {
                return ResourceManager.GetString("UnitCostDescriptionName", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_Each {
            get {
                return ResourceManager.GetString("UnitOfMeasure_Each", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_PerHour {
            get {
                return ResourceManager.GetString("UnitOfMeasure_PerHour", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_PerOccurrence {
            get {
                return ResourceManager.GetString("UnitOfMeasure_PerOccurrence", resourceCulture);
            }
        }
        
        public static string UnscheduledEntity_FromArchivedPurgedOTCannotBeScheduled {
            get {
                return ResourceManager.GetString("UnscheduledEntity_FromArchivedPurgedOTCannotBeScheduled", resourceCulture);
            }
        }
        
        public static string UpdateAttachmentPath_ErrorUpdatingPath {
            get {
                return ResourceManager.GetString("UpdateAttachmentPath_ErrorUpdatingPath", resourceCulture);
            }
        }
        
        public static string UpdateAttachmentPath_ProgressDialogTitle {
            get {
                return ResourceManager.GetString("UpdateAttachmentPath_ProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string UpdateAttachmentPath_UpdateProblemsMessage {
            get {
                return ResourceManager.GetString("UpdateAttachmentPath_UpdateProblemsMessage", resourceCulture);
            }
        }
        
        public static string UpdatePath_ErrorMovingFiles {
            get {
                return ResourceManager.GetString("UpdatePath_ErrorMovingFiles", resourceCulture);
            }
        }
        
        public static string UpdatePath_ProgressDialogStatusTextSingle {
            get {
                return ResourceManager.GetString("UpdatePath_ProgressDialogStatusTextSingle", resourceCulture);
            }
        }
        
        public static string UpdateStructureExportPath_NewDirectoryExistsMessage {
            get {
                return ResourceManager.GetString("UpdateStructureExportPath_NewDirectoryExistsMessage", resourceCulture);
            }
        }
        
        public static string UpdateStructureExportPath_ProgressDialogStatusTextMulti {
            get {
                return ResourceManager.GetString("UpdateStructureExportPath_ProgressDialogStatusTextMulti", resourceCulture);
            }
        }
        
        public static string UpdateStructureExportPath_ProgressDialogTitle {
            get {
                return ResourceManager.GetString("UpdateStructureExportPath_ProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string UpdateStructurePath_ErrorSavingChanges {
            get {
                return ResourceManager.GetString("UpdateStructurePath_ErrorSavingChanges", resourceCulture);
            }
        }
        
        public static string UpdateStructurePath_UpdateProblemsMessage {
            get {
                return ResourceManager.GetString("UpdateStructurePath_UpdateProblemsMessage", resourceCulture);
            }
        }
        
        public static string UpdateTruss_ProgressDialogStatusText {
            get {
                return ResourceManager.GetString("UpdateTruss_ProgressDialogStatusText", resourceCulture);
            }
        }
        
        public static string UpdateTruss_ProgressDialogWindowFinalize {
            get {
                return ResourceManager.GetString("UpdateTruss_ProgressDialogWindowFinalize", resourceCulture);
            }
        }
        
        public static string UpdateTruss_ProgressDialogWindowTitle {
            get {
                return ResourceManager.GetString("UpdateTruss_ProgressDialogWindowTitle", resourceCulture);
            }
        }
        
        public static string UpdatingTrackingPoints {
            get {
                return ResourceManager.GetString("UpdatingTrackingPoints", resourceCulture);
            }
        }
        
        public static string WallFabricationType_FieldFramed {
            get {
                return ResourceManager.GetString("WallFabricationType_FieldFramed", resourceCulture);
            }
        }
        
        public static string WallFabricationType_Panelized {
            get {
                return ResourceManager.GetString("WallFabricationType_Panelized", resourceCulture);
            }
        }
        
        public static string WallFabricationType_Solid {
            get {
                return ResourceManager.GetString("WallFabricationType_Solid", resourceCulture);
            }
        }
        
        public static string WallPanel_Solid {
            get {
                return ResourceManager.GetString("WallPanel_Solid", resourceCulture);
            }
        }
        
        public static string WallPanelLocation_Exterior {
            get {
                return ResourceManager.GetString("WallPanelLocation_Exterior", resourceCulture);
            }
        }
        
        public static string WallPanelLocation_Interior {
            get {
                return ResourceManager.GetString("WallPanelLocation_Interior", resourceCulture);
            }
        }
        
        public static string WallType_Solid {
            get {
                return ResourceManager.GetString("WallType_Solid", resourceCulture);
            }
        }
        
        public static string WallType_Wood {
            get {
                return ResourceManager.GetString("WallType_Wood", resourceCulture);
            }
        }
        
        public static string WorkStation_ItemUpdateError {
            get {
                return ResourceManager.GetString("WorkStation_ItemUpdateError", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YesNoCalculationType_No {
            get {
                return ResourceManager.GetString("YesNoCalculationType_No", resourceCulture);
            }
        }
        
        public static string YesNoCalculationType_Yes {
            get {
                return ResourceManager.GetString("YesNoCalculationType_Yes", resourceCulture);
            }
        }
        
        public static string ArchiveRestore_CannotRestore_NotArchived {
            get {
                return ResourceManager.GetString("ArchiveRestore_CannotRestore_NotArchived", resourceCulture);
            }
        }
        
        public static string ArchiveRestore_InvalidOTStatus {
            get {
                return ResourceManager.GetString("ArchiveRestore_InvalidOTStatus", resourceCulture);
            }
        }
        
        public static string NumberingSystem_NoSequentialNumberWarning {
            get {
                return ResourceManager.GetString("NumberingSystem_NoSequentialNumberWarning", resourceCulture);
            }
        }
    }
}
