using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Unity;
using TrackingPoint = LormeNix.ProjectManagement.BusinessEntities.TrackingPoints.TrackingPoint;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// The two updates of IManagementJobIntegrationAPI that no file of the part held, written from
    /// the helpers the other partial files keep for them: an owner's tracking point set from the
    /// upload (CheckTrackingPointDataForOwner, TrackingPointLevelToBusinessObjectType) and values
    /// of user-defined fields set with their history (GetFacilityIdFromUDV,
    /// UserDefinedFieldLevelToBusinessObjectType, the user-defined value setter).
    /// </summary>
    public sealed partial class ManagementJobIntegrationAPI
    {
        /// <summary>
        /// Sets the tracking point of the configuration named on the owner (an order transaction or
        /// a structure, by database id): its date (with the dependent tracking points), its text
        /// entry where one is given, then stores it through the tracking point updater the
        /// integration registers. The results hold the errors; none is success.
        /// </summary>
        public IEnumerable<Result> UpdateTrackingPoint(TrackingPointData trackingPointData)
        {
            ResultHelper.WriteSuiteLoggerInfo(trackingPointData);

            if (!IsLoginSuccessful())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            if (trackingPointData == null)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                    nameof(UpdateTrackingPoint), nameof(trackingPointData)));
            }

            Result ownerError = CheckTrackingPointDataForOwner(trackingPointData.OwnerType, trackingPointData.OwnerId);
            if (ownerError != null)
            {
                return new List<Result> { ownerError };
            }

            ITrackableEntity owner = GetTrackableOwner(trackingPointData.OwnerType, trackingPointData.OwnerId);
            TrackingPoint trackingPoint = owner?.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == trackingPointData.TrackingPointConfigurationId);
            TrackingPointDefinition definition = trackingPoint == null
                ? null
                : ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().Get(trackingPointData.TrackingPointConfigurationId);
            if (trackingPoint == null || definition == null)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                    nameof(UpdateTrackingPoint), "TrackingPointData", "TrackingPointConfigurationId",
                    trackingPointData.TrackingPointConfigurationId));
            }

            IUnityContainer container = ApplicationModel.UnityContainer;
            var updater = container.Resolve<ITrackingPointUpdater>();
            ITrackingPointAssociateNameResolver associateNameResolver = container.IsRegistered<ITrackingPointAssociateNameResolver>()
                ? container.Resolve<ITrackingPointAssociateNameResolver>()
                : null;
            Guid? personnelId = trackingPointData.ServiceUserId != Guid.Empty ? trackingPointData.ServiceUserId : (Guid?)null;

            updater.SetTrackingPointDate(definition, trackingPoint, owner, associateNameResolver, trackingPointData.DateTime, true, personnelId, true, true);
            if (trackingPointData.TextEntry != null)
            {
                updater.SetTrackingPointTextEntry(trackingPoint, owner, associateNameResolver, trackingPointData.TextEntry);
            }

            updater.UpdateTrackingPoint(trackingPoint, owner, associateNameResolver, null, true, true, true);
            return new List<Result>();
        }

        /// <summary>
        /// Sets each value (by its database id) from the upload and stores it with a history
        /// record of the change: the owner's facility, the owner's level, the field, the old and
        /// new value, the audit text as its reason and the audit user (else the logged-in user).
        /// A value that is unknown or that its field refuses gives an error result and the others
        /// are still set.
        /// </summary>
        public IEnumerable<Result> UpdateUserDefinedValues(IEnumerable<UserDefinedValueData> userDefinedValues)
        {
            if (userDefinedValues != null)
            {
                foreach (UserDefinedValueData userDefinedValue in userDefinedValues)
                {
                    ResultHelper.WriteSuiteLoggerInfo(userDefinedValue);
                }
            }

            if (!IsLoginSuccessful())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }

            if (userDefinedValues == null || !userDefinedValues.Any())
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField,
                    nameof(UpdateUserDefinedValues), nameof(userDefinedValues)));
            }

            var results = new List<Result>();
            var manager = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
            List<UserDefinedValue> storedValues = manager.GetUserDefinedValuesByIds(userDefinedValues.Select(v => v.UDVId)).ToList();

            foreach (UserDefinedValueData udvData in userDefinedValues)
            {
                UserDefinedValue udv = storedValues.FirstOrDefault(v => v.DatabaseId == udvData.UDVId);
                if (udv == null || udv.UserDefinedField == null)
                {
                    results.Add(ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(UpdateUserDefinedValues), nameof(UserDefinedValueData), nameof(UserDefinedValueData.UDVId), udvData.UDVId)));
                    continue;
                }

                string oldValue = udv.ValueId.HasValue ? ResolveUDFAssociateName(udv.ValueId.Value) : udv.FieldValue;
                BusinessObjectType? ownerLevel = UserDefinedFieldLevelToBusinessObjectType(udv.UserDefinedField);
                var historyRecord = new HistoryRecord
                {
                    ChangedEntityDbId = udv.DatabaseId ?? 0,
                    OwnerType = ownerLevel.HasValue ? (byte?)ownerLevel.Value : null,
                    FacilityId = GetFacilityIdFromUDV(udv),
                    Description = udv.UserDefinedField.FieldName,
                    EventTime = DateTime.Now,
                    OldValue = string.IsNullOrEmpty(oldValue) ? udv.FieldValue : oldValue,
                    Reason = udvData.AuditText,
                    UserName = udvData.AuditUserId.HasValue ? GetCurrentUserName(udvData.AuditUserId.Value) : Environment.UserName,
                };

                // The setter checks the value against its field and, where it fits, stores it with the record.
                if (!_userDefinedValueSetter.SetUserDefinedValue(udv, udvData, historyRecord))
                {
                    results.Add(ResultHelper.CreateErrorMessage(string.Format(Resource.CreateJobPrototype_Error_InvalidValue,
                        nameof(UpdateUserDefinedValues), udv.UserDefinedField.FieldName, nameof(UserDefinedValueData.Value), udvData.Value)));
                    continue;
                }

                historyRecord.NewValue = udv.ValueId.HasValue ? ResolveUDFAssociateName(udv.ValueId.Value) : udv.FieldValue;
            }

            return results;
        }

        /// <summary>
        /// The owner of the tracking points at that level: the order transaction or the structure
        /// with that database id; null where there is none.
        /// </summary>
        private ITrackableEntity GetTrackableOwner(TrackingPointLevel trackingPointLevel, long ownerDbId)
        {
            switch (trackingPointLevel)
            {
                case TrackingPointLevel.OrderTransaction:
                    KeyValuePair<Guid, long>? keyPair = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(ownerDbId, typeof(OrderTransaction).Name);
                    return keyPair == null
                        ? null
                        : ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(keyPair.Value.Key, keyPair.Value.Value, false);
                case TrackingPointLevel.Structure:
                    Guid? structureId = _structureManagerBC.GetStructureIdFromDbId(ownerDbId);
                    return structureId.HasValue ? _structureManagerBC.Get(structureId.Value, ownerDbId) : null;
                default:
                    return null;
            }
        }
    }
}
