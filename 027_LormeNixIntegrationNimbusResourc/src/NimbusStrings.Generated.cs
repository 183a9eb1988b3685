/*
 * Lists every string identifier the Nimbus integration can look up; NimbusStringFactory hands this
 * enum to AliasedStrings as its type argument, and NimbusStringsExt.Text turns a member into its
 * text through Strings.Text. Members carry no explicit values, so each takes its position counted
 * from zero: Message_LoginFailed is 0, BELVODEX_TEXTVARIABLE_CLIENT_NAME is 43 and
 * PUBLISH_FAILED_NO_ACTIVE_JOB_ERROR is 75.
 */
namespace LormeNix.Integration.Nimbus.Resources
{
  #region Nimbus Strings
  public enum NimbusStrings
  {
    /// <summary>
    /// Message and caption entries for the same condition sit next to each other, though not always
    /// in the same order, as the NimbusAttachModel and NimbusCloseJob pairs put the caption first.
    /// </summary>
    Message_LoginFailed,
    Caption_LoginFailed,
    Message_MissingClient,
    Caption_MissingClient,
    NimbusExportProperties_TypeName,
    NimbusIntegrationProperties,
    NimbusIntegrationProperties_Category_General,
    NimbusIntegrationProperties_ServerUrl,
    NimbusIntegrationProperties_Username,
    NimbusIntegrationProperties_Password,
    NimbusExportProperties_Client,
    NimbusTrussFamily_Roof,
    NimbusTrussFamily_Floor,
    NimbusViewWebJob_NotFound,
    /// <summary>
    /// Progress texts for login, client lookup and export; the download and open steps follow
    /// further down under the same prefix.
    /// </summary>
    NimbusProgress_Login,
    NimbusProgress_SelectClient,
    NimbusProgress_CheckForExistingWebJob,
    NimbusProgress_GetClients,
    NimbusProgress_Exporting,
    NimbusProgress_ExportingToExisting,
    NimbusExport_Message_OlderVersion,
    NimbusExport_Caption_OlderVersion,
    NimbusImport_FileExtensionNotSupported,
    NimbusImport_ImportFailed_Caption,
    NimbusImport_DownloadFileFailed,
    NimbusImport_CannotImportToDifferentProject,
    NimbusOpenJob_ModelFileLocked,
    NimbusOpenJob_OpenFailed_Caption,
    NimbusJobAttributesDialog_Text,
    NimbusAttachModel_NoModel_Caption,
    NimbusAttachModel_NoModel_Message,
    Message_MissingSalesItem,
    Caption_MissingSalesItem,
    Message_SourceJobHasUnsavedChanges,
    Caption_SourceJobHasUnsavedChanges,
    NimbusCloseJob_FinalSyncCaption,
    NimbusCloseJob_FinalSyncMessage,
    NimbusCloseJob_LoseChangesCaption,
    NimbusCloseJob_LoseChangesMessage,
    NimbusProgress_DownloadModel,
    NimbusProgress_OpenModel,
    NimbusProgress_DownloadAttachment,
    NimbusProgress_OpenAttachment,
    /// <summary>
    /// Client, delivery, sales item and per-role name variables, written in upper case unlike the
    /// members above them.
    /// </summary>
    BELVODEX_TEXTVARIABLE_CLIENT_NAME,
    BELVODEX_TEXTVARIABLE_CLIENT_ADDRESS1,
    BELVODEX_TEXTVARIABLE_CLIENT_ADDRESS2,
    BELVODEX_TEXTVARIABLE_CLIENT_ADDRESS3,
    BELVODEX_TEXTVARIABLE_CLIENT_ADMINISTRATIVEAREA,
    BELVODEX_TEXTVARIABLE_CLIENT_LOCALITY,
    BELVODEX_TEXTVARIABLE_CLIENT_POSTALCODE,
    BELVODEX_TEXTVARIABLE_CLIENT_POSTALCOUNTRY,
    BELVODEX_TEXTVARIABLE_DELIVERY_ADDRESS1,
    BELVODEX_TEXTVARIABLE_DELIVERY_ADDRESS2,
    BELVODEX_TEXTVARIABLE_DELIVERY_ADDRESS3,
    BELVODEX_TEXTVARIABLE_DELIVERY_ADMINISTRATIVEAREA,
    BELVODEX_TEXTVARIABLE_DELIVERY_LOCALITY,
    BELVODEX_TEXTVARIABLE_DELIVERY_POSTALCODE,
    BELVODEX_TEXTVARIABLE_DELIVERY_POSTALCOUNTRY,
    BELVODEX_TEXTVARIABLE_SALESITEM_DESCRIPTION,
    BELVODEX_TEXTVARIABLE_SALESITEM_REFERENCE,
    BELVODEX_TEXTVARIABLE_SALESITEM_PROJECTNAME,
    BELVODEX_TEXTVARIABLE_SALESPERSON_FIRSTNAME,
    BELVODEX_TEXTVARIABLE_SALESPERSON_INITIALS,
    BELVODEX_TEXTVARIABLE_SALESPERSON_LASTNAME,
    BELVODEX_TEXTVARIABLE_DESIGNER_FIRSTNAME,
    BELVODEX_TEXTVARIABLE_DESIGNER_INITIALS,
    BELVODEX_TEXTVARIABLE_DESIGNER_LASTNAME,
    BELVODEX_TEXTVARIABLE_ESTIMATOR_FIRSTNAME,
    BELVODEX_TEXTVARIABLE_ESTIMATOR_INITIALS,
    BELVODEX_TEXTVARIABLE_ESTIMATOR_LASTNAME,
    // The cloud manager's (part 047) stale-job warning and import failures.
    JobStaleTitle,
    JobStaleMessage,
    fileExtractFailed,
    importFailedMessage,
    // The browser panel's (part 092) message when no job is loaded.
    PUBLISH_FAILED_HEADER,
    /// <summary>
    /// Last member; appending new members after it keeps every earlier numeric value unchanged,
    /// whereas inserting one higher up shifts all the values below it.
    /// </summary>
    PUBLISH_FAILED_NO_ACTIVE_JOB_ERROR
  };
  #endregion
}
