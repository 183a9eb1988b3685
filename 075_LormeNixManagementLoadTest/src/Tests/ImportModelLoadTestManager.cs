/*
 * Runs a model import or a structure re-sync through ImportSyncService, with a dependency graph
 * built here in code. Each public method first builds a new Unity container from
 * GetUnityContainerWithRegisteredTypes. It then gets a projects controller from
 * GetProjectsController, which supplies the shell id that both import paths need. The container is
 * built again on every call, so resolved services are not carried from one call to the next. The
 * only objects that can be shared across calls are the manager instances taken from
 * ManagerBCMapper.Instance and SecurityAPI.Instance, which the container merely holds.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Services;
using InquiriesQuotesOrdersService = LormeNix.Projects.UI.Services.InquiriesQuotesOrdersService;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Prism.Events;
using Prism.Regions;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Management.LoadTest.Tests
{
    /// <summary>
    /// Keeps no fields, so each call works only from its arguments and the container it builds for
    /// itself.
    /// </summary>
    public class ImportModelLoadTestManager
    {
        /// <summary>
        /// Imports the model at modelPath into str by reading the import settings off a resolved
        /// import window's view model. The call is split into three steps: build a pricing engine
        /// for the transaction, resolve the window and controller from a fresh container, then hand
        /// one ImportModelArgs to ImportSyncService.PerformModelImport.
        /// </summary>
        public void ImportModel(string modelPath, OrderTransaction ot, Structure str, Project project)
        {
            // The pricing engine comes from the order transaction and is passed into the import
            // arguments, so any prices computed during import use this transaction.
            IPricingEngine pricingEngine = PricingEngineFactory.Create(ot);
            // A fresh container per call means any type registered with Unity's default transient
            // lifetime is built new here and is not shared with other imports.
            var container = GetUnityContainerWithRegisteredTypes();
            // The controller is only used for its ShellId. The same id is passed both to the
            // window and to the import arguments, so both refer to one shell.
            IProjectsController projectsController = GetProjectsController(container);
            // Each ParameterOverride supplies a constructor argument by parameter name. If a
            // constructor parameter of ImportModelWindow is renamed, it no longer matches and the
            // value is not injected. The controller must implement IShellController, or the cast
            // throws InvalidCastException. Only the window's ViewModel is kept; its defaults
            // supply the import settings below, and useAlternateDesignPath is fixed to false.
            ImportModelWindowViewModel importModelWindowViewModel = container.Resolve<ImportModelWindow>(
                new ParameterOverride("structure", str),
                new ParameterOverride("facility", project.Facility),
                new ParameterOverride("shellId", ((IShellController)projectsController).ShellId),
                new ParameterOverride("useAlternateDesignPath", false)
            ).ViewModel;
            // Resolved from the same container as the window. Its transient dependencies are built
            // new for this resolve, but the manager instances registered below are reused.
            var importSyncService = container.Resolve<ImportSyncService>();
            // Copies the import pattern, the copy-only and move-model flags, and the pattern XML
            // from the view model as they stand right after construction. Nothing here edits them,
            // so the import runs with whatever defaults the view model sets up.
            var item = new ImportModelArgs(ot, str, importModelWindowViewModel.ImportPattern, pricingEngine, importModelWindowViewModel.CopyModelFilesOnly, importModelWindowViewModel.MoveModel, modelPath, importModelWindowViewModel.ImportPatternUCViewModel.XML, ((IShellController)projectsController).ShellId);
            // The second argument is passed as null. Whatever PerformModelImport does with it is
            // left to that method.
            importSyncService.PerformModelImport(item, null);
        }

        /// <summary>
        /// Re-syncs an existing structure from its model through
        /// ImportSyncService.SyncModelToStructure. It builds the same pricing engine, container and
        /// controller as ImportModel, but it does not resolve an import window.
        /// </summary>
        public void ReSyncStructure(OrderTransaction transaction, Structure structure)
        {
            // As in ImportModel, the pricing engine is tied to the given transaction, and pricing
            // done during the sync uses it.
            IPricingEngine pricingEngine = PricingEngineFactory.Create(transaction);
            // A new container per call, so this re-sync shares no transient services with any
            // other import or re-sync.
            var container = GetUnityContainerWithRegisteredTypes();
            // The service is resolved before the controller. Both come from the same container,
            // but they are separate resolves, so PerResolveLifetimeManager objects such as
            // ICommonService are not shared between them.
            ImportSyncService importSyncService = container.Resolve<ImportSyncService>();
            // Needed only for the shell id. Building the controller also adds the main working
            // region to a new region manager as a side effect.
            IProjectsController projectsController = GetProjectsController(container);
            // Passes the controller's ShellId, which requires the controller to implement
            // IShellController. The last argument is null.
            importSyncService.SyncModelToStructure(structure, transaction, pricingEngine, ((IShellController)projectsController).ShellId, null);
        }

        /// <summary>
        /// Builds a projects controller bound to a region manager that already holds a region named
        /// "MainWorkingRegion". The caller's container is passed in as the controller's own
        /// container, so anything the controller resolves later comes from the same registrations.
        /// </summary>
        private IProjectsController GetProjectsController(Unity.UnityContainer container)
        {
            // IRegionManager is registered with the default transient lifetime, so this returns a
            // new RegionManager. That is why the name can be added below without meeting an
            // earlier region of the same name.
            IRegionManager regionManager = container.Resolve<IRegionManager>();
            // The region is added before the controller is built, so it already exists during
            // construction and afterwards.
            regionManager.Regions.Add("MainWorkingRegion", new Region());
            // The region manager is passed explicitly as an override. Without it, Unity would
            // resolve a second, transient RegionManager that does not contain MainWorkingRegion.
            // shellId is a newly generated Guid, so every call gets a different shell id.
            IProjectsController projectsController = container.Resolve<IProjectsController>(
                new ParameterOverride("container", container),
                new ParameterOverride("shellId", Guid.NewGuid()),
                new ParameterOverride("regionManager", regionManager)
            );
            // The concrete type is ProjectsController, per the registration. Callers cast it to
            // IShellController to read ShellId.
            return projectsController;
        }

        /// <summary>
        /// Builds the whole dependency graph in code. Interfaces map to concrete types, and data
        /// managers are registered as existing instances. Registrations without a lifetime manager
        /// use Unity's default transient lifetime, so each resolve creates a new object.
        /// </summary>
        private Unity.UnityContainer GetUnityContainerWithRegisteredTypes()
        {
            // A plain container with no parent. Every type the import and sync paths need must be
            // registered here, or resolving that type fails.
            var container = new Unity.UnityContainer();
            // ICommonService uses PerResolveLifetimeManager: one instance is shared within a
            // single Resolve call graph and replaced on the next top-level Resolve.
            // IMessageBoxService maps to LoadTestMessageBoxService. ITrackingPointDialogService
            // and IProjectsDialogService both map to ProjectsDialogService, but as transient
            // registrations they still yield separate objects. The ManagerBC objects are fetched
            // from ManagerBCMapper.Instance while the container is built and cast to their
            // interfaces. A mapper result that does not implement the interface throws
            // InvalidCastException here, before anything is resolved. RegisterInstance hands back
            // that same object on every resolve. The two Func registrations let consumers create
            // an ImportModelWindow or ImportTLView with runtime arguments. Each delegate captures
            // the container c and forwards its arguments as ParameterOverrides named like the
            // constructor parameters.
            container.RegisterType<IEventAggregator, EventAggregator>()
                .RegisterType<IProjectsController, ProjectsController>()
                .RegisterType<ICommonDialogService, CommonDialogService>()
                .RegisterType<IRegionManager, RegionManager>()
                .RegisterType<ImportSyncService>()
                .RegisterType<ModelImporter>()
                .RegisterType<TrussImporter>()
                .RegisterType<GroupCreatorUpdater>()
                .RegisterType<IAdminSyncManager, AdminSyncManager>()
                .RegisterType<IMessageBoxService, LoadTestMessageBoxService>()
                .RegisterType<TrackingPointMessenger, DefaultTrackingPointMessenger>()
                .RegisterType<IReportingSelectionApi, ReportingSelectionApi>()
                .RegisterType<FilepathService>()
                .RegisterType<ExternalProgramsService>()
                .RegisterType<ImportSyncService>()
                .RegisterType<IProgressDialogWindow, ProgressDialogWindow>()
                .RegisterType<IProjectsDialogService, ProjectsDialogService>()
                .RegisterType<ITrackingPointDialogService, ProjectsDialogService>()
                .RegisterType<ICommonService, CommonService>(new PerResolveLifetimeManager())
                .RegisterType<IMaterialCostSubstitutor, MaterialCostSubstitutor>()
                .RegisterType<IMaterialCostsApi, MaterialCostsApi>()
                .RegisterType<IMaterialCostingHelper, MaterialCostingHelper>()
                .RegisterType<ITrussDialogService, TrussDialogService>()
                .RegisterType<IModelImporter, ModelImporter>()
                .RegisterType<IModelFileReader, ModelFileReader>()
                .RegisterType<IModelCategories, ModelCategories>()
                .RegisterType<ITrussImporter, TrussImporter>()
                .RegisterType<IItemContainerPopulator, ItemContainerPopulator>()
                .RegisterType<IGroupCreatorUpdater, GroupCreatorUpdater>()
                .RegisterType<IImportSyncReverseGroupService, ImportSyncReverseGroupService>()
                .RegisterType<IComponentItemCreatorUpdater, ComponentItemCreatorUpdater>()
                .RegisterType<IComponentProductionMethodCalculator, ComponentProductionMethodCalculator>()
                .RegisterType<IComponentItemFieldSetter, ComponentItemFieldSetter>()
                .RegisterType<IComponentPieceQuantityCalculator, ComponentPieceQuantityCalculator>()
                .RegisterType<ITransportDimensionCalculator, TransportDimensionCalculator>()
                .RegisterType<IOptionallyMandatoryFieldService, OptionallyMandatoryFieldsService>()
                .RegisterType<IPriceService, PriceService>()
                .RegisterType<IEmailService, EmailService>()
                .RegisterType<IConsolidationService, ConsolidationService>()
                .RegisterType<IGroupReverser, GroupReverser>()
                .RegisterType<IBandingPackReverser, BandingPackReverser>()
                .RegisterType<IBusinessOrganizationConfigurationService, BusinessOrganizationConfigurationService>()
                .RegisterInstance((IScheduledEntityManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.Scheduling.ScheduledEntityManagerBC, LormeNix.ProjectManagement.BusinessEntities.Scheduling.ScheduledEntity>())
                .RegisterInstance((IComponentItemManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem>())
                .RegisterInstance((IGroupManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.Groups.GroupManagerBC, LormeNix.ProjectManagement.BusinessEntities.Groups.Group>())
                .RegisterInstance((IFacilityManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityManagerBC, LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>())
                .RegisterInstance((IProjectManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.ProjectManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>())
                .RegisterInstance((IOrderTransactionManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>())
                .RegisterInstance((IStructureManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure>())
                .RegisterInstance((IEmployeeManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.UserManagement.EmployeeManagerBC, LormeNix.Administration.BusinessEntities.UserManagement.Employee>())
                .RegisterInstance((IExchangeWebServiceSettingsManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.SystemConfiguration.ExchangeWebServiceSettingsManagerBC, LormeNix.Administration.BusinessEntities.SystemConfiguration.ExchangeWebServiceSettings>())
                .RegisterInstance((IUserDefinedValueManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.UserDefinedFields.UserDefinedValueManagerBC, LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue>())
                .RegisterInstance((IComponentItemManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem>())
                .RegisterInstance((IGroupItemManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.Groups.GroupItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.Groups.GroupItem>())
                .RegisterInstance((IItemManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>())
                .RegisterInstance((ITrackingPointManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.TrackingPointManagerBC, LormeNix.ProjectManagement.BusinessEntities.TrackingPoints.TrackingPoint>())
                .RegisterInstance((ITrackingPointDefinitionManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.TrackingPoints.TrackingPointDefinitionManagerBC, LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointDefinition>())
                .RegisterInstance((ITrackingPointDefinitionGroupManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.TrackingPoints.TrackingPointDefinitionGroupManagerBC, LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointDefinitionGroup>())
                .RegisterInstance((ITripManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.Trips.TripManagerBC, LormeNix.ProjectManagement.BusinessEntities.Trips.Trip>())
                .RegisterInstance((IMgmtSchemeManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.Integration.MgmtSchemeManagerBC, LormeNix.Administration.BusinessEntities.Integration.MgmtScheme>())
                .RegisterInstance((ICompanyProfileManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders.CompanyProfileManagerBC, LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile>())
                .RegisterInstance((IMultiQuoteManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.MultiQuoteManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>())
                .RegisterInstance((IAssignedContactManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.AssignedContactManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.AssignedContact>())
                .RegisterInstance((IJobSiteInfoManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.JobSiteInfoManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo>())
                .RegisterInstance((ITransactionMultiQuoteManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.TransactionMultiQuoteManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote>())
                .RegisterInstance((ISchedulingUnitManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.Scheduling.SchedulingUnitManagerBC, LormeNix.ProjectManagement.BusinessEntities.Scheduling.SchedulingUnit>())
                .RegisterInstance((ITractQuoteManagerBC)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.TractQuoteManagerBC, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TractQuote>())
                .RegisterInstance((ISecurityAPI)SecurityAPI.Instance)
                .RegisterType<IGetImportArgs, GetImportArgs>()
                .RegisterType<IManualAudit, ManualAudit>()
                .RegisterType<ISpanChangeCalculator, SpanChangeCalculator>()
                .RegisterType<IJointCalculator, JointCalculator>()
                .RegisterType<IComponentDetailPricingMethods, ComponentDetailPricingMethods>()
                .RegisterType<IPieceComparer, PieceComparer>()
                .RegisterType<IAuditConfigurationManager, AuditConfigurationManager>()
                .RegisterType<IExtensionInfoManager, ExtensionInfoManager>()
                .RegisterType<IUnitOfWorkFactory, UnitOfWorkFactory>()
                .RegisterType<IAuditManager, AuditManager>()
                .RegisterType<IInquiriesQuotesOrdersService, InquiriesQuotesOrdersService>()
                .RegisterType<IReportingContextBuilder, ReportingContextBuilder>()
                .RegisterType<IAutoScheduler, AutoScheduler>()
                .RegisterType<ITriggersService, TriggersService>()
                .RegisterType<IFeatureSuppressionSettingsHelper, FeatureSuppressionSettingsHelper>()
                .RegisterType<ITrussLibraryService, TrussLibraryService>()
                .RegisterType<ITrussLibraryValueService, TrussLibraryValueService>()
                .RegisterType<IEntityCacheFactory, EntityCacheFactory>()
                .RegisterType<IImportSyncService, ImportSyncService>()
                .RegisterType<Func<Structure, Facility, Guid, bool, ImportModelWindow>>(new InjectionFactory(c => 
                    new Func<Structure, Facility, Guid, bool, ImportModelWindow>((structure, facility, shellId, useAlternateDesignPath) => 
                        c.Resolve<ImportModelWindow>(
                            new ParameterOverride("structure", structure),
                            new ParameterOverride("facility", facility),
                            new ParameterOverride("shellId", shellId),
                            new ParameterOverride("useAlternateDesignPath", useAlternateDesignPath)
                        )
                    )
                ))
                .RegisterType<Func<Structure, ImportTLView>>(new InjectionFactory(c => 
                    new Func<Structure, ImportTLView>((structure) => 
                        c.Resolve<ImportTLView>(new ParameterOverride("structure", structure))
                    )
                ))
                .RegisterInstance((IAuditTrackingConfigurationProvider)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Infrastructure.AuditTracking.BusinessManagers.AuditTrackingConfigurationManagerBC, LormeNix.Infrastructure.BusinessEntities.AuditTracking.AuditTrackingConfiguration>());
            // The container is returned fully configured. Callers resolve from it right away and
            // never register anything more on it.
            return container;
        }
    }
}
