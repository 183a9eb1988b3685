/*
 * Builds a ProjectsController for one shell and exposes the state that the rest of the controller
 * reads. The constructor copies each injected manager and service into a field. It then fills a
 * map from entity type names to loader delegates that a caller picks by name, and creates the save
 * and unlock commands. Next it subscribes to aggregator events, most of them filtered or
 * marshalled to the UI thread. Finally it registers the feature-suppression keys and derives
 * facility lists, the logged-in employee and a product property manager. The properties mostly
 * return those fields, and the save command's enabled state is kept in step with
 * CurrentLevelHasChanges.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.SecurityLogic;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.Events;
using LormeNix.Configuration;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Lengths;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessLayer;
using LormeNix.Infrastructure.BackendRestAPIClient;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SoftLocking;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Events;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Views;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModelApp.Interfaces.Layout;
using LormeNix.MosChemicals.BusinessLogic;
using LormeNix.MosChemicals.BusinessLogic.Managers;
using LormeNix.MosChemicals.BusinessModel.Entities;
using LormeNix.Print.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Interfaces;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Services.ErrorDisplay;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Services.JobWalk;
using LormeNix.Projects.UI.Shell;
using LormeNix.Projects.UI.Shell.Ribbons;
using LormeNix.Projects.UI.Shell.Tabs;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Shared.ViewModels.Library;
using LormeNix.Projects.UI.Views;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.MessengerService.Client.BusIntegration.Request;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using ProjectManagementUI.MessageHandlers;
using System.Windows.Input;
using Unity;
using LormeNix.Common.UI.ToggleableHeavyComponentLoader;
using HyperLink = System.Windows.Documents.Hyperlink;
using IReportingSelectionApi = LormeNix.Reporting.UI.SelectionAPI.IReportingSelectionApi;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.Resources;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.BusinessEntities.Authorization;
using LormeNix.Infrastructure.Entity.BusinessLayer;
using LormeNix.Infrastructure.Exceptions.Exception;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MosChemicals.BusinessModel.ActiveRecords.Supply;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Comments;
using LormeNix.Projects.UI.Shared.Details;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Mibedor;
using LormeNix.ProjectManagement.BusinessEntities.Common;
using LormeNix.ProjectManagement.BusinessEntities.Enums;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Groups.Mibedor;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Common;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Design;
using LormeNix.ProjectManagement.BusinessEntities.Structures.TimberFrame;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessEntities.Workflow.TimberFrame;
using LormeNix.ProjectManagement.BusinessLogic.Enums;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.BillOfMaterials;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Optimizer.OptimizerAPI;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Projects.Options.SaveOptions;
using LormeNix.Projects.UI.Shared.Attachments.Components;
using LormeNix.Projects.UI.Shared.Comments._Shared;
using LormeNix.Projects.UI.Shared.FabricationGrid;
using LormeNix.Projects.UI.Shared.FileUtilities;
using LormeNix.Projects.UI.Shell.DocumentTabHost;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.InvoiceContextRibbonGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.MultiFamilyLevel;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.MultiFamilyPhase;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.PackageContextRibbonGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.ProductionPackContextRibbonGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SearchResultsRibbonGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SelectionGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SupplierGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SystemInformationGroup;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.TractRibbonGroup;
using LormeNix.Projects.UI.Shell.Tabs.Tract;
using LormeNix.Projects.UI.Shared.Advisements;
using LormeNix.Projects.UI.Shared.Advisements.ViewModels;
using LormeNix.Projects.UI.Shared.Comments.ViewModels;
using LormeNix.Projects.UI.Shared.Comments.Views;
using LormeNix.Projects.UI.Shared.Comments.Views.TimberFrame;
using LormeNix.Projects.UI.Shared.JobSiteInformation;
using LormeNix.Projects.UI.Shared.JobSiteInformation.DataModels;
using LormeNix.Projects.UI.Shared.ObjectExplorer;
using LormeNix.Projects.UI.Shared.ObjectExplorer.ViewModel;
using LormeNix.Projects.UI.Shared.Options;
using LormeNix.Projects.UI.Shared.Options.Structure;
using LormeNix.Projects.UI.Shared.ScheduledExportViewModels.ViewModel;
using LormeNix.Projects.UI.Shared.ScheduledExportViewModels.Views;
using LormeNix.Projects.UI.Shared.Summary;
using LormeNix.Reporting.ReportEngine.Context;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI;
using LormeNix.Reporting.UI.ReportHost;
using LormeNix.Reporting.UI.ReportTabHost;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LormeNix.Common.UI.Services;
using LormeNix.MaterialManagement.BusinessModel.Order;
using System.Windows.Threading;
using LormeNix.Common.BusinessManagers.Merge;
using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities.Triggers;
using LormeNix.ProjectManagement.BusinessEntities.Triggers.Events;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling.SchedulingViewService;
using LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SupplierBillGroup;
using LormeNix.Administration.BusinessEntities.SystemTables;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.TaskManagement;
using LormeNix.Common.BusinessEntities.UserProfile;
using LormeNix.Common.Classes;
using LormeNix.Common.SecurityFramework.ViewModel;
using LormeNix.Foundation.Utilities.Conversion;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.Service;
using LormeNix.Infrastructure.BusinessEntities.UserProfile;
using LormeNix.Infrastructure.Communications.Security.BusinessLayer.Registrations.Methods;
using LormeNix.Infrastructure.Communications.Security.Entity.Registrations.Methods;
using LormeNix.Infrastructure.Entity.BusinessLayer.Providers;
using LormeNix.Infrastructure.ExceptionManager.Exceptions;
using LormeNix.Infrastructure.ExceptionManager.Exceptions.Enums;
using LormeNix.Infrastructure.ExceptionManager.Exceptions.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProcessManager.Interfaces;
using LormeNix.Infrastructure.ProcessManager.ProjectPackageExport;
using LormeNix.Infrastructure.ProcessManager.QuoteExport;
using LormeNix.Infrastructure.SecurityFramework.ViewModel;
using LormeNix.Infrastructure.UI.Shell.Ribbons;
using LormeNix.Infrastructure.UI.Shell.Ribbons.Enums;
using LormeNix.Infrastructure.UI.Shell.Ribbons.Events;
using LormeNix.Infrastructure.UI.Views;
using LormeNix.IntegrationMessaging.Messages.Client;
using LormeNix.IntegrationMessaging.Messages.Shared;
using LormeNix.Management.Applicationframework;
using LormeNix.Management.Common.Resources;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.SecurityControls;
using LormeNix.Management.Common.UI.Shared.Components.MultiFilterCheckBoxDropDown;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Localization;
using LormeNix.Management.Materials.Resources;
using LormeNix.Management.Projects.Resources;
using LormeNix.Management.Settings;
using LormeNix.Materials.Resources;
using LormeNix.ModelApp.Interfaces.BusinessValidation;
using LormeNix.ModelApp.Interfaces.BusinessValidation.ValidationItem;
using LormeNix.ModelApp.Interfaces.Catalog;
using LormeNix.ProjectManagement.BusinessEntities.Mibedor.Enums;
using LormeNix.ProjectManagement.BusinessEntities.Comments;
using LormeNix.ProjectManagement.BusinessEntities.ExportVariables;
using LormeNix.ProjectManagement.BusinessEntities.Financials;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.PackageWindows;
using LormeNix.ProjectManagement.BusinessEntities.JobSiteInfo;
using LormeNix.ProjectManagement.BusinessEntities.Optimizer;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Common.Construction;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Unit;
using LormeNix.ProjectManagement.BusinessEntities.Publishing;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Import.ImportAPI;
using LormeNix.ProjectManagement.BusinessManagers.Import.ImportAPI.DataTransferObjects;
using LormeNix.ProjectManagement.BusinessManagers.JobSiteInfo;
using LormeNix.ProjectManagement.BusinessManagers.Publishing;
using LormeNix.ProjectManagement.Resources.Mibedor;
using LormeNix.Projects.UI.Shared.ItemList.ViewModels;
using LormeNix.Projects.UI.Shared.JobWalk;
using LormeNix.Projects.UI.Shell.Ribbons.Tabs.ProjectHomeTab;
using LormeNix.Reporting.UI.CommonReporting;
using LormeNix.ProjectManagement.BusinessLogic;
using LormeNix.Common.Classes.ModelApp;
using LormeNix.Infrastructure.Communications.BusinessLayer.Systems;
using LormeNix.Infrastructure.Communications.Entity.Systems;
using LormeNix.MaterialManagement.BusinessModel.SupplierCatalog.Models;
using LormeNix.ProjectManagement.BusinessEntities.Packing;
using LormeNix.ProjectManagement.BusinessEntities.SchedulingBase;
using LormeNix.ProjectManagement.BusinessLogic.ProductionPack;
using LormeNix.ProjectManagement.BusinessManagers.Catalog;
using LormeNix.ProjectManagement.BusinessManagers.Financial.Interfaces;
using LormeNix.ProjectManagement.BusinessManagers.Optimizer;
using LormeNix.ProjectManagement.BusinessManagers.Packing;
using LormeNix.ProjectManagement.BusinessManagers.Packing.LoadMetrics;
using LormeNix.ProjectManagement.BusinessManagers.SchedulingBase;
using LormeNix.Projects.UI.Shared.ApprovalSubmittal;
using LormeNix.Projects.UI.Shared.BillOfMaterials;
using LormeNix.Projects.UI.Shared.ObjectExplorer._Shared;
using LormeNix.Projects.UI.Shared.PoolCutting;
using LormeNix.Projects.UI.Shell.Ribbons.Tabs.DesignContextTab;
using LormeNix.Projects.UI.Shell.Ribbons.Tabs.SearchHomeTab;
using LormeNix.Projects.UI.Shell.Ribbons.Tabs.ToolsTab;
using LormeNix.Projects.UI.UserSettingsChangeHandlers;
using LormeNix.Projects.UI.BulkMove;
using LormeNix.ProjectManagement.BusinessEntities.Financial;
using LormeNix.Projects.UI.Comments;
using LormeNix.Common.Collections.Pagination;
using LormeNix.Projects.UI.Projects.DealerLineItems;
using LormeNix.Materials.View.CalculationChargeLogic;
using LormeNix.ProjectManagement.BusinessManagers.Migration;
using LormeNix.MaterialManagement.BusinessModel.Managers;
using LormeNix.Projects.UI.PackWindow;
using LormeNix.MaterialManagement.BusinessModel.Helpers;
using static LormeNix.Projects.UI.Services.ImportExportService;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI
{
    public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer, IShellController, ISelectionContainer, INotifyPropertyChanged, ITrackingPointAssociateNameResolver
    {
        /// <summary>
        /// Maps a lookup key to the feature-suppression category that can hide it. Keys come in two
        /// forms: a full type name from typeof(...).ToString(), or a bare GroupType member name.
        /// Lookups must use the same form. Several keys share one category, and the dictionary is
        /// filled only in the constructor, where a repeated key would make Add throw.
        /// </summary>
        private readonly Dictionary<string, FeatureSuppressionTypes>    _suppressibleFeatures = new Dictionary<string, FeatureSuppressionTypes>();
        /// <summary>
        /// Readonly observable collection, so a view bound through UserSelectedEntities keeps the
        /// same instance and sees each add or remove without rebinding.
        /// </summary>
        private readonly ObservableCollection<ListItem>                 _userSelectedEntities = new ObservableCollection<ListItem>();
        private readonly List<TransactionMultiQuote>                    _activeTransactionMultiQuotes = new List<TransactionMultiQuote>();
        /// <summary>
        /// Unlike the collections around it, this list is not readonly, so the whole list can be
        /// replaced rather than only changed in place.
        /// </summary>
        private List<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>                                        _activeMultiQuotes = new List<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>();
        private readonly List<Tuple<Guid, bool, bool>>                  _calendarChanges = new List<Tuple<Guid, bool, bool>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectsController"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="scheduledEntityManagerBC">The scheduled entity manager bc.</param>
        /// <param name="groupManagerBC">The group manager bc.</param>
        /// <param name="orderTransactionManagerBC">The order transaction manager bc.</param>
        /// <param name="structureManagerBC">The structure manager bc.</param>
        /// <param name="projectManagerBC">The project manager bc.</param>
        /// <param name="facilityManagerBC">The facility manager bc.</param>
        /// <param name="multiQuoteManagerBC">The multi quote manager bc.</param>
        /// <param name="transactionMultiQuoteManagerBC">The transaction multi quote manager bc.</param>
        /// <param name="itemManagerBC">The item manager bc.</param>
        /// <param name="schedulingUnitManagerBC">The scheduling unit manager bc.</param>
        /// <param name="assignedContactManagerBC">The assigned contact manager bc.</param>
        /// <param name="tractQuoteManagerBC">The tract quote manager bc.</param>
        public ProjectsController(IUnityContainer container
            , IEventAggregator eventAggregator
            , IRegionManager regionManager
            , IScheduledEntityManagerBC scheduledEntityManagerBC
            , IGroupManagerBC groupManagerBC
            , IOrderTransactionManagerBC orderTransactionManagerBC
            , IStructureManagerBC structureManagerBC
            , IProjectManagerBC projectManagerBC
            , IFacilityManagerBC facilityManagerBC
            , IMultiQuoteManagerBC multiQuoteManagerBC
            , ITransactionMultiQuoteManagerBC transactionMultiQuoteManagerBC
            , IItemManagerBC itemManagerBC
            , ISchedulingUnitManagerBC schedulingUnitManagerBC
            , IAssignedContactManagerBC assignedContactManagerBC
            , ITractQuoteManagerBC tractQuoteManagerBC
            , IJobSiteInfoManagerBC jobSiteInfoManagerBC
            , ICompanyProfileManagerBC companyProfileManagerBC
            , ITripManagerBC tripManagerBC
            , IEntityCacheFactory entityCacheFactory
            , IImportSyncService importSyncService
            , IMessageBoxService messageBoxService
            , IGroupCreatorUpdater groupCreatorUpdater
            , IReportingSelectionApi reportingSelectionApi
            , IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC
            , IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC
            , ITrackingPointManagerBC trackingPointManagerBC
            , IDeliveryCostCalculationFactory deliveryCostCalculationFactory
            , IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory
            , ITrackingPointUpdater trackingPointUpdater
            , IEmployeeManagerBC employeeManagerBC
            , IPurchaseOrderNumberManagerBC purchaseOrderNumberManagerBC
            , Guid                                      shellId
            , ManagementUserSettings                    managementUserSettings
            , ProjectShellViewMapper                    projectShellViewMapper
            , PresentationManager                       presentationManager
            , ReportingContextBuilder                   reportingContextBuilder
            , BusinessOrganizationConfigurationService  businessOrganizationConfigurationService
            , TractContext                              tractContext
            , ImportExportServiceProjectsControllerHelper importExportServiceProjectsControllerHelper)
        {
            // Paired with the finish message at the end of the constructor, so a log holding only
            // the start line shows that construction threw partway through.
            Log.Trace("ProjectsController.ProjectsController|start|");

            // The null-conditional call makes this a no-op when no handler is attached. It runs
            // before any field below is assigned, so a handler cannot rely on this controller's
            // dependencies yet.
            OnSourceChange?.Invoke(this, null);

            // Dependencies are stored as given with no null checks, so a missing registration
            // shows up only when the field is first used.
            _container                      = container;
            _scheduledEntityManagerBC       = scheduledEntityManagerBC;
            _groupManagerBC                 = groupManagerBC;
            _orderTransactionManagerBC      = orderTransactionManagerBC;
            _structureManagerBC             = structureManagerBC;
            _projectManagerBC               = projectManagerBC;
            _facilityManagerBC              = facilityManagerBC;
            _multiQuoteManagerBC            = multiQuoteManagerBC;
            _transactionMultiQuoteManagerBC = transactionMultiQuoteManagerBC;
            _itemManagerBC                  = itemManagerBC;
            _schedulingUnitManagerBC        = schedulingUnitManagerBC;
            _assignedContactManagerBC       = assignedContactManagerBC;
            _tractQuoteManagerBC            = tractQuoteManagerBC;
            _jobSiteInfoManagerBC           = jobSiteInfoManagerBC;
            _companyProfileManagerBC        = companyProfileManagerBC;
            _tripManagerBC                  = tripManagerBC;
            _entityCacheFactory             = entityCacheFactory;
            _regionManager                  = regionManager;
            _projectShellViewMapper         = projectShellViewMapper;
            _presentationManager            = presentationManager;
            _managementUserSettings         = managementUserSettings;
            _messageBoxService              = messageBoxService;
            _eventAggregator                = eventAggregator;
            _importSyncService              = importSyncService;
            _multiFamilyPhaseManagerBC      = multiFamilyPhaseManagerBC;
            _multiFamilyLevelManagerBC      = multiFamilyLevelManagerBC;
            _trackingPointManagerBC         = trackingPointManagerBC;
            _deliveryCostCalculationFactory = deliveryCostCalculationFactory;
            _deliveryCostCalculatorFactory  = deliveryCostCalculatorFactory;
            _trackingPointUpdater           = trackingPointUpdater;
            _purchaseOrderNumberManagerBC   = purchaseOrderNumberManagerBC;
            _shellId                        = shellId;
            _reportingSelectionApi          = reportingSelectionApi;
            _reportingContextBuilder        = reportingContextBuilder;
            // This depends on _regionManager being assigned above. Prism's region collection
            // throws when asked for a region that is not registered, so the main working region
            // must exist before the controller is built, or construction fails here.
            _mainWorkingRegion              = _regionManager.Regions[nameof(RegionNames.MainWorkingRegion)];
            _tractContext                   = tractContext;
            _groupCreatorUpdater            = groupCreatorUpdater;
            _importExportServiceProjectsControllerHelper = importExportServiceProjectsControllerHelper;

            // Each delegate receives a guid, an optional database id and an order transaction, and
            // returns the entity to open. Project and group keys resolve from guid and id. The
            // order transaction, structure and item keys work inside the given order transaction.
            // The multi-family keys use only the transaction's level id. The lambdas capture this,
            // so they read the manager fields at call time, not at construction.
            _openEntityMapper = new Dictionary<string, Func<Guid, long?, OrderTransaction, BaseEntity>>
            {
                {"Project", (guid, dbId, orderTransaction) =>
                {
                    // The order transaction argument is ignored here. The project is fetched by
                    // guid with the optional database id passed through.
                    var project = _projectManagerBC.Get(guid, dbId);
                    return project;
                }},
                {"OrderTransaction", (guid, dbId, orderTransaction) =>
                {
                    // The shallow-loaded transaction is realized in place and the same reference
                    // is returned. When null is passed, a throwaway new OrderTransaction is
                    // realized instead and null is still returned, so a null input yields a null
                    // entity rather than an exception.
                    _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction ?? new OrderTransaction());
                    return orderTransaction;
                }},
                {"Structure", (guid, dbId, orderTransaction) =>
                {
                    // The structure is located inside the supplied order transaction by its guid,
                    // so the transaction must already be the one that owns the structure.
                    var structure = _orderTransactionManagerBC.GetStructureFromOrderTransaction(guid, orderTransaction);
                    return structure;
                }},
                {"Item", (guid, dbId, orderTransaction) =>
                {
                    // Same pattern as Structure: the item is found by guid within the supplied
                    // order transaction.
                    var item = _orderTransactionManagerBC.GetItemFromOrderTransaction(guid, orderTransaction);
                    return item;
                }},
                {"ProjectDeliveryGroup", (guid, dbId, orderTransaction) =>
                {
                    // Calls the overload without a GroupType argument, unlike every other group
                    // key, which passes its type explicitly.
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId);
                    return group;
                }},
                {"ProjectProductionGroup", (guid, dbId, orderTransaction) =>
                {
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId, GroupType.ProjectProductionGroup);
                    return group;
                }},
                {"StructureDeliveryGroup", (guid, dbId, orderTransaction) =>
                {
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId, GroupType.StructureDeliveryGroup);
                    return group;
                }},
                {"StructureProductionGroup", (guid, dbId, orderTransaction) =>
                {
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId, GroupType.StructureProductionGroup);
                    return group;
                }},
                {"InvoiceGroup", (guid, dbId, orderTransaction) =>
                {
                    // Invoice groups go through this controller's GetOwnerFromInvoiceGroup instead
                    // of the group manager directly, and are the only group key that also hands on
                    // the order transaction.
                    var group = GetOwnerFromInvoiceGroup(guid, dbId, orderTransaction);
                    return group;
                }},
                {"SupplierGroup", (guid, dbId, orderTransaction) =>
                {
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId, GroupType.SupplierGroup);
                    return group;
                }},
                {"ProductionPack", (guid, dbId, orderTransaction) =>
                {
                    var group = _groupManagerBC.GetGroupFromUnrealizedParent(guid, dbId, GroupType.ProductionPack);
                    return group;
                }},
                {"MultiFamilyPhase", (guid, dbId, orderTransaction) =>
                {
                    // Two-step lookup that ignores guid and dbId: first the level is fetched by
                    // orderTransaction.MultiFamilyLevelId, then the phase by that level's PhaseId.
                    // For example, a transaction with level id L whose level has PhaseId P returns
                    // phase P. .Value throws InvalidOperationException when the transaction has no
                    // level id.
                    var phase = _multiFamilyPhaseManagerBC.GetMultiFamilyPhaseByPhaseId(_multiFamilyLevelManagerBC.GetMultiFamilyLevelByLevelId(orderTransaction.MultiFamilyLevelId.Value).PhaseId);

                    return phase;
                }},
                {"MultiFamilyLevel", (guid, dbId, orderTransaction) =>
                 {
                     // Like MultiFamilyPhase but stops at the level. It needs a non-null
                     // transaction with MultiFamilyLevelId set, or .Value throws.
                     var level = _multiFamilyLevelManagerBC.GetMultiFamilyLevelByLevelId(orderTransaction.MultiFamilyLevelId.Value);
                     return level;
                 }}
            };

            // Save is enabled only when there are unsaved changes and CanExecuteShellSave agrees.
            // The && short-circuits, so CanExecuteShellSave is not evaluated while there are no
            // changes. Prism re-queries this predicate only when RaiseCanExecuteChanged is called,
            // which the CurrentLevelHasChanges setter does.
            _saveCommand = new DelegateCommand(() => { ExecuteShellSave(); },
                                               () => { return (CurrentLevelHasChanges && CanExecuteShellSave()); });

            // No can-execute predicate is given, so the unlock command is always enabled and
            // ForceUnlock decides what, if anything, happens.
            _unlockCommand = new DelegateCommand(ForceUnlock);

            // This subscription has no filter, so every controller receives model-saved
            // notifications from all shells, delivered on the UI thread.
            _eventAggregator.GetEvent<NotifyProjectControllersOfModelSavedEvent>().Subscribe(ModelSaved, ThreadOption.UIThread);
            // The filter compares the event's ShellId with this controller's, so with several
            // shells open each controller reconfigures only its own main working area. The false
            // argument makes Prism keep only a weak reference to the subscriber, so the
            // subscription does not keep the controller alive.
            _eventAggregator.GetEvent<SelectedItemChangedEvent>().Subscribe
            (
                ConfigureMainWorkingArea,
                ThreadOption.UIThread,
                false,
                (args) => args.ShellId == _shellId
            );
            // Structure-import, pricing-saved and archive/purge/restore events are taken from any
            // source without a filter, and all run on the UI thread.
            _eventAggregator.GetEvent<StructureImportedModelEvent>().Subscribe(UpdateModelSavedDateTimeForLinkedStructures, ThreadOption.UIThread);
            _eventAggregator.GetEvent<PricingSavedOnImportSyncEvent>().Subscribe(RefreshCloneEvent, ThreadOption.UIThread);
            _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread);
            // Only trigger-driven changes pass: the event must carry an empty ShellId and a sender
            // whose exact runtime type is TriggersService. GetType() equality means a subclass of
            // TriggersService does not pass the filter.
            _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(OnDataChangedByTrigger, ThreadOption.UIThread,
                false, args => args.ShellId == Guid.Empty && args.Sender.GetType() == typeof(LormeNix.ProjectManagement.BusinessManagers.Triggers.TriggersService));

            // typeof(...).ToString() yields the namespace-qualified type name while
            // GroupType.ToString() yields just the member name, so the two kinds of key cannot
            // collide. Delivery, structure delivery and invoice groups all fall under
            // DeliveryGroups, and both production group types fall under ProductionGroups.
            _suppressibleFeatures.Add(typeof(CommunicateGroup).ToString(), FeatureSuppressionTypes.Communication);
            _suppressibleFeatures.Add(GroupType.ProjectDeliveryGroup.ToString(), FeatureSuppressionTypes.DeliveryGroups);
            _suppressibleFeatures.Add(GroupType.StructureDeliveryGroup.ToString(), FeatureSuppressionTypes.DeliveryGroups);
            _suppressibleFeatures.Add(GroupType.Invoice.ToString(), FeatureSuppressionTypes.DeliveryGroups);
            _suppressibleFeatures.Add(GroupType.Package.ToString(), FeatureSuppressionTypes.Packaging);
            _suppressibleFeatures.Add(GroupType.ProjectProductionGroup.ToString(), FeatureSuppressionTypes.ProductionGroups);
            _suppressibleFeatures.Add(GroupType.StructureProductionGroup.ToString(), FeatureSuppressionTypes.ProductionGroups);
            _suppressibleFeatures.Add(typeof(SchedulingDetailsGridUC).ToString(), FeatureSuppressionTypes.Scheduling);
            _suppressibleFeatures.Add(typeof(Shared.Tracking.TrackingTab).ToString(), FeatureSuppressionTypes.TrackingPoints);
            _suppressibleFeatures.Add(typeof(ReportGroup).ToString(), FeatureSuppressionTypes.ReportGroups);
            _suppressibleFeatures.Add(GroupType.SupplierGroup.ToString(), FeatureSuppressionTypes.SupplierGroups);

            // The active facilities are read once here. The flag and the three lists below are
            // derived from this snapshot during construction.
            List<Facility> projectFacilities = businessOrganizationConfigurationService.GetActiveFacilities();

            // True only for two or more facilities. Zero or one active facility leaves it false.
            this._hasMultipleFacilities = projectFacilities.Count > 1;
            // Each list keeps facilities whose ProductType has the given flag, as id/name pairs
            // sorted by name. HasFlag tests bits, so a facility typed SalesDesignCenter |
            // Manufacture appears in both the design and the manufacturing lists.
            _availableDesignFacilities = projectFacilities.Where(f => f.ProductType.HasFlag(FacilityTypes.SalesDesignCenter)).Select(p => new IdValuePair(p.Id, p.Name)).OrderBy(p => p.Value).ToList();
            _availableManufacturingFacilities = projectFacilities.Where(f => f.ProductType.HasFlag(FacilityTypes.Manufacture)).Select(p => new IdValuePair(p.Id, p.Name)).OrderBy(p => p.Value).ToList();
            _availableShippingFacilities = projectFacilities.Where(f => f.ProductType.HasFlag(FacilityTypes.Shipping)).Select(p => new IdValuePair(p.Id, p.Name)).OrderBy(p => p.Value).ToList();

            // Resolved through the LogonAPI singleton, so a user must already be logged on when
            // the controller is built.
            this._loginUser = employeeManagerBC.GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);

            // This manager is taken from the ManagerBCMapper singleton, not from the constructor
            // parameters, so it bypasses the Unity registrations used for the other managers.
            this._productPropertyManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>();

            Log.Debug("ProjectsController.ProjectsController|finish|");
        }

        /// <summary>
        /// Gets the facility id associated with this project.
        /// </summary>
        public Guid? ProjectFacilityId
        {
            // Null when no project is cached, or when the cached project has no facility.
            get
            {
                Project project = this.CachedCurrentProject;

                return project?.FacilityId;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current level has changes.
        /// </summary>
        public bool CurrentLevelHasChanges
        {
            get { return _currentLevelHasChanges; }
            set
            {
                // Assigning the value it already holds does nothing, so the command refresh and
                // the change event fire only on a real transition.
                if (value != _currentLevelHasChanges)
                {
                    _currentLevelHasChanges = value;
                    // Makes bound save buttons re-query the save command's predicate. Without it
                    // the button would keep its old enabled state after the flag flips.
                    _saveCommand.RaiseCanExecuteChanged();
                    CurrentLevelDataHasChanged.RaiseEvent(this, EventArgs.Empty);
                }
            }
        }

        public ManagementUserSettings ManagementUserSettings
        {
            get { return _managementUserSettings; }
        }


        public bool UseProjectGroups
        {
            // Read from configuration on every get. Any non-whitespace value for
            // "mgmt:UseProjectGroups", whatever its text, turns the feature on. A missing, empty
            // or whitespace-only value turns it off.
            get { return !string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:UseProjectGroups")); }
        }

        /// <summary>
        /// A plain pass-through to the field. Setting it raises no PropertyChanged.
        /// </summary>
        public TreeViewModel SelectedTreeViewModel { get => _selectedTreeViewModel; set => _selectedTreeViewModel = value; }

        /// <summary>
        /// This getter returns the value of the _shellId object that belongs with this specific ProjectsController instance.
        /// </summary>
        public Guid ShellId { get { return _shellId; } }

        /// <summary>
        /// Gets the current level lock.
        /// </summary>
        public EntityLock CurrentLevelLock { get { return _currentLevelLock; } }

        /// <summary>
        /// This will give back whatever is being cached under whatever the current selected ID was.
        /// </summary>
        public object CachedSelectedObject { get { return _cachedSelectedObject; } }

        /// <summary>
        /// This will get the cloned selected entity for the currently selected object.
        /// </summary>

        /// <summary>
        /// Gets or sets whether the entity is new.
        /// </summary>
        public bool IsNewEntity
        {
            get
            {
                return _isNewEntity;
            }
            set
            {
                // Stored as given with no change notification and no effect on the save command.
                _isNewEntity = value;
            }
        }

        /// <summary>
        /// Get the pricing engined used for the current entity.
        /// </summary>
        public IPricingEngine PricingEngine { get { return _pricingEngine; } }

        /// <summary>
        /// This gets the SaveCommand object.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
        }

        /// <summary>
        /// Gets the command to unlock the model.
        /// </summary>
        public ICommand UnlockCommand
        {
            get
            {
                return _unlockCommand;
            }
        }

        /// <summary>
        /// This collection is used as the source to populate the user selected entities tab/pane.
        /// </summary>
        public ObservableCollection<ListItem> UserSelectedEntities
        {
            get
            {
                return _userSelectedEntities;
            }
        }

        public Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures
        {
            // Returns the dictionary instance itself rather than a copy, so entries a caller adds
            // or removes change what the controller uses for suppression.
            get { return _suppressibleFeatures; }
        }

        public OrderTransaction CachedCurrentOrderTransaction
        {
            get { return _cachedCurrentOrderTransaction; }
        }

        public OrderTransaction ClonedCurrentOrderTransaction
        {
            get
            {
                return _clonedCurrentOrderTransaction;
            }
            private set
            {
                // The field is assigned before SetPricingEngine runs, so the engine is rebuilt
                // against the new clone. Swapping these two lines would configure it from the
                // previous transaction.
                _clonedCurrentOrderTransaction = value;
                this.SetPricingEngine();
            }
        }

        public Project CachedCurrentProject
        {
            get
            {
                return _cachedCurrentProject;
            }
        }

        public DataContextPart ReportingDataContext
        {
            get
            {
                // The property holds no value of its own. Every read calls GetReportingContext
                // again, so code that needs one stable context should read it once and keep the
                // result.
                return GetReportingContext();
            }
        }
    }
}
