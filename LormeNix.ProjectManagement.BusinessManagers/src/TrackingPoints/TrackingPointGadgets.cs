using System;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Gadgets;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The messenger of the gadgets' bulk edits of tracking points (many rows at once): as in jobs
    /// without a user, nothing is shown for each point.
    /// </summary>
    public class BulkTrackingPointMessenger : TrackingPointMessenger
    {
        public BulkTrackingPointMessenger(ITrackingPointManagerBC trackingPointManagerBC) : base(trackingPointManagerBC)
        {
        }
    }

    /// <summary>
    /// The tracking point cells (of the tracking points and the flattened tracking points, and the
    /// dynamic tracking point columns): editable with the update privilege on the tracking points.
    /// </summary>
    public class GadgetTrackingPointPermission : GadgetBusinessObjectPermission
    {
        private readonly ITrackingPointDynamicDataProvider _dynamicDataProvider;

        [Unity.InjectionConstructor]
        public GadgetTrackingPointPermission()
            : this(new TrackingPointDynamicDataProvider())
        {
        }

        /// <summary>
        /// With the provider that gives a tracking point column's dynamic data (its definition and
        /// whether it is read-only).
        /// </summary>
        public GadgetTrackingPointPermission(ITrackingPointDynamicDataProvider dynamicDataProvider)
            : base(new[] { Metadata.BusinessObjectTrackingPoint, Metadata.FlattenedTrackingPoint }, ProjectManagementPermission.ManageTrackingPoints)
        {
            _dynamicDataProvider = dynamicDataProvider ?? throw new ArgumentNullException(nameof(dynamicDataProvider));
        }

        /// <summary>
        /// The permission of a tracking point column, whatever its row: none where the column's
        /// tracking point is shown read-only, or where its definition is secured and the user has
        /// no edit privilege on it; else the update privilege on the tracking points decides.
        /// </summary>
        public BusinessObjectPermission CanEditColumn(EditBusinessObjectRequest request)
        {
            var permission = base.CanEdit(request);
            if (permission == BusinessObjectPermission.None || !Concerns(request.Property))
            {
                return permission;
            }

            var dynamicData = _dynamicDataProvider.GetTrackingPointDynamicData(request.Property);
            if (dynamicData != null && dynamicData.IsReadOnly)
            {
                return BusinessObjectPermission.None;
            }

            var definition = GetDefinition(dynamicData != null ? dynamicData.DynamicId : request.Property.DynamicId);
            if (definition != null && definition.IsSecure)
            {
                Guid userId = request.UserId ?? LormeNix.Infrastructure.LogonComponent.LogonAPI.Instance.CurrentlyLoggedInUserId;
                var privileges = LormeNix.Infrastructure.SecurityFramework.ManagerBC.SecurityAPI.Instance.GetUserPrivilegesForEntities(userId, new[] { definition.Id }, typeof(TrackingPointDefinition).Name);
                if (!privileges.TryGetValue(definition.Id, out var privilege) || !privilege.CanEdit())
                {
                    return BusinessObjectPermission.None;
                }
            }

            return permission;
        }

        /// <summary>
        /// The permission of a tracking point cell of one business object: the column's, and where
        /// the definition is secured and the request names a facility, the dynamic permission on the
        /// definition at that facility must give Modify.
        /// </summary>
        public override BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            var permission = CanEditColumn(request);
            if (permission == BusinessObjectPermission.None || request.FacilityId == Guid.Empty || !Concerns(request.Property))
            {
                return permission;
            }

            var definition = GetDefinition(_dynamicDataProvider.GetTrackingPointDynamicData(request.Property)?.DynamicId ?? request.Property.DynamicId);
            return definition == null || ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().UserHasPermissionForTrackingPoint(definition, request.FacilityId)
                ? permission
                : BusinessObjectPermission.None;
        }

        /// <summary>
        /// The tracking point definition whose id a column's dynamic id holds; null where it holds none.
        /// </summary>
        private static TrackingPointDefinition GetDefinition(string dynamicId)
        {
            return Guid.TryParse(dynamicId, out Guid id)
                ? ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().Get(id)
                : null;
        }

        protected override bool Concerns(BusinessPropertyMetadata property)
        {
            return base.Concerns(property) || property.DynamicDataBusinessObjectType == CommonBusinessObjectType.TrackingPoint;
        }
    }

    /// <summary>
    /// The choices of a tracking point's selection: the active items, in their order, of the
    /// selection list category that the column's tracking point definition names, with a blank
    /// first item for no choice (as the tracking tab offers them). A table with Id and Value columns;
    /// null where the column names no definition or the definition no category.
    /// </summary>
    public class TrackingPointLookupValuesProvider : IEditableBusinessPropertyLookupValuesProvider, IBusinessPropertyLookupValuesProvider
    {
        private readonly ITrackingPointDynamicDataProvider _dynamicDataProvider;

        public TrackingPointLookupValuesProvider()
            : this(new TrackingPointDynamicDataProvider())
        {
        }

        public TrackingPointLookupValuesProvider(ITrackingPointDynamicDataProvider dynamicDataProvider)
        {
            _dynamicDataProvider = dynamicDataProvider ?? throw new ArgumentNullException(nameof(dynamicDataProvider));
        }

        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                return null;
            }

            var dynamicData = _dynamicDataProvider.GetTrackingPointDynamicData(property);
            string dynamicId = dynamicData != null ? dynamicData.DynamicId : property.DynamicId;
            return GetSelectionValues(dynamicId);
        }

        /// <summary>
        /// The selection choices of the definition whose id the dynamic id holds.
        /// </summary>
        internal static DataTable GetSelectionValues(string definitionId)
        {
            if (!Guid.TryParse(definitionId, out Guid id))
            {
                return null;
            }

            TrackingPointDefinition definition = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().Get(id);
            if (definition == null || !definition.SelectionListCategoryId.HasValue)
            {
                return null;
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            table.Rows.Add(Guid.Empty, string.Empty);
            foreach (var item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(definition.SelectionListCategoryId.Value, true).OrderBy(item => item.ItemOrder))
            {
                table.Rows.Add(item.Id, item.Value);
            }

            return table;
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints
{
    /// <summary>
    /// The choices of a flattened tracking point's selection: a flattened row holds one tracking
    /// point of one definition, so the choices are those of the definition the column names (its
    /// dynamic id), as for the tracking point columns.
    /// </summary>
    public class FlattenedTrackingPointLookUpValuesProvider : IEditableBusinessPropertyLookupValuesProvider, IBusinessPropertyLookupValuesProvider
    {
        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            return property == null ? null : TrackingPointLookupValuesProvider.GetSelectionValues(property.DynamicId);
        }
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point gadgets' service, as the projects gadget configurator registers it with
    /// the bulk messenger, the reporting selection API and the reporting context builder. No file
    /// resolves it or reads a member of it yet, so the contract declares none.
    /// </summary>
    public interface ITrackingPointGadgetService
    {
    }

    public class TrackingPointGadgetService : ITrackingPointGadgetService
    {
        private readonly TrackingPointMessenger _trackingPointMessenger;
        private readonly LormeNix.Reporting.UI.SelectionAPI.ReportingSelectionApi _reportingSelectionApi;
        private readonly ReportingContextBuilder _reportingContextBuilder;

        public TrackingPointGadgetService(TrackingPointMessenger trackingPointMessenger, LormeNix.Reporting.UI.SelectionAPI.ReportingSelectionApi reportingSelectionApi,
            ReportingContextBuilder reportingContextBuilder)
        {
            _trackingPointMessenger = trackingPointMessenger;
            _reportingSelectionApi = reportingSelectionApi;
            _reportingContextBuilder = reportingContextBuilder;
        }
    }
}
