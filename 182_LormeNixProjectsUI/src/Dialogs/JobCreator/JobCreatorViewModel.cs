/*
 * Runs a tabbed WPF wizard that creates new projects, order transactions and structures, or copies
 * existing ones, using tab views that the controller supplies in a fixed order. Each tab's
 * DataContext is used as an IJobCreatorInput, and every tab is validated, saved or cancelled in
 * that order. Moving forward validates each tab being passed over and stops on the first one with
 * errors. Create validates all tabs, writes a copy-to audit entry in copy modes, saves through
 * SaveContents and then writes the matching copy-from entry. SaveContents applies the user's copy
 * options, saves each tab, and can then remove model data, rerun pricing, store tract structure
 * categories and set dependent tracking points. An organization-wide flags setting of optionally
 * mandatory fields is loaded at construction, can be toggled, and is written back on Cancel or on
 * a successful Create.
 */
using DevExpress.Xpf.Editors;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.BC;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.AuditTracking;
using UserCopyOption = LormeNix.Infrastructure.SecurityFramework.Entity.UserCopyOptions;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Facilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.SiteInformation;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ImportSync;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs.Common;
using LormeNix.Projects.UI.Dialogs.JobCreator.JobCreatorTabs;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Reporting.UI.SelectionAPI;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Management.Diagnostics;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The dialog owns this view model for its lifetime. Initialize and JumpToTab may be called
    /// after construction to prefill and position the wizard, and Cleanup is forwarded to each
    /// tab's view model.
    /// </summary>
    public sealed class JobCreatorViewModel : EmptyViewModel, ICleanupable
    {
        #region Constructors

        /// <summary>
        /// _optionallyMandatoryFieldsService must be assigned before
        /// PrepareGroupedMandatoryFieldsList runs, because that method calls it for every enum
        /// value. _controller must be assigned before GenerateViews is called. The title and
        /// tooltip depend only on the context's Project, Mode and OrderTransaction, and they are
        /// fixed for the life of the dialog.
        /// </summary>
        public JobCreatorViewModel(JobCreatorController controller,
            JobCreatorContext jobCreatorContext,
            OptionallyMandatoryFieldsService optionallyMandatoryFieldsService,
            PriceService priceService,
            ICommonService commonService,
            IManualAudit manualAudit,
            ISystemInfoManagerBCWrapper systemInfoManagerBC,
            IModelImporter modelImporter)
        {
            _optionallyMandatoryFieldsService = optionallyMandatoryFieldsService;
            _systemInfoManagerBC = systemInfoManagerBC;

            // The dictionary is an instance field, so it is always null at this point, and the
            // field grouping is built once for each dialog.
            if (_groupedMandatoryFieldsListDic == null)
            {
                PrepareGroupedMandatoryFieldsList();
            }

            _controller = controller;

            // The check is made once: the user needs any privilege whose PermissionEntityId
            // matches the system permission. Privilege changes made while the dialog is open are
            // not picked up, and this flag also controls whether the settings are written back in
            // UpdateOptionallyMandatoryFieldsSettings.
            _isUserHasMaintenanceModePermission = LogonAPI.Instance.CurrentUserPrivileges.Any(
                pp => pp.PermissionEntityId == InfrastructureSecurityRegistrar.SystemPermissionId);

            // This is the stored flags value at the time the dialog opens. Toggles change only
            // this in-memory copy until Cancel or a successful Create persists it.
            _optionallyMandatoryFieldsSettings = GetOptionallyMandatoryFieldsSettings();

            // With no project in the context, the title depends only on whether the mode creates a
            // tract project. The tooltip is always the project one.
            if (jobCreatorContext.Project == null)
            {
                if (jobCreatorContext.Mode == CommonJobDialogMode.CreateNewTractProject)
                {
                    _jobCreatorTitle = Resource.JobCreator_TractMasterTitle;
                }
                else
                {
                    _jobCreatorTitle = Resource.JobCreator_ProjectTitle;
                }

                _createButtonToolTip = Resource.JobCreator_ProjectToolTip;
            }
            else if (jobCreatorContext.Mode == CommonJobDialogMode.CopyStructureToExistingOrderTransaction || 
                jobCreatorContext.Mode == CommonJobDialogMode.CreateNew && jobCreatorContext.OrderTransaction != null)
            {
                _jobCreatorTitle = Resource.JobCreator_StructureTitle;
                _createButtonToolTip = Resource.JobCreator_StructureToolTip;
            }
            else if (jobCreatorContext.Mode == CommonJobDialogMode.CopyProjectFromExistingProject ||
                jobCreatorContext.Mode == CommonJobDialogMode.CopyTractProjectFromExistingTractProject)
            {
                _jobCreatorTitle = Resource.JobCreator_ProjectTitle;
                _createButtonToolTip = Resource.JobCreator_ProjectToolTip;
            }
            else
            {
                _jobCreatorTitle = Resource.JobCreator_OTTitle;
                _createButtonToolTip = Resource.JobCreator_OTToolTip;
            }

            // The can-execute lambdas read SelectedIndex and _jobCreatorTabs when they are
            // evaluated, not now, so it is fine that the view is built below. With 3 tabs at index
            // 0, Back is disabled and Next is enabled; at index 2, Next is disabled.
            // OnCurrentTabChanged asks for both to be re-evaluated.
            _backCommand = new DelegateCommand(MoveBack, () => this.SelectedIndex > 0);
            _nextCommand = new DelegateCommand(MoveNext, () => this.SelectedIndex < _jobCreatorTabs.Count - 1);
            _cancelCommand = new DelegateCommand(Cancel);
            // Create has no can-execute condition. Its guards are the validation and audit checks
            // inside Create itself.
            _createCommand = new DelegateCommand(Create);
            _mandatoryFieldsToggleCommand = new DelegateCommand<OptionallyMandatoryFieldsEnum?>(ToggleMandatoryFields);

            // The views are copied into a list owned here. IndexOf, the save loops and the
            // ListCollectionView all see the same fixed tab order, and that order is the order in
            // which tabs are validated and saved.
            _jobCreatorTabList = new List<FrameworkElement>(_controller.GenerateViews());

            // CurrentChanging gets the chance to veto a move that skips an invalid tab.
            // CurrentChanged then refreshes the command states and the default button.
            _jobCreatorTabs = new ListCollectionView(_jobCreatorTabList);
            _jobCreatorTabs.CurrentChanging += OnCurrentTabChanging;
            _jobCreatorTabs.CurrentChanged += OnCurrentTabChanged;

            this._priceService = priceService;
            this._commonService = commonService;
            this._manualAudit = manualAudit;
            _systemInfoManagerBC = systemInfoManagerBC;
            _modelImporter = modelImporter;

            // When there is only one tab, Back and Next would have nowhere to go, so the
            // navigation buttons stay hidden.
            if (_jobCreatorTabList.Count > 1)
            {
                _areNavButtonsVisible = true;
            }
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// This is fixed at construction. The view can use it to show or hide the mandatory-field
        /// toggles.
        /// </summary>
        public bool IsUserHasMaintenanceModePermission
        {
            get { return _isUserHasMaintenanceModePermission; }
        }

        /// <summary>
        /// The list is filled lazily from the current tab. If the current tab is not a project,
        /// order or structure tab, ResetMandatoryFieldsList assigns nothing and the getter returns
        /// null.
        /// </summary>
        public IList<OptionallyMandatoryFieldsEnum> MandatoryFieldsList
        {
            get
            {
                if (_mandatoryFieldsList == null)
                {
                    ResetMandatoryFieldsList();
                }

                return _mandatoryFieldsList;
            }

            set
            {
                this.Set(ref _mandatoryFieldsList, value, "MandatoryFieldsList");
            }
        }

        /// <summary>
        /// It starts as true, and OnCurrentTabChanged sets it to false only while the project tab
        /// is current.
        /// </summary>
        public bool IsCreateButtonTheDefault
        {
            get
            {
                return _isCreateButtonTheDefault;
            }

            set
            {
                this.Set(ref _isCreateButtonTheDefault, value, "IsCreateButtonTheDefault");
            }
        }

        public string JobCreatorTitle
        {
            get
            {
                return _jobCreatorTitle;
            }
        }

        public bool AreNavButtonsVisible
        {
            get
            {
                return _areNavButtonsVisible;
            }
        }

        public string CreateButtonToolTip
        {
            get
            {
                return _createButtonToolTip;
            }
        }

        public ListCollectionView JobCreatorTabs
        {
            get
            {
                return _jobCreatorTabs;
            }
        }

        /// <summary>
        /// Any value assigned here must be a valid index into _jobCreatorTabList, because on change
        /// ResetMandatoryFieldsList indexes the list with it. OnCurrentTabChanging reads this value
        /// as the destination of a tab move.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // The mandatory field list is recomputed only when Set reports that the value
                // actually changed.
                if (this.Set(ref _selectedIndex, value, "SelectedIndex"))
                {
                    ResetMandatoryFieldsList();
                }
            }
        }

        public ICommand CreateCommand
        {
            get
            {
                return _createCommand;
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return _backCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return _nextCommand;
            }
        }

        public ICommand MandatoryFieldsToggleCommand
        {
            get
            {
                return _mandatoryFieldsToggleCommand;
            }
        }

        /// <summary>
        /// The caller sets this. While it is null, both AuditCopyToAction and AuditCopyFromAction
        /// return without auditing.
        /// </summary>
        public AuditManager AuditManager
        {
            get { return _auditManager; }
            set { _auditManager = value; }
        }

        /// <summary>
        /// The runtime type must match the mode: StructureWrapper for structure copies,
        /// OrderTransactionWrapper for order transaction copies, and ProjectWrapper for project
        /// copies. Any other type makes the audit helpers skip the entry.
        /// </summary>
        public CopyOperationWrapper AuditCopyOperationWrapper
        {
            get { return _auditCopyOperationWrapper; }
            set { _auditCopyOperationWrapper = value; }
        }

        /// <summary>
        /// This is a flags value, one bit per optionally mandatory field. The private setter is
        /// used only by ToggleMandatoryFields, so every change goes through Set.
        /// </summary>
        public OptionallyMandatoryFieldsEnum OptionallyMandatoryFieldsSettings 
        { 
            get
            {
                return _optionallyMandatoryFieldsSettings;
            }

            private set
            {
                this.Set(ref _optionallyMandatoryFieldsSettings, value);
            }
        }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Prefills the order transaction and structure tabs from export file data. A null argument
        /// does nothing. Each tab is filled only if it is present in this dialog.
        /// </summary>
        public void Initialize(JobCreatorDialogInitializationData initData)
        {
            if (initData == null)
            {
                return;
            }

            // FirstOrDefault combined with as gives null for a missing tab, so a dialog without
            // one of these tabs simply skips that part.
            var newOrderTransactionTab = _jobCreatorTabList.FirstOrDefault(ui => ui is NewOrderTransactionTab) as NewOrderTransactionTab;
            var newStructureTab = _jobCreatorTabList.FirstOrDefault(ui => ui is NewStructureTab) as NewStructureTab;
            if (newOrderTransactionTab != null)
            {
                newOrderTransactionTab.ViewModel.IsCreatingFromExportFile = true;
                newOrderTransactionTab.ViewModel.SetCategory(initData.OTCategoryName);
                newOrderTransactionTab.ViewModel.SelectCustomer(initData.CustomerName);
                newOrderTransactionTab.ViewModel.SetNumberOfStructures(initData.NumberOfStructures);
                newOrderTransactionTab.ViewModel.SetSiteAddress(initData.OTSiteAddress);
                newOrderTransactionTab.RefreshSiteAddressInformationAfterLoad = true;
            }

            if (newStructureTab != null)
            {
                newStructureTab.ViewModel.IsCreatingFromExportFile = true;
                newStructureTab.ViewModel.SetStructureCategories(initData.StructureCategoryNames);
                newStructureTab.ViewModel.SetStructureImportPatterns(initData.StructureImportPatternNames);
                newStructureTab.ViewModel.SetStructureSiteAddresses(initData.StructureSiteAddresses);
                newStructureTab.RefreshSiteAddressInformationAfterLoad = true;
            }
        }
        /// <summary>
        /// Only tab view models that implement ICleanupable are cleaned up. The cast requires those
        /// view models to also implement IJobCreatorInput.
        /// </summary>
        public void Cleanup()
        {
            foreach (var viewModel in _jobCreatorTabList.Select(x => x.DataContext).OfType<ICleanupable>())
            {
                ((IJobCreatorInput)viewModel).Cleanup();
            }
        }

        /// <summary>
        /// Only the four listed view types are recognized. An unrecognized type, or a recognized
        /// type whose tab is not in this dialog, moves the wizard to the first tab.
        /// </summary>
        internal void JumpToTab(Type viewType)
        {
            FrameworkElement jumpToElement = null;
            if (viewType == typeof(NewProjectTab))
            {
                jumpToElement = _jobCreatorTabList.FirstOrDefault(ui => ui is NewProjectTab);
            }
            else if (viewType == typeof(NewOrderTransactionTab))
            {
                jumpToElement = _jobCreatorTabList.FirstOrDefault(ui => ui is NewOrderTransactionTab);
            }
            else if (viewType == typeof(NewStructureTab))
            {
                jumpToElement = _jobCreatorTabList.FirstOrDefault(ui => ui is NewStructureTab);
            }
            else if (viewType == typeof(CopyCustomizationSettingsTab))
            {
                jumpToElement = _jobCreatorTabList.FirstOrDefault(ui => ui is CopyCustomizationSettingsTab);
            }

            if (jumpToElement != null)
            {
                // SelectedIndex is set through the property, so the mandatory field list follows
                // the new tab when the index changes.
                this.SelectedIndex = _jobCreatorTabList.IndexOf(jumpToElement);
            }
            else
            {
                this.SelectedIndex = 0;
            }
        }
        #endregion Public Methods

        /// <summary>
        /// Sorts every OptionallyMandatoryFieldsEnum value into one of three buckets: project,
        /// order transaction or structure fields. The bucket is chosen by the business object type
        /// named in the value's description. Each value ends up in at most one bucket.
        /// </summary>
        private void PrepareGroupedMandatoryFieldsList()
        {
            _groupedMandatoryFieldsListDic = new Dictionary<int, IList<OptionallyMandatoryFieldsEnum>>
            { 
                {(int)OptionallyMandatoryFieldsListIndexEnum.ProjectFields, new List<OptionallyMandatoryFieldsEnum>() },
                {(int)OptionallyMandatoryFieldsListIndexEnum.OrderFields, new List<OptionallyMandatoryFieldsEnum>()},
                {(int)OptionallyMandatoryFieldsListIndexEnum.StructureFields, new List<OptionallyMandatoryFieldsEnum>()}
            };

            BusinessObjectType businessObjectType;
            foreach (OptionallyMandatoryFieldsEnum optionallyMandatoryField in Enum.GetValues(typeof(OptionallyMandatoryFieldsEnum)).Cast<OptionallyMandatoryFieldsEnum>())
            {
                // The description is expected to be a BusinessObjectType name. Values whose
                // description does not parse are left out of every bucket.
                if (!Enum.TryParse(_optionallyMandatoryFieldsService.GetDescription(optionallyMandatoryField), out businessObjectType))
                {
                    continue;
                }

                // Business object types other than these three are dropped, so their fields never
                // appear in the list.
                switch (businessObjectType)
                {
                    case BusinessObjectType.ProductItemStructures_Structure:
                        _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.StructureFields].Add(optionallyMandatoryField);
                        break;

                    case BusinessObjectType.InquiriesQuotesOrders_OrderTransaction:
                        _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.OrderFields].Add(optionallyMandatoryField);
                        break;

                    case BusinessObjectType.InquiriesQuotesOrders_Project:
                        _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.ProjectFields].Add(optionallyMandatoryField);
                        break;
                }
            }
        }

        /// <summary>
        /// Turns one field's bit on or off in the in-memory settings. A null parameter, for example
        /// from a command with no parameter, does nothing.
        /// </summary>
        private void ToggleMandatoryFields(OptionallyMandatoryFieldsEnum? controlEnum)
        {
            if (!controlEnum.HasValue)
            {
                return;
            }

            // The nullable argument is boxed to its enum value for HasFlag. Example: with settings
            // A|B, toggling B gives A, and toggling C gives A|C. Toggling a zero-valued member
            // such as None is a no-op, because HasFlag returns true for zero and & ~0 changes
            // nothing.
            if (_optionallyMandatoryFieldsSettings.HasFlag(controlEnum))
            {
                OptionallyMandatoryFieldsSettings = OptionallyMandatoryFieldsSettings & ~controlEnum.Value;
            }
            else
            {
                OptionallyMandatoryFieldsSettings |= controlEnum.Value;
            }
        }

        /// <summary>
        /// Persists all tabs and runs the copy follow-up steps, returning the broken rules it
        /// collected. Save errors do not skip the later steps here; the errors are only returned to
        /// Create, which shows them and keeps the dialog open.
        /// </summary>
        private IList<BrokenRule> SaveContents()
        {
            Log.Debug($"JobCreatorViewModel.SaveContents|start|DialogTitle={this.JobCreatorTitle},Mode={this._controller?.Mode}");
            List<BrokenRule> saveErrors = new List<BrokenRule>();

            // SingleOrDefault allows at most one order transaction tab. A second one would throw.
            var otTab = _jobCreatorTabList.SingleOrDefault(x => x is NewOrderTransactionTab) as NewOrderTransactionTab;

            bool hasCopyCustomization = false;

            // Copy customization is present only when that tab exists. This flag then drives both
            // the copy-option processing and the choices made below.
            if (_jobCreatorTabList.Exists(x => x is CopyCustomizationSettingsTab))
            {
                hasCopyCustomization = true;
                var copyCustomizationTab = _jobCreatorTabList.Single(x => x is CopyCustomizationSettingsTab) as CopyCustomizationSettingsTab;
                var copyCustomizationViewModel = (CopyCustomizationSettingsViewModel)copyCustomizationTab.DataContext;

                // The copy options are saved here only if the user changed them in the tab. That
                // tab is skipped in the main save loop further down.
                if (copyCustomizationViewModel.User.CopyOptions != _controller.UserSettings.CopyOptions)
                {
                    copyCustomizationViewModel.Save(false);
                }
            }

            UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

            // The user is read after the copy-options save above. The CopyOptions flags tested
            // below are therefore those read after any change was saved.
            User currentUser = userManagerBC.Get(LogonAPI.Instance.CurrentlyLoggedInUserId);

            ProjectManagerBC projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            OrderTransactionManagerBC orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            if (hasCopyCustomization)
            {
                // Both flags are declared outside the tab loop, so they carry over to later tabs.
                // Once a project tab has processed its order transactions, later order transaction
                // tabs are skipped. Once any structure has been processed, later structure tabs
                // are skipped.
                bool wasProjectCopyProcessed = false;
                bool wasOrderTransactionCopyProcessed = false;

                // For OT and Structure, we will only process its customization when there is no Project copy configuration
                foreach (var jobCreatorEntry in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
                {
                    // The value depends only on the mode, so it is the same on every pass of the
                    // loop.
                    bool isCreateOrCopyStructureMode = this._controller.Mode == CommonJobDialogMode.CreateNew
                        || this._controller.Mode == CommonJobDialogMode.CopyStructureToNewProject
                        || this._controller.Mode == CommonJobDialogMode.CopyStructureToExistingProject;

                    // A project tab processes the whole tree: the project, then each of its order
                    // transactions, then each structure of those order transactions.
                    // wasProjectCopyProcessed is set only if the project has at least one order
                    // transaction. wasOrderTransactionCopyProcessed is set only if one of those
                    // has a structure.
                    var newProjectTabViewModel = jobCreatorEntry as NewProjectTabViewModel;
                    if (newProjectTabViewModel != null)
                    {
                        projectManagerBC.ProcessCopyOptions(newProjectTabViewModel.Project, currentUser);
                        foreach (OrderTransaction orderTransaction in newProjectTabViewModel.Project.OrderTransactions)
                        {
                            orderTransactionManagerBC.ProcessCopyOptions(orderTransaction, currentUser, this._controller.Project.Facility, isCreateOrCopyStructureMode);
                            wasProjectCopyProcessed = true;
                            foreach (Structure structure in orderTransaction.Structures)
                            {
                                structureManagerBC.ProcessCopyOptions(structure, currentUser, this._controller.Project.Facility, orderTransaction);
                                wasOrderTransactionCopyProcessed = true;
                            }
                        }
                    }

                    if (!wasProjectCopyProcessed)
                    {
                        // The order transaction tab processes its own order transaction, but takes
                        // the structures from the controller, not from that order transaction.
                        // wasOrderTransactionCopyProcessed is set only if the controller holds at
                        // least one structure.
                        var newOrderTransactionTabViewModel = jobCreatorEntry as NewOrderTransactionTabViewModel;
                        if (newOrderTransactionTabViewModel != null)
                        {
                            orderTransactionManagerBC.ProcessCopyOptions(newOrderTransactionTabViewModel.OrderTransaction, currentUser, this._controller.Project.Facility, isCreateOrCopyStructureMode);
                            foreach (Structure structure in this._controller.Structures)
                            {
                                structureManagerBC.ProcessCopyOptions(structure, currentUser, this._controller.Project.Facility, newOrderTransactionTabViewModel.OrderTransaction);
                                wasOrderTransactionCopyProcessed = true;
                            }
                        }
                    }

                    if (!wasOrderTransactionCopyProcessed)
                    {
                        // Only the first structure model is processed here. First() requires the
                        // structure tab to have at least one model. Example: a project with order
                        // transactions but no structures leaves wasOrderTransactionCopyProcessed
                        // false, so a later structure tab still processes its structure.
                        var newStructureTabViewModel = jobCreatorEntry as NewStructureTabViewModel;
                        if (newStructureTabViewModel != null)
                        {
                            structureManagerBC.ProcessCopyOptions(newStructureTabViewModel.StructureModels.First().Structure,
                                currentUser, this._controller.Project.Facility, newStructureTabViewModel.OrderTransaction);
                        }
                    }
                }

            }

            // Tab saves update their individual entities unless all three of these hold: copy
            // customization is present, the user's JobFiles copy option is off, and the mode is
            // not a project copy. Example: copying a structure with customization and JobFiles off
            // gives false, and that enables the model removal pass below.
            var shouldUpdateIndividualEntities = !hasCopyCustomization ||
                                                 currentUser.CopyOptions.HasFlag(UserCopyOption.JobFiles) 
                                                 || this._controller.Mode == CommonJobDialogMode.CopyProjectFromExistingProject
                                                 || this._controller.Mode == CommonJobDialogMode.CopyTractProjectFromExistingTractProject;

            //save container first.
            foreach (var jobCreatorEntry in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
            {
                // The copy customization view model is skipped because it was already saved above,
                // and only when its options had changed.
                if (jobCreatorEntry is CopyCustomizationSettingsViewModel)
                {
                    continue;
                }
                // The loop stops at the first tab that reports errors, so tabs after it are not
                // saved.
                var errors = jobCreatorEntry.Save(shouldUpdateIndividualEntities);
                if (errors != null && errors.Count > 0)
                {
                    saveErrors.AddRange(errors);
                    break;
                }
            }

            // This runs only when the tab saves did not update individual entities. The
            // controller's order transactions are fully loaded first, and then the model data of
            // each new structure is removed through the model importer.
            if (!shouldUpdateIndividualEntities)
            {
                var foundError = false;
                foreach (var orderTransaction in _controller.OrderTransactions)
                {
                    orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction);
                }
                foreach (var jobCreatorEntry in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
                {
                    var newProjectTabViewModel = jobCreatorEntry as NewProjectTabViewModel;
                    if (newProjectTabViewModel != null)
                    {
                        //loop through all data and delete.
                        foreach (var orderTransaction in newProjectTabViewModel.Project.OrderTransactions)
                        {
                            foreach (var structure in orderTransaction.Structures)
                            {
                                if (RemoveModelData(orderTransaction, structure, ref saveErrors))
                                {
                                    foundError = true;
                                }
                            }
                        }
                    }

                    if (!foundError)
                    {
                        var newOrderTransactionTabViewModel = jobCreatorEntry as NewOrderTransactionTabViewModel;
                        if (newOrderTransactionTabViewModel != null)
                        {
                            foreach (var structure in newOrderTransactionTabViewModel.OrderTransaction.Structures)
                            {
                                if (RemoveModelData(newOrderTransactionTabViewModel.OrderTransaction, structure, ref saveErrors))
                                {
                                    foundError = true;
                                }
                            }
                        }
                    }

                    if (!foundError)
                    {
                        var newStructureTabViewModel = jobCreatorEntry as NewStructureTabViewModel;
                        if (newStructureTabViewModel != null)
                        {
                            var structure = newStructureTabViewModel.StructureModels.First().Structure;
                            if (RemoveModelData(newStructureTabViewModel.OrderTransaction, structure, ref saveErrors))
                            {
                                foundError = true;
                            }
                        }
                    }

                    // saveErrors also holds any errors from the save loop. Any error here ends the
                    // loop after the current tab.
                    if (saveErrors.Any())
                    {
                        break;
                    }
                }
            }

            //perform an extra update, so costs are calculated, as we're updating individual structures.
            if (hasCopyCustomization && !currentUser.CopyOptions.HasFlag(UserCopyOption.CompanyFinancialFields))
            {
                // This runs only with copy customization and with the CompanyFinancialFields copy
                // option off. Each order transaction is fully loaded first, so that GetItems and
                // the price calculation see complete data.
                var foundError = false;
                foreach (var orderTransaction in _controller.OrderTransactions)
                {
                    orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction);
                }

                foreach (var jobCreatorEntry in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
                {
                    // The flag is declared outside the tab loop. After a project tab has repriced
                    // every controller order transaction, the order transaction and structure
                    // branches are skipped for all later tabs. The flag is set only if the
                    // controller has at least one order transaction.
                    var newProjectTabViewModel = jobCreatorEntry as NewProjectTabViewModel;
                    if (newProjectTabViewModel != null)
                    {
                        foreach (var orderTransaction in _controller.OrderTransactions)
                        {
                            //using project controller list, as tabs could have changed configuration.
                            PostSaveCopyPricingUpdate(orderTransactionManagerBC.GetItems(orderTransaction).ToList(), orderTransaction, _priceService);
                            foundError = true;
                        }
                    }

                    if (!foundError)
                    {
                        var newOrderTransactionTabViewModel = jobCreatorEntry as NewOrderTransactionTabViewModel;
                        if (newOrderTransactionTabViewModel != null && !foundError)
                        {
                            // The items come from the controller's first order transaction, but
                            // they are priced against this tab's order transaction.
                            PostSaveCopyPricingUpdate(orderTransactionManagerBC.GetItems(_controller.OrderTransactions.First()).ToList(), newOrderTransactionTabViewModel.OrderTransaction, _priceService);
                            foundError = true;
                        }
                    }

                    if (!foundError)
                    {
                        var newStructureTabViewModel = jobCreatorEntry as NewStructureTabViewModel;
                        if (newStructureTabViewModel != null && !foundError)
                        {
                            // The items come from the first structure of the controller's first
                            // order transaction, and they are priced against this tab's order
                            // transaction.
                            PostSaveCopyPricingUpdate(structureManagerBC.GetItems(_controller.OrderTransactions.First().Structures.First()).ToList(), newStructureTabViewModel.OrderTransaction, _priceService);
                        }
                    }
                }

                //update formula based values after the update is complete. This is required for user static values.
                foreach (var ot in _controller.OrderTransactions)
                {
                    orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(ot);
                    // The product property values of each order transaction are set and then saved
                    // with Update. This happens after all the pricing above.
                    var productPropertyBC = ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>();
                    productPropertyBC.SetProductPropertyValue(ot);
                    orderTransactionManagerBC.Update(ot);
                }
            }

            // Tract master projects store their structure categories on each order transaction,
            // except in the three modes that copy a structure.
            if (this._controller.Project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.ProjectCategoryTractMaster
                && this._controller.Mode != CommonJobDialogMode.CopyStructureToExistingOrderTransaction
                && this._controller.Mode != CommonJobDialogMode.CopyStructureToExistingProject
                && this._controller.Mode != CommonJobDialogMode.CopyStructureToNewProject)
            {
                foreach (var orderTransaction in this._controller.OrderTransactions)
                {
                    // Order transactions without a DatabaseId are not persisted, so they are
                    // skipped here.
                    if (orderTransaction.DatabaseId.HasValue)
                    {
                        var structureCategories = this._controller.GetStructureCategories(orderTransaction.Id);
                        orderTransactionManagerBC.SetStructureCategories(orderTransaction.DatabaseId.Value, structureCategories.Select(x => x.Id).ToList());
                    }
                }
            }

            // Dependent tracking points are set only when the dialog has an order transaction tab,
            // and they are set for that tab's order transaction.
            if (otTab != null)
            {
                SetDependentTrackingPointsPostSave(otTab.ViewModel.OrderTransaction);
            }

            Log.Debug($"JobCreatorViewModel.SaveContents|finish|ErrorCount={saveErrors?.Count}");
            return saveErrors;
        }

        /// <summary>
        /// Removes one structure's model data from its order transaction through the model
        /// importer, using a pricing engine built for that order transaction. It returns true when
        /// the removal reports no error. On error it appends the importer's errors to the list and
        /// returns false.
        /// </summary>
        private bool RemoveModelData(OrderTransaction orderTransaction, Structure structure, ref List<BrokenRule> errors)
        {
            var pricingEngine = PricingEngineFactory.Create((IPriceableTransaction)orderTransaction);
            var result = _modelImporter.Remove(structure, orderTransaction, pricingEngine, false, true);
            if (result.HasError)
            {
                errors.AddRange(result.Errors);
            }
            return !result.HasError;
        }

        /// <summary>
        /// An empty item list does nothing. Otherwise quantities are recalculated first and then
        /// prices, so the prices use the updated quantities.
        /// </summary>
        public void PostSaveCopyPricingUpdate(List<Item> allItems, OrderTransaction orderTransaction, PriceService priceService)
        {
            if(allItems.Any())
            {
                var pricingEngine = PricingEngineFactory.Create(orderTransaction);
                // The item manager is looked up by the string key "Item" and cast with as.
                var itemBC = ManagerBCMapper.Instance.GetManagerBC("Item") as ItemManagerBC;
                itemBC.UpdateCalculatedQuantitiesForItems(allItems, pricingEngine);
                priceService.CalculatePrice(
                    pricingEngine,
                    allItems.Where(i => !(i is TransactionService)).ToList(),
                    orderTransaction,
                    new DynamicPropertyCalculatorProvider().GetCalculators(orderTransaction),
                    validateBeforeCalculate: false);
            }
        }

        /// <summary>
        /// Sets the dependent tracking points of the order transaction through the tracking point
        /// manager. It passes the controller's messenger and a new reporting selection API and
        /// context builder on each call.
        /// </summary>
        public void SetDependentTrackingPointsPostSave(OrderTransaction orderTransaction)
        {
            var trackingPointBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            trackingPointBC.SetDependentTrackingPoints(orderTransaction, _controller.TrackingPointMessenger, new ReportingSelectionApi(), new ReportingContextBuilder());
        }

        /// <summary>
        /// TextBox.Text bindings push their value to the source on LostFocus by default, so a value
        /// still being typed may not reach the view model yet. This pushes the focused field's
        /// value to its source right away. Nothing happens if the focused element is not a TextBox.
        /// </summary>
        private void UpdateSourceForCurrentlyFocusedField()
        {
            TextBox textBox = Keyboard.FocusedElement as TextBox;

            if (textBox != null)
            {
                BindingExpression bindingExpr = null;

                // A TextBox named PART_Editor is taken to be the inner editor of a lookup. The
                // binding that matters then belongs to the enclosing CustomLookUpEdit's EditValue,
                // not to the TextBox's own Text.
                if (textBox.Name == "PART_Editor")
                {
                    DependencyObject parentControl = VisualTreeHelper.GetParent(textBox);

                    // The walk goes up the visual tree to the nearest CustomLookUpEdit. If there
                    // is none, parentControl ends as null and no binding is updated.
                    while(parentControl != null && parentControl is CustomLookUpEdit == false)
                    {
                        parentControl = VisualTreeHelper.GetParent(parentControl);
                    }

                    if (parentControl != null)
                    {
                        bindingExpr = ((CustomLookUpEdit)parentControl).GetBindingExpression(BaseEdit.EditValueProperty);
                    }
                }
                else
                {
                    bindingExpr = textBox.GetBindingExpression(TextBox.TextProperty);
                }

                if (bindingExpr != null)
                {
                    bindingExpr.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Runs before the collection view changes its current tab. It validates every tab from the
        /// one being left up to, but not including, the destination in SelectedIndex. Moving
        /// backward or staying put validates nothing.
        /// </summary>
        void OnCurrentTabChanging(object sender, CurrentChangingEventArgs e)
        {
            // Check to make sure we commit pending text focus changes if leaving a textBox
            UpdateSourceForCurrentlyFocusedField();

            // The collection view's current item is still the tab being left, so its index is
            // where validation starts.
            FrameworkElement currentTab = (FrameworkElement)_jobCreatorTabs.CurrentItem;
            int currentSelectedIndex = _jobCreatorTabList.IndexOf(currentTab);
            // Example: leaving tab 0 for tab 2 validates tab 0 and then tab 1. If tab 1 fails, the
            // loop stops with currentSelectedIndex at 1 and the move is cancelled. Each
            // DataContext must implement both IJobCreatorInput and IValidatableViewModel.
            for (; currentSelectedIndex < this.SelectedIndex; ++currentSelectedIndex)
            {
                var tabErrors = ((IValidatableViewModel)(IJobCreatorInput)_jobCreatorTabList[currentSelectedIndex].DataContext).Validate();
                if (tabErrors != null && tabErrors.Count > 0)
                {
                    e.Cancel = true;
                    break;
                }
            }

            // On failure, the wizard is sent to the first failing tab instead of the requested
            // one.
            if (e.Cancel)
            {
                this.SelectedIndex = currentSelectedIndex;

                // If the failing tab is not the one being left (tab 1 in the example above, with
                // current position 0), the cancel is lifted and the view moves to that tab so its
                // errors can be seen. If the tab being left failed, the move stays cancelled and
                // SelectedIndex returns to it.
                if (currentSelectedIndex != this.JobCreatorTabs.CurrentPosition)
                {
                    e.Cancel = false;
                    _jobCreatorTabs.MoveCurrentToPosition(currentSelectedIndex);
                }
            }
        }

        /// <summary>
        /// Runs after the tab has changed. Back and Next depend on SelectedIndex, so their enabled
        /// state is re-queried here.
        /// </summary>
        void OnCurrentTabChanged(object sender, EventArgs e)
        {
            _backCommand.RaiseCanExecuteChanged();
            _nextCommand.RaiseCanExecuteChanged();
            _createCommand.RaiseCanExecuteChanged();

            FrameworkElement currentTab = (FrameworkElement)_jobCreatorTabs.CurrentItem;
            // The Create button is not the default while the project tab is current.
            this.IsCreateButtonTheDefault = !(currentTab is NewProjectTab);

            // The current tab's entity name is refreshed when it becomes visible, because earlier
            // tabs may have changed the values the name depends on.
            var otNameTab = currentTab as NewOrderTransactionTab;
            if (otNameTab != null)
            {
                otNameTab._otNameInformation.RefreshEntityName();
            }
            else
            {
                var structureTab = currentTab as NewStructureTab;
                if (structureTab != null)
                {
                    structureTab._siteInformation.RefreshEntityName();
                }
            }
        }

        /// <summary>
        /// The command's can-execute condition keeps this from going below 0.
        /// </summary>
        private void MoveBack()
        {
            --this.SelectedIndex;
        }

        /// <summary>
        /// The command's can-execute condition keeps this from going past the last tab.
        /// </summary>
        private void MoveNext()
        {
            ++this.SelectedIndex;
        }

        /// <summary>
        /// The settings are written back on Cancel as well, so toggles made by a user with the
        /// system permission are kept even when nothing is created. Tab changes are then cancelled
        /// and the dialog closes with false.
        /// </summary>
        private void Cancel()
        {
            Log.Info($"JobCreatorViewModel.Cancel|Cancel selected|DialogTitle={this.JobCreatorTitle},Mode={this._controller?.Mode}");
            UpdateOptionallyMandatoryFieldsSettings();
            this.CancelChanges();
            this.OnRequestClose(false);
        }

        /// <summary>
        /// Every tab's DataContext must implement IJobCreatorInput. Each one is told to discard its
        /// changes.
        /// </summary>
        private void CancelChanges()
        {
            foreach (var input in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
            {
                input.CancelChanges();
            }
        }

        /// <summary>
        /// The steps run in this order: validate all tabs, audit the copy-to entry, save, audit the
        /// copy-from entry, persist the settings, and close. A failure at validation, copy-to audit
        /// or save returns early with the dialog still open.
        /// </summary>
        private void Create()
        {
            Log.Info($"JobCreatorViewModel.Create|Create selected|DialogTitle={this.JobCreatorTitle},Mode={this._controller?.Mode}");
            List<BrokenRule> errors = new List<BrokenRule>();
            // Validation goes tab by tab and stops at the first tab that returns any broken rule.
            // Later tabs are not validated.
            foreach (var jobCreatorEntry in _jobCreatorTabList.Select(x => x.DataContext).Cast<IJobCreatorInput>())
            {
                errors.AddRange(jobCreatorEntry.Validate());

                if(errors.Any())
                {
                    return;
                }
            }

            // The copy-to audit runs before anything is saved. If it does not succeed, the method
            // returns and nothing is written.
            AuditResult copyToAuditResult = AuditCopyToAction();
            if (!copyToAuditResult.IsSuccess)
            {
                return;
            }

            //save container tab.
            var saveErrors = SaveContents();
            // When there are save errors, they are shown and the dialog stays open. The copy-from
            // audit and the settings update are skipped.
            if (saveErrors != null && saveErrors.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, saveErrors);
                return;
            }

            // The copy-from entry is written after the save, because it records against the new
            // entity and passes that entity's DatabaseId.
            AuditCopyFromAction(copyToAuditResult);

            UpdateOptionallyMandatoryFieldsSettings();
            this.OnRequestClose(true);
        }

        /// <summary>
        /// Chooses the copy-to audit by dialog mode. The result is AuditResult.None when there is
        /// no audit manager, or when the mode is not a copy mode.
        /// </summary>
        private AuditResult AuditCopyToAction()
        {
            var auditResult = AuditResult.None;
            if (_auditManager == null)
            {
                return auditResult;
            }

            switch (_controller.Mode)
            {
                case CommonJobDialogMode.CopyStructureToExistingOrderTransaction:
                case CommonJobDialogMode.CopyStructureToExistingProject:
                case CommonJobDialogMode.CopyStructureToNewProject:
                    auditResult = AuditCopyToStructureAction();
                    break;

                case CommonJobDialogMode.CopyOrderTransactionToExistingProject:
                case CommonJobDialogMode.CopyOrderTransactionToNewProject:
                case CommonJobDialogMode.CopyOrderTransactionMultiQuote:
                    auditResult = AuditCopyToOrderTransactionAction();
                    break;

                case CommonJobDialogMode.CopyProjectFromExistingProject:
                case CommonJobDialogMode.CopyTractProjectFromExistingTractProject:
                    auditResult = AuditCopyToProjectAction();
                    break;

                default:
                    break;
            }

            return auditResult;
        }

        /// <summary>
        /// Chooses the copy-from audit using the same grouping of modes as AuditCopyToAction, and
        /// passes on that method's result so its reason can be reused.
        /// </summary>
        private void AuditCopyFromAction(AuditResult copyToAuditResult)
        {
            if (_auditManager == null)
            {
                return;
            }

            switch (_controller.Mode)
            {
                case CommonJobDialogMode.CopyStructureToExistingOrderTransaction:
                case CommonJobDialogMode.CopyStructureToExistingProject:
                case CommonJobDialogMode.CopyStructureToNewProject:
                    AuditCopyFromStructureAction(copyToAuditResult);
                    break;

                case CommonJobDialogMode.CopyOrderTransactionToExistingProject:
                case CommonJobDialogMode.CopyOrderTransactionToNewProject:
                case CommonJobDialogMode.CopyOrderTransactionMultiQuote:
                    AuditCopyFromOrderTransactionAction(copyToAuditResult);
                    break;

                case CommonJobDialogMode.CopyProjectFromExistingProject:
                case CommonJobDialogMode.CopyTractProjectFromExistingTractProject:
                    AuditCopyFromProjectAction(copyToAuditResult);
                    break;
                    
                default:
                    break;
            }
        }

        /// <summary>
        /// The source order transaction is looked up from the source structure. The new structure
        /// is the controller's first structure, and its order transaction is matched by
        /// TransactionsId. If no order transaction matches, the new reference becomes an empty
        /// string.
        /// </summary>
        private AuditResult AuditCopyToStructureAction()
        {
            var auditWrapper = _auditCopyOperationWrapper as StructureWrapper;
            if (auditWrapper == null)
            {
                return AuditResult.None;
            }

            var sourceStructure = _controller.SourceStructureForCopy;
            var sourceOrderTransaction = GetOrderTransaction(sourceStructure);

            var newStructure = _controller.Structures.First();
            var newOrderTransaction = _controller.OrderTransactions.FirstOrDefault(ot => ot.Id == newStructure.TransactionsId);

            // A clone of the source, not the source itself, is passed as the entity that
            // _commonService.Update writes the history record to.
            return AuditCopyToAction(
                auditWrapper,
                sourceStructure, 
                (Structure)sourceStructure.Clone(),
                GetAuditContextInfoReferenceForStructure(sourceOrderTransaction, sourceStructure),
                GetAuditContextInfoReferenceForStructure(newOrderTransaction, newStructure));
        }

        /// <summary>
        /// The new order transaction is the controller's first one, and First() requires the
        /// controller to have at least one.
        /// </summary>
        private AuditResult AuditCopyToOrderTransactionAction()
        {
            var auditWrapper = _auditCopyOperationWrapper as OrderTransactionWrapper;
            if (auditWrapper == null)
            {
                return AuditResult.None;
            }

            var sourceOrderTransaction = _controller.SourceOrderTransactionForCopy;
            var newOrderTransaction = _controller.OrderTransactions.First();

            return AuditCopyToAction(
                auditWrapper,
                sourceOrderTransaction,
                (OrderTransaction)sourceOrderTransaction.Clone(),
                sourceOrderTransaction.Reference,
                newOrderTransaction.Reference);
        }

        /// <summary>
        /// In project copy modes the new entity is the controller's project, and the source is the
        /// project the copy started from.
        /// </summary>
        private AuditResult AuditCopyToProjectAction()
        {
            var auditWrapper = _auditCopyOperationWrapper as ProjectWrapper;
            if (auditWrapper == null)
            {
                return AuditResult.None;
            }

            var sourceProject = _controller.SourceProjectForCopy;
            var newProject = _controller.Project;

            return AuditCopyToAction(
                auditWrapper,
                sourceProject,
                (Project)sourceProject.Clone(),
                sourceProject.Reference, 
                newProject.Reference);
        }

        /// <summary>
        /// Audits a copy against the source entity. The wrapper is pointed at the source, CopiedTo
        /// is set only for the duration of the manual audit, and on success a single history record
        /// describing the copy is written to the source clone. The returned result carries the
        /// record's Reason, which AuditCopyFromAction reuses.
        /// </summary>
        private AuditResult AuditCopyToAction(
            CopyOperationWrapper auditWrapper,
            CacheableEntity sourceEntity,
            CacheableEntity sourceEntityClone,
            string sourceEntityReference,
            string newEntityReference)
        {
            var auditResult = AuditResult.None;

            // The facility id is always taken from the controller's project, even when the source
            // entity belongs to a different project.
            auditWrapper.SetAuditTrackingInfo(
                sourceEntity,
                sourceEntity.DatabaseId,
                sourceEntityReference,
                _controller.Project.FacilityId);
            auditWrapper.CopiedTo = Resource.Project_CopiedToPropertyName;

            // CopiedTo is cleared right after the audit, so the wrapper does not keep the value
            // for later audits.
            auditResult = this._manualAudit.PerformManualAuditResult(_auditManager);
            auditWrapper.CopiedTo = null;

            if (auditResult.IsSuccess)
            {
                // The manager's history records are cleared on success. The record is then written
                // only through the Update call below.
                _auditManager.ClearHistoryRecords();
                if (auditResult.Record != null)
                {
                    //clear the audit record new value for ease of export
                    auditResult.Record.NewValue = string.Empty;
                    // Example: with a structure type name, source "Q100-S2" and new "Q200-S1", the
                    // description is formatted from these in the order type name, source
                    // reference, new reference.
                    auditResult.Record.Description = string.Format(Resource.Project_CopiedToAuditDescription, 
                        GetEntityTypeName(sourceEntity),
                        sourceEntityReference, 
                        newEntityReference);

                    //adding history record for the source.
                    _commonService.Update(sourceEntityClone, new HistoryRecord[] { auditResult.Record });
                }
            }

            return auditResult;
        }

        /// <summary>
        /// Rebuilds the same references as AuditCopyToStructureAction. This time the wrapper and
        /// the history record target the newly created structure.
        /// </summary>
        private void AuditCopyFromStructureAction(AuditResult copyToAuditResult)
        {
            var auditWrapper = _auditCopyOperationWrapper as StructureWrapper;
            if (auditWrapper == null)
            {
                return;
            }

            var sourceStructure = _controller.SourceStructureForCopy;
            var sourceOrderTransaction = GetOrderTransaction(sourceStructure);

            var newStructure = _controller.Structures.First();
            var newOrderTransaction = _controller.OrderTransactions.FirstOrDefault(ot => ot.Id == newStructure.TransactionsId);

            AuditCopyFromAction(
                copyToAuditResult,
                auditWrapper,
                newStructure,
                (Structure)newStructure.Clone(),
                GetAuditContextInfoReferenceForStructure(sourceOrderTransaction, sourceStructure),
                GetAuditContextInfoReferenceForStructure(newOrderTransaction, newStructure));
        }

        private void AuditCopyFromOrderTransactionAction(AuditResult copyToAuditResult)
        {
            var auditWrapper = _auditCopyOperationWrapper as OrderTransactionWrapper;
            if (auditWrapper == null)
            {
                return;
            }

            var sourceOrderTransaction = _controller.SourceOrderTransactionForCopy;
            var newOrderTransaction = _controller.OrderTransactions.First();

            AuditCopyFromAction(
                copyToAuditResult,
                auditWrapper,
                newOrderTransaction,
                (OrderTransaction)newOrderTransaction.Clone(),
                sourceOrderTransaction.Reference,
                newOrderTransaction.Reference);
        }

        private void AuditCopyFromProjectAction(AuditResult copyToAuditResult)
        {
            var auditWrapper = _auditCopyOperationWrapper as ProjectWrapper;
            if (auditWrapper == null)
            {
                return;
            }

            var sourceProject = _controller.SourceProjectForCopy;
            var newProject = _controller.Project;

            AuditCopyFromAction(
                copyToAuditResult,
                auditWrapper,
                newProject,
                (Project)newProject.Clone(),
                sourceProject.Reference,
                newProject.Reference);
        }

        /// <summary>
        /// Audits the copy on the new entity through the CopiedFrom property. If the copy-to step
        /// already collected a reason, the reason prompt is suppressed for this second audit and
        /// that reason is reused. The method returns early when no audit context or no property
        /// context can be made for the wrapper.
        /// </summary>
        private void AuditCopyFromAction(
            AuditResult copyToAuditResult,
            CopyOperationWrapper auditWrapper, 
            CacheableEntity newEntity,
            CacheableEntity newEntityClone,
            string sourceEntityReference,
            string newEntityReference)
        {
            // The facility id comes from the controller's project here as well, so both audit
            // entries carry the same facility.
            auditWrapper.SetAuditTrackingInfo(
                newEntity,
                newEntity.DatabaseId,
                newEntityReference,
                _controller.Project.FacilityId);

            AuditContext entityContext = AuditContext.CreateContext(auditWrapper, null);
            if (entityContext == null)
            {
                return;
            }
            PropertyAuditContext propertyContext = entityContext.GetPropertyAuditContext(auditWrapper.CopiedFromPropertyName);
            if (propertyContext == null) 
	        {
                return;
            }

            // oldPropertyConfig comes from the manager's current property context, which was used
            // by the copy-to audit. newPropertyConfig is for the CopiedFrom property about to be
            // audited.
            AuditTrackingPropertyConfiguration oldPropertyConfig = AuditConfiguration.GetPropertyConfiguration(_auditManager.CurrentPropertyContext, _auditManager.Auditor.Provider);
            AuditTrackingPropertyConfiguration newPropertyConfig = AuditConfiguration.GetPropertyConfiguration(propertyContext, _auditManager.Auditor.Provider);
            AuditReasonSelections? modifiedAuditSelection = null;
            // Suppression is considered only if both properties are tracked and the copy-to audit
            // asked for a reason at all.
            if (oldPropertyConfig != null &&
                newPropertyConfig != null &&
                oldPropertyConfig.IsTracked &&
                oldPropertyConfig.AuditSelection != AuditReasonSelections.None &&
                newPropertyConfig.IsTracked)
            {
                // The && binds tighter than the ||. A new setting of Optional is always
                // suppressed, and Required is suppressed only when the copy-to record has a
                // non-blank reason. Example: Required with reason "customer request" is
                // suppressed, while Required with a blank reason still prompts.
                if (newPropertyConfig.AuditSelection == AuditReasonSelections.Optional ||
                    newPropertyConfig.AuditSelection == AuditReasonSelections.Required &&
                    !string.IsNullOrWhiteSpace(copyToAuditResult.Record.Reason))
                {
                    modifiedAuditSelection = newPropertyConfig.AuditSelection;
                    // The configuration object itself is changed, so it must be restored after the
                    // audit. That happens below, whether or not the audit succeeds.
                    newPropertyConfig.AuditSelection = AuditReasonSelections.None;
                }
            }

            auditWrapper.CopiedFrom = Resource.Project_CopiedFromPropertyName;

            // The property's current value is refreshed after CopiedFrom is set, so the audit sees
            // the new value rather than the earlier one.
            propertyContext.UpdateCurrentValue();
            AuditResult auditResult = _auditManager.Auditor.AuditPropertyChanged(propertyContext, true, false, false);
            auditWrapper.CopiedFrom = null;

            // The original AuditSelection is put back before any result is handled, so the
            // suppression lasts only for this one audit call.
            if (newPropertyConfig != null && modifiedAuditSelection.HasValue)
            {
                newPropertyConfig.AuditSelection = modifiedAuditSelection.Value;
            }

            if (auditResult.IsSuccess)
            {
                _auditManager.ClearHistoryRecords();
                if (auditResult.Record != null)
                {
                    //for the copy from, make sure its using the old reason.
                    if (modifiedAuditSelection.HasValue &&
                        modifiedAuditSelection != AuditReasonSelections.None)
                    {
                        // When the prompt was suppressed, the copy-to reason is copied onto this
                        // record, so both entries carry the same reason.
                        auditResult.Record.Reason = copyToAuditResult.Record.Reason;
                    }

                    //clear the audit record new value for ease of export
                    auditResult.Record.NewValue = string.Empty;
                    // The reference order is the reverse of the copy-to description: the new
                    // entity's reference comes first and the source's second.
                    auditResult.Record.Description = string.Format(Resource.Project_CopiedFromAuditDescription,
                        GetEntityTypeName(newEntity),
                        newEntityReference, 
                        sourceEntityReference);
                    _commonService.Update(newEntityClone, new HistoryRecord[] { auditResult.Record });
                }
            }
        }

        private OrderTransaction GetOrderTransaction(Structure structure)
        {
            OrderTransactionManagerBC orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            return orderTransactionManagerBC.GetOrderTransactionByStructure(structure);
        }

        /// <summary>
        /// Builds a combined reference such as "Q100-S2" from order transaction "Q100" and
        /// structure "S2". If either argument is null, the result is an empty string.
        /// </summary>
        private string GetAuditContextInfoReferenceForStructure(OrderTransaction orderTransaction, Structure structure)
        {
            if (orderTransaction == null || structure == null)
            {
                return string.Empty;
            }

            return string.Format("{0}-{1}", orderTransaction.Reference, structure.Reference);
        }

        /// <summary>
        /// Types other than Project, OrderTransaction and Structure get an empty type name in the
        /// audit description.
        /// </summary>
        private string GetEntityTypeName(BaseEntity entity)
        {
            if (entity is Project)
            {
                return Resource.Project_TypeName;
            }
            else if (entity is OrderTransaction)
            {
                return Resource.OrderTransaction_TypeName;
            }
            else if (entity is Structure)
            {
                return Resource.Structure_TypeName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the stored flags by the fixed settings id and deserializes the blob of the first
        /// entry found. With no stored entry, every field starts cleared as None.
        /// </summary>
        private OptionallyMandatoryFieldsEnum GetOptionallyMandatoryFieldsSettings()
        {
            IEnumerable<SettingsData> data = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<SettingsData>, SettingsBC>(SettingsBC.CustomFunction.GetSettingsById, _optionallyMandatoryFieldsSettingsId);
            if (data.Count() != 0)
            {
                return SerializationHelper.ToObject<OptionallyMandatoryFieldsEnum>(data.ElementAt(0).Blob);
            }

            return OptionallyMandatoryFieldsEnum.None;
        }

        private void UpdateOptionallyMandatoryFieldsSettings()
        {
            // Only users with the system permission write the setting. For everyone else, toggles
            // are lost when the dialog closes.
            if (_isUserHasMaintenanceModePermission)
            {
                // The write stores an organization-level setting in the SQL table under the same
                // fixed id that GetOptionallyMandatoryFieldsSettings reads. The flags are
                // serialized to a blob, and the current system database version is attached.
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, SettingsBC>(
                SettingsBC.CustomFunction.UpdateSettings,
                _optionallyMandatoryFieldsSettingsId,
                SettingsOwnerType.Organization,
                Guid.Empty,
                typeof(OptionallyMandatoryFieldsEnum).ToString(),
                SettingStorageMode.SQLTable,
                string.Empty,
                SerializationHelper.ToBlob(_optionallyMandatoryFieldsSettings),
                _systemInfoManagerBC.GetSystemDatabaseVersion());
            }
        }

        /// <summary>
        /// Points MandatoryFieldsList at the bucket for the tab at _selectedIndex. The list
        /// instances come from the dictionary itself, not copies of them. For any other tab, such
        /// as copy customization, the previous list is kept.
        /// </summary>
        private void ResetMandatoryFieldsList()
        {
            if (_jobCreatorTabList[_selectedIndex] is NewProjectTab)
            {
                this.MandatoryFieldsList = _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.ProjectFields];
            }
            else if (_jobCreatorTabList[_selectedIndex] is NewOrderTransactionTab)
            {
                this.MandatoryFieldsList = _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.OrderFields];
            }
            else if (_jobCreatorTabList[_selectedIndex] is NewStructureTab)
            {
                this.MandatoryFieldsList = _groupedMandatoryFieldsListDic[(int)OptionallyMandatoryFieldsListIndexEnum.StructureFields];
            }
        }

        #region Member Variables
        private readonly JobCreatorController _controller;
        /// <summary>
        /// These are the tab views in wizard order. Each DataContext is expected to implement
        /// IJobCreatorInput.
        /// </summary>
        private readonly List<FrameworkElement> _jobCreatorTabList;
        /// <summary>
        /// This view wraps _jobCreatorTabList itself. Its current item is the tab being left while
        /// CurrentChanging runs.
        /// </summary>
        private readonly ListCollectionView _jobCreatorTabs;
        private readonly DelegateCommand _backCommand;
        private readonly DelegateCommand _createCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _nextCommand;
        private readonly DelegateCommand<OptionallyMandatoryFieldsEnum?> _mandatoryFieldsToggleCommand;
        private readonly string _jobCreatorTitle;
        private readonly string _createButtonToolTip;
        private readonly bool _areNavButtonsVisible;
        private readonly OptionallyMandatoryFieldsService _optionallyMandatoryFieldsService;
        private readonly PriceService _priceService;
        private readonly ICommonService _commonService;
        private readonly IManualAudit _manualAudit;
        private readonly ISystemInfoManagerBCWrapper _systemInfoManagerBC;
        private readonly IModelImporter _modelImporter;
        private readonly bool _isUserHasMaintenanceModePermission;
        private int _selectedIndex;
        private AuditManager _auditManager;
        private CopyOperationWrapper _auditCopyOperationWrapper;
        /// <summary>
        /// Keys are the OptionallyMandatoryFieldsListIndexEnum values cast to int. The dictionary
        /// is filled once in the constructor and never changed afterwards.
        /// </summary>
        private Dictionary<int, IList<OptionallyMandatoryFieldsEnum>> _groupedMandatoryFieldsListDic;
        private IList<OptionallyMandatoryFieldsEnum> _mandatoryFieldsList;
        private bool _isCreateButtonTheDefault = true;
        private OptionallyMandatoryFieldsEnum _optionallyMandatoryFieldsSettings;
        /// <summary>
        /// This fixed key is shared by the read in GetOptionallyMandatoryFieldsSettings and the
        /// write in UpdateOptionallyMandatoryFieldsSettings, so both use the same stored setting.
        /// </summary>
        private static Guid _optionallyMandatoryFieldsSettingsId = new Guid("{71104FEF-8D98-4102-91E9-376AE263B903}");
        #endregion Member Variables
    }
}
