/*
 * Runs a named scheduled event for the management server. The constructor initializes the
 * management model, the headless reporting engine and an email synchronizer built on the shared
 * Unity container. RunScheduledEvent handles the email sync name directly. For any other name it
 * loads the stored events with that name and marks each as realized. It then either runs the
 * event's report for its facility and that facility's employees, or clears the configured tracking
 * point and user defined field values on the records the event's filter selects. Clearing first
 * turns the filter into SQL and collects the matching ids, then clears values on each id.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Fusion.AppServices;
using LormeNix.Fusion.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Unity;

namespace LormeNix.Management.Integration.Production
{
    using Metadata = LormeNix.Common.BusinessEntities.Metadata;

    /// <summary>
    /// Production Schedule Event Implementation
    /// </summary>
    public sealed class ScheduleEventAppAPI : BaseManagementAPI, IScheduleEventAppAPI
    {
        /// <summary>
        /// Headless reporting engine used by RunReport; it is initialized here and again before
        /// every report run.
        /// </summary>
        private ReportingHeadlessProcessingApi _reportingHeadlessProcessingApi;
        private readonly ExchangeEmailSynchronizer _exchangeEmailSynchronizer;

        public ScheduleEventAppAPI()
            : base(false) 
        {
            ManagementModelInitializerAPI.Instance.Initialize();
            _reportingHeadlessProcessingApi = new ReportingHeadlessProcessingApi();
            _reportingHeadlessProcessingApi.InitialiseHeadlessProcessing();

            // Registration comes before the synchronizer is built, so the container already maps
            // IConnectionBuilder when the UnitOfWorkFactory made from it is used.
            ApplicationModel.UnityContainer.RegisterType<IConnectionBuilder, PrimaryConnectionBuilder>();
            _exchangeEmailSynchronizer = new ExchangeEmailSynchronizer(ManagerBCMapper.Instance.GetManagerBC<ExchangeWebServiceSettingsManagerBC, ExchangeWebServiceSettings>(), new UnitOfWorkFactory(ApplicationModel.UnityContainer));
        }

        public void RunScheduledEvent(string scheduledEventName)
        {
            // The email sync name is matched case-insensitively, so "syncprojectemails" also runs
            // it; the call blocks until the asynchronous run ends and never reads stored scheduled
            // events.
            if (string.Equals("SyncProjectEmails", scheduledEventName, StringComparison.OrdinalIgnoreCase))
            {
                _exchangeEmailSynchronizer.Run().Wait();
                return;
            }

            List<ScheduledEvent> scheduleEventInfoList = GetScheduledEventInfo(scheduledEventName);
            // A null or empty result means no event is stored under the name, and the call does
            // nothing.
            if(scheduleEventInfoList != null && scheduleEventInfoList.Any())
            {
                // The first event's type decides the branch for the whole list, so every event in
                // it is handled as a report or as a clear; any other type runs nothing.
                EventType eventType = scheduleEventInfoList.First().EventType;

                ScheduledEventManagerBC scheduledEventManagerBc = ManagerBCMapper.Instance.GetManagerBC<ScheduledEventManagerBC, ScheduledEvent>();
                if (eventType == EventType.Report)
                {
                    foreach (ScheduledEvent scheduleEventInfo in scheduleEventInfoList)
                    {
                        // The event is realized before its report is attempted, so this step
                        // happens even when the report is then skipped.
                        scheduledEventManagerBc.RealizeScheduledEvent(scheduleEventInfo);

                        // A Run event with no facility is passed as an empty id, so its report is
                        // skipped and the remaining events in the list still run.
                        RunReport(scheduleEventInfo.ReportAction.OutputSchemesId, scheduleEventInfo.FacilitiesId.GetValueOrDefault());
                    }
                }
                else if(eventType == EventType.ClearValues)
                {
                    foreach (ScheduledEvent scheduleEventInfo in scheduleEventInfoList)
                    {
                        scheduledEventManagerBc.RealizeScheduledEvent(scheduleEventInfo);

                        ClearTrackingPoint(scheduleEventInfo);
                    }
                }
            }
        }

        private void ClearTrackingPoint(ScheduledEvent scheduledEvent)
        {
            // Matching owner ids are collected first, then values are cleared on them.
            ProcessTrackingPointAndUDF(GetFilteredBusinessObjectData(scheduledEvent), scheduledEvent); 
        }

        private void ProcessTrackingPointAndUDF(KeyValuePair<BusinessObjectType, List<long>> boTypeownerIds, ScheduledEvent scheduledEvent)
        {
            bool tpLogFlag = false; ;
            // Both the tracking point and the user defined field parts sit in one try block. An
            // exception ends the rest of this event's clearing and is logged only as an info
            // message, after which RunScheduledEvent moves on to the next event.
            try
            {
                // A null or empty tracking point definition id skips this part; the user defined
                // field part below is checked on its own.
                if (scheduledEvent.ClearAction.TrackingPointDefinitionId != null && scheduledEvent.ClearAction.TrackingPointDefinitionId != Guid.Empty)                
                {
                    TrackingPointManagerBC tpManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
                    foreach (TrackingPoint trackingpointEntity in tpManagerBC.GetTrackingPointsByConfigureTrackingPointId(boTypeownerIds.Value, boTypeownerIds.Key, scheduledEvent.ClearAction.TrackingPointDefinitionId.Value))
                    {
                        // Tracking points without a date are left alone; only dated ones are
                        // cleared.
                        if (trackingpointEntity.TrackingPointDate != null)
                        {
                            tpLogFlag &= tpManagerBC.ClearTrackingPoint(trackingpointEntity);
                        }
                    }
                }

                // Same null and empty check for the user defined field. For each owner, the order
                // transaction is looked up, and the value is cleared only when the out flag
                // istraissentToOrders from GetClonedOrderTransaction is false.
                if (scheduledEvent.ClearAction.UserDefinedFieldId != null && scheduledEvent.ClearAction.UserDefinedFieldId != Guid.Empty)
                {
                    foreach (long ownerid in boTypeownerIds.Value)
                    {
                        bool istraissentToOrders;
                        OrderTransactionManagerBC ot_manager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                        // The business object type is passed as its enum name, e.g. DeliveryGroup
                        // as "DeliveryGroup"; the returned Key and Value then identify the
                        // transaction for both GetClonedOrderTransaction and Get.
                        var ot_id = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(ownerid, boTypeownerIds.Key.ToString());
                        ot_manager.GetClonedOrderTransaction(ot_id.Value.Value, out istraissentToOrders, ot_id.Value.Key);
                        if (!istraissentToOrders)
                        {
                            var UDF_manager = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
                            var OwnerType = GetCorrespondingUDFOwnerType(boTypeownerIds.Key);
                            // The owner type comes from GetCorrespondingUDFOwnerType, so the
                            // lookup targets the same level the filter selected; e.g. a
                            // ProductionGroup owner id is looked up as StructureProductionGroup.
                            var UDF_entity = UDF_manager.GetUserDefinedValueByOwnerAndUserDefinedFieldId(ownerid, OwnerType, scheduledEvent.ClearAction.UserDefinedFieldId.Value);
                            UDF_entity.FieldValue = null;UDF_entity.ValueId = null;
                            UDF_manager.UpdateUserDefinedValue(UDF_entity);
                        } 
                        else
                        {
                            var OT = ot_manager.Get(ot_id.Value.Key, ot_id.Value.Value, false);
                            // Owners whose transaction has the flag set keep their value, and only
                            // this info log naming the job records it.
                            SuiteLogger.Instance.WriteInfo(String.Format("The UDF was not cleared for the job {0}", OT.NameWithReference));
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                SuiteLogger.Instance.WriteInfo(ex.Message);
            }
        }

        /// <summary>
        /// Must stay in step with GetBOMetaData. The three group levels map to their own owner
        /// types, and every other level falls back to OrderTransaction, which matches the order
        /// transaction metadata chosen there.
        /// </summary>
        private UserDefinedValueOwnerType GetCorrespondingUDFOwnerType(BusinessObjectType botype)
        {
            switch (botype)
            {
                case BusinessObjectType.DeliveryGroup: return UserDefinedValueOwnerType.StructureDeliveryGroup;
                case BusinessObjectType.ProductionGroup: return UserDefinedValueOwnerType.StructureProductionGroup;
                case BusinessObjectType.Structure: return UserDefinedValueOwnerType.Structure;
                default: return UserDefinedValueOwnerType.OrderTransaction;
            }
        }

        /// <summary>
        /// Turns the event's saved filter into SQL for the chosen level and returns that level with
        /// the ids of all matching rows; e.g. a DeliveryGroup level whose search returns IDs 10, 11
        /// and 12 yields (DeliveryGroup, [10, 11, 12]).
        /// </summary>
        private KeyValuePair<BusinessObjectType, List<long>> GetFilteredBusinessObjectData(ScheduledEvent scheduledEvent)
        {
            var ownerids = new List<long>();
            // Metadata is loaded before GetBOMetaData looks up the business object definitions.
            DataLoader.Instance.LoadMetadata();
            var TPManager = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            BusinessObjectMetadata boMetadata = GetBOMetaData(scheduledEvent.ClearAction.Level);
            ParseXmlOutParameters parseOutParams;
            string sqlParamsName;
            string sqlParamsValue;

            QueryPacket packet = MetadataParser.GetPacketFromXML(scheduledEvent.ClearAction.Filter, false);
            // Adding the level's unique identifier property to the query is what makes the search
            // return the ID column read below.
            packet.QueryProperties.Add(new QueryProperty(boMetadata.UniqueIdentifierProperty));
            string rawXML = packet.BuildXML(false);

            // The event's facility id goes in as the last argument so the search is limited by it;
            // the other flags and nulls are fixed for this search.
            string filterSql = MetadataParser.ParseXML(rawXML, boMetadata, true, out parseOutParams, out sqlParamsName,
                                                        out sqlParamsValue,false, null, false, false, false, null, false, null, null, null,scheduledEvent.FacilitiesId);


            foreach (DataRow dr in ((DataTable)TransactionManager.DefaultInstance.ExecuteCustomFunction(QueryBC.CustomFunction.ExecuteSearch, typeof(Query), new[] { filterSql })).Rows)
            {
                // The column check runs per row but depends only on the table, so a result without
                // an ID column gives an empty list and nothing is cleared.
                if (dr.Table.Columns.Contains("ID"))
                {
                    ownerids.Add(dr.Field<long>("ID"));
                }
            }
            return new KeyValuePair<BusinessObjectType, List<long>>(scheduledEvent.ClearAction.Level,ownerids);
        }

        /// <summary>
        /// Any level other than the three group levels resolves to the order transaction metadata.
        /// </summary>
        private BusinessObjectMetadata GetBOMetaData(BusinessObjectType botype)
        {
            switch (botype)
            {
                case BusinessObjectType.Structure: return Metadata.Instance.Lookup(Metadata.BusinessObjectStructure) as BusinessObjectMetadata;
                case BusinessObjectType.DeliveryGroup: return Metadata.Instance.Lookup(Metadata.BusinessObjectDeliveryGroup) as BusinessObjectMetadata;
                case BusinessObjectType.ProductionGroup: return Metadata.Instance.Lookup(Metadata.BusinessObjectProductionGroup) as BusinessObjectMetadata;
                default: return Metadata.Instance.Lookup(Metadata.BusinessObjectOrderTransaction) as BusinessObjectMetadata;
            }
        }

        /// <summary>
        /// Gets the scheduled events that matches the given scheduled event name.
        /// </summary>
        /// <param name="scheduledEventName">The scheduled event name.</param>
        /// <returns>List of scheduled events that matches the given scheduled event name.</returns>
        private List<ScheduledEvent> GetScheduledEventInfo(String scheduledEventName)
        {
            // The custom function result is cast to a list; RunScheduledEvent treats a null and an
            // empty list the same way.
            return (List<ScheduledEvent>)TransactionManager.DefaultInstance.ExecuteCustomFunction(Administration.BusinessLogic.BusinessOrganizationConfiguration.ScheduledEventBC.CustomFunction.GetScheduledEventByName, typeof(ScheduledEvent), scheduledEventName);
        }

        private void RunReport(Guid schemeId, Guid facilitiesId)
        {
            Guid processRequestId;
            string status;

            if (facilitiesId == Guid.Empty) return;
            // One employee data context part is built per employee of the facility. For example, a
            // facility with two employees gives the facility part plus two employee parts; with no
            // employees the report still runs with only the facility part.
            var employeeIds = GetEmployeeIdsForFacility(facilitiesId);
            var facilitiesDataContextPart = ReportingContextHelper.CreateManagementDataContextPart(DataContextType.Facility, facilitiesId.ToString());

            var dataContextParts = new List<DataContextPart>();

            foreach (var employeeId in employeeIds)
            {
                var employeeDataContextPart = ReportingContextHelper.CreateManagementDataContextPart(DataContextType.Employee, employeeId.ToString());
                dataContextParts.Add(employeeDataContextPart);
            }

            // Headless processing is initialized again before every run, in addition to the
            // constructor call.
            _reportingHeadlessProcessingApi.InitialiseHeadlessProcessing();

            // ProcessHeadless returns the request id that the status query below uses.
            _reportingHeadlessProcessingApi.ProcessHeadless(schemeId, facilitiesDataContextPart, dataContextParts, out processRequestId, out status);
            
            // Waits a fixed second and then queries the request status once; RunReport does not
            // wait for the request to finish.
            System.Threading.Thread.Sleep(1000);
            
            _reportingHeadlessProcessingApi.GetRequestStatus(processRequestId, out status);
        }

        private List<Guid> GetEmployeeIdsForFacility(Guid facilitiesId)
        {
            return (List<Guid>)TransactionManager.DefaultInstance.ExecuteCustomFunction(ScheduledEventBC.CustomFunction.GetEmployeeIdsForFacility, typeof(ScheduledEvent), facilitiesId);
        }
    }
}
