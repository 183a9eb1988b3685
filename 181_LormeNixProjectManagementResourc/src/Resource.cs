/*
 * Exposes localized text as static read-only string properties of the Resource class, one property
 * per resource key. Each getter passes its own key literal and resourceCulture to
 * ResourceManager.GetString, so the text is looked up at the moment of each read rather than kept
 * in the property. When resourceCulture is null, ResourceManager resolves the calling thread's
 * current UI culture and falls back through parent cultures to the neutral resources. No property
 * keeps state of its own; the only shared state is ResourceManager and resourceCulture, which
 * every getter here reads and none writes.
 */
namespace LormeNix.ProjectManagement.Resources {
    
    
    public partial class Resource {
        
        /// <summary>
        /// The string literal passed to GetString is what selects the entry, not the property name;
        /// renaming the property leaves the lookup working, but editing the literal without
        /// renaming the resource entry makes the getter return null.
        /// </summary>
        public static string PurgeJobs_CannotPurge_PartOfTractProject {
            get {
                // If the resolved culture and every fallback culture lack an entry with this exact
                // key, GetString returns null instead of throwing, so a caller that concatenates
                // or formats the value gets null or an empty result, not an exception.
                return ResourceManager.GetString("PurgeJobs_CannotPurge_PartOfTractProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read repeats the lookup; ResourceManager caches the resource sets it has already
        /// loaded, so reading this property in a loop does not reload the satellite assembly each
        /// time.
        /// </summary>
        public static string PurgeJobs_CannotPurge_StructureModelFilesLocked {
            get {
                // GetString throws MissingManifestResourceException only when no usable resources
                // can be found for the neutral culture at all; a key that is merely missing from a
                // satellite culture falls back rather than throwing.
                return ResourceManager.GetString("PurgeJobs_CannotPurge_StructureModelFilesLocked", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key comparison is case-sensitive unless ResourceManager.IgnoreCase has been set to
        /// true, so an entry named with different capitalization than this literal is not found.
        /// </summary>
        public static string PurgeJobs_CannotPurge_StructuresBadLinks {
            get {
                // If an entry with this key exists but holds a non-string object, GetString throws
                // InvalidOperationException; the getter does not catch it, so the exception
                // reaches whoever reads the property.
                return ResourceManager.GetString("PurgeJobs_CannotPurge_StructuresBadLinks", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value depends on the culture in force at the time of the read: with resourceCulture
        /// null, switching the thread's CurrentUICulture between two reads can make this property
        /// return different text for the same key.
        /// </summary>
        public static string PurgeJobs_CannotPurge_StructuresOutOfSyncUserAbort {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_StructuresOutOfSyncUserAbort", resourceCulture);
            }
        }
        
        /// <summary>
        /// A caller that copies this value into a static field or a long-lived object keeps the
        /// text of the culture active at that moment; later culture changes are seen only by code
        /// that reads the property again.
        /// </summary>
        public static string PurgeJobs_ConfirmCloseWithJobsReadyToProcess {
            get {
                return ResourceManager.GetString("PurgeJobs_ConfirmCloseWithJobsReadyToProcess", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fallback example: with resourceCulture null and a UI culture of fr-CA, the lookup tries
        /// fr-CA resources, then fr, then the neutral resources, and returns the first entry found
        /// under this key.
        /// </summary>
        public static string PurgeJobs_NoActionsSelectedForProcessing {
            get {
                return ResourceManager.GetString("PurgeJobs_NoActionsSelectedForProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and PurgeJobs_NoActionsSelectedForProcessing above differ only in one word;
        /// they are independent entries, and a typo between them would silently return the other
        /// entry's text.
        /// </summary>
        public static string PurgeJobs_NoTransactionsSelectedForProcessing {
            get {
                return ResourceManager.GetString("PurgeJobs_NoTransactionsSelectedForProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        /// Assigning resourceCulture changes the result of this and every other getter in the class
        /// at once, for all threads, because the field is static and read on each call.
        /// </summary>
        public static string PurgeJobs_PurgeAuditDescription {
            get {
                return ResourceManager.GetString("PurgeJobs_PurgeAuditDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does no formatting or substitution of its own; whatever text the resource
        /// entry holds comes back unchanged, and any composition with other values is left to the
        /// caller.
        /// </summary>
        public static string PurgeJobs_PurgeDataOperationFailed {
            get {
                return ResourceManager.GetString("PurgeJobs_PurgeDataOperationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and PurgeJobs_StructuresOutOfSyncUserAgree further down share most of their
        /// wording but are separate lookups; the presence of one entry in a culture says nothing
        /// about the other.
        /// </summary>
        public static string PurgeJobs_PurgeStructuresOutOfSync {
            get {
                return ResourceManager.GetString("PurgeJobs_PurgeStructuresOutOfSync", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry and PurgeJobs_PurgeWarning_PurgeWillDeleteData are fetched by two separate
        /// GetString calls; if a caller joins them, each part can come from a different fallback
        /// culture when only one is translated.
        /// </summary>
        public static string PurgeJobs_PurgeWarning_ContinueQuestion {
            get {
                return ResourceManager.GetString("PurgeJobs_PurgeWarning_ContinueQuestion", resourceCulture);
            }
        }
        
        public static string PurgeJobs_PurgeWarning_PurgeWillDeleteData {
            get {
                return ResourceManager.GetString("PurgeJobs_PurgeWarning_PurgeWillDeleteData", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading the property has no side effects: it opens no dialog and saves nothing, it only
        /// returns the text stored under this key.
        /// </summary>
        public static string PurgeJobs_SaveDataTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_SaveDataTitle", resourceCulture);
            }
        }
        
        public static string PurgeJobs_StructuresOutOfSyncUserAgree {
            get {
                return ResourceManager.GetString("PurgeJobs_StructuresOutOfSyncUserAgree", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Archive, ArchivePurge and Purge families below each have FailedWithErrors,
        /// ProgressDialogTitle, Successful and SuccessfulWithWarnings variants, and every one is
        /// its own entry with its own lookup; nothing here ties a variant to the outcome it names.
        /// </summary>
        public static string PurgeJobs_TransactionArchiveFailedWithErrors {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchiveFailedWithErrors", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionArchiveProgressDialogTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchiveProgressDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The segment ArchivePurge in this literal must match exactly; Archive and Purge alone are
        /// other keys, so dropping one word still returns text, just a different entry's text.
        /// </summary>
        public static string PurgeJobs_TransactionArchivePurgeFailedWithErrors {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchivePurgeFailedWithErrors", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionArchivePurgeProgressDialogTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchivePurgeProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionArchivePurgeSuccessful {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchivePurgeSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key extends PurgeJobs_TransactionArchivePurgeSuccessful with a suffix; the lookup
        /// is an exact match, not a prefix search, so the shorter key's entry is never returned in
        /// its place.
        /// </summary>
        public static string PurgeJobs_TransactionArchivePurgeSuccessfulWithWarnings {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchivePurgeSuccessfulWithWarnings", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionArchiveSuccessful {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchiveSuccessful", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionArchiveSuccessfulWithWarnings {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionArchiveSuccessfulWithWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter reports no state of any transaction; it returns the same text regardless of
        /// what has been archived or purged, because no argument reaches the lookup besides the
        /// fixed key and culture.
        /// </summary>
        public static string PurgeJobs_TransactionIsArchivedAndPurged {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionIsArchivedAndPurged", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionIsPurged {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionIsPurged", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionPurgeFailedWithErrors {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionPurgeFailedWithErrors", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other ProgressDialogTitle entries, this is read at the moment the property is
        /// accessed; a title read before a culture switch keeps the old language.
        /// </summary>
        public static string PurgeJobs_TransactionPurgeProgressDialogTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionPurgeProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionPurgeSuccessful {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionPurgeSuccessful", resourceCulture);
            }
        }
        
        public static string PurgeJobs_TransactionPurgeSuccessfulWithWarnings {
            get {
                return ResourceManager.GetString("PurgeJobs_TransactionPurgeSuccessfulWithWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key starts a different prefix from the PurgeJobs entries above; prefixes are part
        /// of the literal only and have no grouping effect at run time.
        /// </summary>
        public static string QueryProperties_MustSelectAtLeastOne {
            get {
                return ResourceManager.GetString("QueryProperties_MustSelectAtLeastOne", resourceCulture);
            }
        }
        
        public static string ReadAvailableTractGroup_ProgressDialogWindowTitle {
            get {
                return ResourceManager.GetString("ReadAvailableTractGroup_ProgressDialogWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// TMDL is part of the key literal as written and must appear in the resource entry name
        /// with the same spelling and capitalization unless IgnoreCase is enabled.
        /// </summary>
        public static string ReadAvailableTractGroup_ReadingTMDL {
            get {
                return ResourceManager.GetString("ReadAvailableTractGroup_ReadingTMDL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike most neighbours this key has no area prefix, so the entry is looked up as
        /// ReadingTL exactly; adding a prefix to the literal would require renaming the resource
        /// entry too.
        /// </summary>
        public static string ReadingTL {
            get {
                return ResourceManager.GetString("ReadingTL", resourceCulture);
            }
        }
        
        public static string ReadOptionsModel_ProgressDialogWindowTitle {
            get {
                return ResourceManager.GetString("ReadOptionsModel_ProgressDialogWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and ReadOptionsModel_ProgressDialogWindowTitle share a prefix but come from two
        /// lookups, so a caller showing both gets two independent strings from the same culture
        /// only if both entries exist in it.
        /// </summary>
        public static string ReadOptionsModel_ReadingElevations {
            get {
                return ResourceManager.GetString("ReadOptionsModel_ReadingElevations", resourceCulture);
            }
        }
        
        public static string ReassignSalesPerson_Error_DueToLocked {
            get {
                return ResourceManager.GetString("ReassignSalesPerson_Error_DueToLocked", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns one string; any list of unsuccessful assignments has to be built by
        /// the caller, since nothing here accepts or iterates items.
        /// </summary>
        public static string ReassignSalesPerson_Error_ListOfUnsuccessfulAssignment {
            get {
                return ResourceManager.GetString("ReassignSalesPerson_Error_ListOfUnsuccessfulAssignment", resourceCulture);
            }
        }
        
        public static string Rebuild_Name {
            get {
                return ResourceManager.GetString("Rebuild_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and Recost_LaborCostSchemeMissing below differ by an underscore and a word;
        /// they are separate entries, and TriggerFail_LaborCostScheme near the end of the class is
        /// a third, unrelated key.
        /// </summary>
        public static string Recost_LaborCostScheme_Empty {
            get {
                return ResourceManager.GetString("Recost_LaborCostScheme_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property does not check whether any labor cost scheme exists; the key's
        /// meaning is carried only by the text stored under it.
        /// </summary>
        public static string Recost_LaborCostSchemeMissing {
            get {
                return ResourceManager.GetString("Recost_LaborCostSchemeMissing", resourceCulture);
            }
        }
        
        public static string Recost_MaterialCostEffectiveDateMissing {
            get {
                return ResourceManager.GetString("Recost_MaterialCostEffectiveDateMissing", resourceCulture);
            }
        }
        
        public static string Recost_MaterialCostTypeMissing {
            get {
                return ResourceManager.GetString("Recost_MaterialCostTypeMissing", resourceCulture);
            }
        }
        
        public static string Recost_RateGroupMissing {
            get {
                return ResourceManager.GetString("Recost_RateGroupMissing", resourceCulture);
            }
        }
        
        public static string Recost_WastageGroupMissing {
            get {
                return ResourceManager.GetString("Recost_WastageGroupMissing", resourceCulture);
            }
        }
        
        /// <summary>
        /// RecostAuditContext and RecostAuditContextFailed are both exact-match keys; the shorter
        /// literal never resolves to the longer entry, and vice versa.
        /// </summary>
        public static string RecostAuditContext {
            get {
                return ResourceManager.GetString("RecostAuditContext", resourceCulture);
            }
        }
        
        public static string RecostAuditContextFailed {
            get {
                return ResourceManager.GetString("RecostAuditContextFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recosting_ProgressTitle and Recosting_ProgressWindow are read by separate calls, so each
        /// may resolve in a different culture when only one of them is translated.
        /// </summary>
        public static string Recosting_ProgressTitle {
            get {
                return ResourceManager.GetString("Recosting_ProgressTitle", resourceCulture);
            }
        }
        
        public static string Recosting_ProgressWindow {
            get {
                return ResourceManager.GetString("Recosting_ProgressWindow", resourceCulture);
            }
        }
        
        public static string ReferenceChangeProgressDialogText {
            get {
                return ResourceManager.GetString("ReferenceChangeProgressDialogText", resourceCulture);
            }
        }
        
        public static string ReferenceChangeProgressDialogTitle {
            get {
                return ResourceManager.GetString("ReferenceChangeProgressDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property returns text, not a reflection name; nothing in the getter relates this
        /// string to any actual property of a type.
        /// </summary>
        public static string ReferencePropertyName {
            get {
                return ResourceManager.GetString("ReferencePropertyName", resourceCulture);
            }
        }
        
        public static string RefreshCalendarUnits_Title {
            get {
                return ResourceManager.GetString("RefreshCalendarUnits_Title", resourceCulture);
            }
        }
        
        public static string RefreshTrackingPoints_Title {
            get {
                return ResourceManager.GetString("RefreshTrackingPoints_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// UDFs is kept exactly as it appears in the key; the lookup depends on that spelling
        /// matching the resource entry name.
        /// </summary>
        public static string RefreshUDFs_Title {
            get {
                return ResourceManager.GetString("RefreshUDFs_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this value removes nothing; like every getter here, it only returns the stored
        /// text for the key.
        /// </summary>
        public static string RemoveModel_RemoveDesignFilesOnly {
            get {
                return ResourceManager.GetString("RemoveModel_RemoveDesignFilesOnly", resourceCulture);
            }
        }
        
        public static string ReplaceStructure_ArchivedPurged_CannotReplaceContents {
            get {
                return ResourceManager.GetString("ReplaceStructure_ArchivedPurged_CannotReplaceContents", resourceCulture);
            }
        }
        
        public static string ReplaceStructure_ConfirmationMessage {
            get {
                return ResourceManager.GetString("ReplaceStructure_ConfirmationMessage", resourceCulture);
            }
        }
        
        public static string ReplaceStructure_ErrorMessage {
            get {
                return ResourceManager.GetString("ReplaceStructure_ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Restricted_MultiStructureReferenceMessage and Restricted_SingleStructureReferenceMessage
        /// are separate entries; choosing between them by count is left to callers, since neither
        /// getter takes an argument.
        /// </summary>
        public static string Restricted_MultiStructureReferenceMessage {
            get {
                return ResourceManager.GetString("Restricted_MultiStructureReferenceMessage", resourceCulture);
            }
        }
        
        public static string Restricted_SingleStructureReferenceMessage {
            get {
                return ResourceManager.GetString("Restricted_SingleStructureReferenceMessage", resourceCulture);
            }
        }
        
        public static string ReverseStructure_CannotLockGroup {
            get {
                return ResourceManager.GetString("ReverseStructure_CannotLockGroup", resourceCulture);
            }
        }
        
        public static string ReverseStructure_Confirmation {
            get {
                return ResourceManager.GetString("ReverseStructure_Confirmation", resourceCulture);
            }
        }
        
        public static string ReviewMaterials_ConfirmClearResults {
            get {
                return ResourceManager.GetString("ReviewMaterials_ConfirmClearResults", resourceCulture);
            }
        }
        
        public static string SaveAsService_CannotCreateNewEntry {
            get {
                return ResourceManager.GetString("SaveAsService_CannotCreateNewEntry", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and its two variants below with the _NoDate and _Workstation suffixes are three
        /// distinct entries; each exact literal selects its own text and none falls back to
        /// another.
        /// </summary>
        public static string ScheduledEntity_ConflictMessage {
            get {
                return ResourceManager.GetString("ScheduledEntity_ConflictMessage", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_ConflictMessage_NoDate {
            get {
                return ResourceManager.GetString("ScheduledEntity_ConflictMessage_NoDate", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_ConflictMessage_Workstation {
            get {
                return ResourceManager.GetString("ScheduledEntity_ConflictMessage_Workstation", resourceCulture);
            }
        }
        
        /// <summary>
        /// OT is part of the literal as written; the getter performs no check of any entity's state
        /// before returning the text.
        /// </summary>
        public static string ScheduledEntity_FromArchivedPurgedOTCannotBeRescheduled {
            get {
                return ResourceManager.GetString("ScheduledEntity_FromArchivedPurgedOTCannotBeRescheduled", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_LockingErrorMessage {
            get {
                return ResourceManager.GetString("ScheduledEntity_LockingErrorMessage", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_NotScheduledAuditCanceled {
            get {
                return ResourceManager.GetString("ScheduledEntity_NotScheduledAuditCanceled", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_OnATripAndCannotBeRescheduled {
            get {
                return ResourceManager.GetString("ScheduledEntity_OnATripAndCannotBeRescheduled", resourceCulture);
            }
        }
        
        public static string ScheduledEntity_ParentLockedMessage {
            get {
                return ResourceManager.GetString("ScheduledEntity_ParentLockedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Scheduling_BulkRescheduling_ToolTip and Scheduling_BulkScheduling_ToolTip further down
        /// differ in one word inside the literal, so each getter must keep its literal unchanged to
        /// keep returning its own entry.
        /// </summary>
        public static string Scheduling_BulkRescheduling_ToolTip {
            get {
                return ResourceManager.GetString("Scheduling_BulkRescheduling_ToolTip", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_AllItemsProcessedOK {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_AllItemsProcessedOK", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToMove {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToMove", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToReschedule {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToReschedule", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToSchedule {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both this key and Scheduling_BulkScheduling_DaysToMove_ValidationMessage below return
        /// stored text unchanged; the getter itself does no formatting, so any values to be
        /// inserted must be supplied by the caller.
        /// </summary>
        public static string Scheduling_BulkScheduling_DaysToMove_FormattedValidationMessage {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_DaysToMove_FormattedValidationMessage", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_DaysToMove_ValidationMessage {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_DaysToMove_ValidationMessage", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ErrorsMainMessage {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ErrorsMainMessage", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ExceptionErrorMessage {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ExceptionErrorMessage", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_Function_Rescheduling {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_Function_Rescheduling", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_Function_Scheduling {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_Function_Scheduling", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_MovingItemsProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_MovingItemsProgressText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stage numbers in these literals are part of the keys only; nothing in the getters
        /// orders or sequences the stages, and each Stage entry is read independently.
        /// </summary>
        public static string Scheduling_BulkScheduling_ReschedulingItems_Stage1ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ReschedulingItems_Stage1ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ReschedulingItems_Stage2ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ReschedulingItems_Stage2ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ScheduledDate_ColumnHeader {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ScheduledDate_ColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter compares no dates; it returns the same text whatever the start and end values
        /// of any item are.
        /// </summary>
        public static string Scheduling_BulkScheduling_ScheduledItemsList_EndDateLessThanStartDate {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ScheduledItemsList_EndDateLessThanStartDate", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ScheduledItemsList_EndDateOutsideRangeFromStartDate {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ScheduledItemsList_EndDateOutsideRangeFromStartDate", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_SchedulingItems_Stage1ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_SchedulingItems_Stage1ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_SchedulingItems_Stage2ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_SchedulingItems_Stage2ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_SchedulingItems_Stage3ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_SchedulingItems_Stage3ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_ToolTip {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_ToolTip", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_WindowTitle {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_WindowTitle", resourceCulture);
            }
        }
        
        public static string Scheduling_BulkScheduling_WorkStationName_ColumnHeader {
            get {
                return ResourceManager.GetString("Scheduling_BulkScheduling_WorkStationName_ColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RefreshAutoAssignWorkStations keys from here on form a family of separate entries; a
        /// missing translation for one member falls back on its own without affecting the others.
        /// </summary>
        public static string Scheduling_RefreshAutoAssignWorkStations_Confirmation {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_Confirmation", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_ErrorsMainMessage {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_ErrorsMainMessage", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_ExceptionErrorMessage {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_ExceptionErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key equals Scheduling_RefreshAutoAssignWorkStations_ExceptionErrorMessage plus a
        /// Title suffix; the exact-match lookup keeps the two apart, so neither returns the other's
        /// text.
        /// </summary>
        public static string Scheduling_RefreshAutoAssignWorkStations_ExceptionErrorMessageTitle {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_ExceptionErrorMessageTitle", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_NoChanges {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_NoChanges", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_ProgressDialogTitle {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_ProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_Stage1ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_Stage1ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_Stage2ProgressText {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_Stage2ProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_RefreshAutoAssignWorkStations_UpdateProgressText {
            get {
                return ResourceManager.GetString("Scheduling_RefreshAutoAssignWorkStations_UpdateProgressText", resourceCulture);
            }
        }
        
        public static string Scheduling_ScheduledItems_Title {
            get {
                return ResourceManager.GetString("Scheduling_ScheduledItems_Title", resourceCulture);
            }
        }
        
        public static string Scheduling_UnscheduledItems_Title {
            get {
                return ResourceManager.GetString("Scheduling_UnscheduledItems_Title", resourceCulture);
            }
        }
        
        public static string SchedulingFunctionalArea_Scheduling {
            get {
                return ResourceManager.GetString("SchedulingFunctionalArea_Scheduling", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each permission key below has a matching _Description key; they are looked up
        /// separately, so one may be translated in a culture while the other falls back to the
        /// neutral text.
        /// </summary>
        public static string SchedulingPermission_CalendarRefreshRate {
            get {
                return ResourceManager.GetString("SchedulingPermission_CalendarRefreshRate", resourceCulture);
            }
        }
        
        public static string SchedulingPermission_CalendarRefreshRate_Description {
            get {
                return ResourceManager.GetString("SchedulingPermission_CalendarRefreshRate_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading a permission-named property grants or checks nothing; it returns only the text
        /// stored under the key.
        /// </summary>
        public static string SchedulingPermission_Scheduling {
            get {
                return ResourceManager.GetString("SchedulingPermission_Scheduling", resourceCulture);
            }
        }
        
        public static string SchedulingPermission_Scheduling_Description {
            get {
                return ResourceManager.GetString("SchedulingPermission_Scheduling_Description", resourceCulture);
            }
        }
        
        public static string SchedulingPermission_SchedulingCapacity {
            get {
                return ResourceManager.GetString("SchedulingPermission_SchedulingCapacity", resourceCulture);
            }
        }
        
        public static string SchedulingPermission_SchedulingCapacity_Description {
            get {
                return ResourceManager.GetString("SchedulingPermission_SchedulingCapacity_Description", resourceCulture);
            }
        }
        
        public static string SchedulingUnit_LockingErrorMessage {
            get {
                return ResourceManager.GetString("SchedulingUnit_LockingErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Despite the key's wording, this getter throws nothing of its own; it returns the stored
        /// text, and any exception a caller raises with it is raised by that caller.
        /// </summary>
        public static string SchedulingUnitUpdateMethod_EnumerationNotImplemented {
            get {
                return ResourceManager.GetString("SchedulingUnitUpdateMethod_EnumerationNotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        /// A single-word key is still an exact literal; the entry must be named Seals in the
        /// resources for this getter to return anything but null.
        /// </summary>
        public static string Seals {
            get {
                return ResourceManager.GetString("Seals", resourceCulture);
            }
        }
        
        public static string Security_Move_ProjectsAndOrderTransactions {
            get {
                return ResourceManager.GetString("Security_Move_ProjectsAndOrderTransactions", resourceCulture);
            }
        }
        
        public static string Security_Transfer_ProjectsAndOrderTransactions {
            get {
                return ResourceManager.GetString("Security_Transfer_ProjectsAndOrderTransactions", resourceCulture);
            }
        }
        
        public static string ServicingPeriod_DeleteConfirmMsg {
            get {
                return ResourceManager.GetString("ServicingPeriod_DeleteConfirmMsg", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property does not inspect any session; it returns the same text whatever
        /// the state of the application.
        /// </summary>
        public static string SessionExpired {
            get {
                return ResourceManager.GetString("SessionExpired", resourceCulture);
            }
        }
        
        public static string Set_Name {
            get {
                return ResourceManager.GetString("Set_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Set_TypeName and Set_Name are separate keys, and neither getter relates its text to any
        /// .NET type name.
        /// </summary>
        public static string Set_TypeName {
            get {
                return ResourceManager.GetString("Set_TypeName", resourceCulture);
            }
        }
        
        public static string Structure_DeliveryGroup_DisplayName {
            get {
                return ResourceManager.GetString("Structure_DeliveryGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string Structure_DesignerPropertyName {
            get {
                return ResourceManager.GetString("Structure_DesignerPropertyName", resourceCulture);
            }
        }
        
        public static string Structure_EstimatorPropertyName {
            get {
                return ResourceManager.GetString("Structure_EstimatorPropertyName", resourceCulture);
            }
        }
        
        public static string Structure_ProductionGroup_DisplayName {
            get {
                return ResourceManager.GetString("Structure_ProductionGroup_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Structure_TypeName and the other TypeName keys in the class are independent entries;
        /// similar suffixes share nothing at run time.
        /// </summary>
        public static string Structure_TypeName {
            get {
                return ResourceManager.GetString("Structure_TypeName", resourceCulture);
            }
        }
        
        public static string StructureDetails_BaseName {
            get {
                return ResourceManager.GetString("StructureDetails_BaseName", resourceCulture);
            }
        }
        
        public static string StructureGroup_DisplayName {
            get {
                return ResourceManager.GetString("StructureGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string StructureReferenceChange_GroupLockedMessage {
            get {
                return ResourceManager.GetString("StructureReferenceChange_GroupLockedMessage", resourceCulture);
            }
        }
        
        public static string SupplierGroup_DisplayName {
            get {
                return ResourceManager.GetString("SupplierGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string SupplierGroupItem_ItemNotAvailable {
            get {
                return ResourceManager.GetString("SupplierGroupItem_ItemNotAvailable", resourceCulture);
            }
        }
        
        public static string SupplierGroupItem_PieceNotAvailable {
            get {
                return ResourceManager.GetString("SupplierGroupItem_PieceNotAvailable", resourceCulture);
            }
        }
        
        public static string SupplierGroupItem_PieceQuantityNotAvailable {
            get {
                return ResourceManager.GetString("SupplierGroupItem_PieceQuantityNotAvailable", resourceCulture);
            }
        }
        
        public static string SupplierGroups_AssignedPiecesHeader {
            get {
                return ResourceManager.GetString("SupplierGroups_AssignedPiecesHeader", resourceCulture);
            }
        }
        
        public static string SupplierGroups_AvailablePiecesHeader {
            get {
                return ResourceManager.GetString("SupplierGroups_AvailablePiecesHeader", resourceCulture);
            }
        }
        
        public static string SyncingModel_ErrorHeading {
            get {
                return ResourceManager.GetString("SyncingModel_ErrorHeading", resourceCulture);
            }
        }
        
        public static string SyncingModel_ErrorsSavingModel {
            get {
                return ResourceManager.GetString("SyncingModel_ErrorsSavingModel", resourceCulture);
            }
        }
        
        public static string SyncingModel_LargeModelCancelled {
            get {
                return ResourceManager.GetString("SyncingModel_LargeModelCancelled", resourceCulture);
            }
        }
        
        public static string SyncingModel_LargeModelForcedAbort {
            get {
                return ResourceManager.GetString("SyncingModel_LargeModelForcedAbort", resourceCulture);
            }
        }
        
        public static string SyncingModel_LargeModelWarning {
            get {
                return ResourceManager.GetString("SyncingModel_LargeModelWarning", resourceCulture);
            }
        }
        
        public static string SyncingModel_ProgressDialogWindowTitle {
            get {
                return ResourceManager.GetString("SyncingModel_ProgressDialogWindowTitle", resourceCulture);
            }
        }
        
        public static string SyncingModel_ReadingModel {
            get {
                return ResourceManager.GetString("SyncingModel_ReadingModel", resourceCulture);
            }
        }
        
        public static string SyncingModel_SaveModel {
            get {
                return ResourceManager.GetString("SyncingModel_SaveModel", resourceCulture);
            }
        }
        
        public static string SyncingModel_SyncingManagementWithModel {
            get {
                return ResourceManager.GetString("SyncingModel_SyncingManagementWithModel", resourceCulture);
            }
        }
        
        /// <summary>
        /// TotalArea and TotalLength return text only; no value is computed or summed when either
        /// property is read.
        /// </summary>
        public static string TotalArea {
            get {
                return ResourceManager.GetString("TotalArea", resourceCulture);
            }
        }
        
        public static string TotalLength {
            get {
                return ResourceManager.GetString("TotalLength", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and its HasSuccessor counterpart below differ only in the final word; a caller
        /// choosing the wrong property still gets text, just for the other case.
        /// </summary>
        public static string TrackingPoint_CantUncheckIsCompletedCheckboxForTPHasPredecessor {
            get {
                return ResourceManager.GetString("TrackingPoint_CantUncheckIsCompletedCheckboxForTPHasPredecessor", resourceCulture);
            }
        }
        
        public static string TrackingPoint_CantUncheckIsCompletedCheckboxForTPHasSuccessor {
            get {
                return ResourceManager.GetString("TrackingPoint_CantUncheckIsCompletedCheckboxForTPHasSuccessor", resourceCulture);
            }
        }
        
        public static string TrackingPoint_CompletedParentUnchecked {
            get {
                return ResourceManager.GetString("TrackingPoint_CompletedParentUnchecked", resourceCulture);
            }
        }
        
        public static string TrackingPoint_ConflictMessage {
            get {
                return ResourceManager.GetString("TrackingPoint_ConflictMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// TrackingPoint_Date, TrackingPoint_Time and TrackingPoint_User return strings, not
        /// DateTime values or user objects, because GetString always yields a string or null.
        /// </summary>
        public static string TrackingPoint_Date {
            get {
                return ResourceManager.GetString("TrackingPoint_Date", resourceCulture);
            }
        }
        
        public static string TrackingPoint_LockingErrorMessage {
            get {
                return ResourceManager.GetString("TrackingPoint_LockingErrorMessage", resourceCulture);
            }
        }
        
        public static string TrackingPoint_NoTrackingPointDetails {
            get {
                return ResourceManager.GetString("TrackingPoint_NoTrackingPointDetails", resourceCulture);
            }
        }
        
        public static string TrackingPoint_Time {
            get {
                return ResourceManager.GetString("TrackingPoint_Time", resourceCulture);
            }
        }
        
        public static string TrackingPoint_TypeName {
            get {
                return ResourceManager.GetString("TrackingPoint_TypeName", resourceCulture);
            }
        }
        
        public static string TrackingPoint_User {
            get {
                return ResourceManager.GetString("TrackingPoint_User", resourceCulture);
            }
        }
        
        public static string TrackingPointGadget_DeletedMessage {
            get {
                return ResourceManager.GetString("TrackingPointGadget_DeletedMessage", resourceCulture);
            }
        }
        
        public static string TrackingPoints_PropertyName {
            get {
                return ResourceManager.GetString("TrackingPoints_PropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns only the stored text; if a caller joins it with another name, that
        /// concatenation and any spacing are the caller's responsibility.
        /// </summary>
        public static string TractMaster_MasterPrefix {
            get {
                return ResourceManager.GetString("TractMaster_MasterPrefix", resourceCulture);
            }
        }
        
        public static string TransactionReferenceChange_GroupLockedMessage {
            get {
                return ResourceManager.GetString("TransactionReferenceChange_GroupLockedMessage", resourceCulture);
            }
        }
        
        public static string TransactionService_TypeName {
            get {
                return ResourceManager.GetString("TransactionService_TypeName", resourceCulture);
            }
        }
        
        public static string TransactionStatus_EntityLockMessage {
            get {
                return ResourceManager.GetString("TransactionStatus_EntityLockMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// TransferMoveOT and the TransferOT keys below use different prefixes, so each literal
        /// must be kept as written to reach its own entry.
        /// </summary>
        public static string TransferMoveOT_OTStatusNotExist {
            get {
                return ResourceManager.GetString("TransferMoveOT_OTStatusNotExist", resourceCulture);
            }
        }
        
        public static string TransferOT_CompletedTransaction {
            get {
                return ResourceManager.GetString("TransferOT_CompletedTransaction", resourceCulture);
            }
        }
        
        public static string TransferOT_InvoicedTransaction {
            get {
                return ResourceManager.GetString("TransferOT_InvoicedTransaction", resourceCulture);
            }
        }
        
        public static string TransferOT_ListOfOrderTransaction {
            get {
                return ResourceManager.GetString("TransferOT_ListOfOrderTransaction", resourceCulture);
            }
        }
        
        public static string TransferOT_TransferComplete {
            get {
                return ResourceManager.GetString("TransferOT_TransferComplete", resourceCulture);
            }
        }
        
        /// <summary>
        /// This last key shares the words LaborCostScheme with the Recost keys earlier in the class
        /// but is matched exactly, so it resolves only to the entry named
        /// TriggerFail_LaborCostScheme.
        /// </summary>
        public static string TriggerFail_LaborCostScheme {
            get {
                return ResourceManager.GetString("TriggerFail_LaborCostScheme", resourceCulture);
            }
        }
    }
}
