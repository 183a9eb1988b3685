/*
 * Configures the Unity container for the projects UI when this extension is added to it. It maps
 * tracking-point, audit, reporting, permission, save-handler and lookup-value interfaces to their
 * implementations. Where one interface has several implementations, they are added through
 * RegisterTypeByName instead of being layered as default mappings. After all mappings exist, it
 * resolves selected lookup-value providers. It then binds each of them to business-property
 * metadata on the shared BusinessPropertyLookupValuesProvider instance.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields;
using LormeNix.Reporting.UI.SelectionAPI;
using Unity;
using Unity.Extension;
using Unity.Injection;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// Unity calls Initialize once the extension is added with AddExtension, so every mapping below
    /// exists only after that call.
    /// </summary>
    public class ProjectsGadgetConfigurator : UnityContainerExtension
    {
        /// <summary>
        /// The policy registration must come first, and the whole registration chain must finish
        /// before the Resolve calls at the end, because those calls build objects whose
        /// dependencies come from these mappings.
        /// </summary>
        protected override void Initialize()
        {
            // Help Unity generate types used in lazy collection resolution
            EnumerableBuildPlanPolicy.Register(this.Context);

            // A second plain RegisterType for the same interface would replace the first unnamed
            // mapping in Unity. For that reason, the extra TrackingPointMessenger and every
            // IColumnChangeHandler, IQueryResultsSaveHandler, IEditBusinessObjectPermission and
            // lookup-provider implementation go through RegisterTypeByName. The
            // TrackingPointGadgetService mapping pins its three-argument constructor and resolves
            // each argument by the given name string. Renaming any of those registrations breaks
            // resolution of ITrackingPointGadgetService.
            this.Container.RegisterType<TrackingPointMessenger, DefaultTrackingPointMessenger>()
                .RegisterTypeByName<TrackingPointMessenger, BulkTrackingPointMessenger>()
                .RegisterType<IReportingSelectionApi, ReportingSelectionApi>()

                .RegisterType<IAuditManager, AuditManager>()
                .RegisterType<ITrackingPointManagerBC, TrackingPointManagerBC>()
                .RegisterType<IOptionManagerBC, OptionManagerBC>()
                .RegisterType<ITrackingPointDialogService, ProjectsDialogService>()
                .RegisterType<ITrackingPointUpdater, TrackingPointUpdater>()
                .RegisterType<ITrackingPointGadgetService, TrackingPointGadgetService>(new InjectionConstructor(new ResolvedParameter<TrackingPointMessenger>("BulkTrackingPointMessenger"), new ResolvedParameter<ReportingSelectionApi>("IReportingSelectionApi"), new ResolvedParameter<ProjectManagement.BusinessManagers.TrackingPoints.ReportingContextBuilder>("ReportingContextBuilder")))
                .RegisterTypeByName<IColumnChangeHandler, TrackingPointColumnChangedHandler>()
                .RegisterTypeByName<IColumnChangeHandler, FlattenedTrackingPointColumnChangedHandler>()

                .RegisterTypeByName<IQueryResultsSaveHandler, ProjectManagement.BusinessManagers.TrackingPoints.TrackingPointsQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, UserDefinedValueQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, ProjectManagement.BusinessManagers.ProductItemStructures.StructureQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, DeliveryGroupQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, ProductionGroupQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, InvoiceGroupQuerySaveHandler>()
                .RegisterTypeByName<IQueryResultsSaveHandler, SupplierGroupQuerySaveHandler>()

                .RegisterTypeByName<IEditBusinessObjectPermission, ProjectManagement.BusinessManagers.TrackingPoints.GadgetTrackingPointPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, Administration.BusinessManagers.UserDefinedFields.GadgetUserDefinedFieldPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, Administration.BusinessManagers.ApplicationSelectionLists.DesignerPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, Administration.BusinessManagers.ApplicationSelectionLists.EstimatorPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, GadgetDeliveryGroupPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, GadgetProductionGroupPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, GadgetInvoiceGroupPermission>()
                .RegisterTypeByName<IEditBusinessObjectPermission, GadgetSupplierGroupPermission>()

                .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, ProjectManagement.BusinessManagers.TrackingPoints.TrackingPointLookupValuesProvider>()
                .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints.FlattenedTrackingPointLookUpValuesProvider>()
                .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, ProjectManagement.BusinessManagers.InquiriesQuotesOrders.PersonnelLookupValuesProvider>()
                .RegisterTypeByName<IBusinessPropertyLookupValuesProvider, Administration.BusinessManagers.OperationsCostsManagement.VariableValueLookupValuesProvider>()
                .RegisterTypeByName<IBusinessPropertyLookupValuesProvider, Administration.BusinessManagers.BusinessOrganizationConfiguration.BusinessLookupValuesProvider>();

            // These Resolve calls run during configuration, not on first use. Any provider whose
            // dependencies cannot be built yet makes Initialize throw. Each call attaches one
            // provider instance to the listed metadata keys on the shared singleton, so the
            // binding lasts for the process, not just for this container.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(this.Container.Resolve<ProjectManagement.BusinessManagers.TrackingPoints.TrackingPointLookupValuesProvider>(),
                Metadata.TrackingPointBusinessPropertySelectionList);

            // The variable-value provider covers a single property, the business-property value
            // used by operations-cost variables.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(this.Container.Resolve<Administration.BusinessManagers.OperationsCostsManagement.VariableValueLookupValuesProvider>(),
                Metadata.VariableValueBusinessPropertyValue);

            // FacilityLookupValuesProvider has no mapping above. Unity builds it directly as a
            // concrete class, and it serves the design, manufacturing and shipping facility
            // properties of both order transactions and structures, six keys in all.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(this.Container.Resolve<Administration.BusinessManagers.BusinessOrganizationConfiguration.FacilityLookupValuesProvider>(),
                Metadata.OrderTransactionBusinessPropertyOTDesignFacility,
                Metadata.StructureBusinessPropertyStructureDesignFacility,
                Metadata.OrderTransactionBusinessPropertyOTManufacturingFacility,
                Metadata.StructureBusinessPropertyStructureManufacturingFacility,
                Metadata.OrderTransactionBusinessPropertyOTShippingFacility,
                Metadata.StructureBusinessPropertyStructureShippingFacility);

            // A single personnel provider answers the estimator and designer properties of both
            // structures and order transactions, four keys, so any change to its lookup logic
            // affects all four.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(this.Container.Resolve<ProjectManagement.BusinessManagers.InquiriesQuotesOrders.PersonnelLookupValuesProvider>(),
                Metadata.StructureBusinessPropertyEstimator,
                Metadata.StructureBusinessPropertyDesigner,
                Metadata.OrderTransactionBusinessPropertyOTEstimator,
                Metadata.OrderTransactionBusinessPropertyOTDesigner);

            // Facility market and region share the business-organization provider, so lookup
            // values for these two facility properties come from that one provider.
            BusinessPropertyLookupValuesProvider.Instance.RegisterCustomProvider(this.Container.Resolve<Administration.BusinessManagers.BusinessOrganizationConfiguration.BusinessLookupValuesProvider>(),
                Metadata.FacilityMarket,
                Metadata.FacilityRegion);
        }
    }
}
