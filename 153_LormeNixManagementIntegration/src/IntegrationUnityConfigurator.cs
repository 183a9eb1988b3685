/*
 * Sets up a Unity container for stand-alone development and integration. Unity calls Initialize
 * when this extension is added to a container. Initialize first adds the triggers extension. It
 * then registers one shared object per manager interface, taken from the ManagerBC mapper, plus
 * three newly constructed lockers and sync managers, and maps many service interfaces to classes.
 * Last, it has the container build a facility lookup provider and attaches it to the process-wide
 * lookup-values provider for the facility fields of order transactions and structures. The
 * container itself is the only state passed between these steps, so their order decides what each
 * later step can resolve.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Integration.JobCreation;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.Management.Integration.JobCreation.DataSetters;
using LormeNix.Management.Integration.JobCreation.DataVerificationServices;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using Prism.Events;
using Unity;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using IAuditManager = LormeNix.Infrastructure.AuditTracking.IAuditManager;
using IAuditor = LormeNix.Infrastructure.AuditTracking.IAuditor;
using LormeNix.Admin.UI.Services;

namespace LormeNix.Management.Integration
{
    using Common = LormeNix.Common;

    /// <summary>
    /// Represents the configurator for stand-alone development and integration.
    /// </summary>
    public class IntegrationUnityConfigurator : Unity.Extension.UnityContainerExtension
    {
        #region Methods

        /// <summary>
        /// Registers the managers and services used by the integration with the container.
        /// </summary>
        protected override void Initialize()
        {
            // The triggers extension is added before any registration below. Unity keeps the last
            // registration made for a given type and name, so if that extension registers any of
            // the same interfaces, the mappings below take precedence over it.
            Container
                .AddNewExtension<TriggersConfigurator>();

            // RegisterInstance stores the given object with a container-controlled lifetime, so
            // every resolve of that interface returns the same object. Each GetManagerBC<TManager,
            // TEntity> call runs here, while Initialize executes, not lazily at first resolve, so
            // the mapper must already be able to produce these managers when the extension is
            // added. The objects created with new (the update locker, sync manager and login
            // locker) are likewise shared singletons for this container. By contrast, RegisterType
            // without a lifetime manager is transient: each resolve builds a new instance and
            // fills its constructor parameters from the registrations in this chain. When an
            // interface appears twice in the chain, the later call is the one that resolves.
            Container
                .RegisterInstance<IOptionManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OptionManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.Option>())
                .RegisterInstance<IRestrictionService>(RestrictionService.Instance)
                .RegisterInstance<Infrastructure.AuditTracking.IAuditTrackingConfigurationProvider>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<Infrastructure.AuditTracking.BusinessManagers.AuditTrackingConfigurationManagerBC, Infrastructure.BusinessEntities.AuditTracking.AuditTrackingConfiguration>())
                .RegisterInstance<IScheduledEntityManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ProjectManagement.BusinessManagers.Scheduling.ScheduledEntityManagerBC, ProjectManagement.BusinessEntities.Scheduling.ScheduledEntity>())
                .RegisterInstance<IMultiFamilyPhaseManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<MultiFamilyPhaseManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiFamilyPhase>())
                .RegisterInstance<IMultiFamilyLevelManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<MultiFamilyLevelManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiFamilyLevel>())
                .RegisterInstance<IItemManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.Item>())
                .RegisterInstance<IGroupItemManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<GroupItemManagerBC, ProjectManagement.BusinessEntities.Groups.GroupItem>())
                .RegisterInstance<IGroupManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, ProjectManagement.BusinessEntities.Groups.Group>())
                .RegisterInstance<IComponentItemManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ComponentItemManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem>())
                .RegisterInstance<IUserDefinedValueManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, Common.BusinessEntities.UserDefinedFields.UserDefinedValue>())
                .RegisterInstance<IEmployeeManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Administration.BusinessEntities.UserManagement.Employee>())
                .RegisterInstance<IQueryManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Common.BusinessEntities.FilterConfiguration.Query>())
                .RegisterInstance<IEmployeeManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Administration.BusinessEntities.UserManagement.Employee>())
                .RegisterInstance<ICompanyProfileBlockRelationManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfileBlockRelation>())
                .RegisterInstance<IMgmtSchemeManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, Administration.BusinessEntities.Integration.MgmtScheme>())
                .RegisterInstance<INumberingSystemManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, Administration.BusinessEntities.SystemConfiguration.NumberingSystem>())
                .RegisterInstance<IProjectManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project>())
                .RegisterInstance<ITrackingPointManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, ProjectManagement.BusinessEntities.TrackingPoints.TrackingPoint>())
                .RegisterInstance<IStructureManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.Structure>())
                .RegisterInstance<IOrderTransactionManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction>())
                .RegisterInstance<IFacilityManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>())
                .RegisterInstance<ITransactionStatusBlockDetailManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, Administration.BusinessEntities.SystemConfiguration.TransactionStatusBlockDetail>())
                .RegisterInstance<IComponentItemManagerBC>(Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ComponentItemManagerBC, ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem>())
                .RegisterInstance<IOrderTransactionUpdateLocker>(new OrderTransactionUpdateLocker())
                .RegisterInstance<IAdminSyncManager>(new AdminSyncManager())
                .RegisterInstance<ISyncLoginLocker>(new SyncLoginLocker())
                .RegisterType<ITrackingPointDialogService, ProjectsDialogService>()
                .RegisterType<IReportingSelectionApi, ReportingSelectionApi>()
                .RegisterType<ITrackingPointUpdater, TrackingPointUpdater>()
                .RegisterType<TrackingPointMessenger, SilentTrackingPointMessenger>()
                .RegisterType<IEventAggregator, EventAggregator>()
                .RegisterType<IAuditor, TriggersAuditor>()
                .RegisterType<IAuditManager, Infrastructure.AuditTracking.AuditManager>()
                .RegisterType<IOnlineMapsService, OnlineMapsService>()
                .RegisterType<ICommonDialogService, CommonDialogService>()
                .RegisterType<IPieceComparer, PieceComparer>()
                .RegisterType<IComponentDetailPricingMethods, ComponentDetailPricingMethods>()
                .RegisterType<IConditionBuilderProcessor, ConditionBuilderProcessor>()
                .RegisterType<IJointCalculator, JointCalculator>()
                .RegisterType<ISpanChangeCalculator, SpanChangeCalculator>()
                .RegisterType<IComponentPieceQuantityCalculator, ComponentPieceQuantityCalculator>()
                .RegisterType<IComponentItemFieldSetter, ComponentItemFieldSetter>()
                .RegisterType<IComponentProductionMethodCalculator, ComponentProductionMethodCalculator>()
                .RegisterType<IComponentItemCreatorUpdater, ComponentItemCreatorUpdater>()
                .RegisterType<ITransportDimensionCalculator, TransportDimensionCalculator>()
                .RegisterType<IReportingHeadlessProcessingApi, ReportingHeadlessProcessingApi>()
                .RegisterType<ILoginVerificationService, LoginVerificationService>()
                .RegisterType<ILicenseVerificationService, LicenseVerificationService>()
                .RegisterType<ISkilledEmployeeService, SkilledEmployeeService>()
                .RegisterType<ICompanyProfileDataProvider, CompanyProfileDataProvider>()
                .RegisterType<IOperatingCompanyDataProvider, OperatingCompanyProvider>()
                .RegisterType<IActiveAccessibleFacilityDataProvider, ActiveAccessibleFacilityProvider>()
                .RegisterType<IApplicationSelectionListItemDataProvider, ApplicationSelectionListItemProvider>()
                .RegisterType<IUserDefinedValueSetter, UserDefinedValueSetter>()
                .RegisterType<IUserDefinedValueDataProvider, UserDefinedValueDataProvider>()
                .RegisterType<IUserDefinedValueVerificationHelper, UserDefinedValueVerificationHelper>()
                .RegisterType<IUserDefinedValueDataVerificationService, UserDefinedValueDataVerificationService>()
                .RegisterType<INumberingSystemDataVerificationService, NumberingSystemDataVerificationService>()
                .RegisterType<IEmployeeDataProvider, EmployeeDataProvider>()
                .RegisterType<IEmployeeDataVerificationService, EmployeeDataVerificationService>()
                .RegisterType<IBusinessOrganizationConfigurationService, BusinessOrganizationConfigurationService>()
                .RegisterType<IAssignedContactsDataVerificationService, AssignedContactsDataVerificationService>()
                .RegisterType<IStructureDataVerificationService, StructureDataVerificationService>()
                .RegisterType<IOrderTransactionDataVerificationService, OrderTransactionDataVerificationService>()
                .RegisterType<IProjectDataVerificationService, ProjectDataVerificationService>();

            // FacilityLookupValuesProvider is a concrete class, so Unity can build it without a
            // mapping, resolving its constructor dependencies from the registrations above. That
            // is why this step comes after the chain. The single provider instance is registered
            // on the process-wide lookup-values singleton for six properties: design,
            // manufacturing and shipping facility on both order transactions and structures.
            // Lookups for those fields then come from this provider instead of the default
            // behaviour.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(Container.Resolve<FacilityLookupValuesProvider>(), 
                Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTDesignFacility,
                Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureDesignFacility,
                Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTManufacturingFacility,
                Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureManufacturingFacility, 
                Common.BusinessEntities.Metadata.OrderTransactionBusinessPropertyOTShippingFacility,
                Common.BusinessEntities.Metadata.StructureBusinessPropertyStructureShippingFacility); ;
        }

        #endregion Methods
    }
}
