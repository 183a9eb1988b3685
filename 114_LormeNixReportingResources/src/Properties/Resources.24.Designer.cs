namespace LormeNix.Reporting.Resources.Properties {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        internal static string OptionsWindow_Composer_AboutPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Composer_AboutPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Popular.
        /// </summary>
        internal static string OptionsWindow_Composer_PopularPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Composer_PopularPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure.
        /// </summary>
        internal static string OptionsWindow_ConfigurePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_ConfigurePageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customize.
        /// </summary>
        internal static string OptionsWindow_CustomizePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_CustomizePageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        internal static string OptionsWindow_Designer_AboutPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Designer_AboutPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure.
        /// </summary>
        internal static string OptionsWindow_Designer_ConfigurePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Designer_ConfigurePageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customize.
        /// </summary>
        internal static string OptionsWindow_Designer_CustomizePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Designer_CustomizePageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Popular.
        /// </summary>
        internal static string OptionsWindow_Designer_PopularPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Designer_PopularPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System.
        /// </summary>
        internal static string OptionsWindow_Designer_SystemPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Designer_SystemPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media Size.
        /// </summary>
        internal static string OptionsWindow_MediaSizePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_MediaSizePageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Popular.
        /// </summary>
        internal static string OptionsWindow_PopularPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_PopularPageHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collation Group.
        /// </summary>
        internal static string OtherNode_CollationGroup {
            get {
                return ResourceManager.GetString("OtherNode_CollationGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fall Through Choice.
        /// </summary>
        internal static string OtherNode_FallThroughChoice {
            get {
                return ResourceManager.GetString("OtherNode_FallThroughChoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fall Through Sieve.
        /// </summary>
        internal static string OtherNode_FallThroughSieve {
            get {
                return ResourceManager.GetString("OtherNode_FallThroughSieve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include File.
        /// </summary>
        internal static string OtherNode_IncludeFile {
            get {
                return ResourceManager.GetString("OtherNode_IncludeFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing Command.
        /// </summary>
        internal static string OtherNode_ProcessingCommand {
            get {
                return ResourceManager.GetString("OtherNode_ProcessingCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Output Report Set.
        /// </summary>
        internal static string OutputLogicalPrinter_Delete_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Delete_BrokenRulesHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Output Report Set?.
        /// </summary>
        internal static string OutputLogicalPrinter_Delete_Confirmation {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Delete_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer description must not be more than 255 characters.
        /// </summary>
        internal static string OutputLogicalPrinter_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Description_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to length must not be less than one character.
        /// </summary>
        internal static string OutputLogicalPrinter_Name_Length {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Name_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer name must be unique.
        /// </summary>
        internal static string OutputLogicalPrinter_Name_NotUnique {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Name_NotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer name must not be more than 255 characters.
        /// </summary>
        internal static string OutputLogicalPrinter_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Name_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Name is a required field.
        /// </summary>
        internal static string OutputLogicalPrinter_Name_RequiredField {
            get {
                return ResourceManager.GetString("OutputLogicalPrinter_Name_RequiredField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output device name blank.
        /// </summary>
        internal static string OutputLogicalPrinterMapping_Blank {
            get {
                return ResourceManager.GetString("OutputLogicalPrinterMapping_Blank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output device does not exist on this computer.
        /// </summary>
        internal static string OutputLogicalPrinterMapping_NotExists {
            get {
                return ResourceManager.GetString("OutputLogicalPrinterMapping_NotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Output Report.
        /// </summary>
        internal static string OutputLogicalProgram_Delete_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Delete_BrokenRulesHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Output Report?.
        /// </summary>
        internal static string OutputLogicalProgram_Delete_Confirmation {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Delete_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete this Output Report as it is used by the following settings.
        /// </summary>
        internal static string OutputLogicalProgram_Delete_UsedByManagementError {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Delete_UsedByManagementError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output report description must not be more than 255 characters.
        /// </summary>
        internal static string OutputLogicalProgram_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Description_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output report name must be unique.
        /// </summary>
        internal static string OutputLogicalProgram_Name_NotUnique {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Name_NotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output report name must not be more than 255 characters.
        /// </summary>
        internal static string OutputLogicalProgram_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Name_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Report Name is a required field.
        /// </summary>
        internal static string OutputLogicalProgram_Name_Required {
            get {
                return ResourceManager.GetString("OutputLogicalProgram_Name_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program name blank.
        /// </summary>
        internal static string OutputLogicalProgramMapping_Blank {
            get {
                return ResourceManager.GetString("OutputLogicalProgramMapping_Blank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program does not exist.
        /// </summary>
        internal static string OutputLogicalProgramMapping_NotExists {
            get {
                return ResourceManager.GetString("OutputLogicalProgramMapping_NotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As Attachment.
        /// </summary>
        internal static string OutputReport_EmailTargetConfiguration_AsAttachment_Title {
            get {
                return ResourceManager.GetString("OutputReport_EmailTargetConfiguration_AsAttachment_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As Body.
        /// </summary>
        internal static string OutputReport_EmailTargetConfiguration_AsBody_Title {
            get {
                return ResourceManager.GetString("OutputReport_EmailTargetConfiguration_AsBody_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Output Settings.
        /// </summary>
        internal static string OutputScheme_AddNew_Title {
            get {
                return ResourceManager.GetString("OutputScheme_AddNew_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Output Settings?.
        /// </summary>
        internal static string OutputScheme_Delete_Confirm {
            get {
                return ResourceManager.GetString("OutputScheme_Delete_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings description must not be more than 255 characters.
        /// </summary>
        internal static string OutputScheme_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputScheme_Description_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details Output Settings.
        /// </summary>
        internal static string OutputScheme_Details_Title {
            get {
                return ResourceManager.GetString("OutputScheme_Details_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Output Settings.
        /// </summary>
        internal static string OutputScheme_Edit_Title {
            get {
                return ResourceManager.GetString("OutputScheme_Edit_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This delivery method is not available as no email service has been defined.
        ///
        ///For more information contact your administrator.
        /// </summary>
        internal static string OutputScheme_EmailAttachButNoEmailDefinition {
            get {
                return ResourceManager.GetString("OutputScheme_EmailAttachButNoEmailDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to length must not be less than one character.
        /// </summary>
        internal static string OutputScheme_Name_Length {
            get {
                return ResourceManager.GetString("OutputScheme_Name_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings name must be unique.
        /// </summary>
        internal static string OutputScheme_Name_NotUnique {
            get {
                return ResourceManager.GetString("OutputScheme_Name_NotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings name must not be more than 255 characters.
        /// </summary>
        internal static string OutputScheme_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputScheme_Name_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Settings Name is a required field.
        /// </summary>
        internal static string OutputScheme_Name_Required {
            get {
                return ResourceManager.GetString("OutputScheme_Name_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Settings Name is a required field.
        /// </summary>
        internal static string OutputScheme_Name_RequiredField {
            get {
                return ResourceManager.GetString("OutputScheme_Name_RequiredField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings is not in any category..
        /// </summary>
        internal static string OutputScheme_NotInAnyCategory {
            get {
                return ResourceManager.GetString("OutputScheme_NotInAnyCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings is not in the category &apos;{0}&apos;.
        /// </summary>
        internal static string OutputScheme_NotInCategory_Format {
            get {
                return ResourceManager.GetString("OutputScheme_NotInCategory_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please add at least one Output Report.
        /// </summary>
        internal static string OutputScheme_OutputReportsMustHaveOneReport {
            get {
                return ResourceManager.GetString("OutputScheme_OutputReportsMustHaveOneReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (Copy).
        /// </summary>
        internal static string OutputScheme_SaveAsName_Copy {
            get {
                return ResourceManager.GetString("OutputScheme_SaveAsName_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output settings may not have the same name as another library..
        /// </summary>
        internal static string OutputSchemeConfigurationViewModel_WrapperSchemeNameChanged {
            get {
                return ResourceManager.GetString("OutputSchemeConfigurationViewModel_WrapperSchemeNameChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A background process, {0}, is still busy.  Please cancel this process and try again once it has completed..
        /// </summary>
        internal static string OutputSchemeDeliveryHelper_BackgroundProcessBusy {
            get {
                return ResourceManager.GetString("OutputSchemeDeliveryHelper_BackgroundProcessBusy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while the Delivery Service is configured..
        /// </summary>
        internal static string OutputSchemeDeliveryHelper_ConfigureDeliveryService_Progress {
            get {
                return ResourceManager.GetString("OutputSchemeDeliveryHelper_ConfigureDeliveryService_Progress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while the Delivery Service is started..
        /// </summary>
        internal static string OutputSchemeDeliveryHelper_StartDeliveryService_Progress {
            get {
                return ResourceManager.GetString("OutputSchemeDeliveryHelper_StartDeliveryService_Progress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while the Queue Manager is started..
        /// </summary>
        internal static string OutputSchemeDeliveryHelper_StartingQueueManager_Progress {
            get {
                return ResourceManager.GetString("OutputSchemeDeliveryHelper_StartingQueueManager_Progress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email As Attachment.
        /// </summary>
        internal static string OutputTargetType_EmailAsAttachment {
            get {
                return ResourceManager.GetString("OutputTargetType_EmailAsAttachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email As Body.
        /// </summary>
        internal static string OutputTargetType_EmailAsBody {
            get {
                return ResourceManager.GetString("OutputTargetType_EmailAsBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string OutputTargetType_File {
            get {
                return ResourceManager.GetString("OutputTargetType_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inherit from output report.
        /// </summary>
        internal static string OutputTargetType_Inherit {
            get {
                return ResourceManager.GetString("OutputTargetType_Inherit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer.
        /// </summary>
        internal static string OutputTargetType_Printer {
            get {
                return ResourceManager.GetString("OutputTargetType_Printer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Output Task.
        /// </summary>
        internal static string OutputTask_AddNew_Title {
            get {
                return ResourceManager.GetString("OutputTask_AddNew_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Output Task?.
        /// </summary>
        internal static string OutputTask_Delete_Confirm {
            get {
                return ResourceManager.GetString("OutputTask_Delete_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Output Task?.
        /// </summary>
        internal static string OutputTask_DeleteConfirmation {
            get {
                return ResourceManager.GetString("OutputTask_DeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Task description must not be more than 255 characters.
        /// </summary>
        internal static string OutputTask_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputTask_Description_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Output Task.
        /// </summary>
        internal static string OutputTask_Edit_Title {
            get {
                return ResourceManager.GetString("OutputTask_Edit_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name must not be more than 255 characters.
        /// </summary>
        internal static string OutputTask_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("OutputTask_Name_OverMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Task Name is a required field.
        /// </summary>
        internal static string OutputTask_NameIsRequired {
            get {
                return ResourceManager.GetString("OutputTask_NameIsRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the task must be unique.
        /// </summary>
        internal static string OutputTask_NameMustBeUnique {
            get {
                return ResourceManager.GetString("OutputTask_NameMustBeUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name is required..
        /// </summary>
        internal static string OutputTask_NameRequired {
            get {
                return ResourceManager.GetString("OutputTask_NameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Task Gallery specified.
        /// </summary>
        internal static string OutputTask_NoTaskGallerySpecified {
            get {
                return ResourceManager.GetString("OutputTask_NoTaskGallerySpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Output Task specified.
        /// </summary>
        internal static string OutputTask_NoWrappedItemSpecified {
            get {
                return ResourceManager.GetString("OutputTask_NoWrappedItemSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Error.
        /// </summary>
        internal static string OutputTask_SaveError_Title {
            get {
                return ResourceManager.GetString("OutputTask_SaveError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string OutputTask_SelectOutputTask_Cancel {
            get {
                return ResourceManager.GetString("OutputTask_SelectOutputTask_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string OutputTask_SelectOutputTask_Close {
            get {
                return ResourceManager.GetString("OutputTask_SelectOutputTask_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit....
        /// </summary>
        internal static string OutputTask_SelectOutputTask_Edit {
            get {
                return ResourceManager.GetString("OutputTask_SelectOutputTask_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}....
        /// </summary>
        internal static string OutputTask_SelectOutputTask_Perform {
            get {
                return ResourceManager.GetString("OutputTask_SelectOutputTask_Perform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Created Task Galleries.
        /// </summary>
        internal static string OutputTaskGalleries_PrivateGalleriesTitle {
            get {
                return ResourceManager.GetString("OutputTaskGalleries_PrivateGalleriesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Public Task Galleries.
        /// </summary>
        internal static string OutputTaskGalleries_PublicGalleriesTitle {
            get {
                return ResourceManager.GetString("OutputTaskGalleries_PublicGalleriesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this Task Gallery?.
        /// </summary>
        internal static string OutputTaskGallery_DeleteConfirmation {
            get {
                return ResourceManager.GetString("OutputTaskGallery_DeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete a Task Gallery that is populated.
        ///Remove the {0} Output Task(s) from the selected Task Gallery and then try again..
        /// </summary>
        internal static string OutputTaskGallery_DeletingPopulatedGalleryErrorFormat {
            get {
                return ResourceManager.GetString("OutputTaskGallery_DeletingPopulatedGalleryErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        internal static string PackageImport_BrokenRuleHeading {
            get {
                return ResourceManager.GetString("PackageImport_BrokenRuleHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Report Settings.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_OutputReportSettings {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_OutputReportSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Settings.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_ReportSettings {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_ReportSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Settings.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_SchemeSettings {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_SchemeSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block Translation.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_UnknownBlockTranslation {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_UnknownBlockTranslation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facility.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_UnknownFacility {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_UnknownFacility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating Company.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_UnknownOperatingCompany {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_UnknownOperatingCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Translation.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_UnknownReportTranslation {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_UnknownReportTranslation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        internal static string PackageTreeHelper_DisplayName_UnknownUser {
            get {
                return ResourceManager.GetString("PackageTreeHelper_DisplayName_UnknownUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The command returned an error condition.  Command: &apos;{0}&apos; Arguments: &apos;{1}&apos;.
        /// </summary>
        internal static string PageProcessing_CommandFailed {
            get {
                return ResourceManager.GetString("PageProcessing_CommandFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Pages.
        /// </summary>
        internal static string PageRangeSelection_AllPages {
            get {
                return ResourceManager.GetString("PageRangeSelection_AllPages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print all the pages in the document.
        /// </summary>
        internal static string PageRangeSelection_AllPages_Description {
            get {
                return ResourceManager.GetString("PageRangeSelection_AllPages_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Pages.
        /// </summary>
        internal static string PageRangeSelection_UserPages {
            get {
                return ResourceManager.GetString("PageRangeSelection_UserPages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reprint the pages indicated.
        /// </summary>
        internal static string PageRangeSelection_UserPages_Description {
            get {
                return ResourceManager.GetString("PageRangeSelection_UserPages_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page {0}.
        /// </summary>
        internal static string PageThumbnail_MultiplePagesSequenceFormat {
            get {
                return ResourceManager.GetString("PageThumbnail_MultiplePagesSequenceFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string PanelOpeningPoint_All {
            get {
                return ResourceManager.GetString("PanelOpeningPoint_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Bottom-most.
        /// </summary>
        internal static string PanelOpeningPoint_BottomMost {
            get {
                return ResourceManager.GetString("PanelOpeningPoint_BottomMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Left-most.
        /// </summary>
        internal static string PanelOpeningPoint_LeftMost {
            get {
                return ResourceManager.GetString("PanelOpeningPoint_LeftMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Right-most.
        /// </summary>
        internal static string PanelOpeningPoint_RightMost {
            get {
                return ResourceManager.GetString("PanelOpeningPoint_RightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Top-most.
        /// </summary>
        internal static string PanelOpeningPoint_TopMost {
            get {
                return ResourceManager.GetString("PanelOpeningPoint_TopMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Bottom-most opening.
        /// </summary>
        internal static string PanelPoint_BottomMost {
            get {
                return ResourceManager.GetString("PanelPoint_BottomMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Left- and Right-most openings.
        /// </summary>
        internal static string PanelPoint_LeftAndRightMost {
            get {
                return ResourceManager.GetString("PanelPoint_LeftAndRightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Left-most opening.
        /// </summary>
        internal static string PanelPoint_LeftMost {
            get {
                return ResourceManager.GetString("PanelPoint_LeftMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Mid-opening.
        /// </summary>
        internal static string PanelPoint_MidPoint {
            get {
                return ResourceManager.GetString("PanelPoint_MidPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Right-most opening.
        /// </summary>
        internal static string PanelPoint_RightMost {
            get {
                return ResourceManager.GetString("PanelPoint_RightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Top-most opening.
        /// </summary>
        internal static string PanelPoint_TopMost {
            get {
                return ResourceManager.GetString("PanelPoint_TopMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to is required.
        /// </summary>
        internal static string ParameterValue_Is_Required {
            get {
                return ResourceManager.GetString("ParameterValue_Is_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof report &apos;{0}&apos; refers to Data Sets {1}.  Data Sets {1} will not be imported..
        /// </summary>
        internal static string PasteDataSet_DataSetsUserMessageFormat {
            get {
                return ResourceManager.GetString("PasteDataSet_DataSetsUserMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report &apos;{0}&apos; refers to Data Set &apos;{1}&apos;, which does not exist in project &apos;{2}&apos;.  We recommend that you first upgrade your project to the latest version, and then use this wizard to update reports to use missing Data Sets.  
        ///
        ///Would you like to update these reports to use Data Sets already in the project &apos;{2}&apos;?  Reports for which you do not replace these missing Data Sets will be pasted but will not refresh properly..
        /// </summary>
        internal static string PasteDataSet_DataSetUserMessageFormat {
            get {
                return ResourceManager.GetString("PasteDataSet_DataSetUserMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A DataSet with name &apos;{0}&apos; was not found in the context.  The report &apos;{1}&apos; will not render correctly..
        /// </summary>
        internal static string PasteDataSet_NameRemovedFormat {
            get {
                return ResourceManager.GetString("PasteDataSet_NameRemovedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown DataRegion name &apos;{0}&apos;. This is likely from configuration data created with an older release..
        /// </summary>
        internal static string PasteDataSet_Unknown_DataRegionName {
            get {
                return ResourceManager.GetString("PasteDataSet_Unknown_DataRegionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dash.
        /// </summary>
        internal static string PenType_Dash {
            get {
                return ResourceManager.GetString("PenType_Dash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dash Dot.
        /// </summary>
        internal static string PenType_DashDot {
            get {
                return ResourceManager.GetString("PenType_DashDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dash Dot Dot.
        /// </summary>
        internal static string PenType_DashDotDot {
            get {
                return ResourceManager.GetString("PenType_DashDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dot.
        /// </summary>
        internal static string PenType_Dot {
            get {
                return ResourceManager.GetString("PenType_Dot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null.
        /// </summary>
        internal static string PenType_Null {
            get {
                return ResourceManager.GetString("PenType_Null", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Dash.
        /// </summary>
        internal static string PenType_OpenDash {
            get {
                return ResourceManager.GetString("PenType_OpenDash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid.
        /// </summary>
        internal static string PenType_Solid {
            get {
                return ResourceManager.GetString("PenType_Solid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        internal static string PitchBreakPointSelection_Auto {
            get {
                return ResourceManager.GetString("PitchBreakPointSelection_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both Sides.
        /// </summary>
        internal static string PitchBreakPointSelection_BothSides {
            get {
                return ResourceManager.GetString("PitchBreakPointSelection_BothSides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left of Apex.
        /// </summary>
        internal static string PitchBreakPointSelection_LeftOfApex {
            get {
                return ResourceManager.GetString("PitchBreakPointSelection_LeftOfApex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right of Apex.
        /// </summary>
        internal static string PitchBreakPointSelection_RightOfApex {
            get {
                return ResourceManager.GetString("PitchBreakPointSelection_RightOfApex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        internal static string PlanPointFocus_Bottom {
            get {
                return ResourceManager.GetString("PlanPointFocus_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        internal static string PlanPointFocus_Top {
            get {
                return ResourceManager.GetString("PlanPointFocus_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        internal static string PlateLabelLayoutMode_Auto {
            get {
                return ResourceManager.GetString("PlateLabelLayoutMode_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compact.
        /// </summary>
        internal static string PlateLabelLayoutMode_Compact {
            get {
                return ResourceManager.GetString("PlateLabelLayoutMode_Compact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        internal static string PlateLabelLayoutMode_Normal {
            get {
                return ResourceManager.GetString("PlateLabelLayoutMode_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slashes.
        /// </summary>
        internal static string PlateOrientationStyle_Slashes {
            get {
                return ResourceManager.GetString("PlateOrientationStyle_Slashes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stars.
        /// </summary>
        internal static string PlateOrientationStyle_Stars {
            get {
                return ResourceManager.GetString("PlateOrientationStyle_Stars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crossed Circle (Ø).
        /// </summary>
        internal static string PlateReferenceSymbol_CrossedCircle {
            get {
                return ResourceManager.GetString("PlateReferenceSymbol_CrossedCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dot.
        /// </summary>
        internal static string PlateReferenceSymbol_Dot {
            get {
                return ResourceManager.GetString("PlateReferenceSymbol_Dot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string PlateReferenceSymbol_None {
            get {
                return ResourceManager.GetString("PlateReferenceSymbol_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saltire.
        /// </summary>
        internal static string PlateReferenceSymbol_Saltire {
            get {
                return ResourceManager.GetString("PlateReferenceSymbol_Saltire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The bottom-most edge of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_BottomMostOnly {
            get {
                return ResourceManager.GetString("PlywoodPoint_BottomMostOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both the left-most and right-most edges of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_LeftAndRightMost {
            get {
                return ResourceManager.GetString("PlywoodPoint_LeftAndRightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The left-most edge of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_LeftMostOnly {
            get {
                return ResourceManager.GetString("PlywoodPoint_LeftMostOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right-most edge of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_RightMostOnly {
            get {
                return ResourceManager.GetString("PlywoodPoint_RightMostOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both the left- and right-most edges of the bottom ply and the right-most edge of the top ply of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_TopAndBottomMost {
            get {
                return ResourceManager.GetString("PlywoodPoint_TopAndBottomMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The topmost edge of the plywood must be specified.
        /// </summary>
        internal static string PlywoodPoint_TopMostOnly {
            get {
                return ResourceManager.GetString("PlywoodPoint_TopMostOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Furthest Left.
        /// </summary>
        internal static string PointPosition_FurthestLeft {
            get {
                return ResourceManager.GetString("PointPosition_FurthestLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Furthest Right.
        /// </summary>
        internal static string PointPosition_FurthestRight {
            get {
                return ResourceManager.GetString("PointPosition_FurthestRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Furthest from Apex.
        /// </summary>
        internal static string PosiBlockPoint_FurthestFromApex {
            get {
                return ResourceManager.GetString("PosiBlockPoint_FurthestFromApex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left-most.
        /// </summary>
        internal static string PosiBlockPoint_LeftMost {
            get {
                return ResourceManager.GetString("PosiBlockPoint_LeftMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mid-point.
        /// </summary>
        internal static string PosiBlockPoint_MidPoint {
            get {
                return ResourceManager.GetString("PosiBlockPoint_MidPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nearest to Apex.
        /// </summary>
        internal static string PosiBlockPoint_NearestToApex {
            get {
                return ResourceManager.GetString("PosiBlockPoint_NearestToApex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right-most.
        /// </summary>
        internal static string PosiBlockPoint_RightMost {
            get {
                return ResourceManager.GetString("PosiBlockPoint_RightMost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom.
        /// </summary>
        internal static string PosiPoints_Bottom {
            get {
                return ResourceManager.GetString("PosiPoints_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left.
        /// </summary>
        internal static string PosiPoints_Left {
            get {
                return ResourceManager.GetString("PosiPoints_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top.
        /// </summary>
        internal static string PosiPoints_Top {
            get {
                return ResourceManager.GetString("PosiPoints_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-calculated value name must not be blank.
        /// </summary>
        internal static string PrecalculatedValuesViewModel_NameBlank {
            get {
                return ResourceManager.GetString("PrecalculatedValuesViewModel_NameBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No {0} selected.
        /// </summary>
        internal static string PrerequisiteCommand_NoCommandOption {
            get {
                return ResourceManager.GetString("PrerequisiteCommand_NoCommandOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No {0} Found.
        /// </summary>
        internal static string PrerequisiteCommand_NoCommandsAvailable {
            get {
                return ResourceManager.GetString("PrerequisiteCommand_NoCommandsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prerequisite Command.
        /// </summary>
        internal static string PrerequisiteCommandSettings_DisplayName {
            get {
                return ResourceManager.GetString("PrerequisiteCommandSettings_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prerequisite Commands.
        /// </summary>
        internal static string PrerequisiteCommandSettings_GroupType {
            get {
                return ResourceManager.GetString("PrerequisiteCommandSettings_GroupType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary context must be loaded before it can be used..
        /// </summary>
        internal static string PrimaryContextManager_NotLoaded {
            get {
                return ResourceManager.GetString("PrimaryContextManager_NotLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary context type is required when Preview Mode is enabled.
        /// </summary>
        internal static string PrimaryContextType_ErrorMessage_Required {
            get {
                return ResourceManager.GetString("PrimaryContextType_ErrorMessage_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _OK.
        /// </summary>
        internal static string PrintDialog_OKButton {
            get {
                return ResourceManager.GetString("PrintDialog_OKButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string PrintDialog_Title {
            get {
                return ResourceManager.GetString("PrintDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate name not allowed.
        /// </summary>
        internal static string PrinterMediaSizeAdjustmentMode_DuplicateName {
            get {
                return ResourceManager.GetString("PrinterMediaSizeAdjustmentMode_DuplicateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name must be filled.
        /// </summary>
        internal static string PrinterMediaSizeAdjustmentMode_NameBlank {
            get {
                return ResourceManager.GetString("PrinterMediaSizeAdjustmentMode_NameBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The printer &apos;{0}&apos; is no longer available..
        /// </summary>
        internal static string PrinterSelection_MissingSelectionErrorFormat {
            get {
                return ResourceManager.GetString("PrinterSelection_MissingSelectionErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document will be printed to the indicated printer..
        /// </summary>
        internal static string PrinterSelection_SchemeDescription {
            get {
                return ResourceManager.GetString("PrinterSelection_SchemeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Printer containing Logical Printer &apos;{0}&apos; must be mapped to a physical printer..
        /// </summary>
        internal static string PrinterTargetConfiguration_LogicalPrinterMustBeMapped {
            get {
                return ResourceManager.GetString("PrinterTargetConfiguration_LogicalPrinterMustBeMapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Printer containing Logical Printer &apos;{0}&apos; must be mapped to a physical printer..
        /// </summary>
        internal static string PrinterTargetConfiguration_LogicalPrinterMustBeSpecified {
            get {
                return ResourceManager.GetString("PrinterTargetConfiguration_LogicalPrinterMustBeSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Printer rereferencing Printer ID policy &lt;{0}:{1}&gt; does not specify Printer Name pattern..
        /// </summary>
        internal static string PrinterTargetConfiguration_PrinterNamePatternMustBeSpecified {
            get {
                return ResourceManager.GetString("PrinterTargetConfiguration_PrinterNamePatternMustBeSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Busy.
        /// </summary>
        internal static string PrintQueueStatus_Busy {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Busy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Door is Open.
        /// </summary>
        internal static string PrintQueueStatus_DoorOpen {
            get {
                return ResourceManager.GetString("PrintQueueStatus_DoorOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Error.
        /// </summary>
        internal static string PrintQueueStatus_Error {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Initializing.
        /// </summary>
        internal static string PrintQueueStatus_Initializing {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Initializing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer I/O Active.
        /// </summary>
        internal static string PrintQueueStatus_IOActive {
            get {
                return ResourceManager.GetString("PrintQueueStatus_IOActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Needs Manual Feed.
        /// </summary>
        internal static string PrintQueueStatus_ManualFeed {
            get {
                return ResourceManager.GetString("PrintQueueStatus_ManualFeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Ready.
        /// </summary>
        internal static string PrintQueueStatus_None {
            get {
                return ResourceManager.GetString("PrintQueueStatus_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Not Available.
        /// </summary>
        internal static string PrintQueueStatus_NotAvailable {
            get {
                return ResourceManager.GetString("PrintQueueStatus_NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Needs Toner.
        /// </summary>
        internal static string PrintQueueStatus_NoToner {
            get {
                return ResourceManager.GetString("PrintQueueStatus_NoToner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Offline.
        /// </summary>
        internal static string PrintQueueStatus_Offline {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Offline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Out of Memory.
        /// </summary>
        internal static string PrintQueueStatus_OutOfMemory {
            get {
                return ResourceManager.GetString("PrintQueueStatus_OutOfMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Output Bin Full.
        /// </summary>
        internal static string PrintQueueStatus_OutputBinFull {
            get {
                return ResourceManager.GetString("PrintQueueStatus_OutputBinFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Page Punt.
        /// </summary>
        internal static string PrintQueueStatus_PagePunt {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PagePunt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer Paper Jam.
        /// </summary>
        internal static string PrintQueueStatus_PaperJam {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PaperJam", resourceCulture);
            }
        }
    }
}
