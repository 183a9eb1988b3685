/*
 * Reads and writes work assignment records and their per-user notification records through SQL
 * Server stored procedures. It plugs into RootEntitySPDAC by overriding the insert, update and
 * delete statements and their parameters, while the base class's single-entity and id-list queries
 * throw NotSupportedException. Each task query reads two result sets: task rows built by
 * CreateEntity, then user-link rows that AssociateUserIdWithEntity attaches to the tasks already
 * loaded. Saving sends the task's users as one comma-joined string, while the notification methods
 * pass id lists as table-valued parameters. Each public method creates its own database and
 * command, disposes the command, and most send failures to ExceptionHelper before rethrowing.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.Common.DataAccess.WorkAssignments
{
    /// <summary>
    /// Specifies the methods used to access the WorkAssignment.
    /// </summary>
    public sealed class WorkAssignmentDAC : RootEntitySPDAC<WorkAssignment>
    {
        #region Constants

        /// <summary>
        /// The single query procedure behind GetWorkAssignmentsByType; whether a lookup is by id,
        /// by owner or by user is conveyed only through which parameters are put on the command.
        /// </summary>
        private const string SelectStoredProcedureSql = "[LormeNix].[Get_ConfigureTasks]";
        private const string SelectDiscussionByOwnerIdStoredProcedureSql = "[LormeNix].[Get_ConfigureTasksDiscussionByOwnerId]";
        private const string InsertAndUpdateStoredProcedureSql = "[LormeNix].[Save_ConfigureTasks]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_ConfigureTasks]";
        private const string GetWorkAssignmentNotificationsByUsersIdSql = "[LormeNix].[Get_ConfigureTaskNotificationsByUsersId]";
        private const string InsertWorkAssignmentNotificationsSql = "[Lormenix].[Insert_ConfigureTaskNotifications]";
        private const string DeleteSingleWorkAssignmentNotificationSql = "[LormeNix].[Del_ConfigureTaskNotification]";
        private const string DeleteManyWorkAssignmentNotificationsSql = "[LormeNix].[Del_ConfigureTaskNotifications]";
        private const string GetConfigureTasksByIdsSql = "[LormeNix].[Get_ConfigureTasksByIds]";

        /// <summary>
        /// Used by GetAssociatedObjectIdAndReferenceInfo to read the owner record behind an owner
        /// database id and owner type.
        /// </summary>
        private string GetOwnerIdByOwnerDatabaseIdSql = "[LormeNix].[Get_ConfigureTasksOwnerIdAndReferenceByOwnerDatabaseId]";

        /// <summary>
        /// Chooses which parameter set GetWorkAssignmentsByType puts on the shared query command.
        /// </summary>
        private enum WorkAssignmentsGetByType
        {
            Id,
            BusinessObject,
            User
        }

        #endregion

        #region Primary properties and methods

        /// <summary>
        /// Supplies the delete procedure name to the base class; its parameters come from the
        /// database-id overload of FillDeleteStoredProcedureParameters.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Maps one row of a task result set to a WorkAssignment by column name, so every procedure
        /// whose first result set is read here must return all of these columns. User ids are not
        /// part of this row; they come from the second result set and are added afterwards.
        /// </summary>
        protected override WorkAssignment CreateEntity(TypedDataReader dataReader)
        {
            return new WorkAssignment(
                dataReader.GetGuid("ConfigureTasksId"),
                dataReader.GetString("TaskName"),
                dataReader.GetInt64("ConfigureTasks_Id"),
                dataReader.GetString("Detail"),
                dataReader.GetString("Note"),
                dataReader.GetNullableGuid("TaskTypeId"),
                dataReader.GetNullableDateTime("TaskDueDate", DateTimeKind.Unspecified),
                dataReader.GetNullableGuid("PriorityId"),
                dataReader.GetNullableGuid("StatusId"),
                dataReader.GetNullableDateTime("StatusUpdatedDate", DateTimeKind.Unspecified),
                dataReader.GetNullableInt64("Owner_Id"),
                dataReader.GetEnum<WorkAssignmentAssociatedObjectType>("OwnerType"),
                dataReader.GetNullableDateTime("CreatedDate", DateTimeKind.Unspecified),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Applies one user-link row: it reads the task's ConfigureTasks_Id, the user type and the
        /// user id, finds the first entity whose DatabaseId equals that id, and adds the user to
        /// the collection for that type. A row for a task not in the list, or with a user type
        /// outside the three cases, changes nothing. Each row scans the list from the start, so the
        /// cost grows with tasks times links.
        /// </summary>
        private void AssociateUserIdWithEntity(IList<WorkAssignment> workAssignments, TypedDataReader dataReader)
        {
            long configureTasksId = dataReader.GetInt64("ConfigureTasks_Id");
            WorkAssignmentUserType userType = dataReader.GetEnum<WorkAssignmentUserType>("UserType");
            Guid usersId = dataReader.GetGuid("UsersId");
            foreach (WorkAssignment workAssignment in workAssignments)
            {
                if (workAssignment.DatabaseId.Value == configureTasksId)
                {
                    switch (userType)
                    {
                        case WorkAssignmentUserType.AssignedFrom:
                            workAssignment.AssignedFromIds.Add(usersId);
                            break;
                        case WorkAssignmentUserType.AssignedTo:
                            workAssignment.AssignedToIds.Add(usersId);
                            break;
                        case WorkAssignmentUserType.CreatedBy:
                            workAssignment.CreatedByIds.Add(usersId);
                            break;
                        default:
                            break;
                    }
                    // Stops at the first match, so if two entities share a database id only the
                    // first receives the link.
                    break;
                }
            }
        }

        protected override string GetIdColumnName()
        {
            return "ConfigureTasksId";
        }

        /// <summary>
        /// Lookups for this entity go through GetWorkAssignmentsByType instead, so the base class's
        /// entity and id-list statements are rejected here.
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            throw new NotSupportedException();
        }
        
        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }

        private string GetEntitiesByUserOrBusinessObjectIdStatement()
        {
            return SelectStoredProcedureSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertAndUpdateStoredProcedureSql;
        }

        protected override string GetUpdateStatement()
        {
            return InsertAndUpdateStoredProcedureSql;
        }

        /// <summary>
        /// Throws for the same reason as GetEntityQueryStatement; the base class's by-Guid query
        /// path has no parameters to fill.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The Id lookup sends only the task's database id; no owner, user, status or date
        /// parameters are added.
        /// </summary>
        private void FillEntityQueryById(DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasks_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// The owner lookup sends the owner type and id, plus WorkAssignment.StatusCompleted and
        /// the caller's cutoff date as the status parameters.
        /// </summary>
        private void FillEntitiesQueryByBusinessObjectIdCommandParams(DbCommand dbCommand, long businessObjectId, WorkAssignmentAssociatedObjectType associatedObjectType, DateTime completedByDateTime)
        {
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, associatedObjectType);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, businessObjectId);            
            DACHelper.AddCommandParameter(dbCommand, "@StatusId", DbType.Guid, WorkAssignment.StatusCompleted);
            DACHelper.AddCommandParameter(dbCommand, "@StatusUpdatedDate", DbType.DateTime, completedByDateTime);
        }

        private void FillEntitiesQueryByUserIdCommandParams(DbCommand dbCommand, Guid userId, bool? createdOrFrom, DateTime completedByDateTime)
        {
            DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, userId);
            
            // Build user type list
            List<int> userTypeList = new List<int>();
            // AssignedTo is always in the list; only createdOrFrom equal to true adds AssignedFrom
            // and CreatedBy. So false and null both give one entry, and true gives three.
            userTypeList.Add((int)WorkAssignmentUserType.AssignedTo);

            if (createdOrFrom.HasValue && createdOrFrom.Value)
            {
                userTypeList.Add((int)WorkAssignmentUserType.AssignedFrom);
                userTypeList.Add((int)WorkAssignmentUserType.CreatedBy);
            }

            // The user types go as a structured parameter whose table DACHelper builds with a
            // single "ID" column.
            SqlParameter sqlParameter = new SqlParameter("@UserTypeList", DACHelper.CreateDataTableForIdList<int>(userTypeList, "ID"));
            sqlParameter.SqlDbType = System.Data.SqlDbType.Structured;
            dbCommand.Parameters.Add(sqlParameter);

            DACHelper.AddCommandParameter(dbCommand, "@StatusId", DbType.Guid, WorkAssignment.StatusCompleted);
            DACHelper.AddCommandParameter(dbCommand, "@StatusUpdatedDate", DbType.DateTime, completedByDateTime);
        }

        /// <summary>
        /// Insert and update share AddWorkAssignmentParams, so both commands carry the same column
        /// values and user list.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, WorkAssignment entity)
        {
            AddWorkAssignmentParams(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, WorkAssignment entity)
        {
            AddWorkAssignmentParams(dbCommand, entity);

            // Only the update command carries the database id; it is added after all the shared
            // parameters.
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasks_Id", DbType.Int64, entity.DatabaseId);            
        }

        /// <summary>
        /// Deleting by Guid id is not supported; only the database-id overload below builds delete
        /// parameters.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            throw new NotSupportedException();
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasks_Id", DbType.Int64, databaseId);
            // The row version the caller holds is sent with the id, as read back into TimeStamp by
            // CustomInsert.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Puts every saved column on the command and flattens the three user-id collections into a
        /// single string parameter.
        /// </summary>
        private void AddWorkAssignmentParams(DbCommand dbCommand, WorkAssignment workAssignment)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasksId", DbType.Guid, workAssignment.Id);
            DACHelper.AddCommandParameter(dbCommand, "@TaskName", DbType.String, workAssignment.Name);
            DACHelper.AddCommandParameter(dbCommand, "@DetailNotes", DbType.String, workAssignment.Detail);
            DACHelper.AddCommandParameter(dbCommand, "@Notes", DbType.String, workAssignment.Note);
            DACHelper.AddCommandParameter(dbCommand, "@TaskTypeId", DbType.Guid, workAssignment.TypeId);
            DACHelper.AddCommandParameter(dbCommand, "@TaskDueDate", DbType.DateTime, workAssignment.DueDate);
            DACHelper.AddCommandParameter(dbCommand, "@PriorityId", DbType.Guid, workAssignment.PriorityId);
            DACHelper.AddCommandParameter(dbCommand, "@StatusId", DbType.Guid, workAssignment.StatusId);
            DACHelper.AddCommandParameter(dbCommand, "@StatusUpdatedDate", DbType.DateTime, workAssignment.UpdatedDate);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, workAssignment.AssociatedObjectDbId);
            // The enum is cast to byte here to match DbType.Byte.
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (byte)workAssignment.AssociatedObjectType);

            // List of Users, format: ,UsersId,Type,UsersId,Type,UsersId,Type
            string configureUsersList = ",";
         
            foreach (Guid assignedFrom in workAssignment.AssignedFromIds)
            {
                configureUsersList = configureUsersList + assignedFrom.ToString() + "," + ((int)WorkAssignmentUserType.AssignedFrom).ToString() + ",";
            }

            foreach (Guid assignedTo in workAssignment.AssignedToIds)
            {
                configureUsersList = configureUsersList + assignedTo.ToString() + "," + ((int)WorkAssignmentUserType.AssignedTo).ToString() + ",";
            }

            foreach (Guid createdBy in workAssignment.CreatedByIds)
            {
                configureUsersList = configureUsersList + createdBy.ToString() + "," + ((int)WorkAssignmentUserType.CreatedBy).ToString() + ",";
            }

            // Removes the last character. When there are users this is the trailing comma; when
            // there are none it is the lone leading comma, so no entries are sent.
            configureUsersList = configureUsersList.Remove(configureUsersList.Length - 1, 1);

            DACHelper.AddCommandParameter(dbCommand, "@ConfigureUsersList", DbType.String, configureUsersList);
        }

        /// <summary>
        /// Inserts through the insert procedure and copies the generated values back onto the same
        /// entity: RecordVersion into TimeStamp, CreatedDate, and ConfigureTasks_Id into
        /// DatabaseId. If several rows come back the last one wins, and if none does the entity
        /// keeps its previous values.
        /// </summary>
        internal void CustomInsert(WorkAssignment workAssignment)
        {
            DbCommand dbCommand = null;

            try
            {
                //insert
                var insertWorkAssignmentSQL = this.GetInsertStatement(workAssignment);
                // A new database object and stored-procedure command are created per call; the
                // command is disposed in finally even when execution throws.
                Database db = CreateDatabase();
                dbCommand = DACHelper.CreateCommand(db, insertWorkAssignmentSQL, true);

                FillInsertCommandParams(ref db, ref dbCommand, workAssignment);

                // The reader is disposed by its using block before the finally block disposes the
                // command.
                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        workAssignment.TimeStamp = dataReader.GetTimeStamp("RecordVersion");
                        workAssignment.CreatedDate = dataReader.GetDateTime("CreatedDate");
                        workAssignment.DatabaseId = dataReader.GetInt64("ConfigureTasks_Id");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // A bare throw rethrows the original exception with its stack trace after
                // ExceptionHelper has processed it; the other methods follow the same pattern.
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
        }

        #endregion

        #region Standard work assignment queries

        /// <summary>
        /// The task's database id travels through the associatedObjectDatabaseId argument. The
        /// method returns the first entity read, or null when the query returns no task rows.
        /// </summary>
        public WorkAssignment GetWorkAssignmentById(long workAssignmentDbId)
        {
            IList<WorkAssignment> workAssignments = GetWorkAssignmentsByType(WorkAssignmentsGetByType.Id, null, workAssignmentDbId, WorkAssignmentAssociatedObjectType.None, null, null);

            if (workAssignments.Count > 0)
            {
                return workAssignments[0];
            }
            else
            {
                return null;
            }            
        }

        /// <summary>
        /// completedByDateTime is non-nullable here, so the owner and status parameters are always
        /// added for this lookup.
        /// </summary>
        public IList<WorkAssignment> GetWorkAssignmentsByBusinessObjectId(long businessObjectDbId, DateTime completedByDateTime, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            return GetWorkAssignmentsByType(WorkAssignmentsGetByType.BusinessObject, null, businessObjectDbId, associatedObjectType, null, completedByDateTime);
        }

        /// <summary>
        /// createdOrFrom is widened to bool? here, so it always has a value when it reaches
        /// FillEntitiesQueryByUserIdCommandParams.
        /// </summary>
        public IList<WorkAssignment> GetWorkAssignmentsByUserId(Guid userId, bool createdOrFrom, DateTime completedByDateTime)
        {
            return GetWorkAssignmentsByType(WorkAssignmentsGetByType.User, userId, null, WorkAssignmentAssociatedObjectType.None, createdOrFrom, completedByDateTime);
        }
        /// <summary>
        /// Returns, in order, OwnerId, Reference, JobNumberType, JobNumber, ParentReference and
        /// IsArchived for the owner with this database id and type. Only the first row is read. If
        /// no row comes back, the default tuple of Guid.Empty, empty strings, 0 and false is
        /// returned.
        /// </summary>
        internal Tuple<Guid, string, byte, string, string, bool> GetAssociatedObjectIdAndReferenceInfo(long associatedObjectDatabaseId, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            Tuple<Guid, string, byte, string, string, bool> tuple = new Tuple<Guid, string, byte, string, string, bool>(Guid.Empty, string.Empty, 0, string.Empty, string.Empty, false);

            try
            {
                var db = base.CreateDatabase();
                using (DbCommand delCommand = DACHelper.CreateCommand(db, GetOwnerIdByOwnerDatabaseIdSql, isStoredProc: true))
                {
                    DACHelper.AddCommandParameter(delCommand, "@Owner_Id", DbType.Int64, associatedObjectDatabaseId);
                    DACHelper.AddCommandParameter(delCommand, "@OwnerType", DbType.Byte, associatedObjectType);

                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, delCommand)))
                    {
                        if (dataReader.Read())
                        {
                            tuple = new Tuple<Guid, string, byte, string, string, bool>(
                                dataReader.GetGuid("OwnerId"),
                                dataReader.GetString("Reference"),
                                dataReader.GetByte("JobNumberType"),
                                dataReader.GetString("JobNumber"),
                                dataReader.GetString("ParentReference"),
                                dataReader.GetBoolean("IsArchived"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return tuple;

        }
        /// <summary>
        /// Runs the shared query procedure for all three standard lookups. The Id case needs
        /// associatedObjectDatabaseId, which there holds the task's own id, and the User case needs
        /// userId. Calling .Value on a null argument throws, and the catch below processes and
        /// rethrows that exception. For the owner and user lookups, a null cutoff leaves the
        /// command without parameters; the public callers always pass one.
        /// </summary>
        private IList<WorkAssignment> GetWorkAssignmentsByType(WorkAssignmentsGetByType type, Guid? userId, long? associatedObjectDatabaseId, WorkAssignmentAssociatedObjectType associatedObjectType, bool? createdOrFrom, DateTime? completedByDateTime)
        {     
            List<WorkAssignment> workAssignments = new List<WorkAssignment>();
            DbCommand dbCommand = null;

            try
            {
                Database db = CreateDatabase();
                dbCommand = DACHelper.CreateCommand(db, GetEntitiesByUserOrBusinessObjectIdStatement(), true);

                // There is no default branch; each of the three enum members is handled
                // explicitly.
                switch (type)
                {
                    case WorkAssignmentsGetByType.Id:
                        FillEntityQueryById(dbCommand, associatedObjectDatabaseId.Value);
                        break;
                    case WorkAssignmentsGetByType.BusinessObject:
                        if (completedByDateTime != null)
                        {
                            FillEntitiesQueryByBusinessObjectIdCommandParams(dbCommand, associatedObjectDatabaseId.Value, associatedObjectType, completedByDateTime.Value);
                        }
                        break;
                    case WorkAssignmentsGetByType.User:
                        if (completedByDateTime != null)
                        {
                            FillEntitiesQueryByUserIdCommandParams(dbCommand, userId.Value, createdOrFrom, completedByDateTime.Value);
                        }
                        break;                                            
                }

                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        workAssignments.Add(CreateEntity(dataReader));
                    }

                    // All task rows must be loaded before the link rows are read, because each
                    // link searches the list; NextResult moves the reader to the second result
                    // set.
                    dataReader.NextResult();

                    while (dataReader.Read())
                    {
                        AssociateUserIdWithEntity(workAssignments, dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return workAssignments;
        }

        #endregion

        #region Discussion queries

        /// <summary>
        /// Reads tasks and user links the same way as GetWorkAssignmentsByType, but on the
        /// discussion procedure. The command carries only the owner type and id, with no status or
        /// date parameters.
        /// </summary>
        public IList<WorkAssignment> GetDiscussionWorkAssignmentsByBusinessObjectId(long businessObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            List<WorkAssignment> discussionWorkAssignments = new List<WorkAssignment>();
            DbCommand dbCommand = null;

            try
            {
                Database db = CreateDatabase();
                dbCommand = DACHelper.CreateCommand(db, SelectDiscussionByOwnerIdStoredProcedureSql, true);
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, associatedObjectType);
                DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, businessObjectDbId);

                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        discussionWorkAssignments.Add(CreateEntity(dataReader));
                    }

                    dataReader.NextResult();

                    while (dataReader.Read())
                    {
                        AssociateUserIdWithEntity(discussionWorkAssignments, dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return discussionWorkAssignments;
        }

        #endregion

        #region Work Assignment Notification Queries
        /// <summary>
        /// Builds one notification per row, pairing a user id with a task database id; the
        /// WorkAssignment property is left for RealizeWorkAssignmentNotifications to fill. Unlike
        /// the other public methods, this one has no catch block, so errors reach the caller
        /// without passing through ExceptionHelper.
        /// </summary>
        public IEnumerable<WorkAssignmentNotification> GetWorkAssignmentNotificationsByUsersId(Guid usersId)
        {
            List<WorkAssignmentNotification> workAssignmentNotifications = new List<WorkAssignmentNotification>();
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetWorkAssignmentNotificationsByUsersIdSql, true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, usersId);
                using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        workAssignmentNotifications.Add(new WorkAssignmentNotification(dataReader.GetGuid("UsersId"),
                                                                                       dataReader.GetInt64("ConfigureTasks_Id")));
                    }
                }
            }

            return workAssignmentNotifications;
        }

        /// <summary>
        /// Sends all user ids for one task in a single call, as a table with one Guid "ID" column.
        /// An empty sequence sends an empty table, and duplicate ids become duplicate rows.
        /// </summary>
        public void InsertWorkAssignmentNotifications(long configureTasks_Id, IEnumerable<Guid> userIds)
        {
            try
            {
                #region Create Table Parameters

                // User Ids
                DataTable guidIdsDataTable = new DataTable();
                guidIdsDataTable.Columns.Add("ID", typeof(Guid));

                foreach (Guid userId in userIds)
                {
                    guidIdsDataTable.Rows.Add(userId);
                }

                var tvpUserIds = new SqlParameter("@tvpUserIds", guidIdsDataTable);
                // TypeName names the table type the parameter is declared as, so the column layout
                // built above has to match it.
                tvpUserIds.TypeName = "[LormeNix].[Generic_GuidType]";
                tvpUserIds.SqlDbType = System.Data.SqlDbType.Structured;

                #endregion

                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, InsertWorkAssignmentNotificationsSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasks_Id", DbType.Int64, configureTasks_Id);
                    dbCommand.Parameters.Add(tvpUserIds);
                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public void DeleteSingleWorkAssignmentNotification(long configureTasks_Id, Guid usersId, bool isDiscussionTask)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, DeleteSingleWorkAssignmentNotificationSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigureTasks_Id", DbType.Int64, configureTasks_Id);
                    DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, usersId);

                    if (isDiscussionTask)
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@StatusId", DbType.Guid, WorkAssignment.StatusCompleted);
                    }

                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public void DeleteManyWorkAssignmentNotifications(IEnumerable<long> configureTasksIds, Guid usersId, bool isDiscussionTasks)
        {
            try
            {
                #region Create Table Parameters

                // Bigint Ids
                DataTable bigintIdsDataTable = new DataTable();
                bigintIdsDataTable.Columns.Add("ID", typeof(long));

                foreach (long configureTasksId in configureTasksIds)
                {
                    bigintIdsDataTable.Rows.Add(configureTasksId);
                }

                var tvpConfigureTaskIds = new SqlParameter("@tvpConfigureTasksIds", bigintIdsDataTable);
                tvpConfigureTaskIds.TypeName = "[LormeNix].[Generic_BigintType]";
                tvpConfigureTaskIds.SqlDbType = System.Data.SqlDbType.Structured;

                #endregion

                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, DeleteManyWorkAssignmentNotificationsSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, usersId);

                    dbCommand.Parameters.Add(tvpConfigureTaskIds);

                    if (isDiscussionTasks)
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@StatusId", DbType.Guid, WorkAssignment.StatusCompleted);
                    }

                    ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Fills each notification's WorkAssignment. It loads all referenced tasks and their user
        /// links in one call, then gives each notification the first task whose DatabaseId equals
        /// its WorkAssignment_Id, or null if none matches. The sequence is enumerated twice, by
        /// Select and by the final foreach, so it must yield the same objects both times or the
        /// assignments land on other instances than the caller holds. If the query throws, no
        /// notification is changed.
        /// </summary>
        public void RealizeWorkAssignmentNotifications(IEnumerable<WorkAssignmentNotification> workAssignmentNotifications)
        {
            List<WorkAssignment> configureTasks = new List<WorkAssignment>();

            try
            {
                #region Create Table Parameters

                // Bigint Ids
                DataTable bigintIdsDataTable = new DataTable();
                bigintIdsDataTable.Columns.Add("ID", typeof(long));

                // One row per notification, so two notifications for the same task send that id
                // twice.
                foreach (long configureTasksId in workAssignmentNotifications.Select(x => x.WorkAssignment_Id))
                {
                    bigintIdsDataTable.Rows.Add(configureTasksId);
                }

                var tvpConfigureTaskIds = new SqlParameter("@tvpConfigureTasksIds", bigintIdsDataTable);
                tvpConfigureTaskIds.TypeName = "[LormeNix].[Generic_BigintType]";
                tvpConfigureTaskIds.SqlDbType = System.Data.SqlDbType.Structured;

                #endregion

                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetConfigureTasksByIdsSql, true))
                {
                    dbCommand.Parameters.Add(tvpConfigureTaskIds);

                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            configureTasks.Add(CreateEntity(dataReader));
                        }

                        // As in the other task queries, the second result set holds user links,
                        // which need the task list filled first.
                        dataReader.NextResult();

                        while (dataReader.Read())
                        {
                            AssociateUserIdWithEntity(configureTasks, dataReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            foreach (WorkAssignmentNotification workAssignmentNotification in workAssignmentNotifications)
            {
                // Matching is a linear search per notification, so tasks loaded once are shared by
                // every notification that refers to them.
                workAssignmentNotification.WorkAssignment = configureTasks.FirstOrDefault(x => x.DatabaseId.Value == workAssignmentNotification.WorkAssignment_Id);
            }
        }

        #endregion
    } 
}
