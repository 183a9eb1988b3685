/*
 * Backs a dialog that lists output schemes by category and lets the user open, add, edit, import,
 * export, preview, delete or publish them. The selection itself lives in a
 * ReportingItemSelectionUCViewModel, and every command's can-execute check reads its
 * SelectedReportingItems. After an add, edit, import or delete, the category list is rebuilt with
 * RefreshCategories and then handed back to the selection control through
 * UpdateCategoriesInSelectionControl. That order matters because the control receives the freshly
 * rebuilt list. Open and Publish end the dialog with Close(true), and Open first records the
 * chosen action in ViewWhat.
 */
using LormeNix.Reporting.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Foundation.Validation;
using Microsoft.Win32;
using LormeNix.Reporting.Resources;
using System.IO;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessLogic;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Mostly wraps the shared selection view model with scheme-specific commands and dialogs, and
    /// keeps no selection state of its own.
    /// </summary>
    public class ConfigureOutputSchemesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Owns the selected schemes and categories, and is created once in the constructor for the
        /// life of the dialog.
        /// </summary>
        private ReportingItemSelectionUCViewModel _schemeSelectionViewModel = null;

        /// <summary>
        /// Category list kept sorted by sequence. RefreshCategories replaces it, and every update
        /// of the selection control passes it along.
        /// </summary>
        private List<ReportingItemCategoryDescriptor> _schemeCategories;

        /// <summary>
        /// Created lazily with a null argument on first access through ContextDataDescriptor, then
        /// reused for every preview.
        /// </summary>
        private ContextDataDescriptor _contextDataDescriptor = null;

        /// <summary>
        /// Starts as Submit and only changes when ExecuteOpen receives a recognised parameter just
        /// before closing.
        /// </summary>
        private ViewWhat _viewWhat = ViewWhat.Submit;

        private PreviewHelper _previewHelper;

        private bool _isLormeNixUser;

        /// <summary>
        /// Chooses which completion confirmation ExecuteExport shows after a successful serialize.
        /// </summary>
        private bool _exportUsesComposerSettings;

        #endregion

        #region Constructor

        /// <summary>
        /// allowMultipleSelection feeds AllowFirstTypeMultiSelection. PublishCommand is not created
        /// here and stays null until SetPublishMode runs.
        /// </summary>
        public ConfigureOutputSchemesViewModel(bool allowMultipleSelection)
        {
            // The LormeNix user flag is read once here, so rights changes after construction do
            // not affect CanExecuteDeleteCommand.
            _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

            _schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
            // Sorted so categories appear in sequence order; RefreshCategories repeats this same
            // build-and-sort pair.
            _schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);

            _schemeSelectionViewModel = new ReportingItemSelectionUCViewModel(ReportingItemType.Scheme, null, _schemeCategories, null)
            {
                AllowFirstTypeMultiSelection = allowMultipleSelection,
                ShowCategoryImage = ReportDesignerSettings.Instance.ShowCategoryImageInSelections,
                FusionInjectionIdentity = "ConfigureSchemes"
            };

            // Open and Export need at least one selected scheme, Edit and Preview need exactly
            // one, Delete adds its own rule, and Add and Import are created without a can-execute
            // predicate.
            this.OpenCommand = new DelegateCommand(this.ExecuteOpen, this.CanExecuteCommand);
            this.AddCommand = new DelegateCommand(this.ExecuteAdd);
            this.EditCommand = new DelegateCommand(this.ExecuteEdit, this.CanExecuteSingleItemCommand);
            this.ImportCommand = new DelegateCommand(this.ExecuteImport);
            this.ExportCommand = new DelegateCommand(this.ExecuteExport, this.CanExecuteCommand);
            this.PreviewCommand = new DelegateCommand(this.ExecutePreview, this.CanExecuteSingleItemCommand);
            this.DeleteCommand = new DelegateCommand(this.ExecuteDelete, this.CanExecuteDeleteCommand);
        }

        #endregion

        #region Properties

        public ReportingItemSelectionUCViewModel SchemeSelectionViewModel
        {
            get
            {
                return _schemeSelectionViewModel;
            }
        }

        /// <summary>
        /// False both when the selection list is null and when it is empty, so callers never need
        /// to check for null.
        /// </summary>
        public bool HasSchemesSelected
        {
            get
            {
                var selectedSchemes = _schemeSelectionViewModel.SelectedReportingItems;

                return selectedSchemes != null && selectedSchemes.Count > 0;
            }
        }

        public ViewWhat ViewWhat
        {
            get
            {
                return _viewWhat;
            }
            set
            {
                if (_viewWhat != value)
                {
                    _viewWhat = value;
                    OnNonEntityPropertyChanged("ViewWhat");
                }
            }
        }

        /// <summary>
        /// Created on first access and kept for the lifetime of this view model.
        /// </summary>
        public PreviewHelper PreviewHelper
        {
            get
            {
                if (_previewHelper == null)
                {
                    _previewHelper = new PreviewHelper();
                }
                return _previewHelper;
            }
        }

        public bool ExportUsesComposerSettings
        {
            get
            {
                return this._exportUsesComposerSettings;
            }
            set
            {
                this.UpdateNonEntityProperty("ExportUsesComposerSettings", ref this._exportUsesComposerSettings, value);
            }
        }

        /// <summary>
        /// Built lazily so a descriptor exists only once a preview asks for it.
        /// </summary>
        internal ContextDataDescriptor ContextDataDescriptor
        {
            get
            {
                if (_contextDataDescriptor == null)
                {
                    _contextDataDescriptor = new ContextDataDescriptor(null);
                }
                return _contextDataDescriptor;
            }
        }

        /// <summary>
        /// With several schemes selected this returns the first one's Scheme. For example, with
        /// three selected, item [0] wins. With none selected it returns null.
        /// </summary>
        internal OutputScheme SelectedScheme
        {
            get
            {
                if (HasSchemesSelected)
                {
                    return _schemeSelectionViewModel.SelectedReportingItems[0].Scheme;
                }
                return null;
            }
        }

        #endregion

        #region Commands

        public ICommand OpenCommand
        {
            get;
            protected set;
        }
        public ICommand AddCommand
        {
            get;
            protected set;
        }
        public ICommand EditCommand
        {
            get;
            protected set;
        }
        public ICommand ImportCommand
        {
            get;
            protected set;
        }
        public ICommand ExportCommand
        {
            get;
            protected set;
        }
        public ICommand PreviewCommand
        {
            get;
            protected set;
        }
        public ICommand DeleteCommand
        {
            get;
            protected set;
        }
        /// <summary>
        /// Assigned only by SetPublishMode; until then the getter returns null.
        /// </summary>
        public ICommand PublishCommand
        {
            get;
            protected set;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Forces multi-selection on, whatever value was passed to the constructor.
        /// </summary>
        public void SetManageMode()
        {
            _schemeSelectionViewModel.AllowFirstTypeMultiSelection = true;
        }

        /// <summary>
        /// Enables publishing, which only needs at least one selected scheme and then just closes
        /// the dialog with a true result.
        /// </summary>
        internal void SetPublishMode()
        {
            this.PublishCommand = new DelegateCommand(this.ExecutePublish, this.CanExecuteCommand);
        }

        /// <summary>
        /// With categoriesToSelect null, the categories already selected in the control are kept.
        /// Otherwise the given categories' ids are used. The rebuilt _schemeCategories is passed
        /// along, so callers run RefreshCategories first; ExecuteDelete, for example, passes (null,
        /// Guid.Empty).
        /// </summary>
        public void UpdateCategoriesInSelectionControl(IList<SchemeCategory> categoriesToSelect, Guid idSchemeToSelect)
        {
            var categoriesIds = new List<Guid>();

            if (categoriesToSelect == null)
            {
                categoriesIds = new List<Guid>(_schemeSelectionViewModel.GetSelectedCategoriesIds());
            }
            else
            {
                categoriesIds = new List<Guid>();

                foreach (var category in categoriesToSelect)
                {
                    categoriesIds.Add(category.Id);
                }
            }

            _schemeSelectionViewModel.UpdateSourceCategoriesCurrentType(_schemeCategories, categoriesIds, idSchemeToSelect);
        }

        /// <summary>
        /// Only rebuilds the local list and does not touch the selection control; callers follow it
        /// with UpdateCategoriesInSelectionControl.
        /// </summary>
        public void RefreshCategories()
        {
            _schemeCategories = ReportingItemCategoryDescriptor.BuildSchemeCategoryList();
            _schemeCategories.Sort(ReportingItemCategoryDescriptor.CompareCategoryBySequence);
        }

        public override void Close(bool closeResult)
        {
            // The selection view model is cleaned up before the base close runs.
            _schemeSelectionViewModel.Cleanup();
            base.Close(closeResult);
        }

        #endregion

        #region Execution & Query methods

        private bool CanExecuteCommand(Object parameter)
        {
            return HasSchemesSelected;
        }

        /// <summary>
        /// Exactly one item: a selection of zero or two disables Edit and Preview, whose execute
        /// methods read SelectedReportingItem without null checks.
        /// </summary>
        private bool CanExecuteSingleItemCommand(Object parameter)
        {
            var selectedSchemes = _schemeSelectionViewModel.SelectedReportingItems;

            return selectedSchemes != null && selectedSchemes.Count == 1;
        }

        private bool CanExecuteDeleteCommand(Object parameter)
        {
            if (this.HasSchemesSelected)
            {
                var schemeDescriptors = _schemeSelectionViewModel.SelectedReportingItems;

                foreach (var descriptor in schemeDescriptors)
                {
                    // Delete is allowed only when every selected item has a scheme and each one is
                    // user-defined, unless the current user is a LormeNix user. A single null
                    // descriptor or null scheme disables the whole command, so ExecuteDelete can
                    // dereference Scheme without checks.
                    if (descriptor == null || descriptor.Scheme == null || !descriptor.Scheme.IsUserDefined && !_isLormeNixUser)
                    {
                        return false;
                    }
                }

                return true;
            }
            return false;
        }

        private void ExecuteOpen(Object parameter)
        {
            // A null or empty parameter closes without touching ViewWhat. An unrecognised string
            // also closes and leaves ViewWhat as it was. For example, "Summary" sets SchemeSummary
            // and then closes.
            if (parameter == null || string.IsNullOrEmpty(parameter.ToString()))
            {
                this.Close(true);
                return;
            }

            var param = parameter.ToString();

            if (param == "Submit")
            {
                this.ViewWhat = View.Enumerations.ViewWhat.Submit;
            }
            else if (param == "Preview")
            {
                this.ViewWhat = View.Enumerations.ViewWhat.Preview;
            }
            else if (param == "Summary")
            {
                this.ViewWhat = View.Enumerations.ViewWhat.SchemeSummary;
            }

            this.Close(true);
        }

        private void ExecuteAdd(Object parameter)
        {
            // The wait cursor covers only window and view model construction, and the original is
            // restored before ShowDialog so the modal dialog does not show it.
            Cursor originalCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            OutputSchemeConfigurationWindow schemeConfigWindow = new OutputSchemeConfigurationWindow();

            OutputSchemeConfigurationViewModel schemeConfigurationWindowViewModel = new OutputSchemeConfigurationViewModel(new OutputScheme(), EditMode.AddNew);


            // Unless the control is showing all items, the new scheme is pre-assigned to each
            // selected category. Descriptors whose SchemeCategory is null are skipped.
            if (!_schemeSelectionViewModel.ShowAll && _schemeSelectionViewModel.SelectedCategoryDescriptors != null)
            {
                foreach (var descriptor in _schemeSelectionViewModel.SelectedCategoryDescriptors)
                {
                    var schemeCategory = descriptor.SchemeCategory;
                    if (schemeCategory != null)
                    {
                        schemeConfigurationWindowViewModel.AddToCategory(schemeCategory);
                    }
                }
            }

            schemeConfigWindow.DataContext = schemeConfigurationWindowViewModel;
            Mouse.OverrideCursor = originalCursor;
            // Only a true dialog result refreshes. The saved categories are read back from the
            // category manager so the control reselects them along with the new scheme's Id.
            if (schemeConfigWindow.ShowDialog() == true)
            {
                List<SchemeCategory> savedCategories = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetCategoriesByScheme(schemeConfigurationWindowViewModel.Entity);
                this.RefreshCategories();
                this.UpdateCategoriesInSelectionControl(savedCategories, schemeConfigurationWindowViewModel.Entity.Id);
            }
        }

        private void ExecuteDelete(Object parameter)
        {
            // Nothing happens unless the user confirms with Yes.
            if (MessageBox.Show(ReportingResourceHelper.GetResourceString("OutputScheme_Delete_Confirm"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                var schemeDescriptors = _schemeSelectionViewModel.SelectedReportingItems;
                List<BrokenRule> brokenRules;
                var schemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
                // Deletes in selection order. At the first result with broken rules it shows the
                // errors and stops, so earlier deletions stand and later schemes are not
                // attempted.
                foreach (var schemeDescriptor in schemeDescriptors)
                {
                    brokenRules = schemeManager.Delete(schemeDescriptor.Scheme);

                    if (brokenRules != null && brokenRules.Count > 0)
                    {
                        this.ShowErrorMessages(brokenRules);
                        break;
                    }
                    else
                    {
                        // A deleted notification is raised only for schemes whose delete returned
                        // no broken rules.
                        ReportingUpdateManager.OnReportingEntityDeleted(this, typeof(OutputScheme), schemeDescriptor.Id);
                    }
                }
                // The refresh runs whether or not a delete failed, so any partial deletion is
                // still reflected in the list.
                this.RefreshCategories();
                this.UpdateCategoriesInSelectionControl(null, Guid.Empty);
            }
        }

        private void ExecuteEdit(Object parameter)
        {
            Cursor originalCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            // Delivery overrides are cleared on the scheme and each of its reports, and then the
            // scheme is refreshed from storage, before the dialog sees it.
            this._schemeSelectionViewModel.RealiseReportTemplates();
            OutputScheme selectedScheme = this._schemeSelectionViewModel.SelectedReportingItem.Scheme;
            selectedScheme.ClearOverriddenDeliveryDefinition();
            foreach (OutputReport report in selectedScheme.OutputReports)
            {
                report.ClearOverriddenDeliveryDefinition();
            }

            try
            {
                SyncHelper.RefreshScheme(selectedScheme);
            }
            catch (Foundation.Core.Exceptions.DatabaseExceptions.DatabaseRecordNotExistException ex)
            {
                // When the record no longer exists, the cursor is restored before the error is
                // shown and the edit is abandoned.
                Mouse.OverrideCursor = originalCursor;
                this.ShowExceptionMessage(ex);
                return;

            }

            // The dialog edits this clone rather than the selected instance, and the saved
            // categories and reselection use the clone's Id.
            var clonedScheme = selectedScheme.Clone() as OutputScheme;

            OutputSchemeConfigurationWindow schemeConfigWindow = new OutputSchemeConfigurationWindow();
            OutputSchemeConfigurationViewModel schemeConfigurationWindowViewModel = new OutputSchemeConfigurationViewModel(clonedScheme, EditMode.Edit);
            schemeConfigWindow.DataContext = schemeConfigurationWindowViewModel;
            Mouse.OverrideCursor = originalCursor;
            if (schemeConfigWindow.ShowDialog() == true)
            {
                List<SchemeCategory> savedCategories = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().GetCategoriesByScheme(clonedScheme);
                this.RefreshCategories();
                this.UpdateCategoriesInSelectionControl(savedCategories, clonedScheme.Id);
            }
        }

        private void ExecuteImport(Object parameter)
        {
            var dlg = new OpenFileDialog
            {
                Filter = ReportingResourceHelper.GetResourceString("LormeNix_SchemePackageFile_Filter"),
                CheckPathExists = true,
                CheckFileExists = true,
                InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousImportPath, PathHelper.DocumentsFolder)
            };
            // The initial directory comes from the previous import path, with
            // CheckInitialDirectory falling back to the documents folder.
            dlg.RestoreDirectory = true;

            bool? result = dlg.ShowDialog(WindowHelper.GetActiveWindow());

            if (result == true)
            {
                Cursor originalCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                string fileName = dlg.FileName;
                // The directory is remembered as soon as a file is chosen, before the import
                // itself runs.
                ReportDesignerSettings.Instance.PreviousImportPath = Path.GetDirectoryName(fileName);
                var archiveContext = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().ImportFromPackage(fileName);
                ImportControlOptions controlOptions = new ImportControlOptions
                {
                    InteractiveMode = true,
                    AddToExistingCategory = true
                };

                // Imported schemes go into the first selected category, or null when no category
                // is selected.
                SchemeCategory outputSchemeCatagory = null;
                IList<ReportingItemCategoryDescriptor> selectedCategories = _schemeSelectionViewModel.SelectedCategoryDescriptors;
                if (selectedCategories != null && selectedCategories.Count > 0)
                {
                    outputSchemeCatagory = selectedCategories[0].SchemeCategory;
                }

                controlOptions.OutputSchemeCatagory = outputSchemeCatagory;
                controlOptions.RestoreCatagory = true;
                var brokenRules = ImportHelper.ImportSchemePackage(archiveContext, controlOptions);
                Mouse.OverrideCursor = originalCursor;
                // The broken-rules dialog is called with whatever the import returned, and the
                // list is only refreshed when the import reports no broken rules.
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "PackageImport_BrokenRuleHeading");

                if (brokenRules == null || brokenRules.Count == 0)
                {
                    List<SchemeCategory> savedCategories = null;
                    // RestoreCatagory is read after the import. When it is true, the list holds
                    // the target category, or is empty when there was none. When it is false, null
                    // keeps the current category selection.
                    if (controlOptions.RestoreCatagory)
                    {
                        savedCategories = new List<SchemeCategory>();
                        if (controlOptions.OutputSchemeCatagory != null)
                        {
                            savedCategories.Add(controlOptions.OutputSchemeCatagory);
                        }
                    }
                    this.RefreshCategories();
                    // The first scheme in the archive is selected afterwards; with no schemes,
                    // Guid.Empty is passed.
                    Guid schemeId = Guid.Empty;
                    var schemesList = new List<OutputScheme>(archiveContext.Schemes);
                    if (schemesList != null && schemesList.Count > 0)
                    {
                        schemeId = schemesList[0].Id;
                    }
                    this.UpdateCategoriesInSelectionControl(savedCategories, schemeId);
                }
            }
        }

        /// <summary>
        /// ExportCommand is enabled only for a non-empty selection, so itemsToExport is non-null
        /// with at least one item here.
        /// </summary>
        private void ExecuteExport(Object parameter)
        {
            this._schemeSelectionViewModel.RealiseReportTemplates();
            var dlg = new SaveFileDialog
            {
                RestoreDirectory = true,
                InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExportPath, PathHelper.DocumentsFolder),
                Filter = ReportingResourceHelper.GetResourceString("LormeNix_SchemePackageFile_Filter")
            };

            var itemsToExport = _schemeSelectionViewModel.SelectedReportingItems;

            // A suggested file name is filled in only for a single scheme; with several, the name
            // is left for the user.
            if (itemsToExport.Count == 1)
            {
                dlg.FileName = itemsToExport[0].Name;
            }

            bool? result = dlg.ShowDialog(WindowHelper.GetActiveWindow());

            if (result == true)
            {
                string fileName = dlg.FileName;
                // The export directory is remembered once the user confirms a file, even if the
                // export is later abandoned.
                ReportDesignerSettings.Instance.PreviousExportPath = Path.GetDirectoryName(fileName);

                // expand the scheme descriptors to create a list of underlying OutputSchemes
                List<OutputScheme> exportSchemes = new List<OutputScheme>();
                foreach (var descriptor in itemsToExport)
                {
                    exportSchemes.Add(descriptor.Scheme);
                }

                OutputSchemeManagerBC outputSchemeManager = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
                var archiveContext = outputSchemeManager.CreateExportContext(exportSchemes);

                // add categories, this is done explicitly not from client 
                archiveContext.AddCategories();

                // When the options come back null nothing is written. The completion message
                // appears only when Serialize returns true.
                ExportControlOptions options = ExportHelper.GetExportOptions(archiveContext);
                if (options != null && ArchiveSerializer.Serialize(fileName, archiveContext, options))
                {
                    ExportHelper.ShowExportCompleteMessage(_exportUsesComposerSettings ? ConfirmationUsage.ConfirmComposerExportComplete : ConfirmationUsage.ConfirmDesignerExportComplete);
                }
            }
        }

        /// <summary>
        /// The single-selection check guarantees SelectedReportingItem is set. The scheme is
        /// previewed by name with the lazily created context descriptor.
        /// </summary>
        private void ExecutePreview(Object parameter)
        {
            ReportingItemDescriptor selectedItem = _schemeSelectionViewModel.SelectedReportingItem;
            PreviewHelper.PreviewScheme(selectedItem.Scheme.Name, this.ContextDataDescriptor);
        }

        /// <summary>
        /// Publishing just closes with a true result and leaves ViewWhat unchanged.
        /// </summary>
        private void ExecutePublish(object obj)
        {
            this.Close(true);
        }

        #endregion
    }
}
