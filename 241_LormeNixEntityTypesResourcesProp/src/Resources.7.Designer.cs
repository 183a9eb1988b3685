namespace LormeNix.EntityTypes.Resources.Properties {
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UC_Unknown {
            get {
                return ResourceManager.GetString("UC_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UC_Wall {
            get {
                return ResourceManager.GetString("UC_Wall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_DBNotFoundException {
            get {
                return ResourceManager.GetString("UI_DBNotFoundException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_EditorWaitingMessage {
            get {
                return ResourceManager.GetString("UI_EditorWaitingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_EntityTypeToolTip_MemberNames {
            get {
                return ResourceManager.GetString("UI_EntityTypeToolTip_MemberNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidGroupNameReason_FailedLength {
            get {
                return ResourceManager.GetString("UI_InvalidGroupNameReason_FailedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidGroupNameReason_FailedRegex {
            get {
                return ResourceManager.GetString("UI_InvalidGroupNameReason_FailedRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidGroupNameReason_FailedUnique {
            get {
                return ResourceManager.GetString("UI_InvalidGroupNameReason_FailedUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidGroupNameReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidGroupNameReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidMemberTypeNameReason_FailedLength {
            get {
                return ResourceManager.GetString("UI_InvalidMemberTypeNameReason_FailedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidMemberTypeNameReason_FailedRegex {
            get {
                return ResourceManager.GetString("UI_InvalidMemberTypeNameReason_FailedRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidMemberTypeNameReason_FailedUnique {
            get {
                return ResourceManager.GetString("UI_InvalidMemberTypeNameReason_FailedUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidMemberTypeNameReason_InvalidIndex {
            get {
                return ResourceManager.GetString("UI_InvalidMemberTypeNameReason_InvalidIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidMemberTypeNameReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidMemberTypeNameReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidPassword {
            get {
                return ResourceManager.GetString("UI_InvalidPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsEntityTypeNameLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsEntityTypeNameLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsEntityTypeNameLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsEntityTypeNameLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsGroupNameLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsGroupNameLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsGroupNameLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsGroupNameLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsMemberTypeNameLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsMemberTypeNameLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsMemberTypeNameLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsMemberTypeNameLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_CannotConvertToLength {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_CannotConvertToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_CannotConvertToLength {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_CannotConvertToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_CannotConvertToLength {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_CannotConvertToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSubGroupNameLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSubGroupNameLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsSubGroupNameLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsSubGroupNameLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_CannotConvertToLength {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_CannotConvertToLength" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_CannotConvertToLength {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_CannotConvertToLength" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_OutsideLimits {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_OutsideLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSubGroupNameReason_FailedLength {
            get {
                return ResourceManager.GetString("UI_InvalidSubGroupNameReason_FailedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSubGroupNameReason_FailedRegex {
            get {
                return ResourceManager.GetString("UI_InvalidSubGroupNameReason_FailedRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSubGroupNameReason_FailedUnique {
            get {
                return ResourceManager.GetString("UI_InvalidSubGroupNameReason_FailedUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidSubGroupNameReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidSubGroupNameReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidTypeNameReason_FailedLength {
            get {
                return ResourceManager.GetString("UI_InvalidTypeNameReason_FailedLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidTypeNameReason_FailedRegex {
            get {
                return ResourceManager.GetString("UI_InvalidTypeNameReason_FailedRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidTypeNameReason_FailedUnique {
            get {
                return ResourceManager.GetString("UI_InvalidTypeNameReason_FailedUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_InvalidTypeNameReason_Passed {
            get {
                return ResourceManager.GetString("UI_InvalidTypeNameReason_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_MemberTypeName_None {
            get {
                return ResourceManager.GetString("UI_MemberTypeName_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_NoSuitableTypeEditors {
            get {
                return ResourceManager.GetString("UI_NoSuitableTypeEditors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_SubGroupToolTip_MemberNames {
            get {
                return ResourceManager.GetString("UI_SubGroupToolTip_MemberNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_ValidGroupNameRegex {
            get {
                return ResourceManager.GetString("UI_ValidGroupNameRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_ValidMemberTypeNameRegex {
            get {
                return ResourceManager.GetString("UI_ValidMemberTypeNameRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_ValidSubGroupNameRegex {
            get {
                return ResourceManager.GetString("UI_ValidSubGroupNameRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UI_ValidTypeNameRegex {
            get {
                return ResourceManager.GetString("UI_ValidTypeNameRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnknownUsage {
            get {
                object obj = ResourceManager.GetObject("UnknownUsage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnknownUsageSubGroup {
            get {
                object obj = ResourceManager.GetObject("UnknownUsageSubGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Valley_16x16 {
            get {
                object obj = ResourceManager.GetObject("Valley_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Valley_24x24 {
            get {
                object obj = ResourceManager.GetObject("Valley_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VergeSprocket_16x16 {
            get {
                object obj = ResourceManager.GetObject("VergeSprocket_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VergeSprocket_24x24 {
            get {
                object obj = ResourceManager.GetObject("VergeSprocket_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VertWeb {
            get {
                object obj = ResourceManager.GetObject("VertWeb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap WallPlate {
            get {
                object obj = ResourceManager.GetObject("WallPlate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap WallUsage {
            get {
                object obj = ResourceManager.GetObject("WallUsage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap WallUsageSubGroup {
            get {
                object obj = ResourceManager.GetObject("WallUsageSubGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WCT_NotAWall {
            get {
                return ResourceManager.GetString("WCT_NotAWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WCT_SolidWall {
            get {
                return ResourceManager.GetString("WCT_SolidWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WCT_WoodWall {
            get {
                return ResourceManager.GetString("WCT_WoodWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Web {
            get {
                object obj = ResourceManager.GetObject("Web", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Wedge {
            get {
                object obj = ResourceManager.GetObject("Wedge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WLT_External {
            get {
                return ResourceManager.GetString("WLT_External", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WLT_Internal {
            get {
                return ResourceManager.GetString("WLT_Internal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WLT_NotAWall {
            get {
                return ResourceManager.GetString("WLT_NotAWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WST_LoadBearing {
            get {
                return ResourceManager.GetString("WST_LoadBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WST_NonLoadBearing {
            get {
                return ResourceManager.GetString("WST_NonLoadBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WST_NotAWall {
            get {
                return ResourceManager.GetString("WST_NotAWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_BasicWallTypeData {
            get {
                return ResourceManager.GetString("WTD_BasicWallTypeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_BottomPlateData {
            get {
                return ResourceManager.GetString("WTD_BottomPlateData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_Construction {
            get {
                return ResourceManager.GetString("WTD_Construction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_EndPoint {
            get {
                return ResourceManager.GetString("WTD_EndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_IsWall {
            get {
                return ResourceManager.GetString("WTD_IsWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_Location {
            get {
                return ResourceManager.GetString("WTD_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_Pitch {
            get {
                return ResourceManager.GetString("WTD_Pitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_StartPoint {
            get {
                return ResourceManager.GetString("WTD_StartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_SupportType {
            get {
                return ResourceManager.GetString("WTD_SupportType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WTD_TopPlateData {
            get {
                return ResourceManager.GetString("WTD_TopPlateData", resourceCulture);
            }
        }
    }
}
