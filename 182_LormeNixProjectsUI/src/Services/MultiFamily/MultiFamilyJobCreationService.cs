/*
 * Turns a tree of project-planner nodes into saved multi-family records. It creates a project with
 * its multi-family definition, its phases and levels, and, for each release, an order transaction
 * holding one structure with delivery groups, pricing, delivery cost and tracking points. Callers
 * first pass the header values through SetValues, which keeps them in static fields and looks up
 * the delivery and production tracking-point definitions. ShowOTInfo can then edit those values in
 * a dialog, and CreateMultiFamilyProject runs the insertion on a progress dialog's background
 * worker. The worker walks nodes parent-first, so each child finds its parent's saved entity
 * through Parent.AssociatedEntity, with the last created phase and level kept as a fallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services.DialogServices;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using Prism.Events;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Resource = LormeNix.ProjectManagement.Resources.Resource;
using AaccessRight = LormeNix.Infrastructure.Entity.Privilege;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    /// <summary>
    /// Holds the header values for one planner run and writes the node tree to the business
    /// managers. Most header state is static, so every instance of the service reads and overwrites
    /// the same values, and the last SetValues or accepted ShowOTInfo call decides what later
    /// inserts use.
    /// </summary>
    public class
        MultiFamilyJobCreationService : DialogService, IMultiFamilyJobCreationService, ITrackingPointAssociateNameResolver
    {
        /// <summary>
        /// Set by SetValues, then renamed and inserted by InsertProjectFromNode. Every phase and
        /// level created in the run is appended to its in-memory lists, and its Facility drives
        /// paths and tracking-point lookups.
        /// </summary>
        private static Project _project;
        /// <summary>
        /// Last phase created by CreatePhaseFromNode. CreateLevelFromNode uses it as the parent
        /// when a level node's parent carries no phase entity. Unlike most header fields it is per
        /// instance.
        /// </summary>
        private MultiFamilyPhase _phase;
        /// <summary>
        /// Last level created by CreateLevelFromNode. It is the fallback level for releases and
        /// structures whose parent node carries no level entity.
        /// </summary>
        private MultiFamilyLevel _level;
        private static Employee _salesPerson;
        private static CompanyProfile _customer;
        private static Contact _contact;

        /// <summary>
        /// Its TransactionStatus seeds every new order transaction, so it must be set before a
        /// release node is inserted.
        /// </summary>
        private static TransactionStatusBlockDetail _selectedTransactionStatusBlockDetail;
        /// <summary>
        /// Assigned only when a project node is inserted, built from the project's database id and
        /// the phase, level and release names stored by SetValues.
        /// </summary>
        private static MultiFamilyDefinition _multiFamilyDefinition;
        /// <summary>
        /// Copied onto each new order transaction and shown, and possibly replaced, in ShowOTInfo.
        /// </summary>
        private static Guid? _taxRateGroupId;
        /// <summary>
        /// Written to the TrussLibrary of every structure created in the run.
        /// </summary>
        private static string _selectedTrussLibraryName;
        /// <summary>
        /// Found by GetTrackingPointDefinitions from the project facility's scheduled-date entries.
        /// A structure tracking point with this definition id receives the node's delivery date. It
        /// stays null when no entry matches.
        /// </summary>
        private static TrackingPointDefinition _deliveryTrackingPointDef;
        /// <summary>
        /// Same lookup as the delivery definition, matched against the production scheduled-date
        /// type and used for the node's production date.
        /// </summary>
        private static TrackingPointDefinition _productionTrackingPointDef;
        /// <summary>
        /// Filled once in the constructor and handed to every order transaction the manager
        /// creates.
        /// </summary>
        private List<Facility> _activeAccessibleFacilities = new List<Facility>();
        /// <summary>
        /// Result of the user's permission check on the delivery definition for the project
        /// facility. It is false when no definition was found.
        /// </summary>
        private static bool _isDeliveryTrackingPointEditable;
        private static bool _isProductionTrackingPointEditable;
        private readonly IOrderTransactionManagerBC _otmbc;
        private readonly IStructureManagerBC _smbc;
        private readonly IGroupManagerBC _gmbc;
        private readonly IModelManagerBC _mmbc;
        private readonly IProjectManagerBC _pmbc;
        private readonly ITriggerConfigurationManagerBC _triggerConfigurationManagerBC;
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;
        private readonly ITrackingPointDefinitionManagerBC _trackingPointDefinitionManagerBC;
        private readonly IReportingContextBuilder _reportingContextBuilder;
        private readonly IReportingHeadlessProcessingApi _reportingApi;
        private readonly ITriggersService _triggersService;
        private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
        private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
        private readonly IMultiFamilyDefinitionManagerBC _multiFamilyDefinitionManagerBC;
        private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        private readonly IFeatureSuppressionSettingsHelper _featureSuppressionSettingsHelper;
        private readonly IApplicationSelectionListItemManagerBC _applicationSelectionListItemManagerBC;
        private readonly ITrackingPointUpdater _trackingPointUpdater;
        private readonly IEmployeeManagerBC _employeeManagerBC;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IDeliveryCostCalculationFactory _deliveryCostCalculationFactory;
        private readonly IUnityContainer _container;
        private readonly IMultiFamilyReferenceService _multiFamilyReferenceService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Phase, level and release names from SetValues. They are used only to build the
        /// multi-family definition when the project node is inserted.
        /// </summary>
        private static string _phaseName;
        private static string _levelName;
        private static string _releaseName;
        /// <summary>
        /// Employee record of the logged-on user, looked up in the constructor. Its PersonnelId is
        /// stamped on tracking points completed from node dates; when no employee is found, that
        /// stamp is skipped.
        /// </summary>
        private static Employee _loginUser;
        private static bool _creatingProject;


        /// <summary>
        /// Stores the injected managers and services, then builds the facility list that bounds
        /// which facilities new order transactions may use.
        /// </summary>
        public MultiFamilyJobCreationService(IOrderTransactionManagerBC otmbc,
            IStructureManagerBC smbc,
            IGroupManagerBC gmbc,
            IModelManagerBC mmbc,
            IProjectManagerBC pmbc,
            ITriggerConfigurationManagerBC triggerConfigurationManagerBC,
            ITrackingPointManagerBC trackingPointManagerBC,
            ITrackingPointDefinitionManagerBC trackingPointDefinitionManagerBC,
            IReportingContextBuilder reportingContextBuilder,
            IReportingHeadlessProcessingApi reportingHeadlessProcessingApi,
            ITriggersService triggersService,
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            IAdminSyncManager syncManager,
            IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC,
            IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC,
            IMultiFamilyDefinitionManagerBC multiFamilyDefinitionManagerBC,
            ITransactionStatusBlockDetailManagerBC transactionStatusBlockDetailManagerBC,
            IFeatureSuppressionSettingsHelper featureSuppressionSettingsHelper,
            IApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC,
            ITrackingPointUpdater trackingPointUpdater,
            IEmployeeManagerBC employeeManagerBC,
            IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory,
            IDeliveryCostCalculationFactory deliveryCostCalculationFactory,
            IUnityContainer container,
            IMultiFamilyReferenceService multiFamilyReferenceService,
            ICommonDialogService commonDialogService,
            IEventAggregator eventAggregator)
        {
            _otmbc = otmbc;
            _smbc = smbc;
            _gmbc = gmbc;
            _mmbc = mmbc;
            _pmbc = pmbc;
            _triggerConfigurationManagerBC = triggerConfigurationManagerBC;
            _trackingPointManagerBC = trackingPointManagerBC;
            _trackingPointDefinitionManagerBC = trackingPointDefinitionManagerBC;
            _reportingContextBuilder = reportingContextBuilder;
            _reportingApi = reportingHeadlessProcessingApi;
            _triggersService = triggersService;
            _multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
            _multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
            _multiFamilyDefinitionManagerBC = multiFamilyDefinitionManagerBC;
            _transactionStatusBlockDetailManagerBC = transactionStatusBlockDetailManagerBC;
            _featureSuppressionSettingsHelper = featureSuppressionSettingsHelper;
            _applicationSelectionListItemManagerBC = applicationSelectionListItemManagerBC;
            _trackingPointUpdater = trackingPointUpdater;
            _employeeManagerBC = employeeManagerBC;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;
            _deliveryCostCalculationFactory = deliveryCostCalculationFactory;
            _container = container;
            _multiFamilyReferenceService = multiFamilyReferenceService;
            _commonDialogService = commonDialogService;
            _eventAggregator = eventAggregator;

            // Only facilities of the application's operating company are considered.
            foreach (Facility facility in businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany))
            {
                // The refresh runs before Active, ProductType and the privilege are read for that
                // facility.
                syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(Facility) });
                // A facility is kept only when it is active, has the Manufacturing flag, and the
                // user's ViewMultiFamilyOrders privilege there includes the Read bit. Masking with
                // Read and comparing to Read tests that bit alone, so a privilege with Read plus
                // other bits passes, while one without Read fails.
                if (facility.Active == ActiveStatus.Active && facility.ProductType.HasFlag(FacilityTypes.Manufacturing) && (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ViewMultiFamilyOrders, facility) & AaccessRight.Read) == AaccessRight.Read)
                {
                    _activeAccessibleFacilities.Add(facility);
                }
            }
            // Resolved once per construction and kept in a static field, so a later construction
            // replaces it for all instances.
            _loginUser = _employeeManagerBC.GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);
        }

        /// <summary>
        /// SetValues must run first, because the progress text reads _project.Reference. The
        /// returned entity is read from the first node before the worker starts, so it is whatever
        /// that node held at call time.
        /// </summary>
        public BaseEntity CreateMultiFamilyProject(IEnumerable<ProjectPlannerNode> nodes, bool creatingProject, Guid shellId)
        {
            // The wait cursor stays on until the modal progress dialog closes, then it is cleared.
            Mouse.OverrideCursor = Cursors.Wait;
            BaseEntity entity = null;
            _creatingProject = creatingProject;
            // Calls First, so an empty node sequence throws here before any dialog is shown.
            entity = nodes.First().AssociatedEntity;

            string progressResource = string.Format(Resource.MultiFamilyJobCreation_ProgressDialogWindow,
                _project.Reference);
            ProgressDialogWindowViewModelInitArgs args =
                new ProgressDialogWindowViewModelInitArgs(
                    Resource.MultiFamilyJobCreation_ProgressDialogWindowTitle,
                    progressResource,
                    true,
                    false,
                    0, 0, 0);

            // ProjectPlannerBackgroundWorkerDoWork is wired as the worker's DoWork handler, so all
            // inserts run on the worker thread.
            IProgressDialogWindowViewModel progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(args,
                ProjectPlannerBackgroundWorkerDoWork, null, null);

            // Bundles the nodes, the dialog view model for status text, the creating flag and the
            // shell id. RunWorkerAsync hands the bundle to the handler as e.Argument.
            var projectPlannerArgs = new ProjectPlannerArgs(nodes, progressDialogWindowViewModel, creatingProject, shellId, entity);
            progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(projectPlannerArgs);

            // ShowDialog blocks this method until the dialog closes, so the cursor reset and
            // return happen after the dialog is gone.
            progressDialogWindowViewModel.View.ShowDialog();
            Mouse.OverrideCursor = null;

            return entity;
        }

        /// <summary>
        /// Stores the header values for later inserts. The tracking-point lookup needs
        /// _project.Facility, so the project must be assigned before it runs. The reference service
        /// also receives the project sequence number, which this class does not keep.
        /// </summary>
        public void SetValues(Project project, Employee salesPerson, CompanyProfile customer, Contact contact,
            string phaseName,
            string levelName, string releaseName,
            TransactionStatusBlockDetail transactionStatusBlockDetail,
            Guid? taxRateGroupId, string projectSequenceNumber, string selectedTrussLibraryName)
        {
            _project = project;
            _salesPerson = salesPerson;
            _customer = customer;
            _contact = contact;
            _phaseName = phaseName;
            _levelName = levelName;
            _releaseName = releaseName;
            _selectedTransactionStatusBlockDetail = transactionStatusBlockDetail;
            _taxRateGroupId = taxRateGroupId;
            _selectedTrussLibraryName = selectedTrussLibraryName;
            // Refreshes both cached definitions and editable flags for the new project's facility,
            // replacing any from an earlier call.
            GetTrackingPointDefinitions();
            _multiFamilyReferenceService.SetValues(project, salesPerson, customer, projectSequenceNumber,
                transactionStatusBlockDetail);
        }

        /// <summary>
        /// Passed as the resolver when tracking points are updated from node dates, and returns
        /// null for every id.
        /// </summary>
        public string ResolveAssociateName(Guid associateId)
        {
            return null;
        }

        /// <summary>
        /// Opens the set-up dialog preloaded with the stored header values and copies the edits
        /// back only when the user accepts. A child container keeps the registrations made here out
        /// of the shared container, and it is disposed once the dialog returns.
        /// </summary>
        public void ShowOTInfo()
        {
            IUnityContainer container = _container.CreateChildContainer();
            container.RegisterType<SetUpProjectPlanner>();
            // Registers a factory that builds an AddressSearchWindow for a given address list. It
            // passes the list as the window's "addresses" constructor argument through a parameter
            // override.
            container.RegisterType<Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>>(new InjectionFactory(
                (c) => new Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>(
                    (addresses) => c.Resolve<AddressSearchWindow>(new ParameterOverride("addresses",
                        addresses)))));

            SetUpProjectPlanner setOTPanel = container.Resolve<SetUpProjectPlanner>();
            // Setting equal minimum and maximum fixes the panel height at 250.
            setOTPanel.MinHeight = 250;
            setOTPanel.MaxHeight = 250;
            setOTPanel.ViewModel.CreatingProject = false;
            setOTPanel.ViewModel.Project = _project;
            setOTPanel.ViewModel.Customer = _customer;
            setOTPanel.ViewModel.CustomerLookUpViewModel.InitializeDataSource();
            // Column 4 of each lookup row is read as a Guid and compared with the stored customer
            // id. Every matching row triggers SelectRow for that id, so the current customer is
            // preselected.
            foreach (DataRow dr in setOTPanel.ViewModel.CustomerLookUpViewModel.DataSource.Rows)
            {
                if ((Guid)dr.ItemArray[4] == _customer.Id)
                {
                    setOTPanel.ViewModel.CustomerLookUpViewModel.SelectRow(_customer.Id);
                }
            }

            setOTPanel.ViewModel.OrderTransactionContact = _contact;
            setOTPanel.ViewModel.SalesPerson = _salesPerson;
            setOTPanel.ViewModel.SelectedTransactionStatusBlockDetail = _selectedTransactionStatusBlockDetail;
            setOTPanel.ViewModel.SelectedTaxRateGroupId = _taxRateGroupId;
            // Owning the dialog by the active window keeps it modal above that window.
            setOTPanel.Owner = FindActiveWindow();

            bool? result = setOTPanel.ShowDialog();
            container.Dispose();

            // A null or false result, such as a cancel, leaves every stored value unchanged.
            if (result.HasValue && result.Value)
            {
                _contact = setOTPanel.ViewModel.OrderTransactionContact;
                _customer = setOTPanel.ViewModel.Customer;
                _salesPerson = setOTPanel.ViewModel.SalesPerson;
                _selectedTransactionStatusBlockDetail = setOTPanel.ViewModel.SelectedTransactionStatusBlockDetail;
                _taxRateGroupId = setOTPanel.ViewModel.SelectedTaxRateGroupId;
            }
        }

        /// <summary>
        /// Copies the cached definitions and editable flags from the last SetValues onto a release
        /// node, so the planner can show and gate its date fields.
        /// </summary>
        public void SetTrackingPointDefinitions(ProjectPlannerNode releaseNode)
        {
            releaseNode.DeliveryTrackingPointDefinition = _deliveryTrackingPointDef;
            releaseNode.ProductionTrackingPointDefinition = _productionTrackingPointDef;
            releaseNode.IsDeliveryTrackingPointEditable = _isDeliveryTrackingPointEditable;
            releaseNode.IsProductionTrackingPointEditable = _isProductionTrackingPointEditable;
        }

        /// <summary>
        /// Runs on the worker thread. It takes the first Category selection item as the default
        /// structure category, which is null if none exist, then inserts each top-level node with
        /// its subtree.
        /// </summary>
        private void ProjectPlannerBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var structureCategory =
                ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(
                    ApplicationSelectionListCategoryType.Category).FirstOrDefault();

            // The argument is the ProjectPlannerArgs given to RunWorkerAsync in
            // CreateMultiFamilyProject.
            ProjectPlannerArgs projectPlannerParam = e.Argument as ProjectPlannerArgs;
            foreach (ProjectPlannerNode node in projectPlannerParam.ProjectPlannerNodes)
            {
                InsertNode(node, projectPlannerParam, structureCategory);
            }
        }

        /// <summary>
        /// Saves a new node by type, then recurses into its children. Each parent is therefore
        /// inserted before its children, which read the parent's entity. A node that is not new is
        /// skipped with its whole subtree. Project nodes do not update the status text. Other nodes
        /// show their path, for example "Phase A: Level 2: Release 1" for a release.
        /// </summary>
        private void InsertNode(ProjectPlannerNode node, ProjectPlannerArgs projectPlannerArgs,
            ApplicationSelectionListItem defaultStructureCategory)
        {
            if (node.IsNew)
            {
                switch (node.NodeType)
                {
                    case NodeType.ProjectNode:
                        node.AssociatedEntity = InsertProjectFromNode(node);
                        break;
                    case NodeType.PhaseNode:
                        projectPlannerArgs.ProgressDialogViewModel.StatusText = string.Format(
                            Resource.MultiFamilyJobCreation_ProgressDialogWindow, node.NodeName);
                        node.AssociatedEntity = CreatePhaseFromNode(node);
                        break;
                    case NodeType.LevelNode:
                        projectPlannerArgs.ProgressDialogViewModel.StatusText = string.Format(
                            Resource.MultiFamilyJobCreation_ProgressDialogWindow,
                            node.Parent.NodeName + ": " + node.NodeName);
                        node.AssociatedEntity = CreateLevelFromNode(node);
                        break;
                    case NodeType.ReleaseNode:
                        projectPlannerArgs.ProgressDialogViewModel.StatusText = string.Format(
                            Resource.MultiFamilyJobCreation_ProgressDialogWindow,
                            node.Parent.Parent.NodeName + ": " + node.Parent.NodeName + ": " + node.NodeName);
                        node.AssociatedEntity = CreateOrderTransactionFromNode(node, defaultStructureCategory);
                        // When adding releases to an existing project in a shell, publishes an
                        // EntityAdded event so the project tree can show the new order
                        // transaction. No event is sent while a new project is being created or
                        // when the shell id is empty.
                        if (!projectPlannerArgs.CreatingProject && projectPlannerArgs.ShellId != Guid.Empty)
                        {
                            if (node.AssociatedEntity is OrderTransaction orderTransaction)
                            {
                                _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(
                                    new ProjectTreeEntityInfoChangedEventArgs(
                                        ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                                        typeof(OrderTransaction), typeof(Project), orderTransaction,
                                        orderTransaction.ProjectId, projectPlannerArgs.ShellId,
                                        orderTransaction.ProjectDbId, false));
                            }
                        }

                        break;
                }

                foreach (ProjectPlannerNode childNode in node.Children)
                {
                    InsertNode(childNode, projectPlannerArgs, defaultStructureCategory);
                }
            }
        }

        /// <summary>
        /// Reports whether SetValues found a delivery and a production tracking-point definition
        /// for the project facility.
        /// </summary>
        public void CheckTrackingPointDefinitions(out bool deliveryDefinitionSet, out bool productionDefinitionSet)
        {
            deliveryDefinitionSet = _deliveryTrackingPointDef != null;
            productionDefinitionSet = _productionTrackingPointDef != null;
        }


        /// <summary>
        /// Prefers the parent node's phase entity as the owner. Otherwise it falls back to the last
        /// created phase if that phase has a database id. If neither applies, it inserts nothing
        /// and returns null. After insert, the level is recorded as the fallback for later releases
        /// and added to the project's level list.
        /// </summary>
        private MultiFamilyLevel CreateLevelFromNode(ProjectPlannerNode node)
        {
            MultiFamilyLevel level = null;
            MultiFamilyPhase phase = null;
            if (node.Parent.AssociatedEntity is MultiFamilyPhase parent)
            {
                level = new MultiFamilyLevel(Guid.NewGuid(), parent.DatabaseId.Value, node.NodeName);
                // Looks up the project's in-memory copy of the phase by database id, so the new
                // level can be added to that copy's level list.
                phase = _project.Phases.FirstOrDefault(ph => ph.DatabaseId.Value == parent.DatabaseId);
            }
            else if (_phase != null)
            {
                if (_phase.DatabaseId != null)
                {
                    level = new MultiFamilyLevel(Guid.NewGuid(), _phase.DatabaseId.Value, node.NodeName);
                    phase = _project.Phases.FirstOrDefault(ph => ph.DatabaseId.Value == _phase.DatabaseId);
                }
            }

            if (level != null && _project != null)
            {
                _multiFamilyLevelManagerBC.Insert(level);
                _level = level;
                node.AssociatedEntity = level;
                // When no matching phase is found in the project's list, the level is added only
                // to the project's own level list.
                phase?.GetLevels().Add(level);
                _project.GetLevels().Add(level);
            }

            return level;
        }

        /// <summary>
        /// Creates and saves one order transaction for a release node, then builds its single
        /// structure and links it to its level. The work is done in a fixed order. First the
        /// reference is assigned, then the transaction is inserted. The owner id is updated and the
        /// real attachment path is generated and saved next. Triggers are processed after that, the
        /// structure is created, and the project clone is saved last.
        /// </summary>
        private OrderTransaction CreateOrderTransactionFromNode(ProjectPlannerNode node,
            ApplicationSelectionListItem defaultStructureCategory)
        {
            // Uses the stored transaction status and the facility list built in the constructor.
            OrderTransaction ret =
                _otmbc.CreateEntity(_project, _selectedTransactionStatusBlockDetail.TransactionStatus,
                    _activeAccessibleFacilities);
            ret.Name = node.NodeName;
            ret.IsMaster = false;
            ret.TaxRateGroupId = _taxRateGroupId;
            ret.CustomerId = _customer.Id;
            ret.SalesPersonId = _salesPerson.Id;

            // Copies the project's site name, id and postal address fields onto the new
            // transaction's job site.
            JobSiteInfo site = ret.JobSiteInfo;
            site.SiteName = _project.SiteName;
            site.SiteDbId = _project.SiteDbId;
            site.PostalAddress.Street = _project.PostalAddress.Street;
            site.PostalAddress.Street2 = _project.PostalAddress.Street2;
            site.PostalAddress.City = _project.PostalAddress.City;
            site.PostalAddress.State = _project.PostalAddress.State;
            site.PostalAddress.PostalCode = _project.PostalAddress.PostalCode;

            // The clone, not _project, receives the pre-save defaults call and the new transaction
            // in its OrderTransactions, and it is the object saved at the end.
            Project clonedProject = (Project)_project.Clone();
            // Passes the stored contact, or null when none was chosen.
            if (_contact != null)
            {
                _otmbc.SetPreSaveDefaultsForNewOrderTransaction(clonedProject, ret, _contact);
            }
            else
            {
                _otmbc.SetPreSaveDefaultsForNewOrderTransaction(clonedProject, ret, null);
            }

            clonedProject.OrderTransactions.Add(ret);

            ManagementUserSettingsManager managementUserSettingsManager = new ManagementUserSettingsManager();
            // True when the user prefers the secondary design program, or when the preference is
            // Default and the system setting selects the secondary program. For example, Default
            // with the system setting off gives false.
            ret.UseAlternateDesignPath = managementUserSettingsManager.CurrentUserSettings.DesignProgramPreference ==
                                         DesignProgramPreference.SecondaryDesignProgram ||
                                         (managementUserSettingsManager.CurrentUserSettings.DesignProgramPreference ==
                                          DesignProgramPreference.Default && ApplicationModel.SystemSetting
                                             .UseSecondaryDesignProgram);

            // Provisional path at the facility's shared root. It is replaced after the insert by
            // the generated transaction folder path.
            ret.AttachmentPath = new DirectoryPath(_project.Facility.SharedRootPath, null, null);

            // The reference is assigned before the insert, and its owner id is updated only after
            // the insert, once the transaction has been saved.
            _multiFamilyReferenceService.AssignOrderTransactionReference(node, ret);

            ret.MoveAssociatedItemsOption = _project.Facility.MoveAssociatedItemsOption;

            _otmbc.Insert(ret);

            _multiFamilyReferenceService.UpdateReferenceNumberOwnerId(ret);


            ret.AttachmentPath =
                OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(ret,
                    _project);

            // Saves the generated attachment path and the reference changes together with child
            // dependencies.
            _otmbc.Update(ret, updateChildDependencies: true);

            // For each dated tracking point with configured triggers, processes them. A failure is
            // logged with the returned error code and text, the transaction reference and the
            // definition name.
            foreach (var tp in ret.TrackingPoints.Where(x => x.TrackingPointDate != null))
            {
                var triggerConfigurationIds = _triggerConfigurationManagerBC.GetTriggerConfigurationIdsByTrackingPointId(tp.TrackingPointDefinitionId);
                if (triggerConfigurationIds.Any())
                {
                    var triggerError = new Tuple<long, string>(0, String.Empty);
                    if (!_triggersService.ProcessTriggers(tp, triggerConfigurationIds, _reportingApi, _reportingContextBuilder, errorTriggers: out triggerError, configureInDisplayMode: false))
                    {
                        var trackingPointDef =
                            _trackingPointDefinitionManagerBC.Get(tp.TrackingPointDefinitionId);
                        _trackingPointManagerBC.LogFailedTrigger(triggerError.Item1, triggerError.Item2, BusinessObjectType.OrderTransaction, ret.Reference,
                            TriggerErrorItemType.TrackingPointDefinition, trackingPointDef.Name);
                    }
                }
            }

            // Set after the earlier save. The transaction updates inside CreateStructureFromNode
            // follow this assignment.
            ret.SequenceNumber = node.OTSequenceNumber;

            CreateStructureFromNode(node, ret, defaultStructureCategory);

            // Fires after the structure and its tracking points exist, so dependent tracking
            // points are set against the finished transaction.
            _trackingPointManagerBC.SetDependentTrackingPoints(ret, new NonUITrackingPointMessenger(_trackingPointManagerBC), new ReportingSelectionApi(), new ReportingContextBuilder());


            node.AssociatedEntity = ret;
            // When the parent has an entity and the project has phases, a parent level links the
            // transaction through MultiFamilyLevelId and the release is added to the in-memory
            // level found in the project's phases. A parent entity of another type links nothing.
            // The fallback to the last created level runs only when the parent has no entity or
            // there are no phases, and the inner phase check stops the latter case.
            if (node.Parent.AssociatedEntity != null && _project.Phases.Any())
            {
                if (node.Parent.AssociatedEntity is MultiFamilyLevel level)
                {
                    ret.MultiFamilyLevelId = level.DatabaseId;
                    MultiFamilyPhase phase = _project.Phases.FirstOrDefault(ph => ph.DatabaseId.Value == level.PhaseId);

                    if (phase != null)
                    {
                        MultiFamilyLevel localLevel = phase.Levels.FirstOrDefault(l => l.DatabaseId == level.DatabaseId);

                        if (localLevel != null)
                        {
                            localLevel.GetReleases().Add(ret);
                        }
                    }
                }
            }
            else if (_level != null)
            {
                if (_level.DatabaseId != null && _project.Phases.Any())
                {
                    ret.MultiFamilyLevelId = _level.DatabaseId;

                    MultiFamilyPhase phase = _project.Phases.FirstOrDefault(ph => ph.DatabaseId.Value == _level.PhaseId);
                    if (phase != null)
                    {
                        MultiFamilyLevel level = phase.Levels.FirstOrDefault(l => l.DatabaseId == _level.DatabaseId);

                        if (level != null)
                        {
                            level.GetReleases().Add(ret);
                        }
                    }
                }
            }

            // Saves the clone, which holds this transaction in its OrderTransactions list.
            _pmbc.Update(clonedProject);
            return ret;
        }

        /// <summary>
        /// Needs a saved project, because its database id is read with Value, so the project node
        /// must be inserted earlier in the run or the project must already exist. The phase becomes
        /// the fallback parent for later level nodes.
        /// </summary>
        private MultiFamilyPhase CreatePhaseFromNode(ProjectPlannerNode node)
        {
            var phase = new MultiFamilyPhase(Guid.NewGuid(), _project.DatabaseId.Value, node.NodeName)
            {
                ProjectGuidId = _project.Id
            };
            _multiFamilyPhaseManagerBC.Insert(phase);
            _phase = phase;
            node.AssociatedEntity = phase;
            _project.GetPhases().Add(phase);

            return phase;
        }

        /// <summary>
        /// Builds and saves the release's single structure: category, name, import pattern,
        /// reference, level link, folders and model, delivery groups, estimates, price, delivery
        /// cost, truss library and tracking-point dates. The transaction is updated after the
        /// defaults and again at the end.
        /// </summary>
        private void CreateStructureFromNode(ProjectPlannerNode node, OrderTransaction orderTransaction,
            ApplicationSelectionListItem defaultStructureCategory)
        {
            // True when ControlLineOrLot is suppressed at user level. The value is passed to the
            // structure's pre-save defaults.
            bool controlLineOrLot = _featureSuppressionSettingsHelper.GetIsSuppressed<Guid?>(null,
                FeatureSuppressionTypes.ControlLineOrLot, FeatureSuppressionLevel.User);

            Structure structure = _smbc.CreateEntity(orderTransaction);

            // The node's own category wins. Otherwise the default from the worker is used. If both
            // are null, CategoryId becomes Guid.Empty.
            var structureCategory = node.SelectedStructureCategory ?? defaultStructureCategory;

            structure.Category = structureCategory;
            structure.CategoryId = structureCategory?.Id ?? Guid.Empty;

            // The name is replaced only when the node supplies one, keeping whatever the manager
            // created otherwise.
            if (node.StructureName != null)
            {
                structure.Name = node.StructureName;
            }

            // A fresh model id. The model is later fetched by this id, cloned and given its
            // engineering path.
            structure.ModelId = Guid.NewGuid();
            structure.IsMaster = orderTransaction.IsMaster;
            if (node.SelectedImportPattern != null)
            {
                structure.ModelImportPatternBasedOnName = node.SelectedImportPattern.Name;
                structure.ModelImportPatternXML = node.SelectedImportPattern.XML;
            }

            // Generated after the category and name are set on the structure.
            structure.Reference = _multiFamilyReferenceService.GenerateStructureReference(orderTransaction, structure);

            // Uses the parent level's database id when the parent node carries a level. Otherwise
            // it uses the last created level, if that level has been saved.
            if (node.Parent.AssociatedEntity is MultiFamilyLevel level)
            {
                structure.MultiFamilyLevelId = level.DatabaseId;
            }
            else if (_level != null)
            {
                if (_level.DatabaseId != null)
                {
                    structure.MultiFamilyLevelId = _level.DatabaseId;
                }
            }

            _smbc.SetPreSaveDefaultsForNewStructures(new[] { structure }, _project, orderTransaction, controlLineOrLot);
            _otmbc.Update(orderTransaction);

            // Set after the pre-save defaults call.
            structure.PurchaseOrderNumber = node.PurchaseOrderNumber;

            // Creates the Internal folder.
            structure.AttachmentPath = _smbc.GenerateStructureFolderPath(structure, orderTransaction, _project,
                FolderType.Internal);

            // A clone of the stored model gets the engineering folder path and is saved. The model
            // folder, the engineering job file, the job numbers and the job names are then set up
            // in that order.
            Model localModel = (Model)_mmbc.Get(structure.ModelId.Value).Clone();
            localModel.ModelPath = _smbc.GenerateStructureFolderPath(structure, FolderType.Engineering);

            _mmbc.Update(localModel);

            _smbc.CreateModelFolder(structure, localModel);
            _smbc.CreateEngineeringJobFile(structure);
            _smbc.UpdateJobNumbers(new[] { structure }, orderTransaction.Reference);
            _smbc.UpdateStructureJobNames(new[] { structure }, _project, orderTransaction, false);

            //Create the delivery groups
            int numberOfDeliveryGroupsToCreate = structure.NumberOfDeliveryGroups;

            // Creates one delivery group per count. Names use the structure reference, a 1-based
            // index and the total, so a count of 3 gives indexes 1, 2 and 3, each with total 3. A
            // count of zero or less creates none. User-defined values are added only when a group
            // was returned.
            for (int i = 0; i < numberOfDeliveryGroupsToCreate; i++)
            {
                string deliveryGroupName = string.Format(LormeNix.Fusion.Resources.Resource.CreateGroup_Auto_StructureDelivery, structure.Reference, (i + 1), numberOfDeliveryGroupsToCreate);

                BaseEntity groupOwner = structure;
                NewService.CreateNewGroup(ref groupOwner,  GroupType.Delivery, orderTransaction,  null, null, null,  string.Empty, null, null, null, Guid.Empty, false, out Group newGroup, deliveryGroupName, String.Empty);
                if (newGroup != null)
                {
                    _gmbc.AddUserDefinedValues(newGroup, _project.Facility);
                }
            }

            // Setting the field value to zero as per the application logic
            structure.NumberOfDeliveryGroups = 0;

            // Copies the estimates onto the structure and into its Area, LinealLength and
            // TotalNominalVolume product properties. Other product properties are left as they
            // are.
            structure.EstimatedArea = node.EstimatedArea;
            structure.EstimatedLinealLength = node.EstimatedLinealLength;
            structure.EstimatedNominalVolume = node.EstimatedNominalVolume;

            foreach (var pp in structure.ProductProperties)
            {
                switch (pp.Name)
                {
                    case ProductPropertyType.Area:
                        pp.Value = node.EstimatedArea;
                        break;
                    case ProductPropertyType.LinealLength:
                        pp.Value = node.EstimatedLinealLength;
                        break;
                    case ProductPropertyType.TotalNominalVolume:
                        pp.Value = node.EstimatedNominalVolume;
                        break;
                }
            }

            // A positive contract price sets the sales price total and locks the price. Zero or a
            // negative value leaves pricing untouched.
            if (node.ContractPrice > 0)
            {
                PricingEngineFactory.Create(orderTransaction).SetPrice(PricingFields.SalesPriceTotal, orderTransaction, structure, node.ContractPrice);
                structure.IsPriceLocked = true;
            }

            // When the node gives a delivery charge, a missing calculation is created and set to
            // cost by area first. The calculation is then marked as manually changed, given the
            // charge as its total and recalculated.
            if (node.DeliveryCharge != null)
            {
                var delCalc = _deliveryCostCalculatorFactory.Create(orderTransaction);
                if (structure.DeliveryCostCalculation == null)
                {
                    structure.GetDeliveryCostCalculations().Add(_deliveryCostCalculationFactory.Create(structure, orderTransaction));

                    delCalc.SetCostToArea();
                }

                structure.DeliveryCostCalculation.IsManuallyChanged = true;
                delCalc.SetTotalDeliveryCost(structure, (decimal)node.DeliveryCharge.Value);
                delCalc.CalculateDeliveryCost();
            }

            // Stores the library chosen in SetValues, then applies the node's dates to tracking
            // points before the final transaction update.
            structure.TrussLibrary = _selectedTrussLibraryName;
            UpdateTrackingPointsFromNode(structure, node);

            _otmbc.Update(orderTransaction);
        }

        /// <summary>
        /// Renames the stored project after the node and sets a provisional path at the facility
        /// root. That path is replaced by the generated project folder path before the insert.
        /// After the insert it creates the multi-family definition, keyed by the new database id,
        /// with the names stored by SetValues.
        /// </summary>
        private Project InsertProjectFromNode(ProjectPlannerNode node)
        {
            _project.Name = node.NodeName;

            _project.AttachmentPath = new DirectoryPath(_project.Facility.SharedRootPath, null, null);

            _project.AttachmentPath = _pmbc.GenerateProjectAttachmentFolderPath(_project);

            _pmbc.Insert(_project);
            _multiFamilyDefinition = new MultiFamilyDefinition(Guid.NewGuid(), _project.DatabaseId.Value, _phaseName, _levelName, _releaseName);
            _multiFamilyDefinitionManagerBC.Insert(_multiFamilyDefinition);

            return _project;
        }

        /// <summary>
        /// For each structure tracking point whose definition matches the cached delivery or
        /// production definition, sets the date from the node, marks it completed, stamps the user
        /// when known, and pushes the change. The time part is the current time of day, added to
        /// the node date. A node with neither date changes nothing.
        /// </summary>
        private void UpdateTrackingPointsFromNode(Structure structure, ProjectPlannerNode node)
        {
            if (node.DeliveryDate != null || node.ProductionDate != null)
            {
                foreach (TrackingPoint trackingPoint in structure.TrackingPoints)
                {
                    if (node.DeliveryDate != null && trackingPoint.TrackingPointDefinitionId == _deliveryTrackingPointDef?.Id)
                    {
                        trackingPoint.TrackingPointDate = node.DeliveryDate + DateTime.Now.TimeOfDay;
                        trackingPoint.IsCompleted = true;

                        if (_loginUser != null)
                        {
                            trackingPoint.PersonnelId = _loginUser.PersonnelId;
                        }

                        // Passes this service as the associate name resolver.
                        _trackingPointUpdater.UpdateTrackingPoint(trackingPoint, structure, this, null, true, false, true, false, false);
                    }
                    else if (node.ProductionDate != null && trackingPoint.TrackingPointDefinitionId == _productionTrackingPointDef?.Id)
                    {
                        trackingPoint.TrackingPointDate = node.ProductionDate + DateTime.Now.TimeOfDay;
                        trackingPoint.IsCompleted = true;

                        if (_loginUser != null)
                        {
                            trackingPoint.PersonnelId = _loginUser.PersonnelId;
                        }
                        _trackingPointUpdater.UpdateTrackingPoint(trackingPoint, structure, this, null, true, false, true, false, false);

                    }
                }
            }
        }

        /// <summary>
        /// Resets the cached definitions and flags, then scans the project facility's
        /// tracking-point entries against the DeliveryDate and ProductionDate scheduled-date types.
        /// </summary>
        private void GetTrackingPointDefinitions()
        {
            ApplicationSelectionListItem deliveryDateTypeDecision = _applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.DeliveryDate_TY);
            ApplicationSelectionListItem productionDateTypeDecision = _applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.ProductionDate_TY);
            // When several facility entries match the same scheduled-date type, the last one wins.
            // If none match, the definition is left null and the matching flag false.
            _deliveryTrackingPointDef = null;
            _productionTrackingPointDef = null;
            _isDeliveryTrackingPointEditable = false;
            _isProductionTrackingPointEditable = false;
            foreach (TrackingPointFacility trackingPointFacility in _project.Facility.TrackingPointFacilities)
            {
                // Tested first, so an entry matching the delivery type is never also taken as
                // production. A missing selection item skips its branch entirely.
                if (deliveryDateTypeDecision != null && trackingPointFacility.ScheduledDateId == deliveryDateTypeDecision.Id)
                {
                    _deliveryTrackingPointDef = trackingPointFacility.TrackingPointDefinition;
                    if (_deliveryTrackingPointDef != null)
                    {
                        // The editable flag follows the user's permission for the definition at
                        // the project facility.
                        _isDeliveryTrackingPointEditable = _trackingPointDefinitionManagerBC.UserHasPermissionForTrackingPoint(_deliveryTrackingPointDef, _project.Facility.Id);
                    }
                }
                else if (productionDateTypeDecision != null && trackingPointFacility.ScheduledDateId == productionDateTypeDecision.Id)
                {
                    _productionTrackingPointDef = trackingPointFacility.TrackingPointDefinition;
                    if (_productionTrackingPointDef != null)
                    {
                        // Same permission check, for the production definition at the project
                        // facility.
                        _isProductionTrackingPointEditable = _trackingPointDefinitionManagerBC.UserHasPermissionForTrackingPoint(_productionTrackingPointDef, _project.Facility.Id);
                    }
                }
            }
        }
    }
}
