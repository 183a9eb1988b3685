using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.IO;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.Fabrication;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.BusinessLogic.ContactInformation;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessManagers.Fabrication;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Methods;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.Formulas;
using LormeNix.Common.UI.UserControls.FilterConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.UI.WorkAssignments;
using LormeNix.Common.UI.UserControls.SelectionLists;
using LormeNix.Common.UI.Shared.FilterConfiguration;
using LormeNix.Common.Resources;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// This class show the dialogs and windows for common parts of LormeNix software suite.
    /// </summary>
    public sealed class CommonDialogService : DialogService, ICommonDialogService
    {
        #region Fields

        private readonly IUnityContainer _container;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="CommonDialogService"/> class.
        /// </summary>
        /// <param name="container">reference to the unity container.</param>
        public CommonDialogService(IUnityContainer container)
        {
            _container = container;
        }
        #endregion

        #region ICommonDialogService Members
        /// <summary>
        /// Shows the add column source window.
        /// </summary>
        /// <param name="queryModel">The reference to the currently selected query model object.</param>
        /// <param name="selectedProperties">the currently selected property column entities.</param>
        /// <param name="queryProperties">the currently selected property column entities.</param>
        public void ShowAddColumnSourceDialog(QueryModel queryModel, List<IPropertyMetadata> selectedProperties, List<QueryProperty> queryProperties)
        {
            AddColumnSourceWindow addColumnSourceDialog = _container.Resolve<AddColumnSourceWindow>();
            // The view model is initialised after Resolve and before ShowDialog, so the window
            // opens already bound to the query's metadata and the caller's selected and query
            // property lists.
            addColumnSourceDialog.ViewModel.Initialize(queryModel.BusinessObjectMetadata, selectedProperties, queryProperties, queryModel.GadgetModel);
            addColumnSourceDialog.Owner = FindActiveWindow();
            addColumnSourceDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the query property setup window.
        /// </summary>
        /// <param name="queryModel">The reference to the currently selected query model object.</param>
        public bool? ShowQueryPropertySetupDialog(QueryModel queryModel)
        {
            // The ParameterOverride name "queryModel" must match the window's constructor
            // parameter name exactly. If that parameter is renamed, Unity no longer uses this
            // override.
            var queryPropertySetupWindow = _container.Resolve<QueryPropertySetupWindow>(new ParameterOverride("queryModel", queryModel));
            queryPropertySetupWindow.Owner = FindActiveWindow();
            return queryPropertySetupWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the add field window.
        /// </summary>
        /// <param name="selectedDataSource">The reference to the currently selected data source.</param>
        /// <param name="selectedProperty">The reference to the selected property.</param>
        public bool? ShowAddFieldDialog(BusinessObjectMetadata selectedDataSource, out BusinessPropertyMetadata selectedProperty)
        {
            // This window is created with new rather than through the container, so nothing
            // registered in Unity is injected into it or its view model.
            AddFieldWindow addFieldDialog = new AddFieldWindow();
            addFieldDialog.ViewModel = new AddFieldWindowViewModel(selectedDataSource);
            addFieldDialog.Owner = FindActiveWindow();
            addFieldDialog.ShowDialog();
            // The out parameter is set only when the dialog closed with true. On false or null,
            // the caller receives null even if a property was highlighted in the list.
            if (addFieldDialog.DialogResult.HasValue && addFieldDialog.DialogResult.Value)
            {
                selectedProperty = addFieldDialog.ViewModel.SelectedProperty;
            }
            else
            {
                selectedProperty = null;
            }
            return addFieldDialog.DialogResult;
        }

        /// <summary>
        /// Shows the formula editor dialog.
        /// </summary>
        /// <param name="formula">The selected formula.</param>
        /// <returns>true if the dialog result is succeed; otherwise false</returns>
        public bool? ShowFormulaEditorDialog(Formula formula)
        {
            // The view model is resolved first with the formula passed in, then pushed into the
            // window through a PropertyOverride on "ViewModel". A window property renamed away
            // from ViewModel would leave the override unused.
            var formulaBuilderWindow = _container.Resolve<FormulaBuilderWindow>(
                new PropertyOverride("ViewModel", _container.Resolve<FormulaEditorDialogViewModel>(new ParameterOverride("formula", formula)))
                );
            formulaBuilderWindow.Owner = FindActiveWindow();
            return formulaBuilderWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the formula picker dialog.
        /// </summary>
        /// <param name="selectedFormula">The selected formula</param>
        /// <param name="createFormulaPicker">The function that creates the formula picker view model.</param>
        /// <param name="formulas">The formulas to display.</param>
        /// <returns>A <see cref="FormulaPickerDialogResult"/> indicating the result.</returns>
        public FormulaPickerDialogResult ShowFormulaPickerDialog(Formula selectedFormula, Func<FormulaPickerViewModel> createFormulaPicker, IEnumerable<Formula> formulas)
        {
            var formulaPickerDialog = new FormulaPickerDialog();
            // The factory is invoked for every call, so each dialog gets a fresh view model. A
            // null createFormulaPicker throws here before any window is shown.
            var formulaPickerViewModel = createFormulaPicker.Invoke();
            formulaPickerViewModel.Initialize(formulas);
            if (selectedFormula != null)
            {
                // The formula whose Id matches is preferred; otherwise the one whose Id equals the
                // selected formula's ParentFormulaId is used, and the result is null when neither
                // is in the list. SingleOrDefault throws if two formulas in the list share the
                // matched Id. Formulas is enumerated more than once, so a lazy sequence is
                // evaluated again each time.
                formulaPickerViewModel.SelectedFormula = formulas.SingleOrDefault(f => f.Id == selectedFormula.Id)
                    ?? formulas.SingleOrDefault(f => f.Id == selectedFormula.ParentFormulaId);
            }
            formulaPickerDialog.ViewModel = formulaPickerViewModel;
            formulaPickerDialog.Owner = FindActiveWindow();
            // SelectedFormula is read after the dialog closes, whatever its result, so callers
            // must check the dialog result before using the formula.
            return new FormulaPickerDialogResult(formulaPickerDialog.ShowDialog(), formulaPickerViewModel.SelectedFormula);
        }

        /// <summary>
        /// Shows the import settings dialog.
        /// </summary>
        /// <param name="filterBase">The reference to the currently query model.</param>
        /// <param name="currentlyLoggedUserId">The Id of the currently logged in user.</param>
        /// <returns> QueryModel object or null </returns>
        public QueryModel ShowImportSettingsDialog(QueryModel filterBase, Guid currentlyLoggedUserId)
        {
            // The query model being edited is excluded, so the user cannot import settings from
            // itself. Only query models for the same business object and the given user are
            // offered.
            IEnumerable<QueryModel> filters = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().GetQueryModelByBusinessObjectAndUser(filterBase.BusinessObjectMetadataId, currentlyLoggedUserId).Where(x => x.Id != filterBase.Id);
            ImportSettingsWindow importSettingsWindow = _container.Resolve<ImportSettingsWindow>(new ParameterOverride("filters", filters),
                                                                                                 new ParameterOverride("filterType", filterBase.FilterType));
            importSettingsWindow.Owner = FindActiveWindow();
            bool? result = importSettingsWindow.ShowDialog();
            // Both false and null (closed without a result) count as cancel and return null.
            if (!(result.HasValue && result.Value))
            {
                return null;
            }
            return importSettingsWindow.ViewModel.SelectedQueryModel;
        }

        /// <summary>
        /// Shows the management of private filters.
        /// </summary>
        /// <param name="user">The user currently logged in.</param>
        /// <returns>null; otherwise true or false</returns>
        public bool? ShowNavigationalFiltersDialog(BaseEntity user)
        {
            NavigationalFiltersView navigationalFiltersView = _container.Resolve<NavigationalFiltersView>(new ParameterOverride("user", user));
            navigationalFiltersView.Owner = FindActiveWindow();
            return navigationalFiltersView.ShowDialog();
        }

        /// <summary>
        /// Shows the dialog and returns the user selected file names as string array.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="selectedFileNames">Out the selected file name(s)</param>
        /// <param name="initialDirectory">The initial directory. It is an optional parameter.</param>
        /// <param name="title">Text to be displayed in the title bar of the dialog.</param>
        /// <returns>the dialog result</returns>
        public bool? ShowOpenFilesDialog(string filter, out string[] selectedFileNames, string initialDirectory = null, string title = null)
        {
            // Passing null for initialFilename means the multi-select variant never pre-fills a
            // file name.
            return OpenFilesDialog(filter, out selectedFileNames, true, initialDirectory, null, title);
        }

        /// <summary>
        /// Shows the dialog and returns the user selected file name as string.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="selectedFilename">Out the selected file name.</param>
        /// <param name="initialDirectory">The initial directory. It is an optional parameter.</param>
        /// <param name="initialFilename">The initial file name. It is an optional parameter.</param>
        /// <param name="title">The title of the OpenFile dialog window.</param>
        /// <returns>the dialog result</returns>
        public bool? ShowOpenFileDialog(string filter, out string selectedFilename, string initialDirectory = null, string initialFilename = null, string title = null)
        {
            string[] selectedFilenames;
            var result = OpenFilesDialog(filter, out selectedFilenames, false, initialDirectory, initialFilename, title);
            // FileNames gives an empty array when nothing was chosen. In that case the single-file
            // result is an empty string, not null.
            selectedFilename = selectedFilenames.Count() > 0 ? selectedFilenames[0] : string.Empty;
            return result;
        }

        /// <summary>
        /// Shared by the single and multi-file open dialogs. The returned array is whatever
        /// FileNames holds after the dialog closes, so it is empty on cancel.
        /// </summary>
        private bool? OpenFilesDialog(string filter, out string[] selectedFileNames, bool multiSelect, string initialDirectory, string initialFilename, string title)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = multiSelect;
            openFileDialog.Filter = filter;
            // The initial directory is applied only if it exists; a missing path is ignored, so
            // the dialog opens at its default location.
            if (initialDirectory != null && Directory.Exists(initialDirectory))
                openFileDialog.InitialDirectory = initialDirectory;
            if (initialFilename != null)
                openFileDialog.FileName = initialFilename;
            if (title != null)
                openFileDialog.Title = title;
            // The active window is passed as owner so the file dialog stays modal to the current
            // window.
            var result = openFileDialog.ShowDialog(FindActiveWindow());
            selectedFileNames = openFileDialog.FileNames;
            return result;
        }

        /// <summary>
        /// Pops up the standard save file dialog.
        /// </summary>
        /// <param name="filter">The filter string (which determines what types of files are displayed.</param>
        /// <param name="selectedFilename">Returned fully-qualified, selected file name.</param>
        /// <param name="initialDirectory">The initial directory used by the dialog.</param>
        /// <param name="initialFilename">The suggested filename.  Can be no directory information.</param>
        /// <param name="title">The dialog title.</param>
        /// <returns>True if user has clicked "OK", otherwise false</returns>
        public bool? ShowSaveFileDialog(string filter, out string selectedFilename, string initialDirectory = null, string initialFilename = null, string title = null)
        {
            var saveFileDialog = new SaveFileDialog();
            // DereferenceLinks makes a selected shortcut resolve to its target, so the returned
            // name is the real file path, not the .lnk file.
            saveFileDialog.DereferenceLinks = true;
            saveFileDialog.Filter = filter;
            if (initialDirectory != null && Directory.Exists(initialDirectory))
                saveFileDialog.InitialDirectory = initialDirectory;
            if (initialFilename != null)
                saveFileDialog.FileName = initialFilename;
            if (title != null)
                saveFileDialog.Title = title;
            var result = saveFileDialog.ShowDialog(FindActiveWindow());
            // FileName is read even when the user cancels, so on cancel it holds the initial name
            // or is empty. Callers must check the returned result before using it.
            selectedFilename = saveFileDialog.FileName;
            return result;
        }

        /// <summary>
        /// Shows the preview window.
        /// </summary>
        /// <param name="queryModel">The currently selected query model object.</param>
        public void ShowPreviewWindowDialog(QueryModel queryModel)
        {
            PreviewWindow previewWindow = _container.Resolve<PreviewWindow>(new ParameterOverride("queryModel", queryModel));
            previewWindow.Owner = FindActiveWindow();
            previewWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the review complexity window.
        /// </summary>
        /// <param name="queryModel">The currently selected query model object.</param>
        /// <param name="queryPacket">The reference to the query packet.</param>
        public void ShowReviewComplexityWindowDialog(QueryModel queryModel, QueryPacket queryPacket)
        {
            ReviewComplexityWindow reviewComplexityWindow = _container.Resolve<ReviewComplexityWindow>(new ParameterOverride("queryModel", queryModel),
                                                                                                       new ParameterOverride("queryPacket", queryPacket));
            reviewComplexityWindow.Owner = FindActiveWindow();
            reviewComplexityWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the View Query SQL Commands Dialog.
        /// </summary>
        /// <param name="queryModel">The currently selected query model object.</param>
        /// <param name="queryPacket">The reference to the query packet.</param>
        public void ShowViewQuerySQLCommandsDialog(QueryModel queryModel, QueryPacket queryPacket)
        {
            var viewQuerySQLCommandsDialog = _container.Resolve<ViewQuerySQLCommandsWindow>(new ParameterOverride("queryModel", queryModel),
                                                                                            new ParameterOverride("queryPacket", queryPacket));
            viewQuerySQLCommandsDialog.Owner = FindActiveWindow();
            viewQuerySQLCommandsDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the QuickSearch dialog as modal dialog.
        /// </summary>
        /// <param name="initializeArguments">The initialize arguments.</param>
        /// <param name="messageWhenCloseCallerDialog">The message shown to the user when the caller dialog will be closed</param>
        /// <param name="isCustomizationBehaviorEnabled">The flag determining if the customization behavior is enabled.</param>
        /// <returns>true, if the caller dialog should be closed, otherwise false</returns>
        public bool ShowQuickSearchDialogAsModalDialog(QuickSearchViewModelInitializeArguments initializeArguments, string messageWhenCloseCallerDialog, bool isCustomizationBehaviorEnabled = true)
        {
            // Empty shell ids are passed because this modal instance is owned by the active
            // window, not registered as an associated shell.
            var quickSearchWindow = _container.Resolve<QuickSearchWindow>(new ParameterOverride("shellId", Guid.Empty),
                                                                          new ParameterOverride("associatedShellId", Guid.Empty));
            quickSearchWindow.ViewModel.Initialize(initializeArguments, QuickSearchWindowMode.OpenSingleSearchResultAndCloseCallerDialog, messageWhenCloseCallerDialog, isCustomizationBehaviorEnabled);
            quickSearchWindow.Owner = FindActiveWindow();
            // The grid columns are reset after Initialize and before the window is shown, so the
            // columns reflect the initialised arguments.
            quickSearchWindow.ResetResultGridColumns();
            quickSearchWindow.ShowDialog();
            // The return value comes from the view model's CloseCallerDialog flag, not from the
            // dialog result.
            return quickSearchWindow.ViewModel.CloseCallerDialog;
        }

        /// <summary>
        /// Shows the quick search dialog.
        /// </summary>
        /// <param name="initializeArguments">The initialize arguments.</param>
        /// <param name="shellId">The id of the shell where the window is created.</param>
        public void ShowQuickSearchDialog(QuickSearchViewModelInitializeArguments initializeArguments, Guid shellId)
        {
            IShellView shellView = ShellManager.GetShellById(shellId);
            IAssociatedShellView quickSearchAssociatedShell = ShellManager.GetAssociatedShellByOwnerIdAndName(shellView.ShellId, ShellNames.QuickSearchShell);
            // Any quick search or results window already open for this shell is closed first, so
            // each shell keeps at most one of them.
            if (quickSearchAssociatedShell is QuickSearchWindow || quickSearchAssociatedShell is QuickSearchResultsWindow) quickSearchAssociatedShell.Close();
            // When search results are already supplied, the results window opens directly;
            // otherwise the search window opens so the user can run a search. Both are shown
            // modeless.
            if (initializeArguments.SearchResults != null)
            {
                // Each modeless window gets a new shell id of its own and is tied to the calling
                // shell through associatedShellId. That lets the check above find and close it on
                // the next call.
                var quickSearchResultsWindow = _container.Resolve<QuickSearchResultsWindow>(new ParameterOverride("shellId", Guid.NewGuid()),
                                                                                            new ParameterOverride("associatedShellId", shellView.ShellId));
                // AssociatedShellId is also set on the property after Resolve, so the link exists
                // even if the constructor does not keep the override.
                quickSearchResultsWindow.AssociatedShellId = shellView.ShellId;
                quickSearchResultsWindow.ViewModel.Initialize(initializeArguments);
                quickSearchResultsWindow.ResetResultGridColumns();
                quickSearchResultsWindow.Show();
            }
            else
            {
                var quickSearchWindow = _container.Resolve<QuickSearchWindow>(new ParameterOverride("shellId", Guid.NewGuid()),
                                                                              new ParameterOverride("associatedShellId", shellView.ShellId));
                quickSearchWindow.AssociatedShellId = shellView.ShellId;
                quickSearchWindow.ViewModel.Initialize(initializeArguments);
                quickSearchWindow.ResetResultGridColumns();
                quickSearchWindow.Show();
            }
        }

        /// <summary>
        /// Shows the quick search dialog.
        /// </summary>
        /// <param name="initializeArguments">The initialize arguments.</param>
        /// <param name="selectedSavedQuickSearch">The selected saved quick search.</param>
        /// <param name="queryPacket">The query packet.</param>
        /// <param name="queryResultsProvider">The selected query results provider.</param>
        public bool? ShowQuickSearchDialog(QuickSearchViewModelInitializeArguments initializeArguments, out QueryHelper selectedSavedQuickSearch, out QueryPacket queryPacket, out ISelectedQueryResultsProvider queryResultsProvider)
        {
            QuickSearchWindow quickSearchWindow = _container.Resolve<QuickSearchWindow>(new ParameterOverride("shellId", Guid.Empty),
                                                                                        new ParameterOverride("associatedShellId", Guid.Empty));
            // SaveSelectedSearchResults mode is used with an empty close-caller message, since
            // this modal variant returns its selection through the out parameters.
            quickSearchWindow.ViewModel.Initialize(initializeArguments, QuickSearchWindowMode.SaveSelectedSearchResults, String.Empty, true);
            quickSearchWindow.Owner = FindActiveWindow();
            quickSearchWindow.ResetResultGridColumns();
            var result = quickSearchWindow.ShowDialog();
            // The out values are filled only for an explicit true result. False and null both
            // leave all three outputs null.
            if (result == true)
            {
                List<ContextEntity> contextEntities = new();
                foreach (DataRowView rowView in quickSearchWindow.ViewModel.SelectedRows)
                {
                    // Rows with no entity key are skipped, so the context list can hold fewer
                    // entries than the selected rows.
                    var entityKey = DataTableUtilities.GetEntityKey(rowView.Row);
                    if (entityKey != null)
                    {
                        // Enum.Parse throws if the row's type name does not match a
                        // CommonBusinessObjectType member, and that aborts the whole selection.
                        contextEntities.Add(new ContextEntity(entityKey.UniqueId, entityKey.Id, (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), entityKey.TypeName)));
                    }
                }
                queryResultsProvider = new SelectedQueryResultsProvider(quickSearchWindow.ViewModel.SelectedPrimaryDataSource, contextEntities);
                selectedSavedQuickSearch = quickSearchWindow.ViewModel.SelectedSavedQuickSearchIdAndName;
                queryPacket = quickSearchWindow.ViewModel.QueryPacket;
            }
            else
            {
                queryResultsProvider = null;
                selectedSavedQuickSearch = null;
                queryPacket = null;
            }
            return result;
        }

        /// <summary>
        /// Shows the save as dialog.
        /// </summary>
        /// <param name="saveAsableViewModel">The view model of the object to save under a new name.</param>
        public void ShowSaveAsDialog(ISaveAsable saveAsableViewModel)
        {
            var saveAsDialog = _container.Resolve<SaveAsDialog>();
            saveAsDialog.ViewModel.Initialize(saveAsableViewModel);
            saveAsDialog.Owner = FindActiveWindow();
            saveAsDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the save as dialog.
        /// </summary>
        /// <param name="saveAsableViewModel">The view model of the object to save under a new name.</param>
        public void ShowSaveAsDialog(ISaveAsable saveAsableViewModel, bool showIsPrivate, bool isPrivate)
        {
            var saveAsDialog = _container.Resolve<SaveAsDialog>();
            saveAsDialog.ViewModel.Initialize(saveAsableViewModel);
            saveAsDialog.ViewModel.CanShowIsPrivate = showIsPrivate;
            // IsPublic is set after Initialize, so it overrides whatever the save-as object
            // carried. It applies only when that object implements IHasIsPublic; otherwise
            // isPrivate is ignored.
            if (saveAsDialog.ViewModel.SaveAsObject is BusinessEntities.Interfaces.IHasIsPublic hasIsPublic)
            {
                hasIsPublic.IsPublic = !isPrivate;
            }
            saveAsDialog.Owner = FindActiveWindow();
            saveAsDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the save message and yes/no confirmation dialog.
        /// </summary>
        /// <param name="text">the text to display</param>
        /// <returns>true if yes is clicked; otherwise false</returns>
        public bool ShowSaveMessageAndYesNoConfirmation(string text)
        {
            return MessageBoxEx.ShowSaveMessageAndYesNoConfirmation(text) == MessageBoxEx.ResultValue.Yes;
        }

        /// <summary>
        /// Shows the save message and yes/no confirmation dialog wit check item.
        /// </summary>
        /// <param name="text">the text to display</param>
        /// <param name="checkItem">Check item.</param>
        /// <returns>true if yes is clicked; otherwise false</returns>
        public bool ShowSaveMessageAndYesNoConfirmation(string text, CheckItem checkItem)
        {
            return MessageBoxEx.ShowSaveMessageAndYesNoConfirmation(text, checkItem) == MessageBoxEx.ResultValue.Yes;
        }
        /// <summary>
        /// Shows the search users of the work assignments.
        /// </summary>
        /// <returns>The selected user, or null if no user was selected.</returns>
        public UserDetail ShowSearchUsersWorkAssignmentsDialog()
        {
            List<UserDetail> users = null;
            // All user details are loaded up front and handed to the window, so the search runs
            // over an in-memory list.
            users = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<UserDetail>, UserDetailBC>(UserDetailBC.CustomFunction.GetUserDetailListForAllUsersInAllFacilities);
            var searchUsersWorkAssignmentWindow = _container.Resolve<SearchUsersWorkAssignmentWindow>(new ParameterOverride("users", users));
            searchUsersWorkAssignmentWindow.Owner = FindActiveWindow();
            searchUsersWorkAssignmentWindow.ShowDialog();
            // Returns a user only when the dialog closed with true and a user is selected; any
            // other outcome gives null.
            if (searchUsersWorkAssignmentWindow.DialogResult.HasValue && searchUsersWorkAssignmentWindow.DialogResult.Value && searchUsersWorkAssignmentWindow.ViewModel.SelectedUserDetail != null)
            {
                return searchUsersWorkAssignmentWindow.ViewModel.SelectedUserDetail;
            }
            return null;
        }

        /// <summary>
        /// Shows the selection lists dialog.
        /// </summary>
        /// <param name="initialLevel">The initial definition level.</param>
        /// <param name="initialCategory">The initial category.</param>
        public void ShowSelectionListsDialog(SelectionListDefinitionLevel initialLevel = SelectionListDefinitionLevel.System, ApplicationSelectionListCategory initialCategory = null)
        {
            var viewModel = _container.Resolve<SelectionListsUCViewModel>();
            // SelectedLevel is set before the category is moved to, so the category list is
            // positioned under the requested level.
            viewModel.SelectedLevel = initialLevel;
            if (initialCategory != null)
            {
                // If no category in the view has the given Id, MoveCurrentTo receives null and the
                // view is left with no current item.
                viewModel.SelectionListCategoryListView.MoveCurrentTo(viewModel.SelectionListCategoryListView.OfType<ApplicationSelectionListCategory>().SingleOrDefault(x => x.Id == initialCategory.Id));
            }

            // This window gets no Owner, unlike most dialogs here.
            var window = new SavableContentWindow(viewModel.View as FrameworkElement) { Title = LormeNix.Common.Resources.Resource.ConfigureSelectionLists_WindowTitle };
            window.ShowDialog();
        }

        /// <summary>
        /// Shows the selection lists dialog.
        /// </summary>
        /// <param name="initialCategoryType">The initial category.</param>
        public void ShowSelectionListsDialog(ApplicationSelectionListCategoryType initialCategoryType, List<ApplicationSelectionListItem> deletableSelectionListValues = null)
        {
            // Looks up the category from its type. A null result leaves the category list at its
            // default position.
            ApplicationSelectionListCategory initialCategory = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(initialCategoryType);

            var viewModel = _container.Resolve<SelectionListsUCViewModel>();
            viewModel.SelectedLevel = SelectionListDefinitionLevel.System;
            // Category selection is hidden because this variant opens locked to a single category
            // type at System level.
            viewModel.HideCategorySelection = true;
            viewModel.DeletableSelectionListValues = deletableSelectionListValues;
            if (initialCategory != null)
            {
                viewModel.SelectionListCategoryListView.MoveCurrentTo(viewModel.SelectionListCategoryListView.OfType<ApplicationSelectionListCategory>().SingleOrDefault(x => x.Id == initialCategory.Id));
            }

            // The two extra true arguments make this window differ from the overload above that
            // opens without a preset category type.
            var window = new SavableContentWindow(viewModel.View as FrameworkElement, true, true) { Title = LormeNix.Common.Resources.Resource.ConfigureSelectionLists_WindowTitle };
            window.ShowDialog();
        }

        /// <summary>
        /// Show the dialog to create a new work assignment for the associated object.
        /// </summary>
        /// <param name="associatedObjectName">Name of the associated object.</param>
        /// <param name="associatedObjectDbId">The associated object database identifier.</param>
        /// <param name="associatedObjectType">Type of the associated object.</param>
        /// <param name="isAssociatedObjectArchived">Flag indicating whether the associated object is archived or not.</param>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="shellId">The id of the shell where the window is created.</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments in the dialog.</param>
        public void ShowNewWorkAssignmentDialog(string associatedObjectName, long? associatedObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true)
        {
            // Passing a null work assignment id and user id, with an associated object set, makes
            // this a new assignment for that object.
            ShowWorkAssignmentDialog(new WorkAssignmentViewModelInitializeArguments(null, null, associatedObjectName, associatedObjectDbId, associatedObjectType, isAssociatedObjectArchived, facilityId, shellId, hasAssignmentsPermission));
        }

        /// <summary>
        /// Show the dialog of an existing work assignment identified by the work assignment identifier.
        /// </summary>
        /// <param name="workAssignmentId">The specified work assignment identifier.</param>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="shellId">The id of the shell where the window is created.</param>
        public void ShowWorkAssignmentDialogById(long workAssignmentId, Guid facilityId, Guid shellId)
        {
            // Only the work assignment id is set, and the object type is NotSpecified, so the view
            // model loads an existing assignment.
            ShowWorkAssignmentDialog(new WorkAssignmentViewModelInitializeArguments(workAssignmentId, null, null, null, WorkAssignmentAssociatedObjectType.None, false, facilityId, shellId));
        }

        /// <summary>
        /// Shows the dialog of the associated work assignments of the specified user identified by the user ID.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="shellId">The id of the shell where the window is created.</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments in the window.</param>
        public void ShowWorkAssignmentsWindowByUserId(Guid userId, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true)
        {
            ShowWorkAssignmentsWindow(new WorkAssignmentViewModelInitializeArguments(null, userId, null, null, WorkAssignmentAssociatedObjectType.None, false, facilityId, shellId, hasAssignmentsPermission));
        }

        /// <summary>
        /// Shows the dialog of the associated work assignments of the specified associated object identified by the associated object ID.
        /// </summary>
        /// <param name="associatedObjectName">Name of the associated object.</param>
        /// <param name="associatedObjectId">The associated object identifier.</param>
        /// <param name="associatedObjectType">Type of the associated object.</param>
        /// <param name="isAssociatedObjectArchived">Flag indicating whether the associated object is archived or not.</param>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="shellId">The id of the shell where the window is created.</param>
        /// <param name="hasAssignmentsPermission">Whether the user may save and delete work assignments.</param>
        /// <param name="hasOtherAssignmentsPermission">Whether the user may save and delete other employees' work assignments.</param>
        public void ShowWorkAssignmentsWindowByAssociatedObjectId(string associatedObjectName, long associatedObjectId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId, bool hasAssignmentsPermission = true, bool hasOtherAssignmentsPermission = true)
        {
            // The window lists the work assignments of every employee on the object, so editing
            // them takes both the user's own and the other employees' assignment permissions.
            ShowWorkAssignmentsWindow(new WorkAssignmentViewModelInitializeArguments(null, null, associatedObjectName, associatedObjectId, associatedObjectType, isAssociatedObjectArchived, facilityId, shellId, hasAssignmentsPermission && hasOtherAssignmentsPermission));
        }

        private void ShowWorkAssignmentDialog(WorkAssignmentViewModelInitializeArguments initializeArguments)
        {
            // The owner is the shell given by id, not the active window. The cast below throws if
            // that shell is not a Window.
            IShellView shellView = ShellManager.GetShellById(initializeArguments.OwnerShellId);
            SingleWorkAssignmentWindow singleWorkAssignmentWindow = _container.Resolve<SingleWorkAssignmentWindow>(new ParameterOverride("initializeArguments", initializeArguments));
            // A null WorkAssignment after construction means the requested assignment could not be
            // loaded. The user gets the deleted-assignment message and no window opens.
            if (singleWorkAssignmentWindow.ViewModel.WorkAssignment == null)
            {
                MessageBoxEx.ShowInformationMessage(Common.Resources.Resource.WorkAssignment_HasBeenDeleted);
                return;
            }
            singleWorkAssignmentWindow.Owner = (Window)shellView;
            singleWorkAssignmentWindow.ShowDialog();
        }

        private void ShowWorkAssignmentsWindow(WorkAssignmentViewModelInitializeArguments initializeArguments)
        {
            IAssociatedShellView multipleWorkAssignmentsAssociatedShell = ShellManager.GetAssociatedShellByOwnerIdAndName(initializeArguments.OwnerShellId, ShellNames.WorkAssignmentShell);
            // An open assignments window for this shell is reused: it is pointed at the new data
            // source and brought to the front, not duplicated.
            if (multipleWorkAssignmentsAssociatedShell is MultipleWorkAssignmentsWindow multipleWorkAssignmentsWindow)
            {
                multipleWorkAssignmentsWindow.ViewModel.ChangeDataSource(initializeArguments);
                multipleWorkAssignmentsAssociatedShell.Activate();
            }
            else
            {
                // A new window is shown modeless and linked to its owner shell, so the lookup
                // above finds it on the next call.
                MultipleWorkAssignmentsWindow newMultipleWorkAssignmentsWindow = _container.Resolve<MultipleWorkAssignmentsWindow>(new ParameterOverride("initializeArguments", initializeArguments));
                newMultipleWorkAssignmentsWindow.AssociatedShellId = initializeArguments.OwnerShellId;
                newMultipleWorkAssignmentsWindow.Show();
            }
        }

        /// <summary>
        /// Opens a modal discussion for an associated object. Like the work assignment dialog, it
        /// is owned by the shell given by id, and the cast throws if that shell is not a Window.
        /// </summary>
        public void ShowDiscussionDialogByAssociatedObjectId(string associatedObjectName, long associatedObjectId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid shellId)
        {
            WorkAssignmentViewModelInitializeArguments initializeArguments = new WorkAssignmentViewModelInitializeArguments(null, null, associatedObjectName, associatedObjectId, associatedObjectType, isAssociatedObjectArchived, facilityId, shellId);
            IShellView shellView = ShellManager.GetShellById(initializeArguments.OwnerShellId);
            DiscussionWindow discussionWindow = _container.Resolve<DiscussionWindow>(new ParameterOverride("initializeArguments", initializeArguments));
            discussionWindow.Owner = (Window)shellView;
            discussionWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the email with URI.
        /// </summary>
        /// <param name="uri">The uri.</param>
        public void SendEmail(string uri)
        {
            // A null or empty uri does nothing, with no message shown.
            if (!string.IsNullOrEmpty(uri))
            {
                try
                {
                    if (!uri.StartsWith(Infrastructure.Resources.Resource.MailTo, StringComparison.OrdinalIgnoreCase))
                    {
                        uri = string.Format("mailto:{0}", uri);
                    }
                    // Process.Start hands the uri to the shell, which opens the default mail
                    // handler.
                    Process.Start(uri);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MessageBox.Show(LormeNix.Infrastructure.Resources.Resource.SendEmail_Error);
                }
            }
        }

        /// <summary>
        /// Shows the dialog of the specified phone number.
        /// </summary>
        /// <param name="phoneNumber">The specified phone number.</param>
        public void ShowPhoneNumberDialog(PhoneNumber phoneNumber)
        {
            if (phoneNumber != null)
            {
                var phoneNumberWindow = _container.Resolve<PhoneNumberWindow>();
                phoneNumberWindow.ViewModel.Initialize(phoneNumber);
                // PhoneType.Value is read for the title, so a phone number without a type throws
                // before the window is shown.
                phoneNumberWindow.ViewModel.WindowTitle = string.Format(LormeNix.Common.Resources.Resource.PhoneNumber_Title, phoneNumber.PhoneType.Value);
                // Owner comes from WindowHelper.GetActiveWindow here instead of FindActiveWindow.
                phoneNumberWindow.Owner = WindowHelper.GetActiveWindow();

                bool? dialogResult = phoneNumberWindow.ShowDialog();

                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The display text is formatted again only after a confirmed edit.
                    PhoneNumberHelper.FormatPhoneNumberDisplay(phoneNumber);
                }
            }
        }

        /// <summary>
        /// Shows the dialog of the specified postal address.
        /// </summary>
        /// <param name="postalAddress">The specified postal address.</param>
        public void ShowPostalAddressDialog(PostalAddress postalAddress)
        {
            if (postalAddress != null)
            {
                var postalAddressWindow = _container.Resolve<PostalAddressWindow>();
                postalAddressWindow.ViewModel.Initialize(postalAddress);
                // AddressType.Value is read for the title, so an address without a type throws
                // before the window is shown.
                postalAddressWindow.ViewModel.WindowTitle = string.Format(LormeNix.Common.Resources.Resource.PostalAddress_Title, postalAddress.AddressType.Value);
                postalAddressWindow.Owner = WindowHelper.GetActiveWindow();

                bool? dialogResult = postalAddressWindow.ShowDialog();

                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The display text is formatted again only after a confirmed edit.
                    PostalAddressHelper.FormatPostalAddressDisplay(postalAddress);
                }
            }
        }

        /// <summary>
        /// Shows the dialog for new standard note
        /// </summary>
        /// <param name="categories">The categories</param>      
        /// <param name="levels">The levels</param>      
        public void ShowNewStandardNoteDialog(ICollectionView categories, ICollectionView levels, string selecedCategory=null, string selecedLevel = null)
        {
            // Only categories is null-checked; levels is passed through as given.
            if (categories != null)
            {
                NewStandardNote newStandardNoteDialog = _container.Resolve<NewStandardNote>();
                newStandardNoteDialog.ViewModel.Initialize(categories, levels, selecedCategory, selecedLevel);
                newStandardNoteDialog.Owner = WindowHelper.GetActiveWindow();
                newStandardNoteDialog.ShowDialog();
            }

        }

        /// <summary>
        /// Creates the image window.
        /// </summary>
        /// <returns>The newly created image window.</returns>
        public IImageWindow CreateImageWindow()
        {
            // Returned without being shown or given an owner; the caller controls its lifetime.
            return _container.Resolve<ImageWindow>();
        }

        /// <summary>
        /// Shows the warning message.
        /// </summary>
        /// <param name="text">the text to display</param>
        public void ShowWarningMessage(string text)
        {
            MessageBoxEx.ShowWarningMessage(text, MessageBoxEx.MessageBoxExButton.OK, FindActiveWindow());
        }

        public bool ShowWarningMessageWithYesNo(string text, string question)
        {
            // No owner window is passed here, unlike ShowWarningMessage.
            return MessageBoxEx.ShowWarningMessage(text, question, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes;
        }

        /// <summary>
        /// Shows the warning message.
        /// </summary>
        /// <param name="text">the text to display</param>
        /// <param name="checkItem">Check item.</param>
        public bool ShowCheckBoxWarningMessage(string text, CheckItem checkItem)
        {
            // Yes/No with a check item; only Yes returns true, and the check item carries the
            // checkbox state back to the caller.
            return MessageBoxEx.ShowWarningMessage(text,string.Empty, MessageBoxEx.MessageBoxExButton.YesNo, checkItem) == MessageBoxEx.ResultValue.Yes;
        }

        /// <summary>
        /// Shows the error message.
        /// </summary>
        /// <param name="text">the text to display</param>
        public void ShowErrorMessage(string text)
        {
            MessageBoxEx.ShowErrorMessage(text, MessageBoxEx.MessageBoxExButton.OK, FindActiveWindow());
        }

        /// <summary>
        /// Shows the error messages.
        /// </summary>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="errors">List of error messages.</param>
        public void ShowErrorMessages(string mainMessage, IEnumerable<string> errors)
        {
            MessageBoxEx.ShowErrorMessages(mainMessage, errors, MessageBoxEx.MessageBoxExButton.OK, FindActiveWindow());
        }

        /// <summary>
        /// Shows the message.
        /// </summary>
        /// <param name="header">the header.</param>
        /// <param name="text">the text to display.</param>
        public void ShowMessage(string header, string text)
        {
            // Uses the plain WPF MessageBox with no owner window.
            MessageBox.Show(text, header, MessageBoxButton.OK);
        }

        /// <summary>
        /// Creates the progress dialog.
        /// </summary>
        /// <param name="initArgs">The progress dialog initialization arguments, main entry point is an initialized BackgroundWorker object.</param>
        /// <param name="onDoWork">The DoWork function</param>
        /// <param name="onProgressChanged">The ProgressChanged function</param>
        /// <param name="onWorkerCompleted">The optional function which is called when the work has been done.</param>
        public IProgressDialogWindowViewModel CreateProgressDialog(ProgressDialogWindowViewModelInitArgs initArgs, DoWorkEventHandler onDoWork,
                                                                                 ProgressChangedEventHandler onProgressChanged, RunWorkerCompletedEventHandler onWorkerCompleted)
        {
            // The worker is not started here; the caller starts it and shows the returned view
            // model's window.
            ProgressDialogWindowViewModel progressDialogWindowViewModel = _container.Resolve<ProgressDialogWindowViewModel>();
            progressDialogWindowViewModel.Initialize(initArgs);
            progressDialogWindowViewModel.BackgroundWorker.DoWork += onDoWork;
            progressDialogWindowViewModel.BackgroundWorker.ProgressChanged += onProgressChanged;
            // The closing handler is attached before the caller's completion handler. The dialog
            // therefore closes before onWorkerCompleted runs, so that handler can open its own
            // dialogs without the progress window in front.
            progressDialogWindowViewModel.BackgroundWorker.RunWorkerCompleted += (sender, e) => { progressDialogWindowViewModel.View.Close(); };
            progressDialogWindowViewModel.BackgroundWorker.RunWorkerCompleted += onWorkerCompleted;
            ((Window)progressDialogWindowViewModel.View).Owner = FindActiveWindow();
            return progressDialogWindowViewModel;
        }

        /// <summary>
        /// Shows the progress dialog.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        /// <param name="dialogTitleText">The dialog title text.</param>
        /// <param name="statusText">The progress status text.</param>
        /// <param name="minimumRunTime">The minimum run time. This value can be used to force the dialog to stay open for at least the given time.</param>
        /// <param name="showModelessDialog">if set to <c>true</c> the dialog is shown modeless.</param>
        public void ShowProgressDialog(Task task, string dialogTitleText, string statusText, int minimumRunTime = 0, bool showModelessDialog = false)
        {
            TaskProgressDialogWindowViewModel viewModel = _container.Resolve<TaskProgressDialogWindowViewModel>();
            viewModel.Initialize(task, dialogTitleText, statusText, minimumRunTime);
            ((Window)viewModel.View).Owner = FindActiveWindow();
            // Modeless mode returns at once while the task runs. Modal mode blocks until the view
            // closes.
            if (showModelessDialog) ((Window)viewModel.View).Show();
            else ((Window)viewModel.View).ShowDialog();
        }

        /// <summary>
        /// Configures the query models.
        /// </summary>
        /// <param name="filterType">The type of the filter to configure.</param>
        /// <param name="queryModelId">The ID of the selected query model, empty Guid if no query model is selected.</param>
        /// <returns>The configured query model, null if the configuration was cancelled.</returns>
        public QueryModel ConfigureQueryModels(FilterType filterType, Guid queryModelId)
        {
            QuerySetupWindow querySetupWindow = _container.Resolve<QuerySetupWindow>(new ParameterOverride("filterType", filterType),
                                                                                     new ParameterOverride("queryModelId", new InjectionParameter<Guid>(queryModelId)));
            querySetupWindow.Owner = FindActiveWindow();
            bool? result = querySetupWindow.ShowDialog();
            // Anything other than an explicit true counts as cancelled and returns null.
            if (result != true)
            {
                return null;
            }
            return querySetupWindow.ViewModel.SelectedQueryModel;
        }

        /// <summary>
        /// Shows the multi context selection dialog.
        /// </summary>
        /// <param name="businessObjectMetadataId">The unique id of business object metadata.</param>
        /// <param name="applicationUserSettings">The current user's application settings.</param>
        /// <param name="contextSelectionBehaviour">The context selection behaviour for dialog customization.</param>
        /// <param name="showOutputQueue">if set to <c>true</c> [show output queue].</param>
        /// <param name="secondaryContextIds">The secondary context ids.</param>
        /// <returns>true, if ok is selected within the dialog, otherwise false</returns>
        public IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(Guid businessObjectMetadataId, ApplicationUserSettings applicationUserSettings, ContextSelectionBehaviour contextSelectionBehaviour = ContextSelectionBehaviour.Common, bool showOutputQueue = true, IEnumerable<long> secondaryContextIds = null, List<KeyValuePair<CommonBusinessObjectType?, string>> bOTypeContextIds = null)
        {
            // The last-search memory is keyed per behaviour only for the two copy modes; every
            // other mode shares the "MultiContextSelectionWindow" key.
            var overrideBehaviour = contextSelectionBehaviour == ContextSelectionBehaviour.CopyOTToExistingProject
                                 || contextSelectionBehaviour == ContextSelectionBehaviour.CopyStructureToExistingOT
                                  ? contextSelectionBehaviour.ToString() : "MultiContextSelectionWindow";
            Guid lastSelectedSavedQuickSearchId;
            Guid? lastSearchID = null;
            // Reads the remembered search for this key, if any. A null settings object or
            // dictionary just means no preset search.
            if (applicationUserSettings != null && applicationUserSettings.LastSelectedSavedQuickSearchIds is not null && applicationUserSettings.LastSelectedSavedQuickSearchIds.TryGetValue(overrideBehaviour, out lastSelectedSavedQuickSearchId))
            {
                lastSearchID = lastSelectedSavedQuickSearchId;
            }

            var result = ShowMultiContextSelectionDialog(businessObjectMetadataId, applicationUserSettings, lastSearchID, showOutputQueue, contextSelectionBehaviour, secondaryContextIds, bOTypeContextIds);
            if (applicationUserSettings != null)
            {
                // The setting is written only when the dialog reports a search id that differs
                // from the one it started with. An unchanged or missing id leaves the settings
                // untouched.
                if (result.LastSearchId.HasValue && result.LastSearchId != lastSearchID)
                {
                    if (applicationUserSettings.LastSelectedSavedQuickSearchIds is null)
                        applicationUserSettings.LastSelectedSavedQuickSearchIds = new XMLSerializableDictionary<string, Guid>();
                    // An existing key is overwritten; a new key is added. Add would throw if the
                    // key were already there, which is why lastSearchID.HasValue is used to tell
                    // the two cases apart.
                    if (lastSearchID.HasValue)
                        applicationUserSettings.LastSelectedSavedQuickSearchIds[overrideBehaviour] = result.LastSearchId.Value;
                    else
                        applicationUserSettings.LastSelectedSavedQuickSearchIds.Add(overrideBehaviour, result.LastSearchId.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Shows the multi context selection dialog.
        /// </summary>
        /// <param name="businessObjectMetadataId">The unique id of business object metadata.</param>
        /// <param name="lastSearchId"> the last search id.</param>
        /// <returns>true, if ok is selected within the dialog, otherwise false</returns>
        public IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(Guid businessObjectMetadataId, Guid? lastSearchId)
        {
            // No user settings are passed, so the last search is neither read from nor saved to
            // settings. The SuiteDialogService behaviour is used.
            return ShowMultiContextSelectionDialog(businessObjectMetadataId, null, lastSearchId, true, ContextSelectionBehaviour.SuiteDialogService, null);
        }

        /// <summary>
        /// Shows the multi context selection dialog.
        /// </summary>
        /// <param name="businessObjectMetadataId">The unique id of business object metadata.</param>
        /// <param name="applicationUserSettings">The application user settings.</param>
        /// <param name="lastSearchId"> the last search id.</param>
        /// <param name="showOutputQueue">if set to <c>true</c> [show output queue].</param>
        /// <param name="contextSelectionBehaviour">The context selection behaviour for dialog customization.</param>
        /// <param name="secondaryContextIds">The secondary context ids.</param>
        /// <returns>true, if ok is selected within the dialog, otherwise false</returns>
        private IMultiContextSelectionDialogResult ShowMultiContextSelectionDialog(Guid businessObjectMetadataId, ApplicationUserSettings applicationUserSettings, Guid? lastSearchId, bool showOutputQueue, ContextSelectionBehaviour contextSelectionBehaviour, IEnumerable<long> secondaryContextIds, List<KeyValuePair<CommonBusinessObjectType?, string>> secondaryContextIdsBOType = null)
        {
            // The dialog is always initialised with search mode on and no preset results.
            var quickSearchViewModelInitializeArguments = new QuickSearchViewModelInitializeArguments(null, null, true, applicationUserSettings, null, null, null);

            // The window is resolved by interface with the business object metadata as the
            // original context. The owner is set before Initialize.
            IMultiContextSelectionWindow multiContextSelectionPanel = _container.Resolve<IMultiContextSelectionWindow>(new ParameterOverride("originalContextObject", BusinessEntities.Metadata.GetBusinessObjectMetadata(businessObjectMetadataId)));
            multiContextSelectionPanel.Owner = FindActiveWindow();
            multiContextSelectionPanel.ViewModel.Initialize(quickSearchViewModelInitializeArguments, lastSearchId, contextSelectionBehaviour, secondaryContextIds, secondaryContextIdsBOType);
            multiContextSelectionPanel.ViewModel.ShowOutputQueue = showOutputQueue;
            var result = multiContextSelectionPanel.ShowDialog();

            // The result is built whatever the dialog returned; it carries the last search id, the
            // selected ids and the print quantities for the caller to act on.
            return new MultiContextSelectionDialogResult(result, multiContextSelectionPanel.ViewModel.LastSearchId, multiContextSelectionPanel.ViewModel.SelectedEntityIds, multiContextSelectionPanel.ViewModel.PrintItemQuantities);
        }

        /// <summary>
        ///  Shows the Company Contacts dialog.
        /// </summary>
        /// <param name="configurationBlock">The configuration block object.</param>
        /// <param name="shellId">The id of the shell which is the owner of the dialog.</param>
        public void ShowCompanyContactsDialog(IConfigurationBlock configurationBlock, Guid shellId)
        {
            var companyContactsDialog = _container.Resolve<CompanyContactsDialog>(new ParameterOverride("configurationBlock", configurationBlock),
                                                                                  new ParameterOverride("ownerShellId", shellId));
            companyContactsDialog.Owner = FindActiveWindow();
            companyContactsDialog.ShowDialog();
        }

        /// <summary>
        /// Shows the windows that displays the usages of the specified formula.
        /// </summary>
        /// <param name="formula">The formula for which the usages should be shown.</param>
        public void ShowFormulaUsageDialog(Formula formula)
        {
            if (formula != null)
            {
                // The usage lookup runs before the window is created, so a failing lookup stops it
                // from opening.
                var usageInformation = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().GetFormulaUsageInformation(formula.Id);
                var calculationUsageDialog = _container.Resolve<CalculationUsageDialog>();
                calculationUsageDialog.ViewModel.Initialize(LormeNix.Common.Resources.Resource.Formula_TypeName, formula.Name, usageInformation);
                calculationUsageDialog.Owner = FindActiveWindow();
                calculationUsageDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the windows that displays the usages of the specified method.
        /// </summary>
        /// <param name="method">The method for which the usages should be shown.</param>
        public void ShowMethodUsageDialog(Method method)
        {
            if (method != null)
            {
                // The method entity itself is passed for the lookup, unlike the formula variant,
                // which passes only its Id.
                var usageInformation = ManagerBCMapper.Instance.GetManagerBC<MethodManagerBC, Method>().GetMethodUsageInformation(method);
                var calculationUsageDialog = _container.Resolve<CalculationUsageDialog>();
                calculationUsageDialog.ViewModel.Initialize(LormeNix.Common.Resources.Resource.Method_TypeName, method.Name, usageInformation);
                calculationUsageDialog.Owner = FindActiveWindow();
                calculationUsageDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Shows the windows that displays the usages of the specified User Defined Field.
        /// </summary>
        /// <param name="udf">The UDF for which the usages should be shown.</param>
        public void ShowUserDefinedFieldUsageDialog(UserDefinedField udf)
        {
            if (udf != null)
            {
                // The field entity itself is passed for the lookup; the dialog is titled by the
                // field's FieldName.
                var usageInformation = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().GetUserDefinedFieldUsageInformation(udf);
                var calculationUsageDialog = _container.Resolve<CalculationUsageDialog>();
                calculationUsageDialog.ViewModel.Initialize(LormeNix.Common.Resources.Resource.UserDefinedField_bo, udf.FieldName, usageInformation);
                calculationUsageDialog.Owner = FindActiveWindow();
                calculationUsageDialog.ShowDialog();
            }
        }
        public MessageBoxEx.ResultValue ShowInformationMessage(string informationMessage)
        {
            return MessageBoxEx.ShowInformationMessage(informationMessage);
        }
        public MessageBoxEx.ResultValue ShowQuestionMessage(string questionMessage)
        {
            return MessageBoxEx.ShowQuestionMessage(questionMessage);
        }
        public bool ShowQuestionMessageWithYesNo(string questionMessage)
        {
            // Returns true only for Yes; closing the box counts as No.
            return MessageBoxEx.ShowQuestionMessage(questionMessage, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes;
        }
        public MessageBoxEx.ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages, MessageBoxEx.MessageBoxExButton buttons)
        {
            return MessageBoxEx.ShowWarningMessages(mainMessage, question, warningMessages, buttons);
        }
        /// <summary>
        /// The warnings with the question under them, with the warning box's own buttons.
        /// </summary>
        public MessageBoxEx.ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages)
        {
            return MessageBoxEx.ShowWarningMessages(mainMessage, question, warningMessages);
        }
        #endregion

        /// <summary>
        /// Asks the user to confirm, under the title given, with Yes and No (the projects screens,
        /// part 182, close or overwrite only on Yes).
        /// </summary>
        public MessageBoxEx.ResultValue ShowConfirmationMessage(string text, string title)
        {
            return MessageBoxEx.ShowMessage(text, title, string.Empty, null, MessageBoxEx.MessageBoxExButton.YesNo,
                System.Drawing.SystemIcons.Question, string.Empty, string.Empty, FindActiveWindow());
        }

        public void ShowErrorMessages(string mainMessage, IEnumerable<LormeNix.Foundation.Validation.BrokenRule> brokenRules)
        {
            ShowErrorMessages(mainMessage, (brokenRules ?? Enumerable.Empty<LormeNix.Foundation.Validation.BrokenRule>()).Select(rule => rule.ErrorMessage));
        }
    }
}
