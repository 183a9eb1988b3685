/*
 * Configures a Unity dependency injection container for the simple projects shell by mapping
 * service, helper, factory and window interfaces to concrete types. Unity runs Initialize when the
 * extension is added to a container, and it performs the registration steps in a fixed order. Many
 * services are registered with a container-controlled lifetime, so one instance is shared within
 * the container. Others are transient, built once per resolve graph, or fixed instances taken from
 * static accessors at registration time. A few entries register factory delegates that build their
 * object only when the delegate is invoked.
 */
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.AuditTracking.UI;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.Pricing;
using LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders;
using LormeNix.Management.Projects.UI.Services.ProductionGroup;
using LormeNix.Management.Projects.UI.Shell.Navigation;
using LormeNix.Management.Projects.UI.Shell.PersonnelDetails;
using LormeNix.Management.Settings;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.DataAccess.Integration;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.SortEngine.API;
using LormeNix.SortEngine.Logging;
using LormeNix.SortEngine.Shared;
using Prism.Regions;
using System;
using System.Collections.Generic;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace LormeNix.Management.Projects.UI.Shell
{
    public partial class SimpleProjectShellConfigurator : UnityContainerExtension
    {
        /// <summary>
        /// Unity invokes this once when the extension is attached, and Container is the container
        /// being configured. The step order matters because RegisterServices resolves
        /// IMultiLevelAttachmentsService while it is still registering. That object is built before
        /// anything registered by the later steps exists, so its constructor dependencies must
        /// already be registered by that point.
        /// </summary>
        protected override void Initialize()
        {
            RegisterServices();
            RegisterManagerBCs();
            RegisterFactories();
            RegisterCollections();
            RegisterWindows();
        }

        /// <summary>
        /// Lifetimes differ per entry. ContainerControlledLifetimeManager keeps one instance per
        /// container, and SingletonLifetimeManager keeps one across the container hierarchy.
        /// PerResolveLifetimeManager reuses one instance within a single Resolve call, and entries
        /// with no manager get a new instance on every resolve. An empty InjectionConstructor
        /// forces the parameterless constructor, while one with types selects the constructor with
        /// exactly those parameter types and resolves each argument from the container.
        /// </summary>
        private void RegisterServices()
        {
            // The IFileAttachableContainer entry resolves IMultiLevelAttachmentsService here,
            // mid-chain, after its singleton registration has run. The attachments singleton
            // therefore serves both interfaces. RestrictionService, the sort provider plugin,
            // SecurityAPI and the production API are obtained once while registering and then
            // shared. The Func<ISortProvider[], object, object, SortAPI> delegate does not pass
            // its three arguments on. Each call resolves a new SortAPI and supplies the
            // constructor parameter named sortAPI with a one-element array holding the registered
            // ISortProvider.
            var container = Container
                .RegisterType<IProductionGroupService, ProductionGroupService>(new ContainerControlledLifetimeManager())
                .RegisterInstance<IRestrictionService>(RestrictionService.Instance)
                .RegisterType<IItemService, ItemService>(new ContainerControlledLifetimeManager())
                .RegisterType<IJobInfoService, JobInfoService>(new ContainerControlledLifetimeManager())
                .RegisterType<IJobSiteService, JobSiteService>(new ContainerControlledLifetimeManager())
                .RegisterType<ISchedulingService, SchedulingService>(new ContainerControlledLifetimeManager())
                .RegisterType<IPricingService, PricingService>(new ContainerControlledLifetimeManager())
                .RegisterType<ISyncService, SyncService>(new ContainerControlledLifetimeManager())
                .RegisterType<IPricingContextDirector, PricingContextDirector>(new ContainerControlledLifetimeManager())
                .RegisterType<IPricingContextBuilder, PricingContextBuilder>(new ContainerControlledLifetimeManager())
                .RegisterType<IPricingContextCalculator, PricingContextCalculator>(new ContainerControlledLifetimeManager())
                .RegisterType<ITaxRatePercentCalculator, TaxRatePercentCalculator>(new ContainerControlledLifetimeManager())
                .RegisterType<IPricingDetailChangeHandler, PricingDetailChangeHandler>(new ContainerControlledLifetimeManager())
                .RegisterType<ITrackingPointService, TrackingPointService>(new PerResolveLifetimeManager())
                .RegisterType<INewService, NewService>(new InjectionConstructor())
                .RegisterType<IImportSyncService, ImportSyncService>(new InjectionConstructor(typeof(ICommonDialogService), typeof(IModelImporter)))
                .RegisterType<INavigationSelectionService, NavigationSelectionService>(new ContainerControlledLifetimeManager())
                .RegisterType<INotesService, NotesService>(new SingletonLifetimeManager())
                .RegisterType<IPermissionsService, PermissionsService>(new ContainerControlledLifetimeManager())
                .RegisterType<IProjectEmailService, ProjectEmailService>(new ContainerControlledLifetimeManager())
                .RegisterType<ISaveAndLoadService, SaveAndLoadService>(new ContainerControlledLifetimeManager())
                .RegisterType<ITransactionService, TransactionService>(new ContainerControlledLifetimeManager())
                .RegisterType<ITransactionStatusChangeHandlerService, TransactionStatusChangeHandlerService>(new ContainerControlledLifetimeManager())
                .RegisterType<IProjectsController, ProjectsController>(new ContainerControlledLifetimeManager())
                .RegisterType<IMultiLevelAttachmentsService, MultiLevelAttachmentsService>(new ContainerControlledLifetimeManager())
                .RegisterInstance<IFileAttachableContainer>(Container.Resolve<IMultiLevelAttachmentsService>(), new ContainerControlledLifetimeManager())
                .RegisterType<IEmailService, EmailService>(new PerResolveLifetimeManager())
                .RegisterType<IExtensionInfoManager, ExtensionInfoManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IAutoGroupService, AutoGroupService>(new ContainerControlledLifetimeManager())
                .RegisterType<IManualAudit, ManualAudit>()
                .RegisterType<IAuditConfigurationManager, AuditConfigurationManager>()
                .RegisterType<IAuditService, AuditService>()
                .RegisterInstance<ISortProvider>(PluginProvider.GetSortProviderPlugin())
                .RegisterType<ISortAPI, SortAPI>()
                .RegisterType<IUnitsAPIWrapper, UnitsAPIWrapper>()
                .RegisterType<ISortSchemeSaveService, SortSchemeSaveService>()
                .RegisterType<ISortSessionContext, SortSessionContext>(new InjectionConstructor())
                .RegisterType<IGroupActivityConfigurationManager, GroupActivityConfigurationManager>()
                .RegisterType<ISortSchemeLogSettingsManager, SortSchemeLogSettingsManager>()
                .RegisterType<Func<ISortProvider[], object, object, SortAPI>>(
                   new InjectionFactory(c =>
                   new Func<ISortProvider[], object, object, SortAPI>
                   ((sortProviders, saveService, logSettingsManger) =>
                        c.Resolve<SortAPI>(new ParameterOverride("sortAPI", new[] { c.Resolve<ISortProvider>() }))
                   )))
                .RegisterType<IModelRetrievalAPI, ModelRetrievalAPI>()
                .RegisterType<IExternalProgramsService, ExternalProgramsService>()
                .RegisterInstance<ISecurityAPI>(SecurityAPI.Instance)
                .RegisterInstance<IManagementProductionAPI>(ManagementAPIFactory.Create<IManagementProductionAPI>())
                .RegisterType<IActionContextProvider, SimpleProjectsActionContextProvider>();

            // Builds the set of excluded ribbon actions before it is registered, so every consumer
            // resolving IActionExclusions receives this same object holding the four paste
            // variants.
            var actionExclusions = new ActionExclusions();
            actionExclusions.Add(ActionType.Paste);
            actionExclusions.Add(ActionType.Paste_Linked);
            actionExclusions.Add(ActionType.Paste_Pricing);
            actionExclusions.Add(ActionType.Paste_Standard);

            // The IModelSyncValidator entry pins the constructor taking IExternalProgramsService,
            // ISecurityAPI, IImportSyncService and IManualAudit, so a change to that constructor's
            // signature must be mirrored here. IEndpointConfigurator has no lifetime manager, so
            // its factory calls GetBusConfiguration and builds a new EndpointConfigurator on every
            // resolve. ProjectOverviewService and the production message generator are shared per
            // container, and most of the other entries here are transient.
            container
                .RegisterInstance<IActionExclusions>(actionExclusions)
                .RegisterType<IConfigureTrackingPointRepository,ConfigureTrackingPointRepository>()
                .RegisterType<IDeliveryCostCalculationFactory,DeliveryCostCalculationFactory>()
                .RegisterType<IDeliveryCostCalculatorFactory, DeliveryCostCalculatorFactory>()
                .RegisterType<ICustomRoundContractPriceService, CustomRoundContractPriceService>()
                .RegisterType<IProjectOverviewService, ProjectOverviewService>(new ContainerControlledLifetimeManager())
                .RegisterType<IProjectOverviewColumnBuilder, ProjectOverviewColumnBuilder>()
                .RegisterType<IProjectOverviewRowBuilder, ProjectOverviewRowBuilder>()
                .RegisterType<ISendToLormeNixProductionMessageGenerator, SendToLormeNixProductionMessageGenerator>(new ContainerControlledLifetimeManager())
                .RegisterType<ISimpleOpenExternalProgramValidator, SimpleOpenExternalProgramValidator>()
                .RegisterType<IModelSyncValidator, ModelSyncValidator>(new InjectionConstructor(typeof(IExternalProgramsService), typeof(ISecurityAPI), typeof(IImportSyncService), typeof(IManualAudit)))
                .RegisterType<ISortInfoManager, SortInfoManager>()
                .RegisterType<ITreeLabelHelper, TreeLabelHelper>()
                .RegisterType<IFilepathService, FilepathService>()
                .RegisterType<IBusinessOrganizationConfigurationService, BusinessOrganizationConfigurationService>()
                .RegisterType<IEndpointConfigurator>(new InjectionFactory( x => new EndpointConfigurator(BusConfigurationSettingsManagerBC.GetBusConfiguration())))
                .RegisterType<IRequiredReasonService, CachingRequiredReasonService>()
                .RegisterType<IProductionIntegrationService, ProductionIntegrationService>()
                .RegisterInstance<IManagementLicenseManager>(ManagementLicenseManager.Instance)
                .RegisterType<ITransactionCommonService, TransactionCommonService>()
                .RegisterType<IMinimalAuditStructureService, MinimalAuditStructureService>()
                .RegisterType<IPolicyHelper, PolicyHelper>()
                .RegisterType<ILockHelper, LockHelperWrapper>()
                .RegisterType<IPlugInService, PlugInService>()
                .RegisterType<IUserPrivilegeService, UserPrivilegeService>()
                .RegisterType<IJobNameConfigurationSettingsManager, JobNameConfigurationSettingsManager>()
                .RegisterType<IDataContextService,DataContextService>()
                .RegisterType<ILockHelperService, LockHelperService>()
                ;
        }

        /// <summary>
        /// Windows are registered as concrete types with no lifetime manager, so each resolve of
        /// ReferencePromptWindow creates a new window instance.
        /// </summary>
        private void RegisterWindows()
        {
            Container
                .RegisterType<ReferencePromptWindow>();
        }

        /// <summary>
        /// The data provider sequence comes from a factory, so
        /// BusinessObjectManager.GetDataProviders runs again on each resolve instead of being
        /// captured once. The two personnel detail builders are both registered against
        /// IPersonnelDetailBuilder, one for OT and one for structure detail tabs.
        /// </summary>
        private void RegisterCollections()
        {
            /* Personnel details tabs */
            Container
               .RegisterType<IEnumerable<IDynamicObjectDataProvider>>(new InjectionFactory(c => BusinessObjectManager.GetDataProviders()))
               .RegisterTypeByName<IPersonnelDetailBuilder, OTPersonnelDetailBuilder>()
               .RegisterTypeByName<IPersonnelDetailBuilder, StructurePersonnelDetailBuilder>();
        }

        /// <summary>
        /// UnitOfWorkFactory and PersonnelDetailsFactory are transient, while PricingEngineFactory
        /// is shared per container. The Func&lt;IDualModeSettingsService&gt; registration hands
        /// consumers a delegate instead of an instance. Each invocation resolves
        /// DualModeSettingsService by its concrete type, so construction is deferred until the
        /// consumer calls it rather than happening when the consumer itself is built.
        /// </summary>
        private void RegisterFactories()
        {
            Container
                .RegisterType<IUnitOfWorkFactory, UnitOfWorkFactory>()
                .RegisterType<IPersonnelDetailsFactory, PersonnelDetailsFactory>()
                .RegisterType<IPricingEngineFactory, PricingEngineFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<Func<IDualModeSettingsService>>(new InjectionFactory(c => new Func<IDualModeSettingsService>(() => c.Resolve<DualModeSettingsService>())))
                ;
        }
    }
}
