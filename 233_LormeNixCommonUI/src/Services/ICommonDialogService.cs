using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.UserControls;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.UserControls.SelectionLists;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;

using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using IPropertyMetadata = LormeNix.Common.BusinessEntities.FilterConfiguration.IPropertyMetadata;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// Contract for every modal and modeless dialog the suite opens, so view models can request
    /// dialogs without referencing window types and tests can substitute an implementation.
    /// </summary>
    public interface ICommonDialogService
    {
        #region Common Dialogs

        /// <summary>
        /// Returns nothing; the lists passed in are the channel for the user's choice, so callers
        /// should read them after the call rather than expect a result.
        /// </summary>
        void ShowAddColumnSourceDialog(

            QueryModel queryModel,
            List<IPropertyMetadata> selectedProperties,
            List<QueryProperty> queryProperties);

        /// <summary>
        /// The out property is only meaningful when the result is true; false or null mean the user
        /// did not confirm a field.
        /// </summary>
        bool? ShowAddFieldDialog(BusinessObjectMetadata selectedDataSource, out BusinessPropertyMetadata selectedProperty);

        /// <summary>
        /// A true result means the user accepted the editor; the formula passed in is the object
        /// the dialog edits.
        /// </summary>
        bool? ShowFormulaEditorDialog(Formula formula);

        /// <summary>
        /// Shows a Dialog that allows the user to view and manage Formulas.
        /// </summary>
        /// <param name="selectedFormula">The formula that is current selected, or null if none is selected</param>
        /// <param name="createFormulaPicker">A function that can optionally be used to initialize a custom View Model to be used with the Formula Picker. If null, a default one will be created.</param>
        /// <returns><see cref="FormulaPickerDialogResult"/> indicating the result of the dialog, which includes the selected formula if it was okayed</returns>
        FormulaPickerDialogResult ShowFormulaPickerDialog(Formula selectedFormula, Func<FormulaPickerViewModel> createFormulaPicker,
            IEnumerable<Formula> formulas);

        /// <summary>
        /// Shows a dialog to display and select all <see cref="QueryModel"/>.  Once the query model is selected, show the Filter Parameters dialog.
        /// </summary>

        QueryModel ShowImportSettingsDialog(QueryModel filterBase, Guid currentlyLoggedUserId);

        /// <summary>
        /// Takes the base entity type rather than a user detail, so any entity standing for the
        /// user can be passed.
        /// </summary>
        bool? ShowNavigationalFiltersDialog(LormeNix.Infrastructure.Entity.BaseEntity user);
        /// <summary>
        /// Shows a Open File Dialog.
        /// </summary>
        /// <param name="filter">The filter (combination of {description, delimiter, extension(s)} that should be used when the dialog is displayed.</param>
        /// <param name="selectedFilename">The filename that was selected by the user.</param>
        /// <param name="initialDirectory">The optional initial directory that should be used when the dialog is displayed.</param>
        /// <param name="initialFilename">The optional initial filename that should be used when the dialog is displayed.</param>
        /// <param name="title">The optional title to be used for the dialog.</param>
        /// <returns><see langword="true"/> of dialog was accepted (i.e., user selected a valid file), <see langword="false"/> if dialog is cancelled and <see langword="null"/> if user aborted dialog.</returns>
        bool? ShowOpenFileDialog(string filter, out string selectedFilename, string initialDirectory = null, string initialFilename = null, string title = null);

        /// <summary>
        /// Shows a Open Files Dialog - allows user to select multiple files.
        /// </summary>
        /// <param name="filter">The filter (combination of {description, delimiter, extension(s)} that should be used when the dialog is displayed.</param>
        /// <param name="selectedFilenames">The filenames that were selected by the user.</param>
        /// <param name="initialDirectory">The optional initial directory that should be used when the dialog is displayed.</param>
        /// <param name="title">The optional title to be used for the dialog.</param>
        /// <returns><see langword="true"/> of dialog was accepted (i.e., user selected a valid file), <see langword="false"/> if dialog is cancelled and <see langword="null"/> if user aborted dialog.</returns>
        bool? ShowOpenFilesDialog(string filter, out string[] selectedFilenames, string initialDirectory = null, string title = null);

        /// <summary>
        /// Shows a Save File Dialog.
        /// </summary>
        /// <param name="filter">The filter (combination of {description, delimiter, extension(s)} that should be used when the dialog is displayed.</param>
        /// <param name="selectedFilename">The filename that was selected by the user.</param>
        /// <param name="initialDirectory">The optional initial directory that should be used when the dialog is displayed.</param>
        /// <param name="initialFilename">The optional initial filename that should be used when the dialog is displayed.</param>
        /// <param name="title">The optional title to be used for the dialog.</param>
        /// <returns><see langword="true"/> of dialog was accepted (i.e., user selected a valid file), <see langword="false"/> if dialog is cancelled and <see langword="null"/> if user aborted dialog.</returns>
        bool? ShowSaveFileDialog(string filter, out string selectedFilename, string initialDirectory = null, string initialFilename = null, string title = null);
        /// <summary>
        /// Shows the <see cref="PreviewWindow"/> Dialog, which displays a preview of a query based on a <see cref="QueryModel"/> defined by a user.
        /// </summary>
        /// <param name="queryModel"><see cref="QueryModel"/> that should be previewed</param>
        void ShowPreviewWindowDialog(QueryModel queryModel);
        /// <summary>
        /// Shows the <see cref="ReviewComplexityWindow"/> Dialog, which displays query complexity for a user defined query so that an administrator may manage refresh rates.
        /// </summary>
        /// <param name="queryModel"><see cref="QueryModel"/> that should be previewed</param>
        void ShowReviewComplexityWindowDialog(QueryModel queryModel, QueryPacket queryPacket);
        /// <summary>
        /// Shows a warning with no choice offered; use the Yes/No overload when the caller must
        /// branch on the answer.
        /// </summary>
        void ShowWarningMessage(string text);
        /// <summary>
        /// Returns true only when the user answers Yes to the question shown under the text.
        /// </summary>
        bool ShowWarningMessageWithYesNo(string text,string question);
        /// <summary>
        /// The check item carries the check box text and receives its state, so callers read it
        /// after the call returns.
        /// </summary>
        bool ShowCheckBoxWarningMessage(string text, CheckItem checkItem);

        /// <summary>
        /// Shows a single error; use the overload that takes a list when several errors share one
        /// heading.
        /// </summary>
        void ShowErrorMessage(string text);

        /// <summary>
        /// An empty errors sequence leaves only the main message to show.
        /// </summary>
        void ShowErrorMessages(string mainMessage, IEnumerable<string> errors);

        /// <summary>
        /// The header is shown separately from the body text, unlike the warning and error
        /// variants, which take only text.
        /// </summary>
        void ShowMessage(string header, string text);

        /// <summary>
        /// Opens built-in Progress Dialog with given arguments - needed to show progress dialog when in testing scenario
        /// </summary>
        /// <param name="initArgs"><see cref="ProgressDialogWindowViewModelInitArgs"/></param>
        /// <param name="onDoWork">Delegate invoked on the worker thread.</param>
        /// <param name="onProgressChanged">Represents the method that is called when ReportProgress is invoked on the control.</param>
        /// <param name="onWorkerCompleted">Represents the method that is called when RunWorkerCompleted is invoked on control.</param>
        /// <remarks>Either handler may be left out (null).</remarks>
        IProgressDialogWindowViewModel CreateProgressDialog(ProgressDialogWindowViewModelInitArgs initArgs, DoWorkEventHandler onDoWork,
            ProgressChangedEventHandler onProgressChanged = null, RunWorkerCompletedEventHandler onWorkerCompleted = null);

        /// <summary>
        /// Opens progress dialog window
        /// </summary>
        /// <param name="task">Represents the asynchronous operation that needs to be performed</param>
        /// <param name="dialogTitleText">Title to be displayed in progress dialog window</param>
        /// <param name="statusText">Text to be displayed in progress dialog window</param>
        void ShowProgressDialog(Task task, string dialogTitleText, string statusText, int minimumRunTime = 0, bool showModelessDialog = false);

        #endregion Common Dialogs

        #region Dialogs only used by QueryPad

        /// <summary>
        /// Optional arguments default to the common behaviour with the output queue shown; the null
        /// context lists mean no secondary or per-type contexts are preselected.
        /// </summary>
        IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(
            Guid businessObjectMetadataId,
            ApplicationUserSettings applicationUserSettings,
            ContextSelectionBehaviour contextSelectionBehaviour = ContextSelectionBehaviour.Common,
            bool showOutputQueue = true,
            IEnumerable<long> secondaryContextIds = null,
            List<KeyValuePair<CommonBusinessObjectType?, string>> bOTypeContextIds = null);

        /// <summary>
        /// A null last search id means no earlier search is restored.
        /// </summary>
        IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(Guid businessObjectMetadataId, Guid? lastSearchId);

        /// <summary>
        /// Needs both the model and a packet already built from it, so the commands shown match the
        /// query that would run.
        /// </summary>
        void ShowViewQuerySQLCommandsDialog(QueryModel queryModel, QueryPacket queryPacket);

        /// <summary>
        /// Shows the <see cref="QuickSearchDialogWindow"/> using the given <see cref="QuickSearchViewModelInitializeArguments"/> instance in modeless.
        /// </summary>
        /// <param name="initializeArguments">Object to determine creation of quick search view model</param>
        /// <param name="shellId">The dialog will be a child of the window with the Shell Id specified</param>
        void ShowQuickSearchDialog(QuickSearchViewModelInitializeArguments initializeArguments, Guid shellId);

        /// <summary>
        /// Shows <see cref="QuickSearchDialogWindow"/> dialog window using the given <see cref="QuickSearchViewModelInitializeArguments"/> instance
        /// </summary>
        /// <param name="initializeArguments">Object to determine creation of quick search view model</param>
        /// <param name="selectedSavedQuickSearch">The output saved quick search that user had selected from the dialog or null if dialog has not been accepted, is cancelled or if user aborted dialog.</param>
        /// <returns><see langword="true"/> of dialog was accepted, <see langword="false"/> if dialog is cancelled, and <see langword="null"/> if user aborted dialog.</returns>
        bool? ShowQuickSearchDialog(QuickSearchViewModelInitializeArguments initializeArguments,
            out QueryHelper selectedSavedQuickSearch, out QueryPacket queryPacket, out ISelectedQueryResultsProvider queryResultsProvider);

        /// <summary>
        /// Shows the <see cref="QuickSearchDialogWindow"/> using the given <see cref="QuickSearchViewModelInitializeArguments"/> instance as modal
        /// Used when user selects item/s to view in query pad
        /// </summary>
        /// <param name="initializeArguments">Object to determine creation of quick search view model</param>
        /// <param name="messageWhenCloseCallerDialog">Message when notify to close the caller dialog</param>
        /// <param name="isCustomizationBehaviorEnabled">Is customization behavior enabled. Default value is true.</param>
        bool ShowQuickSearchDialogAsModalDialog(QuickSearchViewModelInitializeArguments initializeArguments,
            string messageWhenCloseCallerDialog, bool isCustomizationBehaviorEnabled = true);

        /// <summary>
        /// Shows a Save As Dialog for a view model that can be saved as a new view model. Name, description, and ability to publish changes are specified in the dialog.
        /// </summary>
        /// <param name="saveAsableViewModel">The view model that will be saved as a new view model</param>
        void ShowSaveAsDialog(ISaveAsable saveAsableViewModel);

        /// <summary>
        /// Shows a Save As Dialog for a view model that can be saved as a new view model. Name, description, and ability to publish and private changes are specified in the dialog.
        /// </summary>
        /// <param name="saveAsableViewModel">The view model that will be saved as a new view model</param>
        /// <param name="canShowIsPrivate">Indicates weather to show private check item or not</param>
        /// <param name="isPrivate">Indicates private or not</param>
        void ShowSaveAsDialog(ISaveAsable saveAsableViewModel, bool canShowIsPrivate, bool isPrivate);

        /// <summary>
        /// Shows the <see cref="SaveMessageAndYesNoConfirmationWindow"/> dialog, which displays a message and a Yes / No confirmation message box.
        /// </summary>
        /// <param name="text">The text that should be displayed in the control.</param>
        /// <returns><see langword="true"/> if Yes was chosen by the user, otherwise <see langword="false"/>.</returns>
        bool ShowSaveMessageAndYesNoConfirmation(string text);

        /// <summary>
        /// Shows the <see cref="SaveMessageAndYesNoConfirmationWindow"/> dialog, which displays a message and a Yes / No confirmation message box.
        /// </summary>
        /// <param name="text">The text that should be displayed in the control.</param>
        /// <param name="checkItem">The object that encapsulates the text and Yes/No for a check item<see cref="CheckItem"/></param>
        /// <returns><see langword="true"/> if Yes was chosen by the user, otherwise <see langword="false"/>.</returns>
        bool ShowSaveMessageAndYesNoConfirmation(string text, CheckItem checkItem);

        /// <summary>
        /// Shows the <see cref="SearchUsersWorkAssignmentsDialog"/> which allows the user to select a user from a list that contains all the users in the system.
        /// </summary>
        /// <returns><see cref="UserDetail"/> that was selected</returns>
        UserDetail ShowSearchUsersWorkAssignmentsDialog();

        /// <summary>
        /// Shows the <see cref="SelectionListsDialog"/>.
        /// </summary>
        /// <param name="initialLevel">The initial <see cref="SelectionListDefinitionLevel"/>.</param>
        /// <param name="initialCategory">The optional initial <see cref="ApplicationSelectionListCategory"/>.</param>
        void ShowSelectionListsDialog(SelectionListDefinitionLevel initialLevel = SelectionListDefinitionLevel.System, ApplicationSelectionListCategory initialCategory = null);

        /// <summary>
        /// Opens the list at a category type instead of a level; a null list means no values are
        /// offered for deletion.
        /// </summary>
        void ShowSelectionListsDialog(ApplicationSelectionListCategoryType initialCategoryType, List<ApplicationSelectionListItem> deletableSelectionListValues = null);

        #endregion Dialogs only used by QueryPad

        /// <summary>
        /// Shows the <see cref="AddNewWorkAssignmentWindow"/> dialog which allows the user to create a new <see cref="WorkAssignment"/> which is associated with another object.
        /// </summary>
        /// <param name="associatedObjectName">Associated Object Name</param>
        /// <param name="associatedObjectDbId">Database id of the object to which the WorkAssignment should be associated</param>
        /// <param name="associatedObjectType"><see cref="WorkAssignmentAssociatedObjectType"/> type of the object with which the WorkAssignmennt will be associated</param>
        /// <param name="isAssociatedObjectArchived">Indicates whether the object with which the <see cref="WorkAssignment"/> will be associated is archived or not.</param>
        /// <param name="facilityId">Facility Id</param>
        /// <param name="shellId">The dialog will be a child of the window with the Shell Id specified</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments in the dialog.</param>
        void ShowNewWorkAssignmentDialog(string associatedObjectName, long? associatedObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true);

        /// <summary>
        /// Shows the <see cref="WorkAssignmentDetailWindow"/> for work assignment id
        /// </summary>
        /// <param name="workAssignmentId">Work Assignment Id</param>
        /// <param name="facilityId">Facility Id</param>
        void ShowWorkAssignmentDialogById(long workAssignmentId, Guid facilityId, Guid shellId);

        /// <summary>
        /// Shows the <see cref="WorkAssignmentsWindow"/> for the user id
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="facilityId">Facility Id</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments in the window.</param>
        void ShowWorkAssignmentsWindowByUserId(Guid userId, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true);

        /// <summary>
        /// Shows the <see cref="WorkAssignmentsWindow"/> for the associated object id
        /// </summary>
        /// <param name="associatedObjectName">Associated Object Name</param>
        /// <param name="associatedObjectId">Associated Object Id</param>
        /// <param name="associatedObjectType">Object Type </param>
        /// <param name="isAssociatedObjectArchived">Indicates whether the object with which the <see cref="WorkAssignment"/> will be associated is archived or not.</param>
        /// <param name="facilityId">Facility Id</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments.</param>
        /// <param name="hasOtherAssignmentsPermission">Whether the user may save and delete other employees' work assignments (the window lists every employee's on the object).</param>
        void ShowWorkAssignmentsWindowByAssociatedObjectId(string associatedObjectName, long associatedObjectId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true, bool hasOtherAssignmentsPermission = true);

        /// <summary>
        /// Show the <see cref="DiscussionWindow"/> for the associated object id
        /// </summary>
        /// <param name="associatedObjectName">Associated Object Name</param>
        /// <param name="associatedObjectId">Associated Object Id</param>
        /// <param name="associatedObjectType">Object Type </param>
        /// <param name="isAssociatedObjectArchived">Indicates whether the object with which the <see cref="WorkAssignment"/> will be associated is archived or not.</param>
        /// <param name="facilityId">Facility Id</param>
        void ShowDiscussionDialogByAssociatedObjectId(string associatedObjectName, long associatedObjectId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId);

        /// <summary>
        /// The uri is handed on as given, so callers build the full address, including any scheme,
        /// before calling.
        /// </summary>
        void SendEmail(string uri);

        #region Contact Information

        /// <summary>
        /// Displays the <see cref="LormeNix.Common.UI.Dialogs.ContactInformation.PhoneNumberDialogWindow" /> which
        /// allows the user to enter or edit a phone number.
        /// </summary>
        /// <param name="phoneNumber">Phone number to edit</param>
        void ShowPhoneNumberDialog(PhoneNumber phoneNumber);

        /// <summary>
        /// Displays the <see cref="LormeNix.Common.UI.Dialogs.ContactInformation.PostalAddressDialogWindow" /> which
        /// allows the user to enter or edit a postal address.
        /// </summary>
        /// <param name="postalAddress">Postal address to edit</param>
        void ShowPostalAddressDialog(PostalAddress postalAddress);

        #endregion

        #region Standard Note Dialogs
        /// <summary>
        /// Shows the <see cref="NewStandardNoteWindow"/> dialog which allows the user to create a new <see cref="StandardNote"/>.
        /// </summary>
        ///<param name="categories">The category list.</param>
        ///<param name="levels">The level list.</param>
        ///<param name="selecedCategory">the name of the specific category</param>
        ///<param name="selectedLevel">the name of the spefic level</param>
        void ShowNewStandardNoteDialog(ICollectionView categories, ICollectionView levels, string selecedCategory = null, string selectedLevel = null);
        #endregion

        /// <summary>
        /// Returns the window without showing it, leaving setup and display to the caller.
        /// </summary>
        IImageWindow CreateImageWindow();

        #region Formula Dialogs
        // Shows the Formula Usage dialog box.
        void ShowFormulaUsageDialog(Formula formula);
        #endregion

        #region Method Dialogs
        // Shows the Method Usage dialog box.
        void ShowMethodUsageDialog(Method method);
        #endregion

        #region Udf Dialogs
        /// <summary>
        /// Shows the Udf Usage dialog box.
        /// </summary>
        void ShowUserDefinedFieldUsageDialog(UserDefinedField udf);
        #endregion

        /// <summary>
        /// Displays a message to the user that contains an information message.
        /// </summary>
        ResultValue ShowInformationMessage(string informationMessage);

        /// <summary>
        /// Displays a message to the user that contains a question message.
        /// </summary>
        ResultValue ShowQuestionMessage(string questionMessage);

        /// <summary>
        /// Displays a message to the user that contains a question message.
        /// </summary>
        /// <param name="questionMessage">Message to display</param>
        /// <returns> True if user selects "Yes" otherwise false.</returns>
        bool ShowQuestionMessageWithYesNo(string questionMessage);

        /// <summary>
        /// The buttons argument decides which answers are possible, so the returned value is always
        /// one of the buttons passed.
        /// </summary>
        ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages, MessageBoxExButton buttons);

        /// <summary>
        /// The same with the warning box's own buttons (the status change's model lock warnings, part 182).
        /// </summary>
        ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages);

        /// <summary>
        /// Shows dialog window with given QueryModels to configure visibility of specific QueryModel in query pad
        /// </summary>
        QueryModel ConfigureQueryModels(FilterType filterType, Guid queryModelId);

        /// <summary>
        /// Follows the same true, false or null result pattern as the other dialogs that return a
        /// nullable bool.
        /// </summary>
        bool? ShowQueryPropertySetupDialog(QueryModel queryModel);

        /// <summary>
        /// Shows dialog window to view and edit the Contact Information
        /// </summary>
        /// <param name="configurationBlock">Configuration Block</param>
        /// <param name="shellId">Shell window Id.</param>
        void ShowCompanyContactsDialog(IConfigurationBlock configurationBlock, Guid shellId);

        /// <summary>
        /// Asks the user to confirm, under the title given; the answer is Yes or No.
        /// </summary>
        LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue ShowConfirmationMessage(string text, string title);

        /// <summary>
        /// Shows the broken rules' messages under the main message (the scheduling screens, part
        /// 183, show their validation results so).
        /// </summary>
        void ShowErrorMessages(string mainMessage, IEnumerable<LormeNix.Foundation.Validation.BrokenRule> brokenRules);
    }
}
