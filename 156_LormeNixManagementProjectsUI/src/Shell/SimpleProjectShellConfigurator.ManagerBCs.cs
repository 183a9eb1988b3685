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

namespace LormeNix.Management.Projects.UI.Shell
{
    public partial class SimpleProjectShellConfigurator
    {
        /// <summary>
        /// The manager BCs the simple shell's services take, each the one ManagerBCMapper gives for its entity
        /// type (the same managers the full projects shell, part 182, registers).
        /// </summary>
        private void RegisterManagerBCs()
        {
            // The mapper is called once per line during this chain. If one lookup throws, the
            // registrations after it in the chain are never made.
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
    }
}
