using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Admin view locking info.
    /// </summary>
    public class AdminLockingInfo
    {
        /// <summary>
        /// Locking Id for Configure Trackpoints view.
        /// </summary>
        internal static readonly Guid ConfigureTrackingPointsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000001");
        /// <summary>
        /// Locking Id for Facility Edit view.
        /// </summary>
        internal static readonly Guid FacilityEditLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000002");

        /// <summary>
        /// Locking Id for Services view.
        /// </summary>
        internal static readonly Guid ServicesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000004");
        /// <summary>
        /// Locking Id for Products view.
        /// </summary>
        internal static readonly Guid ProductsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000005");

        /// <summary>
        /// Locking Id for Configure Calendar view.
        /// </summary>
        internal static readonly Guid ConfigureCalendarLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000007");
        /// <summary>
        /// Locking Id for WorkDaysView WorkCalendar.
        /// </summary>
        // This must match the ManagementLockingIDs.DaysOffLockingId value. This view is locked with Products and Configure Calendar
        // or Facility.
        internal static readonly Guid DaysOffLockingId = new Guid("5D0D1599-3071-4FBB-A1BC-40A97E1C9B0C");
        /// <summary>
        /// Locking Id for Employee List view.
        /// </summary>
        internal static readonly Guid EmployeeListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000008");
        /// <summary>
        /// Locking Id for Business Hierarchy view.
        /// </summary>
        internal static readonly Guid BusinessHierarchyLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000009");
        /// <summary>
        /// Locking Id for Business Overview view.
        /// </summary>
        internal static readonly Guid BusinessOverviewLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000a");
        /// <summary>
        /// Locking Id for Selection Lists view.
        /// </summary>
        internal static readonly Guid SelectionListsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000b");
        /// <summary>
        /// Locking Id for Localization view.
        /// </summary>
        internal static readonly Guid LocalizationLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000c");

        /// <summary>
        /// Locking Id for StandardNotesList view.
        /// </summary>
        internal static readonly Guid StandardNotesListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000d");
        /// <summary>
        /// Locking Id for System Settings view.
        /// </summary>
        internal static readonly Guid SystemSettingsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000e");
        /// <summary>
        /// Locking Id for LaborCostScheme view.
        /// </summary>
        internal static readonly Guid LaborCostSchemeLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000000f");
        /// <summary>
        /// Locking Id for LaborWorkType view.
        /// </summary>
        internal static readonly Guid LaborWorkTypeLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000010");
        /// <summary>
        /// Locking Id for Tax Rate Group view.
        /// </summary>
        internal static readonly Guid TaxRateGroupListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000012");
        /// <summary>
        /// Locking Id for Tax Rate Type view.
        /// </summary>
        internal static readonly Guid TaxRateTypeListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000013");
        /// <summary>
        /// Locking Id for PaymentTerms view.
        /// </summary>
        internal static readonly Guid PaymentTermsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000014");
        /// <summary>
        /// Locking Id for SalesDeliveryAreas view.
        /// </summary>
        internal static readonly Guid SalesDeliveryAreasLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000015");
        /// <summary>
        /// Locking Id for NumberingSystemList view.
        /// </summary>
        internal static readonly Guid NumberingSystemListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000016");
        /// <summary>
        /// Locking Id for MarkupRateGroups view.
        /// </summary>
        internal static readonly Guid MarkupRateGroupsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000017");
        /// <summary>
        /// Locking Id for DiscountRateGroups view.
        /// </summary>
        internal static readonly Guid DiscountRateGroupsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000018");
        /// <summary>
        /// Locking Id for MarkupRateTypes view.
        /// </summary>
        internal static readonly Guid MarkupRateTypesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000019");
        /// <summary>
        /// Locking Id for DiscountRateTypes view.
        /// </summary>
        internal static readonly Guid DiscountRateTypesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000001a");

        /// <summary>
        /// Locking Id for UserDefinedFields view.
        /// </summary>
        internal static readonly Guid UserDefinedFieldsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000020");
        /// <summary>
        /// Locking Id for FacilitySettings view.
        /// </summary>
        internal static readonly Guid FacilitySettingsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000021");
        /// <summary>
        /// Locking Id for ConstantsList view.
        /// </summary>
        internal static readonly Guid ConstantsListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000022");
        /// <summary>
        /// Locking Id for ConfigureMatrices view.
        /// </summary>
        internal static readonly Guid ConfigureMatricesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000023");
        /// <summary>
        /// Locking Id for Security view.
        /// </summary>
        internal static readonly Guid SecurityLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000024");
        /// <summary>
        /// Locking Id for ConfigureReportGroups view.
        /// </summary>
        internal static readonly Guid ConfigureReportGroupsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000025");
        /// <summary>
        /// Locking Id for MarkupDiscountRateTypes view.
        /// </summary>
        internal static readonly Guid MarkupDiscountRateTypesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000026");
        /// <summary>
        /// Locking Id for StandardItemLists view.
        /// </summary>
        internal static readonly Guid StandardItemListsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000027");
        /// <summary>
        /// Locking Id for FacilityImportTemplatesView.
        /// </summary>
        internal static readonly Guid FacilityImportTemplatesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000028");

        /// <summary>
        /// Locking Id for Production Sort Configuration view.
        /// </summary>
        internal static readonly Guid ProductionSortConfigurationLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000029");
        /// <summary>
        /// Locking Id for Work Stations view.
        /// </summary>
        internal static readonly Guid WorkStationsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002a");

        /// <summary>
        /// Locking Id for Configure Audit Tracking view.
        /// </summary>
        internal static readonly Guid ConfigureAuditTrackingLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002b");

        /// <summary>
        /// Locking Id for UserSettings view.
        /// </summary>
        internal static readonly Guid UserSettingsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002c");

        /// <summary>
        /// Locking Id for Company Profile view.
        /// </summary>
        internal static readonly Guid CompanyProfileLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002d");

        /// <summary>
        /// Locking Id for Configure Methods view.
        /// </summary>
        internal static readonly Guid ConfigureMethodsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002e");

        /// <summary>
        /// Locking Id for Configure Triggers view.
        /// </summary>
        internal static readonly Guid ConfigureTriggersLockingId = new Guid("55ce3894-e7d5-4a93-92b0-00000000002f");
        /// <summary>
        /// Locking Id for Sort Schemes view.
        /// </summary>
        internal static readonly Guid SortSchemesLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000030");
        /// <summary>
        /// Locking Id for Scheduled Events view.
        /// </summary>
        internal static readonly Guid ScheduledEventsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000031");
        /// <summary>
        /// Locking Id for Trip Builder Configuration  view.
        /// </summary>
        internal static readonly Guid TripBuilderConfigLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000032");
        /// <summary>
        /// Locking Id for Accumulation Groups view.
        /// </summary>
        internal static readonly Guid AccumulationGroupsLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000033");
        /// <summary>
        /// Locking Id for Delivery Templates view.
        /// </summary>
        internal static readonly Guid DeliveryTemplateLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000034");

        /// <summary>
        /// Locking Id for Facility Project Tree (DataTree).
        /// </summary>
        internal static readonly Guid FacilityProjectTreeLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000035");

        /// <summary>
        /// Locking Id for OrderTransactionStatusList view.
        /// </summary>
        internal static readonly Guid OrderTransactionStatusListLockingId = new Guid("55ce3894-e7d5-4a93-92b0-000000000036");

        /// <summary>
        /// Lock Id for Communication Services View
        /// </summary>
        internal static readonly Guid CommunicationServicesLockingId = typeof(ExchangeWebServiceSettings).GUID;

        /// <summary>
        /// List of valid view locking IDs.
        /// </summary>
        private static readonly Dictionary<Guid, string> _viewLockingNames = new Dictionary<Guid, string>
        {
            {ConfigureTrackingPointsLockingId, Resource.ConfigureTrackingPoints_ViewLockingName},
            {FacilityEditLockingId, Resource.FacilityEdit_ViewLockingName},
            {ServicesLockingId, Resource.Services_ViewLockingName},
            {ProductsLockingId, Resource.Products_ViewLockingName},
            {ConfigureCalendarLockingId, Resource.ConfigureCalendar_ViewLockingName},
            {DaysOffLockingId, Resource.WorkDays_ViewLockingName},
            {EmployeeListLockingId, Resource.EmployeeList_ViewLockingName},
            {BusinessHierarchyLockingId, Resource.BusinessHierarchy_ViewLockingName},
            {BusinessOverviewLockingId, Resource.BusinessOverview_ViewLockingName},
            {SelectionListsLockingId, Resource.SelectionLists_ViewLockingName},
            {LocalizationLockingId, Resource.Localization_ViewLockingName},
            {StandardNotesListLockingId, Resource.StandardNotesList_ViewLockingName},
            {SystemSettingsLockingId, Resource.SystemSettings_ViewLockingName},
            {LaborCostSchemeLockingId, Resource.LaborCostScheme_ViewLockingName},
            {LaborWorkTypeLockingId, Resource.LaborWorkType_ViewLockingName},
            {TaxRateGroupListLockingId, Resource.TaxRateGroupList_ViewLockingName },
            {TaxRateTypeListLockingId, Resource.TaxRateTypeList_ViewLockingName },
            {PaymentTermsLockingId, Resource.PaymentTerms_ViewLockingName },
            {SalesDeliveryAreasLockingId, Resource.SalesDeliveryAreasList_ViewLockingName },
            {NumberingSystemListLockingId, Resource.NumberingSystemList_ViewLockingName},
            {MarkupRateGroupsLockingId, Resource.MarkupRateGroups_ViewLockingName },
            {DiscountRateGroupsLockingId, Resource.DiscountRateGroups_ViewLockingName },
            {MarkupRateTypesLockingId, Resource.MarkupRateTypes_ViewLockingName },
            {DiscountRateTypesLockingId, Resource.DiscountRateTypes_ViewLockingName },
            {UserDefinedFieldsLockingId, Resource.UserDefinedFields_ViewLockingName},
            {FacilitySettingsLockingId, Resource.FacilitySettings_ViewLockingName},
            {ConstantsListLockingId, Resource.ConstantsList_ViewLockingName},
            {ConfigureMatricesLockingId, Resource.ConfigureMatrices_ViewLockingName},
            {SecurityLockingId, Resource.Security_ViewLockingName},
            {ConfigureReportGroupsLockingId, Resource.ConfigureReportGroups_ViewLockingName},
            {MarkupDiscountRateTypesLockingId, Resource.MarkupDiscountRateTypes_ViewLockingName},
            {StandardItemListsLockingId, Resource.StandardItemLists_ViewLockingName},
            {FacilityImportTemplatesLockingId, Resource.FacilityImportTemplates_ViewLockingName},
            {ProductionSortConfigurationLockingId, Resource.ProductionSortConfiguration_ViewLockingName},
            {WorkStationsLockingId, Resource.WorkStations_ViewLockingName},
            {ConfigureAuditTrackingLockingId, Resource.ConfigureAuditTracking_ViewLockingName},
            {UserSettingsLockingId, Resource.UserSettings_ViewLockingName},
            {CompanyProfileLockingId, Resource.CompanyProfile_ViewLockingName},
            {ConfigureMethodsLockingId, Resource.ConfigureMethods_ViewLockingName},
            {ConfigureTriggersLockingId, Resource.ConfigureTriggers_ViewLockingName},
            {SortSchemesLockingId, Resource.SortSchemes_ViewLockingName},
            {ScheduledEventsLockingId, Resource.ScheduledEvents_ViewLockingName},
            {TripBuilderConfigLockingId, Resource.TripBuilderConfig_ViewLockingName},
            {AccumulationGroupsLockingId, Resource.AccumulationGroups_ViewLockingName },
            {DeliveryTemplateLockingId, Resource.DeliveryTemplate_ViewLockingName},
            {FacilityProjectTreeLockingId, Resource.FacilityProjectTree_ViewLockingName},
            {OrderTransactionStatusListLockingId, Resource.OrderTransactionStatusList_ViewLockingName},
            {CommunicationServicesLockingId, Resource.CommunicationServices_ViewLockingName}
        };

        /// <summary>
        /// Initializes the <see cref="AdminLockingInfo"/> class.
        /// </summary>
        /// <param name="viewLockingId">The view locking Id.</param>
        /// <exception cref="System.InvalidOperationException">Lock requested for invalid view locking Id.</exception>
        public AdminLockingInfo(Guid viewLockingId)
            : this(viewLockingId, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminLockingInfo"/> class.
        /// </summary>
        /// <param name="viewLockingId">The view locking Id.</param>
        /// <param name="organization">The organization to include in the display name of the view.</param>
        /// <exception cref="System.InvalidOperationException">Lock requested for invalid view locking Id.</exception>
        public AdminLockingInfo(Guid viewLockingId, IOrganization organization)
        {
            // Both fields are assigned before the lookup, so the throw below leaves a half-built
            // object that nobody can reach, since a failed constructor hands back no instance.
            _viewLockingId = viewLockingId;
            _organization = organization;

            // Only ids listed in _viewLockingNames can make a lock; any other Guid, including
            // Guid.Empty, throws here. A new view needs both a constant above and an entry in that
            // dictionary, or every lock request for it fails at construction time.
            if (!_viewLockingNames.TryGetValue(viewLockingId, out _viewLockingName))
            {
                // InvalidOperationException is used rather than ArgumentException, which matches
                // the exception documented on both constructors; callers that catch this type
                // depend on it staying the same.
                throw new InvalidOperationException("Lock requested for invalid view locking Id.");
            }
        }

        /// <summary>
        /// Gets the view locking identifier.
        /// </summary>
        /// <value>
        /// The view locking identifier.
        /// </value>
        public Guid ViewLockingId
        {
            // This returns the same id the instance was built with, and that id is always a key of
            // _viewLockingNames.
            get { return _viewLockingId; }
        }

        /// <summary>
        /// Gets the organization to include in the view's locking name.
        /// </summary>
        /// <value>
        /// The organization.
        /// </value>
        public IOrganization Organization
        {
            // This may be null when the single-argument constructor was used.
            get { return _organization; }
        }

        /// <summary>
        /// Gets the view locking name to show in the progress dialog.
        /// </summary>
        /// <value>
        /// The name of the view locking.
        /// </value>
        public string ViewLockingName
        {
            // The stored name is used in two ways. Without an organization it is returned as it
            // is. With one, it is treated as a composite format string and the organization's Name
            // fills placeholder {0}.
            get
            {
                // Include the organization name in the locking name if an organization was
                // specified.
                if (_organization == null)
                {
                    // No formatting happens on this path, so a resource text that holds "{0}" is
                    // shown with the placeholder still in it when no organization is given.
                    return _viewLockingName;
                }

                // If the resource text has no placeholder, the organization name is simply
                // dropped. If the text has a placeholder above {0}, or a stray brace,
                // string.Format throws FormatException here. For example, "Facility {0}" with Name
                // "North" gives "Facility North".
                return string.Format(_viewLockingName, _organization.Name);
            }
        }

        /// <summary>
        /// All three fields are readonly and set only in the constructor, so the id, organization
        /// and name stay fixed for the life of the instance.
        /// </summary>
        private readonly Guid _viewLockingId;
        private readonly IOrganization _organization;
        /// <summary>
        /// This field is filled by TryGetValue in the constructor. It is never null after
        /// construction succeeds unless the resource value itself is null.
        /// </summary>
        private readonly string _viewLockingName;
    }
}
