using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Trips;

namespace LormeNix.ProjectManagement.DataAccess.Trips
{
    /// <summary>
    /// Trip DAC
    /// </summary>
    public sealed class TripDAC : RootEntitySPDAC<Trip>
    {
        #region - Columns Defintions -
        /// <summary>
        /// The code uses two id columns. TripsId is the Guid identity read into Trip.Id and matched
        /// against the in-memory trips, while Trips_Id is the Int64 database key passed to the get,
        /// update and delete procedures.
        /// </summary>
        private const string IdColumn = "TripsId";
        private const string DatabaseIdColumn = "Trips_Id";
        private const string FacilitiesIdColumn = "FacilitiesId";
        private const string PersonnelIdColumn = "PersonnelId";
        private const string DeliveryDateColumn = "DeliveryDate";
        private const string ReferenceNumberColumn = "ReferenceNumber";
        private const string TruckIdColumn = "Truck_Id";
        private const string TrailerIdColumn = "Trailer_Id";
        private const string RecordVersionColumn = "RecordVersion";
        private const string ScheduledPriorityColumn = "ScheduledPriority";
        private const string ConfigureCalendarsIdColumn = "ConfigureCalendarsId";
        private const string IsCompletedColumn = "IsCompleted";
        private const string TotalItemWeightColumn = "TotalItemWeight";
        private const string MaxAlternateHeightColumn = "MaxAlternateHeight";
        private const string TotalContractPriceColumn = "TotalContractPrice";
        #endregion

        #region - Stored Procedures -
        private const string InsertTripsStoredProcedure = "[LormeNix].[Insert_Trips]";
        private const string DeleteTripStoredProcedure = "[LormeNix].[Del_Trips]";
        private const string UpdateTripsStoredProcedure = "[LormeNix].[Update_Trips]";
        private const string GetAllTripsStoredProcedure = "[LormeNix].[Get_TripsByFacilityId]";
        private const string GetTripByIdStoredProcedure = "[LormeNix].[Get_Trips]";
        private const string GetTripsByScheduledEntitiesIds = "[LormeNix].[Get_TripsByCalendarUnitsId]";
        private const string GetTripsByTimePeriodStoredProcedure = "[LormeNix].[Get_TripsByTimePeriod]";
        private const string UpdateScheduledPriorityStoredProcedure = "[LormeNix].[Update_TripsScheduledPriority]";
        private const string UpdateDeliveryDateStoredProcedure = "[LormeNix].[Update_TripsDeliveryDate]";
        private const string GetTripDetailsByTrackingPointStoredProcedure = "[LormeNix].[Get_TripDetailsByTrackingPoint]";
        private const string UpdateGroupLevelTripRollupValuesStoredProcedure = "[LormeNix].[Update_TripRollupValuesForGroupLevel]";
        private const string UpdateItemLevelTripRollupValuesStoredProcedure = "[LormeNix].[Update_TripRollupValuesForItemLevel]";
        private const string UpdateOTLevelTripRollupValuesStoredProcedure = "[LormeNix].[Update_TripRollupValuesForOTLevel]";
        private const string UpdateStructureLevelTripRollupValuesStoredProcedure = "[LormeNix].[Update_TripRollupValuesForStructureLevel]";

        #endregion

        #region - Overrides -
        /// <summary>
        /// Get the Update Stored Procedure.
        /// </summary>
        /// <returns>The string value of the Update Stored Procedure.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateTripsStoredProcedure;
        }

        /// <summary>
        /// Get the insert statement.
        /// </summary>
        /// <returns>the insert statement.</returns>
        protected override string GetInsertStatement()
        {
            return InsertTripsStoredProcedure;
        }

        /// <summary>
        /// Get the insert enity based upon the entity.
        /// </summary>
        /// <param name="entity">the trip entity.</param>
        /// <returns>the insert statement.</returns>
        protected override string GetInsertStatement(Trip entity)
        {
            return InsertTripsStoredProcedure;
        }

        /// <summary>
        /// Get the delete entity based upon the entity.
        /// </summary>
        /// <param name="entity">the trip entity.</param>
        /// <returns>the delete statement.</returns>
        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteTripStoredProcedure;
        }

        /// <summary>
        /// Creates an instance of the Trip dto from the database.
        /// </summary>
        /// <param name="dataReader">The TypedDataReader.</param>
        /// <returns>an instance of Trip dto</returns>
        protected override Trip CreateEntity(TypedDataReader dataReader)
        {
            // The argument order must match the Trip constructor. Truck id is read as non-null
            // Int64, while trailer id, height, price and weight are read as nullable, so a null
            // truck id in a row would fail here.
            return new Trip(
                dataReader.GetGuid(IdColumn),
                dataReader.GetInt64(DatabaseIdColumn),
                dataReader.GetGuid(FacilitiesIdColumn),
                dataReader.GetGuid(PersonnelIdColumn),
                dataReader.GetDateTime(DeliveryDateColumn),
                dataReader.GetString(ReferenceNumberColumn),
                dataReader.GetInt32(ScheduledPriorityColumn),
                dataReader.GetGuid(ConfigureCalendarsIdColumn),
                dataReader.GetEnum<BusinessObjectType>("SchedulingLevel"),
                dataReader.GetTimeStamp(RecordVersionColumn),
                dataReader.GetInt64("Trucks_Vehicles_Id"),
                dataReader.GetBoolean(IsCompletedColumn),
                dataReader.GetNullableInt64("Trailers_Vehicles_Id"),
                dataReader.GetNullableFloat(MaxAlternateHeightColumn),
                dataReader.GetNullableDecimal(TotalContractPriceColumn),
                dataReader.GetNullableFloat(TotalItemWeightColumn));
        }

        /// <summary>
        /// Fills the stored procedure parameters.
        /// </summary>
        /// <param name="db">The attribute database.</param>
        /// <param name="dbCommand">The attribute command.</param>
        /// <param name="databaseId">The attribute databaseId.</param>
        /// <param name="timeStamp">The attribute timestamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // RecordVersion goes with the key so the procedure can check it against the stored row
            // version before deleting.
            DACHelper.AddCommandParameter(dbCommand, "@Trips_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Fills the update command parameters for an instance of dto Trip.
        /// </summary>
        /// <param name="db">an instance of database</param>
        /// <param name="dbCommand">an instance of DbCommand</param>
        /// <param name="entity">an instance of dto Trip</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Trip entity)
        {
            // Common fields are added first. Update then adds the key and RecordVersion, but not
            // the Guid, calendar or facility, so those values are set only on insert.
            FillCommonInsertAndUpdateCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@Trips_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Gets an entity query statement using stored procedure Get_Trips
        /// </summary>
        /// <returns>A string value.</returns>
        protected override string GetEntityQueryStatement()
        {
            return GetTripByIdStoredProcedure;
        }

        /// <summary>
        /// Gets id column name.
        /// </summary>
        /// <returns>A string value.</returns>
        protected override string GetIdColumnName()
        {
            return IdColumn;
        }

        /// <summary>
        /// Fills the entity query parameters.
        /// </summary>
        /// <param name="db">The attribute db.</param>
        /// <param name="dbCommand">The attribute dbCommand.</param>
        /// <param name="databaseId">The attribute id.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Trips_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// Fills the insert parameters.
        /// </summary>
        /// <param name="db">The attribute database.</param>
        /// <param name="dbCommand">The attribute DbCommand.</param>
        /// <param name="entity">The attributr entity.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Trip entity)
        {
            FillCommonInsertAndUpdateCommandParams(ref db, ref dbCommand, entity);
            // Only insert sends the Guid, calendar and facility ids, so these stay fixed after the
            // trip is created.
            DACHelper.AddCommandParameter(dbCommand, "@TripsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, entity.CalendarId);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
        }

        /// <summary>
        /// Fills the parent ids query parameters.
        /// </summary>
        /// <param name="database">The attribute database.</param>
        /// <param name="command">The attribute command.</param>
        /// <param name="parentType">The attribute parent type.</param>
        /// <param name="parentId">The attribute parent id.</param>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type parentType, Guid parentId)
        {
            // Only a Facility parent adds a parameter. For any other parent type the command gets
            // no filter parameter, while GetAllItemsStatement still returns the facility
            // procedure.
            if (parentType == typeof(Facility))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesID", DbType.Guid, parentId);
            }
        }

        /// <summary>
        /// Returns the stored procedure name to fetch all items based on the parent type passed.
        /// </summary>
        /// <param name="parentType">The attribute parentType.</param>
        /// <returns>A string value.</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            return GetAllTripsStoredProcedure;
        }
        #endregion

        #region - Miscellaneous methods -
        /// <summary>
        /// Retrieves all trips for given facility, calendar id and given dates
        /// </summary>
        /// <param name="facilityId">The attribute facilityId.</param>
        /// <param name="calendarId">The attribute calendarId.</param>
        /// <param name="startDate">The attribute startDate.</param>
        /// <param name="endDate">The attribute endDate</param>
        /// <returns>IList instance.</returns>
        public IList<Trip> GetTripsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate)
        {
            IList<Trip> entities = new List<Trip>();
            try
            {
                Database mDatabase = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(mDatabase, GetTripsByTimePeriodStoredProcedure, true, 1))
                {
                    DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(command, "@ConfigureCalendarsId", DbType.Guid, calendarId);
                    DACHelper.AddCommandParameter(command, "@StartDate", DbType.DateTime, startDate);
                    DACHelper.AddCommandParameter(command, "@EndDate", DbType.DateTime, endDate);

                    // Every row returned by the period procedure becomes a Trip. Filtering by
                    // facility, calendar and date range happens in the procedure.
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(mDatabase, command), false))
                    {
                        while (dataReader.Read())
                        {
                            entities.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return entities;
        }

        /// <summary>
        /// Retrieves Trips for a given list of scheduled units id
        /// </summary>
        /// <param name="scheduledEntitiesIds">The attribute scheduledEntitesIds.</param>
        /// <returns>IList instance.</returns>
        public IList<Trip> GetTripsByScheduledEntitiesId(List<long> scheduledEntitiesIds)
        {
            IList<Trip> trips = new List<Trip>();

            try
            {
                // Each scheduled unit id is run as its own call on a fresh command, so n ids cost
                // n round trips. An empty list returns an empty result without touching the
                // database.
                foreach (var scheduledEntitiesId in scheduledEntitiesIds)
                {
                    Database database = CreateDatabase();
                    using (DbCommand command = DACHelper.CreateCommand(database, GetTripsByScheduledEntitiesIds, true, 1))
                    {
                        DACHelper.AddCommandParameter(command, "@CalendarUnits_Id", DbType.Int64, scheduledEntitiesId);

                        using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, command), false))
                        {
                            while (dataReader.Read())
                            {
                                Trip trip = CreateEntity(dataReader);
                                // A trip tied to several of the given units comes back once per
                                // unit, so it is kept only on its first occurrence by Id. For
                                // example, ids {5, 7} both returning trip A yield one A. This
                                // check scans the list each time, so the cost is quadratic in the
                                // number of trips.
                                if (!trips.Any(t => t.Id == trip.Id))
                                {
                                    trips.Add(trip);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return trips;
        }

        /// <summary>
        /// update delivery dates for a given list of trips
        /// </summary>
        /// <param name="trips">The list of trip to update.</param>
        /// <param name="deliveryDate">The delivery date to update.</param>
        public void UpdateDeliveryDate(IEnumerable<Trip> trips, DateTime deliveryDate)
        {
            try
            {
                Database mDatabase = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(mDatabase, UpdateDeliveryDateStoredProcedure, true, 1))
                {
                    // Passing false keeps the existing priorities unchanged. The table only
                    // carries the trips' database ids and current priorities to the procedure.
                    using (DataTable tvpScheduledPriorities = CreateScheduledPrioritiesDataTable(trips, false))
                    {
                        DACHelper.AddCommandParameter(command, "@DeliveryDate", DbType.DateTime, deliveryDate);
                        // The table is sent as a table-valued parameter, so its two columns, the
                        // id and then the priority, must match the table type the procedure
                        // expects.
                        var param = new SqlParameter("@tvpScheduledPriorities", tvpScheduledPriorities)
                        {
                            SqlDbType = SqlDbType.Structured
                        };
                        command.Parameters.Add(param);

                        using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(mDatabase, command), false))
                        {
                            while (dataReader.Read())
                            {
                                // Returned rows are matched back to the caller's trips by Guid.
                                // The new date is set in memory only for trips the procedure
                                // returns.
                                Trip trip = trips.FirstOrDefault(e => e.Id == dataReader.GetGuid(IdColumn));
                                SqlBinary timeStamp = dataReader.GetTimeStamp(RecordVersionColumn);
                                trip.ScheduledDate = deliveryDate;
                                // A null RecordVersion leaves the old timestamp in place. A
                                // returned non-null version must be stored so the next update or
                                // delete passes the concurrency check.
                                if (!timeStamp.IsNull)
                                {
                                    trip.TimeStamp = timeStamp;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// update priorities for a given list of trips
        /// </summary>
        /// <param name="trips">The list of trips to update.</param>
        public void UpdatePriority(IEnumerable<Trip> trips)
        {
            try
            {
                Database mDatabase = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(mDatabase, UpdateScheduledPriorityStoredProcedure, true, 1))
                {
                    // Passing true renumbers the trips 0, 1, 2 and so on in their current priority
                    // order, changing the Trip objects before anything is sent. For example,
                    // priorities 5, 2, 9 become 1, 0, 2. The new values stay in memory even if the
                    // call then fails.
                    using (DataTable tvpScheduledPriorities = CreateScheduledPrioritiesDataTable(trips, true))
                    {
                        var param = new SqlParameter("@tvpScheduledPriorities", tvpScheduledPriorities)
                        {
                            SqlDbType = SqlDbType.Structured
                        };
                        command.Parameters.Add(param);

                        using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(mDatabase, command), false))
                        {
                            while (dataReader.Read())
                            {
                                // FirstOrDefault relies on the procedure returning only ids taken
                                // from the input table.
                                Trip trip = trips.FirstOrDefault(e => e.Id == dataReader.GetGuid(IdColumn));
                                SqlBinary timeStamp = dataReader.GetTimeStamp(RecordVersionColumn);
                                if (!timeStamp.IsNull)
                                {
                                    trip.TimeStamp = timeStamp;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Retrieves Tracking point date details from the trip and calendar points
        /// </summary>
        /// <param name="trackingPointId">The Tracking Point Id.</param>
        /// <param name="trackingPointDate">The Date for which the tracking details is to be retrieved.</param>
        /// <returns>List of Tracking point trip and calendar details.</returns>
        public List<TrackingPointTripAndCalendarDetails> GetTrackingPointTripAndCalendarDetails(Guid trackingPointId, DateTime trackingPointDate)
        {
            // Unlike the other methods, this one does not route exceptions through
            // ExceptionHelper. Errors pass straight to the caller.
            List<TrackingPointTripAndCalendarDetails> trackingPointTripAndCalendarDetails = new List<TrackingPointTripAndCalendarDetails>();

            Database database = CreateDatabase();
            using (DbCommand command = DACHelper.CreateCommand(database, GetTripDetailsByTrackingPointStoredProcedure, true, 1))
            {
                DACHelper.AddCommandParameter(command, "@ConfigureTrackingPointsId", DbType.Guid, trackingPointId);
                // Only the date part is sent, so any time of day in trackingPointDate is ignored
                // and the whole day is matched.
                DACHelper.AddCommandParameter(command, "@TrackingPointDate", DbType.Date, trackingPointDate.Date);
                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, command), false))
                {
                    while (dataReader.Read())
                    {
                        var trackingPointTripAndCalendarDetail = new TrackingPointTripAndCalendarDetails(dataReader.GetString(ReferenceNumberColumn), dataReader.GetDateTime(DeliveryDateColumn), dataReader.GetString("CalendarName"));
                        trackingPointTripAndCalendarDetails.Add(trackingPointTripAndCalendarDetail);
                    }
                }
            }

            return trackingPointTripAndCalendarDetails;
        }

        /// <summary>
        /// update trip rollup values based on lowest level going to for the given business object type
        /// </summary>
        /// <param name="trips">selected trips to update</param>
        /// <param name="schedulingLevel">Scheduling level type to determine the roll up for which lowest object to go through</param>
        public void UpdateGroupLevelTripRollupValues(List<Trip> trips, BusinessObjectType schedulingLevel)
        {
            try
            {
                Database mDatabase = CreateDatabase();
                // The procedure is chosen from the scheduling level before the command is built.
                // An unsupported level throws ArgumentOutOfRangeException here, before any
                // database work.
                using (DbCommand command = DACHelper.CreateCommand(mDatabase, GetUpdateTripRollupValuesStoredProcedure(schedulingLevel), true, 1))
                {
                    // Trips are passed by database id, so every trip must already be saved. A null
                    // DatabaseId throws from .Value.
                    using (DataTable tvpGUID = DACHelper.CreateDataTableForIdList<long>(trips.Select(t => t.DatabaseId.Value), "ID"))
                    {
                        var param = new SqlParameter("@tvpId", tvpGUID) { SqlDbType = SqlDbType.Structured };
                        command.Parameters.Add(param);

                        // StructureDeliveryGroup and Project share the group-level procedure,
                        // which tells them apart by groupType: 1 for a structure delivery group, 4
                        // for a project. The other levels have their own procedures and take no
                        // groupType.
                        if (schedulingLevel == BusinessObjectType.StructureDeliveryGroup || schedulingLevel == BusinessObjectType.Project)
                        {
                            DACHelper.AddCommandParameter(command, "@groupType", DbType.Byte, (byte)(schedulingLevel == BusinessObjectType.StructureDeliveryGroup ? 1 : 4));
                        }

                        using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(mDatabase, command), false))
                        {
                            while (dataReader.Read())
                            {
                                var trip = trips.FirstOrDefault(e => e.Id == dataReader.GetGuid(IdColumn));
                                // Rows whose Guid is not among the given trips are skipped here,
                                // unlike in the delivery-date and priority updates.
                                if (trip != null)
                                {
                                    // The totals are overwritten with whatever the procedure
                                    // returns, including nulls, so a trip with nothing to roll up
                                    // ends up with null totals.
                                    trip.MaxAlternateHeight = dataReader.GetNullableFloat(MaxAlternateHeightColumn);
                                    trip.TotalContractPrice = dataReader.GetNullableDecimal(TotalContractPriceColumn);
                                    trip.TotalItemWeight = dataReader.GetNullableFloat(TotalItemWeightColumn);
                                    SqlBinary timeStamp = dataReader.GetTimeStamp(RecordVersionColumn);
                                    if (!timeStamp.IsNull)
                                    {
                                        trip.TimeStamp = timeStamp;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the rollup stored procedure name for the given scheduling level.
        /// </summary>
        /// <param name="schedulingLevel">Scheduling level type</param>
        /// <returns>stored procedure name</returns>
        private string GetUpdateTripRollupValuesStoredProcedure(BusinessObjectType schedulingLevel)
        {
            switch (schedulingLevel)
            {
                // The switch lists every scheduling level the rollup supports. A new level needs
                // both a case here and a matching procedure.
                case BusinessObjectType.OrderTransaction: return UpdateOTLevelTripRollupValuesStoredProcedure;
                case BusinessObjectType.Structure: return UpdateStructureLevelTripRollupValuesStoredProcedure;
                case BusinessObjectType.StructureDeliveryGroup:
                case BusinessObjectType.Project:
                    return UpdateGroupLevelTripRollupValuesStoredProcedure;
                case BusinessObjectType.Item:
                    return UpdateItemLevelTripRollupValuesStoredProcedure;
                default:
                    throw new ArgumentOutOfRangeException("schedulingLevel", schedulingLevel, "The Business Object type must be a Scheduling Level (OT, Structure, project group, or item");
            }
        }
        #endregion

        #region - Helper methods -
        /// <summary>
        /// Fills all the common Insert and update parameters.
        /// </summary>
        /// <param name="db">The attribute databse.</param>
        /// <param name="dbCommand">The attribute dbCommand.</param>
        /// <param name="entity">The attribute entity.</param>
        private void FillCommonInsertAndUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Trip entity)
        {
            // Null values for the nullable totals and trailer are passed through to DACHelper as
            // they are. How they are converted to database nulls depends on that helper.
            DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, entity.DriverPersonnelId);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryDate", DbType.DateTime, entity.ScheduledDate);
            DACHelper.AddCommandParameter(dbCommand, "@ReferenceNumber", DbType.String, entity.ReferenceNumber);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledPriority", DbType.Int32, entity.ScheduledPriority);
            DACHelper.AddCommandParameter(dbCommand, "@Truck_Id", DbType.Int64, entity.TruckDatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@Trailer_Id", DbType.Int64, entity.TrailerDatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@IsCompleted", DbType.Boolean, entity.IsCompleted);
            DACHelper.AddCommandParameter(dbCommand, "@TotalContractPrice", DbType.Decimal, entity.TotalContractPrice);
            // Weight and height are sent as Single to match the float values read back by
            // GetNullableFloat.
            DACHelper.AddCommandParameter(dbCommand, "@TotalItemWeight", DbType.Single, entity.TotalItemWeight);
            DACHelper.AddCommandParameter(dbCommand, "@MaxAlternateHeight", DbType.Single, entity.MaxAlternateHeight);
        }

        /// <summary>
        /// Create scheduled priorities DataTable
        /// </summary>
        /// <param name="trips">The list of trips to update</param>
        /// <param name="updatePriority">bool value to indicate whether to update the priority</param>
        /// <returns>DataTable that holds the priorities</returns>
        private DataTable CreateScheduledPrioritiesDataTable(IEnumerable<Trip> trips, bool updatePriority)
        {
            DataTable dataTable = new DataTable();
            // The column order, database id first and then priority, defines the row layout for
            // the table-valued parameter.
            dataTable.Columns.Add("ScheduledEntities_Id", typeof(long));
            dataTable.Columns.Add(ScheduledPriorityColumn, typeof(int));

            // Sorting is stable, so trips with equal priority keep their input order and get
            // consecutive new numbers when renumbered.
            List<Trip> tripEntities = trips.OrderBy(x => x.ScheduledPriority).ToList();

            for (int i = 0; i < tripEntities.Count; i++)
            {
                Trip trip = tripEntities[i];
                if (updatePriority)
                {
                    trip.ScheduledPriority = i;
                }

                dataTable.Rows.Add(new object[]
                {
                    trip.DatabaseId.Value,
                    trip.ScheduledPriority
                });
            }

            return dataTable;
        }
        #endregion
    }
}
