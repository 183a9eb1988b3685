/*
 * Backs the project overview screen. It edits a project cloned by the projects controller and
 * shares a dirty flag with that controller. Its category, truss library, building consent number,
 * notes and user-defined values are bound to the view, and library and consent-number edits are
 * pushed through the order transaction manager. A reference change runs in a fixed order: a bulk
 * reference update under child locks, a shell save, a background refresh of file locations behind
 * a progress dialog, and then attachment path updates. Refresh rebuilds the order transaction
 * summary grid from a database function. Cleanup detaches every handler and disposes the audit
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Prism.Commands;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ManagementApp.Projects;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.Projects.OTStatusUpdate;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using Prism.Events;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Acts as savable view model, refresh target, cleanup target and audit-history provider for
    /// one project opened in a projects shell.
    /// </summary>
    public sealed class ProjectsOverviewViewModel : SavableBaseViewModel, ICleanupable, IRefreshable, IHistoryRecordsContainerProvider
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly ITrussLibraryService _trussLibraryService;
        private readonly LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.IFacilityManagerBC _facilityManagerBC;
        private readonly ITractQuoteManagerBC _tractQuoteManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly ICommonTractMethods _commonTractMethods;
        private readonly StructureService _structureService;
        private readonly AttachmentPathUpdater _attachmentUpdater;
        private readonly AuditManager _auditManager;
        private readonly IModelFileReader _modelFileReader;

        private readonly DelegateCommand _projectActiveStateChangedCommand;
        private readonly DelegateCommand _projectReferenceChangedCommand;
        private readonly DelegateCommand _projectNameChangedCommand;
        private readonly DelegateCommand _refreshUserDefinedValuesCommand;
        private readonly DelegateCommand _updateFilePathsCommand;

        /// <summary>
        /// Holds the clone returned by the controller, not the cached entity. Every PropertyChanged
        /// on it marks the view model and the controller as changed.
        /// </summary>
        private readonly Project _project;

        /// <summary>
        /// Computed once in the constructor from the current user's privileges on the project's
        /// facility. It is not re-evaluated if those privileges change while the view is open.
        /// </summary>
        private readonly bool _isReferenceEditable;
        private readonly Visibility _priceFieldsVisibility;
        private readonly IEnumerable<string> _trussLibraries;
        private readonly ListCollectionView _projectCategoriesView;
        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;
        /// <summary>
        /// Milliseconds the UI thread sleeps after starting the file-location worker. The progress
        /// dialog is shown only if the worker is still running after this wait.
        /// </summary>
        private readonly int TimeToWaitForBackgroundWorkerToWork = 250;

        private ListCollectionView _orderTransactionsView;
        /// <summary>
        /// Reference text before the latest edit. ProjectReferenceChanged builds the pattern for
        /// replacing it in child references from this value.
        /// </summary>
        private string _previousProjectReference;
        private ApplicationSelectionListItem _selectedCategory;
        private string _selectedLibrary;
        /// <summary>
        /// Null when the project's structures carry differing consent numbers or when there are no
        /// structures.
        /// </summary>
        private string _buildingConsentNumber;
        /// <summary>
        /// Set true on the UI thread before the worker starts and set false by the worker when it
        /// finishes. The UI thread reads it after the sleep to decide whether to show the dialog.
        /// </summary>
        private bool _isBackgroundWorkerWorking = true;

        public ProjectsOverviewViewModel(IEventAggregator eventAggregator,
                                        IProjectsController controller,
                                        ICommonDialogService commonDialogService,
                                        AuditManager auditManager,
                                        ProjectBuilderDetailsUCViewModel builderDetailsViewModel,
                                        IModelFileReader modelFileReader,
                                        IOrderTransactionManagerBC orderTransactionManagerBC,
                                        ITrussLibraryService trussLibraryService,
                                        LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.IFacilityManagerBC facilityManagerBC,
                                        ITractQuoteManagerBC tractQuoteManagerBC,
                                        IProjectManagerBC projectManagerBC,
                                        SystemConfigurationService systemConfigurationService,
                                        StructureService structureService,
                                        AttachmentPathUpdater updater,
                                        SavableViewModelDependencies dependencies,
                                        Func<Project, OTStatusUpdateUCViewModel> otStatusManagementFactory,
                                        ICommonTractMethods commonTractMethods,
                                        UserDefinedValuesHelper userDefinedValuesHelper)
                : base(dependencies)
        {
            _controller = controller;
            _commonDialogService = commonDialogService;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _trussLibraryService = trussLibraryService;
            _facilityManagerBC = facilityManagerBC;
            _tractQuoteManagerBC = tractQuoteManagerBC;
            _projectManagerBC = projectManagerBC;
            _eventAggregator = eventAggregator;
            _auditManager = auditManager;
            // The auditor asks this view model for the facility id. Cleanup sets the delegate back
            // to null before disposing the audit manager.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            BuilderDetailsViewModel = builderDetailsViewModel;
            _modelFileReader = modelFileReader;
            _structureService = structureService;
            _commonTractMethods = commonTractMethods;

            // The controller's cloned entity must be a Project, or the cast throws
            // InvalidCastException.
            _project = (Project) _controller.ClonedSelectedEntity;
            _project.PropertyChanged += Project_PropertyChanged;
            _selectedCategory = _project.Category;

            _attachmentUpdater = updater;

            _trussLibraries = _trussLibraryService.GetAllUniqueTrussLibraryNames();

            OTStatusManagementUCViewModel = otStatusManagementFactory(_project);

            _projectCategoriesView = systemConfigurationService.GetCategories(ApplicationSelectionListCategoryType.ProjectCategoryType);
            // A change of the current category only needs to refresh IsProjectCategoryEditable.
            // The new category itself reaches the project through the SelectedCategory setter.
            _projectCategoriesView.CurrentChanged += CategoryChanged;
            _projectCategoriesView.Filter = FilterProjectCategories;
            _projectActiveStateChangedCommand = new DelegateCommand(OnProjectActiveStateChanged);
            _projectReferenceChangedCommand = new DelegateCommand(ProjectReferenceChanged);
            _projectNameChangedCommand = new DelegateCommand(ProjectNameChanged);
            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);
            _updateFilePathsCommand = new DelegateCommand(UpdateFilePathsOnCategoryChange);

            // Uses a bitwise test, so the privilege must contain the Update flag. A privilege
            // holding Read and Update gives true, while Read alone gives false.
            _isReferenceEditable = (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.EditReferenceNumbers, _project.Facility) & Privilege.Update) == Privilege.Update;
            Privilege priceFieldsPrivilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionEditPrices, _project.Facility);
            _priceFieldsVisibility = ((priceFieldsPrivilege & Privilege.Update) == Privilege.Update) ? Visibility.Visible : Visibility.Collapsed;
            _previousProjectReference = Project.Reference;
            _userDefinedValuesHelper = userDefinedValuesHelper;
            // The helper needs the audit manager before RefreshUserDefinedValues runs, so changes
            // to user-defined values can be audited.
            _userDefinedValuesHelper.AuditManager = _auditManager;
            RefreshUserDefinedValues();
            _selectedLibrary = _trussLibraryService.GetTrussLibrary(_project);
            // Collects distinct consent numbers across all structures of all order transactions.
            // The query is deferred and is evaluated again by Count, Any and First.
            IEnumerable<string> consentNumbers = _project.OrderTransactions.SelectMany(x => x.Structures).Select(s => s.BuildingConsentNumber).Distinct();
            // {"A","A"} gives "A", {"A","B"} gives null, and no structures gives null.
            // BuildingConsentNumberDiffers returns a "differs" text instead of null for the mixed
            // case.
            _buildingConsentNumber = (consentNumbers.Count() > 1) ? null : (consentNumbers.Any() ? consentNumbers.First() : null);

            _controller.CurrentLevelDataHasChanged += ControllerCurrentLevelDataHasChanged;
        }

        #region Properties

        public bool HideTrussLibraryField => ApplicationModel.SystemSetting.HideTrussLibraryField;

        /// <summary>
        /// The getter reads the controller's flag, so the shell and this view model agree on
        /// whether there are unsaved changes. The setter writes both the base flag and the
        /// controller's flag.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }
            set
            {
                base.HasChanges = value;
                _controller.CurrentLevelHasChanges = value;
            }
        }

        public Project Project => _project;

        public ListCollectionView ProjectCategoriesView => _projectCategoriesView;

        /// <summary>
        /// The field is set before the check, so the view briefly shows the new choice even when
        /// the user then declines it.
        /// </summary>
        public ApplicationSelectionListItem SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                Set(ref _selectedCategory, value, nameof(SelectedCategory));
                // The value is dereferenced here, so a null selection throws. Only a switch to a
                // tract master asks for confirmation.
                if (value.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractMasterProject)
                {
                    if (MessageBoxEx.ShowWarningMessage(Resource.ProjectCategory_SwitchToTractWarning) ==
                        MessageBoxEx.ResultValue.Yes)
                    {
                        _project.Category = _selectedCategory;
                    }
                    else
                    {
                        // The revert is queued on the dispatcher so it runs after this setter and
                        // the binding update have finished. It then raises the change so the view
                        // re-reads the project's existing category.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            SelectedCategory = _project.Category;
                            OnPropertyChanged(nameof(SelectedCategory));
                        }), null);
                    }
                }
                else
                {
                    _project.Category = _selectedCategory;
                }
            }
        }

        /// <summary>
        /// Sums the Price of every row of the summary grid; rows of 100.50 and 20 give 120.50. It
        /// depends on Refresh having set OrderTransactionsView, and every item must be a
        /// DummyOrderTransaction.
        /// </summary>
        public decimal TotalOrderTransactionPrice
        {
            get
            {
                decimal totalPrice = 0;

                foreach (DummyOrderTransaction dummyOrderTransaction in OrderTransactionsView.SourceCollection)
                {
                    totalPrice += dummyOrderTransaction.Price;
                }

                return totalPrice;
            }
        }

        /// <summary>
        /// False for all five tract category types, including TractMasterProject. Once a project is
        /// a tract master, its category can no longer be changed here.
        /// </summary>
        public bool IsProjectCategoryEditable
        {
            get
            {
                return _project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractChildProject &&
                       _project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractMasterProject &&
                       _project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractQuoteMasterProject &&
                       _project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractQuoteChildProject &&
                       _project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractReleaseProject;
            }
        }

        public ListCollectionView OrderTransactionsView
        {
            get { return _orderTransactionsView; }
            private set { SetObject(ref _orderTransactionsView, value, nameof(OrderTransactionsView)); }
        }

        public string BusinessText => LormeNix.Fusion.Resources.Resource.BusinessText + ": " + Project.Facility.Business.Name;

        public string FacilityText => LormeNix.Fusion.Resources.Resource.FacilityText + ": " + Project.Facility.Name;

        public bool IsReferenceEditable => _isReferenceEditable;

        public ICommand ProjectActiveStateChangedCommand => _projectActiveStateChangedCommand;

        public ICommand ProjectReferenceChangedCommand => _projectReferenceChangedCommand;

        public ICommand ProjectNameChangedCommand => _projectNameChangedCommand;

        public ICommand RefreshUserDefinedValuesCommand => _refreshUserDefinedValuesCommand;

        public ICommand UpdateFilePathsCommand => _updateFilePathsCommand;

        public Visibility PriceFieldsVisibility => _priceFieldsVisibility;

        public ObservableCollection<UserDefinedValueWrapper> UserDefinedValueWrappers => _userDefinedValuesHelper.UserDefinedValueWrappers;

        public OTStatusUpdateUCViewModel OTStatusManagementUCViewModel { get; }

        public ICommonDialogService CommonDialogService => _commonDialogService;

        public IEnumerable<string> TrussLibraries => _trussLibraries;

        /// <summary>
        /// Does not raise PropertyChanged. The view keeps the value it wrote.
        /// </summary>
        public string SelectedLibrary
        {
            get { return _selectedLibrary; }
            set
            {
                _selectedLibrary = value;

                // Shallow-loaded order transactions are realized first so the clone below carries
                // their full data into the updates.
                foreach (OrderTransaction ot in _project.OrderTransactions.Where(x => x.ShallowLoaded))
                {
                    _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(ot);
                }

                // The library is written to a clone and saved through the manager, so _project
                // itself is not modified and HasChanges is not set by this edit.
                Project clonedProject = (Project)_project.Clone();
                _trussLibraryService.SetTrussLibrary(clonedProject, _selectedLibrary);

                // The ToList call forces the lazy SelectMany to run. Without it, no Update call
                // would execute.
                clonedProject.OrderTransactions.SelectMany(x => _orderTransactionManagerBC.Update(x)).ToList();
            }
        }

        public string Notes
        {
            get { return _project.Note; }
            set
            {
                // The audit context is created before the note is assigned so the audit procedure
                // can compare the old value with the new one under the "SummaryNoteValue" name.
                IPropertyAuditContext context = StaticAuditService.Instance.CreateAuditContext(_project, "SummaryNoteValue");
                _project.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(context, _project, _auditManager, hasExplicitLogDestination: true, shouldWriteEntityIdentifier: false);
            }
        }

        /// <summary>
        /// Uses the same distinct-value rule as the constructor. Mixed numbers return the shared
        /// "differs" resource text instead of null.
        /// </summary>
        public string BuildingConsentNumberDiffers
        {
            get
            {
                IEnumerable<string> consentNumbers =
                    _project.OrderTransactions.SelectMany(x => x.Structures).Select(s => s.BuildingConsentNumber).Distinct();
                if (consentNumbers.Count() > 1)
                {
                    return LormeNix.Common.Resources.Resource.NameValue_Differs;
                }

                return consentNumbers.Any() ? consentNumbers.First() : null;
            }
        }

        public string BuildingConsentNumber
        {
            get { return _buildingConsentNumber; }
            set
            {
                // Skips all work when the value is unchanged, which avoids an Update for every
                // order transaction on each identical write.
                if (_buildingConsentNumber != value)
                {
                    _buildingConsentNumber = value;
                    foreach (OrderTransaction ot in _project.OrderTransactions.Where(x => x.ShallowLoaded))
                    {
                        _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(ot);
                    }

                    // Every structure of every order transaction in a clone gets the new number,
                    // and each transaction is updated. The numbers therefore become uniform, and
                    // BuildingConsentNumberDiffers then returns that number.
                    foreach (OrderTransaction ot in ((Project)_project.Clone()).OrderTransactions)
                    {
                        foreach (Structure structure in ot.Structures)
                        {
                            structure.BuildingConsentNumber = value;
                        }

                        _orderTransactionManagerBC.Update(ot);
                    }

                    OnPropertyChanged(nameof(BuildingConsentNumber));
                    OnPropertyChanged(nameof(BuildingConsentNumberDiffers));
                }
            }
        }

        public ProjectBuilderDetailsUCViewModel BuilderDetailsViewModel { get; }

        public IHistoryRecordsContainer Container => _auditManager;

        #endregion

        /// <summary>
        /// Reverses the subscriptions made in the constructor. The facility resolver delegate is
        /// cleared before the audit manager is disposed.
        /// </summary>
        public void Cleanup()
        {
            _controller.CurrentLevelDataHasChanged -= ControllerCurrentLevelDataHasChanged;
            Project.PropertyChanged -= Project_PropertyChanged;

            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();
            Validator = null;
        }

        public void Refresh()
        {
            // The walk below finds the nearest organization, starting at the facility and going up
            // through its parents, that has a Numbering configuration block.
            if (Project != null)
            {
                Organization org = Project.Facility;
                Guid OrganizationId = Guid.Empty;
                // Ends only once such an ancestor is found. For example, if the facility has no
                // Numbering block but its parent does, the parent's Id is used.
                while (OrganizationId == Guid.Empty)
                {
                    if (org.Blocks.Any(b => b.BlockTypeId == ConfigurationBlockTypeIds.Numbering))
                    {
                        OrganizationId = org.Id;
                    }
                    else
                    {
                        org = (Organization)org.Parent;
                    }
                }

                // The project must already be stored, because DatabaseId.Value throws
                // InvalidOperationException when it is null. The function returns one row per
                // order transaction for the summary grid.
                DataTable data = TransactionManager.DefaultInstance.ExecuteCustomFunction<DataTable, Project>(ProjectBC.CustomFunction.GetTransactionSummaryGrid, Project.DatabaseId.Value, OrganizationId);
                var list = new List<DummyOrderTransaction>();
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    DataRow row = data.Rows[i];
                    // Row.Field throws for the decimal and bool columns if they hold DBNull, so
                    // the function must return values for them.
                    list.Add(new DummyOrderTransaction(row.Field<string>("Reference"), row.Field<string>("TransactionName"), row.Field<string>("CompanyName"), row.Field<decimal>("UnitSellingPrice"), row.Field<string>("StatusName"), row.Field<bool>("IsException")));
                }

                // A new view replaces the old one instead of editing it in place.
                // TotalOrderTransactionPrice is computed, so it needs its own change notification.
                OrderTransactionsView = new ListCollectionView(list);
                OnPropertyChanged(() => TotalOrderTransactionPrice);
            }
        }

        public override bool Save()
        {
            // Persists the project first. A tract master project then pushes its data to its quote
            // project, if one exists.
            base.Save();
            if (_project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractMasterProject)
            {
                // Continues only when the lookup returns a non-null quote project id.
                if (_tractQuoteManagerBC.GetTractQuoteProjectByMasterProjectId(Project.DatabaseId.Value) is { } quoteProjectId)
                {
                    // The quote project is cloned before syncing, so the manager receives an
                    // edited copy rather than its own loaded instance.
                    Project quoteProject = _projectManagerBC.Get(Guid.Empty, quoteProjectId).Clone() as Project;
                    _commonTractMethods.SyncQuoteProjectWithMasterProject(quoteProject, _project);
                    _projectManagerBC.Update(quoteProject);
                }
            }
            // Order transaction status changes are applied after the project save, and the grid is
            // then reloaded so it shows the new statuses and prices.
            OTStatusManagementUCViewModel.ChangeOTStatuses();
            Refresh();
            return true;
        }

        private void ControllerCurrentLevelDataHasChanged(object sender, EventArgs e)
        {
            // Writes base.HasChanges directly instead of using the overridden setter, which would
            // write the controller flag back while it is raising this event.
            base.HasChanges = _controller.CurrentLevelHasChanges;
        }

        private void RefreshUserDefinedValues()
        {
            _userDefinedValuesHelper.AssignUserDefinedValues(Project, Project.Facility);
        }

        private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Goes through the overridden setter, so the controller is also marked as changed.
            HasChanges = true;
        }

        private void OnProjectActiveStateChanged()
        {
            // The active-state event is published only when the shell save succeeds, so listeners
            // never see a state that was not stored.
            if (_controller.ExecuteShellSave(false))
            {
                ProjectActiveStateChangedEventArgs eventArgs = new ProjectActiveStateChangedEventArgs(Project.IsActive, _controller.ShellId);
                _eventAggregator.GetEvent<ProjectActiveStateChangedEvent>().Publish(eventArgs);
            }
        }

        private void ProjectReferenceChanged()
        {
            //Bulk Updating references for Project
            if (!string.IsNullOrWhiteSpace(Project.Reference))
            {
                ProjectManagerBC projectManager = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
                // Only child ids that the manager reports as lockable are locked, under this
                // shell's id.
                Guid[] ids = projectManager.GetChildIdsThatCanBeLocked(Project.DatabaseId.Value);
                List<EntityLock> locks = PolicyHelper.GetLockOnChildren(ids, _controller.ShellId);
                if (locks == null)
                {
                    MessageBoxEx.ShowInformationMessage(Resource.ProjectReferenceChange_GroupLockedMessage, MessageBoxEx.MessageBoxExButton.OK);
                }

                // The old reference is escaped so it matches literally; "P-1.2" matches its dot
                // only as a dot. An empty previous reference gives a null pattern.
                Regex previousreferenceRegex = string.IsNullOrWhiteSpace(_previousProjectReference) ? null : new Regex(Regex.Escape(_previousProjectReference));
                projectManager.UpdateReferencesForProjectReferenceChange(Project.Facility, previousreferenceRegex, Project);

                // Releases only locks that were acquired.
                if (locks != null)
                {
                    PolicyHelper.ReleaseLocks(locks);
                }
            }
            // Saved even when the new reference is blank, so the next change replaces this value.
            _previousProjectReference = Project.Reference;

            // The shell is saved before paths are recalculated, so the background refresh and the
            // attachment updater work from the stored references.
            _controller.ExecuteShellSave(false);

            ProgressDialogWindowViewModelInitArgs vmArgs =
                new ProgressDialogWindowViewModelInitArgs(
                    Resource.ReferenceChangeProgressDialogTitle,
                    Resource.ReferenceChangeProgressDialogText,
                    true, false, 0, 0, 0);
            _isBackgroundWorkerWorking = true;
            IProgressDialogWindowViewModel progressDialog = _commonDialogService.CreateProgressDialog(vmArgs, UpdateReferencesBackgroundWorkerDoWork, null, null);
            // The worker runs UpdateReferencesBackgroundWorkerDoWork, which clears
            // _isBackgroundWorkerWorking when it finishes.
            progressDialog.BackgroundWorker.RunWorkerAsync();
            Thread.Sleep(TimeToWaitForBackgroundWorkerToWork); //give the background thread a chance at finishing before launching the dialog
            // A worker that finishes within the wait never shows the dialog, which avoids a brief
            // flash for small projects.
            if (_isBackgroundWorkerWorking)
            {
                progressDialog.View.ShowDialog();
            }

            // The updater reloads its source from the controller after the save. Otherwise it
            // would compute folder moves from the old reference.
            _attachmentUpdater.ReinitializeSource(_controller);

            // Moving the attachment folder needs a configured project attachment folder on the
            // cached project's facility and the updater's consent.
            if (!string.IsNullOrWhiteSpace(_controller.CachedCurrentProject.Facility.ProjectAttachmentFolder) &&
                _attachmentUpdater.CanUpdateFolderLocation())
            {
                _attachmentUpdater.StartPathUpdate();
            }
            _attachmentUpdater.UpdateOTAndStructurePathsByCurrentProject(_controller);

            // Reloaded again so the updater's source reflects the paths it has just changed.
            _attachmentUpdater.ReinitializeSource(_controller);
        }

        /// <summary>
        /// Recomputes every structure's model path and name from its order transaction, then saves
        /// the shell so the new paths are stored.
        /// </summary>
        private void ProjectNameChanged()
        {
            foreach (OrderTransaction ot in _project.OrderTransactions)
            {
                foreach (Structure structure in ot.Structures)
                {
                    _modelFileReader.UpdateModelPathAndName(structure, ot);
                }
            }

            _controller.ExecuteShellSave(false);
        }
        
        /// <summary>
        /// Runs on the worker thread. Clearing the flag last means the UI thread sees the worker as
        /// finished only after every location is refreshed.
        /// </summary>
        private void UpdateReferencesBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RefreshFileLocations();
            _isBackgroundWorkerWorking = false;
        }

        private void RefreshFileLocations()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            foreach (OrderTransaction ot in Project.OrderTransactions)
            {
                // Each transaction is realized before its structures are read, because
                // shallow-loaded ones may not yet hold their structures.
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(ot);
                // Linked structures are skipped. Each other structure is refreshed through a
                // clone, and broken rules from all of them are gathered into one list.
                foreach (Structure structure in ot.Structures.Where(s => !s.IsLinked))
                {
                    Structure clonedStructure = (Structure)structure.Clone();
                    brokenRules.AddRange(_structureService.RefreshFileLocations(clonedStructure));
                }
            }

            // Problems are reported once, together, after all structures have been processed.
            if (brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.UpdateStructurePath_UpdateProblemsMessage, brokenRules);
            }
        }

        private void CategoryChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(() => IsProjectCategoryEditable);
        }

        private bool FilterProjectCategories(object obj)
        {
            ApplicationSelectionListItem item = (ApplicationSelectionListItem)obj;

            // Hides tract child, tract quote and tract release categories unless one of them is
            // the project's current category, which keeps the current selection visible.
            // TractMasterProject stays listed, so it can be chosen and triggers the confirmation
            // in SelectedCategory.
            return ((item.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractChildProject
                    && item.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractQuoteMasterProject
                    && item.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractQuoteChildProject
                    && item.ApplicationSelectionListItemType != ApplicationSelectionListItemType.TractReleaseProject)
                || _project.CategoryId == item.Id);
        }

        private void UpdateFilePathsOnCategoryChange()
        {
            // Acts only when the project is now a tract master. Its order transactions are flagged
            // as master on a clone and updated one by one, and then structure file paths are
            // updated.
            if (_project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractMasterProject)
            {
                Project proj = _project.Clone() as Project;
                foreach (OrderTransaction ot in proj.OrderTransactions)
                {
                    ot.IsMaster = true;
                    _orderTransactionManagerBC.Update(ot);
                }
                _structureService.UpdateFilePaths();
            }
        }

        /// <summary>
        /// Called by the audit facility resolver set in the constructor. It returns the facility of
        /// the project currently held here.
        /// </summary>
        private Guid ResolveFacilityId()
        {
            return Project.FacilityId;
        }
    }
}
