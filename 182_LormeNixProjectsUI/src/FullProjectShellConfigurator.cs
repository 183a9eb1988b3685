/*
 * Sets up the Unity dependency-injection container for the projects shell when it is added as a
 * container extension. Initialize runs five registration passes in a fixed order: services, views,
 * manager business components, factory delegates and collections. Manager components and several
 * singletons are fetched from their static mappers or Instance properties at registration time and
 * handed to the container as ready objects. Most services are registered as type mappings that
 * Unity builds only when something resolves them. The factory pass registers Func delegates that
 * resolve a type on demand and push values supplied by the caller into its constructor through
 * named parameter overrides.
 */
using System;
using System.Collections.Generic;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using LormeNix.Management.Settings;
using LormeNix.Materials.View.Composite;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators;
using LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Tract;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using LormeNix.ProjectManagement.DataAccess.Integration;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.AddMaterials;
using LormeNix.Projects.UI.Dialogs.Recosting;
using LormeNix.Projects.UI.Dialogs.TractBuilder;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Projects.OTStatusUpdate;
using LormeNix.Projects.UI.Services;
using InquiriesQuotesOrdersService = LormeNix.Projects.UI.Services.InquiriesQuotesOrdersService;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Services.MultiFamily;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.SortEngine.Logging;
using LormeNix.SortEngine.Shared;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;

using Unity.Resolution;

using ISortAPI = LormeNix.SortEngine.API.ISortAPI;
using SortAPI = LormeNix.SortEngine.API.SortAPI;

namespace LormeNix.Projects.UI
{
	/// <summary>
	/// Unity calls Initialize once when this extension is added to a container, and Container
	/// refers to that container in every method below.
	/// </summary>
	public class FullProjectShellConfigurator : UnityContainerExtension
	{
		/// <summary>
		/// Order matters for two reasons: instances fetched by RegisterInstance are created
		/// immediately, and when a type gets a second default registration Unity keeps the later
		/// one.
		/// </summary>
		protected override void Initialize()
		{
			// Runs first, so the gadget extension it adds is initialized before the other passes;
			// if that extension registers a type that is also registered later here, the later
			// registration replaces it.
			this.RegisterServices();
			this.RegisterViews();
			// Every manager component is fetched here, so any exception from the mappers or their
			// data access comes out of Initialize while the extension is being added, not at first
			// resolve.
			this.RegisterManagerBCs();
			// The factory delegates registered here only capture the container; the types they
			// build are resolved each time a delegate is invoked, not during this pass.
			this.RegisterFactories();
			this.RegisterCollections();
		}

		/// <summary>
		/// Registers manager business components as objects the container holds: each one is
		/// obtained from ManagerBCMapper by implementation type and entity type, for example
		/// GetManagerBC&lt;ProjectManagerBC, Project&gt;. Most are exposed under their interface,
		/// but UserDefinedValueManagerBC and ApplicationSelectionListCategoryManagerBC are exposed
		/// under the concrete class. Because RegisterInstance keeps the given object, every resolve
		/// of that type returns the same object for the container's lifetime.
		/// </summary>
		private void RegisterManagerBCs()
		{
			// The ITrackingPointBC entry is obtained differently: it comes from BCMapper by the
			// name TrackingPoint on the default data context, and the as cast yields null if that
			// object is not a TrackingPointBC. IAuditTrackingConfigurationProvider is served by
			// the audit tracking configuration manager component. The last two entries hand over
			// existing Instance singletons rather than mapper results.
			this.Container
				.RegisterInstance<IOptionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<OptionManagerBC, Option>())
				.RegisterInstance<ISystemSettingsManagerBC>(ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>())
				.RegisterInstance<IProcessedMaterialManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ProcessedMaterialManagerBC, MaterialPiece>())
				.RegisterInstance<IShiftManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ShiftManagerBC, Shift>())
				.RegisterInstance<IPurchaseOrderNumberManagerBC>(ManagerBCMapper.Instance.GetManagerBC<PurchaseOrderNumberManagerBC, PurchaseOrderNumber>())
				.RegisterInstance<ITransactionMultiQuoteManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TransactionMultiQuoteManagerBC, TransactionMultiQuote>())
				.RegisterInstance<IJobSiteInfoManagerBC>(ManagerBCMapper.Instance.GetManagerBC<JobSiteInfoManagerBC, JobSiteInfo>())
				.RegisterInstance<IAssignedContactManagerBC>(ManagerBCMapper.Instance.GetManagerBC<AssignedContactManagerBC, AssignedContact>())
				.RegisterInstance<IMultiQuoteManagerBC>(ManagerBCMapper.Instance.GetManagerBC<MultiQuoteManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>())
				.RegisterInstance<ITripManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TripManagerBC, Trip>())
				.RegisterInstance<ITrackingPointDefinitionGroupManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>())
				.RegisterInstance<IEmployeeManagerBC>(ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>())
				.RegisterInstance<IContactManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ContactManagerBC, Contact>())
				.RegisterInstance<ICompanyProfileManagerBC>(ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>())
				.RegisterInstance<ICompanyProfileBlockRelationManagerBC>(ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>())
				.RegisterInstance<IMultiFamilyDefinitionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<MultiFamilyDefinitionManagerBC, MultiFamilyDefinition>())
				.RegisterInstance<IMultiFamilyLevelManagerBC>(ManagerBCMapper.Instance.GetManagerBC<MultiFamilyLevelManagerBC, MultiFamilyLevel>())
				.RegisterInstance<IMultiFamilyPhaseManagerBC>(ManagerBCMapper.Instance.GetManagerBC<MultiFamilyPhaseManagerBC, MultiFamilyPhase>())
				.RegisterInstance<IMgmtSchemeManagerBC>(ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>())
				.RegisterInstance<IBusConfigurationSettingsManagerBC>(ManagerBCMapper.Instance.GetManagerBC<BusConfigurationSettingsManagerBC, LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity.BusConfigurationSettings>())
				.RegisterInstance<IModelManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>())
				.RegisterInstance<IProjectManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>())
				.RegisterInstance<ITransactionStatusBlockDetailManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>())
				.RegisterInstance<ISchedulingUnitManagerBC>(ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>())
				.RegisterInstance<ITractQuoteManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>())
				.RegisterInstance<ITransactionStatusManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>())
				.RegisterInstance<IScheduledEntityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ScheduledEntityManagerBC, ScheduledEntity>())
				.RegisterInstance<ICalendarManagerBC>(ManagerBCMapper.Instance.GetManagerBC<CalendarManagerBC, Calendar>())
				.RegisterInstance<IFacilityCalendarManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityCalendarManagerBC, FacilityCalendar>())
				.RegisterInstance<IComponentItemManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ComponentItemManagerBC, ComponentItem>())
				.RegisterInstance<IFacilityItemListManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityItemListManagerBC, FacilityItemList>())
				.RegisterInstance<UserDefinedValueManagerBC>(ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>())
				.RegisterInstance<IFacilityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>())
				.RegisterInstance<ITrackingPointBC>(BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, "TrackingPoint") as TrackingPointBC)
				.RegisterInstance<IAuditTrackingConfigurationProvider>(ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>())
				.RegisterInstance<ITrackingPointManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>())
				.RegisterInstance<ApplicationSelectionListCategoryManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>())
				.RegisterInstance<IApplicationSelectionListItemManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>())
				.RegisterInstance<IOrderTransactionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>())
				.RegisterInstance<IItemManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>())
				.RegisterInstance<IGroupManagerBC>(ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>())
				.RegisterInstance<INumberingSystemManagerBC>(ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>())
				.RegisterInstance<IServicingPeriodManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>())
				.RegisterInstance<IFacilityServiceManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityServiceManagerBC, FacilityService>())
				.RegisterInstance<IStructureManagerBC>(ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>())
				.RegisterInstance<ITransactionServiceManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TransactionServiceManagerBC, TransactionService>())
				.RegisterInstance<IServiceManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>())
				.RegisterInstance<IFormulaManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>())
				.RegisterInstance<ITrackingPointManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>())
				.RegisterInstance<ITrackingPointDefinitionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>())
				.RegisterInstance<IWorkStationCapacityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>())
				.RegisterInstance<IWorkStationManagerBC>(ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>())
				.RegisterInstance<ISalesDeliveryAreaManagerBC>(ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC, SalesDeliveryArea>())
				.RegisterInstance<IRestrictionService>(RestrictionService.Instance)
				.RegisterInstance<IDateResolutionUtility>(DateResolutionUtilities.Instance);
		}

		/// <summary>
		/// The lifetime chosen for each entry decides sharing. ContainerControlledLifetimeManager
		/// gives one object per container. PerResolveLifetimeManager gives one object shared within
		/// a single Resolve call and a fresh one on the next call. Entries with no lifetime manager
		/// get a new object at every injection point. The Func&lt;ISortProvider[], object, object,
		/// SortAPI&gt; delegate resolves SortAPI, passing a one-element array that holds the
		/// registered ISortProvider as the parameter named sortAPI.
		/// </summary>
		private void RegisterServices()
		{
			// The Tract repository, unit-of-work and TractDataContext entries are per resolve, so
			// any of them that depend on one another share instances within one Resolve call;
			// TractContext alone is a container singleton. ISortProvider is taken from
			// PluginProvider once, at this point. The empty InjectionConstructor forces
			// ISortSessionContext onto its parameterless constructor. ITaxRateGroupManagerBC and
			// IEndpointConfigurator use InjectionFactory without a lifetime manager, so the mapper
			// call and the bus configuration read happen on every resolve instead of once.
			this.Container
				.RegisterType<ExtensionInfoManager>(new ContainerControlledLifetimeManager())
				.AddNewExtension<ProjectsGadgetConfigurator>()
				.RegisterType<ITaxRatePercentCalculator, TaxRatePercentCalculator>(new ContainerControlledLifetimeManager())
				.RegisterType<IReportGroupRelationshipService, ReportGroupRelationshipManagerBCService>(new PerResolveLifetimeManager())
				.RegisterType<IProjectTreeDeleteService, ProjectTreeDeleteService>(new PerResolveLifetimeManager())
				.RegisterType<ICommonService, CommonService>(new PerResolveLifetimeManager())
				.RegisterType<IProductItemStructuresService, ProductItemStructuresService>(new PerResolveLifetimeManager())
				.RegisterType<ITractService, TractService>(new PerResolveLifetimeManager())
				.RegisterType<IAutoGroupService, AutoGroupService>(new PerResolveLifetimeManager())
				.RegisterType<ITractRepository, TractRepository>(new PerResolveLifetimeManager())
				.RegisterType<IBaseTractUnitOfWork, TractBaseUnitOfWork>(new PerResolveLifetimeManager())
				.RegisterType<ITractUnitOfWork, TractUnitOfWork>(new PerResolveLifetimeManager())
				.RegisterType<TractDataContext>(new PerResolveLifetimeManager())
				.RegisterType<IMaterialCostSubstitutor, MaterialCostSubstitutorUI>()
				.RegisterType<ITrussDialogService, TrussDialogService>()
				.RegisterType<IGetImportArgs, GetImportArgs>()
				.RegisterType<ICreateJob, CreateJob>()
				.RegisterType<IEmailService, EmailService>(new PerResolveLifetimeManager())
				.RegisterType<IExtensionInfoManager, ExtensionInfoManager>(new ContainerControlledLifetimeManager())
				.RegisterType<IManualAudit, ManualAudit>()
				.RegisterType<IAuditConfigurationManager, AuditConfigurationManager>()
				.RegisterInstance<ISortProvider>(PluginProvider.GetSortProviderPlugin())
				.RegisterType<ISortAPI, SortAPI>()
				.RegisterType<ISortSchemeSaveService, SortSchemeSaveService>()
				.RegisterType<ISortSessionContext, SortSessionContext>(new InjectionConstructor())
				.RegisterType<IGroupActivityConfigurationManager, GroupActivityConfigurationManager>()
				.RegisterType<ISortSchemeLogSettingsManager, SortSchemeLogSettingsManager>()
				.RegisterType<Func<ISortProvider[], object, object, SortAPI>>(new InjectionFactory(c => 
					new Func<ISortProvider[], object, object, SortAPI>((sortProviders, saveService, logSettingsManger) => 
						c.Resolve<SortAPI>(new ParameterOverride("sortAPI", new[] { c.Resolve<ISortProvider>() })))))
				.RegisterType<IModelRetrievalAPI, ModelRetrievalAPI>()
				.RegisterType<IExternalProgramsService, ExternalProgramsService>()
				.RegisterInstance<ISecurityAPI>(SecurityAPI.Instance)
				.RegisterType<IBusinessOrganizationConfigurationService, BusinessOrganizationConfigurationService>()
				.RegisterType<ITransactionStatusChangeHandlerService, TransactionStatusChangeHandlerService>()
				.RegisterType<IStructureSyncOnExportService, StructureSyncOnExportService>()
				.RegisterType<IStructureService, StructureService>()
				.RegisterType<INewService, NewService>()
				.RegisterType<IConsolidationService, ConsolidationService>()
				.RegisterType<IPriceService, PriceService>()
				.RegisterType<IJobCreatorService, JobCreatorService>()
				.RegisterType<IGroupReverser, GroupReverser>()
				.RegisterType<IBandingPackReverser, BandingPackReverser>()
				.RegisterType<IComponentItemCreatorUpdater, ComponentItemCreatorUpdater>()
				.RegisterType<IComponentProductionMethodCalculator, ComponentProductionMethodCalculator>()
				.RegisterType<IComponentItemFieldSetter, ComponentItemFieldSetter>()
				.RegisterType<IComponentPieceQuantityCalculator, ComponentPieceQuantityCalculator>()
				.RegisterType<ITransportDimensionCalculator, TransportDimensionCalculator>()
				.RegisterType<IActiveFacilityItemListService, ActiveFacilityItemListService>()
				.RegisterType<IGroupService, GroupService>()
				.RegisterType<ICommonTractMethods, CommonTractMethods>()
				.RegisterType<ICreateNewAndEditCompanyCommandsContainer, CreateNewAndEditCompanyCommandsContainer>()
				.RegisterType<IOptionallyMandatoryFieldService, OptionallyMandatoryFieldsService>()
				.RegisterType<ITransactionTaxCalculator, TransactionTaxCalculator>()
				.RegisterType<ITaxRateProvider, TaxRateProvider>()
				.RegisterType<ITaxRateGroupManagerBC>(new InjectionFactory(x => ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>()))
				.RegisterType<ISystemInfoManagerBCWrapper, SystemInfoManagerBCWrapper>()
				.RegisterType<IDeliveryCostCalculationFactory, DeliveryCostCalculationFactory>()
				.RegisterType<IDeliveryCostCalculatorFactory, DeliveryCostCalculatorFactory>()
				.RegisterType<ISystemInfoManagerBCWrapper, SystemInfoManagerBCWrapper>()
				.RegisterType<IReplaceFormulaPropertiesBuilder, ReplaceFormulaPropertiesBuilder>()
				.RegisterType<ICustomRoundContractPriceService, CustomRoundContractPriceService>()
				.RegisterType<IMaterialCostsApi, MaterialCostsApi>()
				.RegisterType<IMaterialCostingHelper, MaterialCostingHelper>()
				.RegisterType<ISortInfoManager, SortInfoManager>()
				.RegisterType<ITreeLabelHelper, TreeLabelHelper>()
				.RegisterType<IMaterialService, MaterialService>()
				.RegisterType<IOpenExternalProgramValidator, OpenExternalProgramValidator>()
				.RegisterType<IStructureReverser, StructureReverser>()
				.RegisterType<IFilepathService, FilepathService>()
				.RegisterType<IEndpointConfigurator>(new InjectionFactory(x => new EndpointConfigurator(BusConfigurationSettingsManagerBC.GetBusConfiguration())))
				.RegisterType<IArchivePurgeRestoreService, ArchivePurgeRestoreService>()
				.RegisterType<IMultiFamilyProjectShellService, MultiFamilyProjectShellService>()
				.RegisterType<TractContext>(new ContainerControlledLifetimeManager())
				.RegisterType<IAuditManager, AuditManager>()
				.RegisterType<IInquiriesQuotesOrdersService, InquiriesQuotesOrdersService>()
				.RegisterType<IReportingContextBuilder, ReportingContextBuilder>()
				.RegisterType<IReportingSelectionApi, ReportingSelectionApi>()
				.RegisterType<IAutoScheduler, AutoScheduler>()
				.RegisterType<IFeatureSuppressionSettingsHelper, FeatureSuppressionSettingsHelper>()
				.RegisterType<ITrussLibraryService, TrussLibraryService>()
				.RegisterType<ITrussLibraryValueService, TrussLibraryValueService>()
				.RegisterType<IMultiFamilyNodeService, MultiFamilyNodeService>()
				.RegisterType<IMultiFamilyJobCreationService, MultiFamilyJobCreationService>()
				.RegisterType<IMultiFamilyDashboardService, MultiFamilyDashboardService>()
				.RegisterType<IMultiFamilyReferenceService, MultiFamilyReferenceService>()
				.RegisterType<ITrackingPointUpdater, TrackingPointUpdater>()
				.RegisterType<IPersonnelDetailsFactory, PersonnelDetailsFactory>()
				.RegisterType<IProductionIntegrationService, ProductionIntegrationService>()
				.RegisterInstance<IManagementLicenseManager>(ManagementLicenseManager.Instance)
				.RegisterType<IManualProductionService, ManualProductionService>()
				.RegisterType<ITransactionCommonService, TransactionCommonService>()
				.RegisterType<IMinimalAuditStructureService, MinimalAuditStructureService>()
				.RegisterType<IPolicyHelper, PolicyHelper>()
				.RegisterType<ILockHelper, LockHelperWrapper>()
				.RegisterType<IPlugInService, PlugInService>()
				.RegisterType<IUserPrivilegeService, UserPrivilegeService>()
				.RegisterType<IJobNameConfigurationSettingsManager, JobNameConfigurationSettingsManager>()
				.RegisterType<IDataContextService, DataContextService>()
				.RegisterType<ILockHelperService, LockHelperService>()
				.RegisterType<IOnlineMapsService, OnlineMapsService>()
				.RegisterType<IDedicatedSearchService, DedicatedSearchService>()
				.RegisterType<ITractGroupService, TractGroupService>()
				.RegisterType<ITractQuotesService, TractQuotesService>()
				.RegisterType<ITractReleaseService, TractReleaseService>()
				.RegisterType<IOptionsModelService, OptionsModelService>();
		}

		/// <summary>
		/// The helper calls are nested, so they run inside out. The window and dialog-service
		/// mappings on the container run first, then RegisterEnumerable for MaterialEntryViewModel,
		/// then the QuickInputViewModel and CompositeSetupUserControlViewModel registrations. Each
		/// helper's return value is passed to the next, and the ArchivePurgeJobsWindow mapping is
		/// chained onto the last one.
		/// </summary>
		private void RegisterViews()
		{
			// ProjectsDialogService backs both IProjectsDialogService and
			// ITrackingPointDialogService with no lifetime manager, so the two interfaces receive
			// separate objects, even within one resolve. The windows use
			// PerResolveLifetimeManager, so consumers built in one Resolve call share a window
			// object, while each new Resolve builds a new window.
			UnityExtensions.RegisterTypeByName<MaterialEntryViewModel, CompositeSetupUserControlViewModel>(
				UnityExtensions.RegisterTypeByName<MaterialEntryViewModel, QuickInputViewModel>(
					UnityExtensions.RegisterEnumerable<MaterialEntryViewModel>(
						this.Container
							.RegisterType<IAddMaterialWindow, AddMaterialWindow>(new PerResolveLifetimeManager())
							.RegisterType<IRecostingOverview, MainRecostingWindow>(new PerResolveLifetimeManager())
							.RegisterType<IQuickInputUC, QuickInputUC>()
							.RegisterType<IProgressDialogWindow, ProgressDialogWindow>(new PerResolveLifetimeManager())
							.RegisterType<ICompositeSetupUserControl, CompositeSetupUserControl>()
							.RegisterType<CompositePropertiesUserControl>()
							.RegisterType<IProjectsDialogService, ProjectsDialogService>()
							.RegisterType<ITrackingPointDialogService, ProjectsDialogService>()
							.RegisterType<ITractDialogService, TractDialogService>())))
				.RegisterType<IArchivePurgeJobsWindow, ArchivePurgeJobsWindow>(new PerResolveLifetimeManager());
		}

		/// <summary>
		/// Each Func registration is an InjectionFactory that returns a delegate capturing the
		/// container; calling the delegate resolves the target type with ParameterOverride values.
		/// The override names must match the target constructor's parameter names for the passed
		/// values to reach it. For example, calling the ImportModelWindow delegate with a
		/// structure, a facility, a Guid and true resolves a new window with those four values used
		/// as the structure, facility, shellId and useAlternateDesignPath arguments instead of
		/// arguments the container would build.
		/// </summary>
		private void RegisterFactories()
		{
			// IManagementProductionAPI is created by ManagementAPIFactory here, once, while
			// IPricingEngineFactory is a container singleton built on first resolve. The
			// RecostService delegate resolves the concrete MaterialCostSubstitutor for its
			// materialCostSubstitutor parameter, not the MaterialCostSubstitutorUI that
			// IMaterialCostSubstitutor maps to in RegisterServices. The IDualModeSettingsService
			// delegate waits to build DualModeSettingsService until it is called, and resolves the
			// concrete class again on each call.
			Container
				.RegisterInstance<IManagementProductionAPI>(ManagementAPIFactory.Create<IManagementProductionAPI>())
				.RegisterType<Func<IDualModeSettingsService>>(
					new InjectionFactory(
						c => new Func<IDualModeSettingsService>(() => c.Resolve<DualModeSettingsService>())))
				.RegisterInstance<IEntityCacheFactory>(EntityCacheFactory.Instance)
				.RegisterType<IPricingEngineFactory, PricingEngineFactory>(new ContainerControlledLifetimeManager())
				.RegisterType<IUnitOfWorkFactory, UnitOfWorkFactory>()
				.RegisterType<Func<RecostService>>(
					new InjectionFactory(
						c => new Func<RecostService>(
							() => c.Resolve<RecostService>(
								new ParameterOverride("materialCostSubstitutor", c.Resolve<MaterialCostSubstitutor>())))))
				.RegisterType<Func<Structure, ImportTLView>>(
					new InjectionFactory(
						c => new Func<Structure, ImportTLView>(structure => c.Resolve<ImportTLView>(
							new ParameterOverride("structure", structure)))))
				.RegisterType<Func<Structure, Facility, Guid, bool, ImportModelWindow>>(
					new InjectionFactory(
						c => new Func<Structure, Facility, Guid, bool, ImportModelWindow>(
							(structure, facility, shellId, useAlternateDesignPath) => c.Resolve<ImportModelWindow>(
								new ParameterOverride("structure", structure),
								new ParameterOverride("facility", facility),
								new ParameterOverride("shellId", shellId),
								new ParameterOverride("useAlternateDesignPath", useAlternateDesignPath)))))
				.RegisterType<Func<TractMasterOptionModel, TractOptionModelConfigurationDialog>>(
					new InjectionFactory(
						c => new Func<TractMasterOptionModel, TractOptionModelConfigurationDialog>(
							t => c.Resolve<TractOptionModelConfigurationDialog>(
								new ParameterOverride("masterOptionModel", t)))))
				.RegisterType<Func<AuditManager, TransactionStatusChangeHandlerService>>(
					new InjectionFactory(
						c => new Func<AuditManager, TransactionStatusChangeHandlerService>(
							auditManager =>
								c.Resolve<TransactionStatusChangeHandlerService>(
									new ParameterOverride("auditManager", auditManager)))))
				.RegisterType<Func<Project, OTStatusUpdateUCViewModel>>(
					new InjectionFactory(
						c => new Func<Project, OTStatusUpdateUCViewModel>(
							project => c.Resolve<OTStatusUpdateUCViewModel>(
								new ParameterOverride("project", project)))));
		}

		/// <summary>
		/// Registers the set of dynamic object data providers and two personnel detail builders.
		/// The IEnumerable factory has no lifetime manager, so
		/// BusinessObjectManager.GetDataProviders is called again each time the enumerable is
		/// resolved.
		/// </summary>
		private void RegisterCollections()
		{
			// As in RegisterViews, the helper calls run inside out: the data provider factory is
			// registered on the container first, then OTPersonnelDetailBuilder, then
			// StructurePersonnelDetailBuilder, both under IPersonnelDetailBuilder through
			// RegisterTypeByName.
			UnityExtensions.RegisterTypeByName<IPersonnelDetailBuilder, StructurePersonnelDetailBuilder>(
				UnityExtensions.RegisterTypeByName<IPersonnelDetailBuilder, OTPersonnelDetailBuilder>(
					Container
						.RegisterType<IEnumerable<IDynamicObjectDataProvider>>(
							new InjectionFactory(c => BusinessObjectManager.GetDataProviders()))));
		}
	}
}
