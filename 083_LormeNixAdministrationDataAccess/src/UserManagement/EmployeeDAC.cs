using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.DAC;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using HistoryRecord = LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord;
using BusinessObjectType = LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType;

namespace LormeNix.Administration.DataAccess.UserManagement
{
   /// <summary>
   /// has implementation of all methods to retrieve employee data from a data source
   /// </summary>
   public sealed class EmployeeDAC : RootEntityDAC<Employee>, IAssociatesProviderDAC
   {

      #region Members

      private const string _idColumn = "EmployeesID";
      private const string _insertSql = "[LormeNix].[Insert_Employee]";
      private const string _updateSql = "[LormeNix].[Update_Employee]";
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_Employees]";
      private const string _selectSql = "[LormeNix].[Get_EmployeeByID]";
      private const string _selectEmployeeIdsByFacilityIdSql = @"
         SELECT
            [EmployeesID]
         FROM [BusinessMgmt].[Employees]
         WHERE [FacilitiesID]= @p_FacilitiesID";
      private const string _aliasExistedCheckSql = @"
         SELECT TOP 1 1
         FROM  [LormeNix].[VwPersonnelEmployees]
         WHERE
            [Alias] = @p_Alias
            AND (@p_EmployeesID IS NULL OR @p_EmployeesID <> [EmployeesID]) ";
      private const string _orderTransactionCheckInUseSql = @"
         SELECT TOP 1 1
         FROM [BusinessMgmt].[Transactions]
         WHERE [EmployeesID] = @p_EmployeesID";
      private const string _getEmployeeIdByUserIDSql = @"
         SELECT TOP 1 [BusinessMgmt].[Employees].EmployeesID
         FROM
            [BusinessMgmt].[Employees]
            INNER JOIN [Common].[Personnel] ON [BusinessMgmt].[Employees].PersonnelID = [Common].[Personnel].PersonnelId
            INNER JOIN [Common].[Users] ON [Common].[Personnel].PersonnelId = [Common].[Users].PersonnelID
         WHERE [Common].[Users].UsersID = @p_UsersId";
      private const string _getEmployeeNameSql = "EXEC [LormeNix].[Get_EmployeeProjects] @EmployeeId = @p_EmployeeId";
      private const string _getEmployeeByPersonnelId = "[LormeNix].[Get_EmployeeByPersonnelId]";
      private const string _getUserAuditHistoryRecordsByEmployeesIdSql = "[LormeNix].[Get_AuditNotificationsByEmployeesId]";
      private const string _insertUserAuditHistoryRecordsSql = "[LormeNix].[Insert_AuditNotification]";
      private const string _deleteSingleAuditNotificationSql = "[LormeNix].[Del_AuditNotification]";
      private const string _deleteManyAuditNotificationsSql = "[LormeNix].[Del_AuditNotifications]";
      private const string _getEmployeeIdsByJobTitleSql = "[LormeNix].[Get_EmployeeIdsByJobTitle]";
      private const string _getEmployeeIdsByEmployeeSkillSql = "[LormeNix].[Get_EmployeeIdsBySelectionListSkillsId]";
      private const string _getUsersIdByEmployeesIdSql = "[LormeNix].[Get_UsersIdByEmployeesId]";
      private const string _getAllUserIdsFromEmployeesSql = "[LormeNix].[Get_AllUserIdsFromEmployees]";
      private const string _getAuditHistoryRecordsByIdsSql = "[LormeNix].[Get_AuditHistoryRecordsByIds]";
      private const string _getAuditNotificationOwnerIdByOwnerDatabaseIdSql = "[LormeNix].[Get_OwnerIdByOwnerTypeAndDatabaseId]";
      private const string _getEmployeeBySkillIdSql = "[LormeNix].[Get_EmployeeBySkillId]";
      private const string _getAllEmployeesSql = "[LormeNix].[Get_AllEmployees]";

      #endregion Members

      #region Properties

      /// <summary>
      /// gets the name of the stored procedure for deleting employees
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get
         {
            return _deleteStoredProcedureSql;
         }
      }

      #endregion Properties

      #region Methods

      #region Execute Statements

      /// <summary>
      /// adds the parameters for the update command
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="entity">The employee.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Employee entity)
      {
         // Update reuses every insert parameter and only adds the time stamp, so a column added to
         // insert is sent on update as well; the time stamp lets the procedure reject a row
         // changed by someone else since it was read.
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// adds the parameters for the insert command
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="entity">The employee.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Employee entity)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, entity.PersonnelId);
         DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@Alias", DbType.String, entity.Alias);
         DACHelper.AddCommandParameter(dbCommand, "@FirstName", DbType.String, entity.FirstName);
         DACHelper.AddCommandParameter(dbCommand, "@MiddleName", DbType.String, entity.MiddleName);
         DACHelper.AddCommandParameter(dbCommand, "@LastName", DbType.String, entity.LastName);
         DACHelper.AddCommandParameter(dbCommand, "@Suffix", DbType.String, entity.Suffix);
         DACHelper.AddCommandParameter(dbCommand, "@JobTitle", DbType.String, entity.JobTitle);
         DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@ImagesID", DbType.Guid, entity.SignatureId);
         DACHelper.AddCommandParameter(dbCommand, "@HasFollowUpEmail", DbType.Boolean, entity.HasFollowUpEmail);
         DACHelper.AddCommandParameter(dbCommand, "@HasFollowUpMessage", DbType.Boolean, entity.HasFollowUpMessage);
         DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@UserIDNumber", DbType.String, entity.UserIDNumber);
         DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
         // A missing title and an empty Guid are both sent as DBNull, so the stored procedure
         // never receives Guid.Empty as a selection list id.
         if (entity.TitleId != null && entity.TitleId != Guid.Empty)
         {
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, entity.TitleId);
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, DBNull.Value);
         }
      }

      /// <summary>
      /// adds the identifier and time stamp parameters for the delete command
      /// </summary>
      /// <param name="db">The database object containing the connection to use.</param>
      /// <param name="dbCommand">The database command for which the delete procedure is created.</param>
      /// <param name="id">The identifier of the root entity to delete.</param>
      /// <param name="timeStamp">The time stamp of the root entity to delete.</param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// fills the parameters for the query command
      /// </summary>
      /// <param name="db">The database object containing the connection to use.</param>
      /// <param name="dbCommand">The database command for which the parameters are added.</param>
      /// <param name="id">the id of the employee</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, id);
      }

      /// <summary>
      /// fills the parameters for the ids query command
      /// </summary>
      /// <param name="db">The database object containing the connection to use.</param>
      /// <param name="dbCommand">The database command for which the parameters are added.</param>
      /// <param name="parentType">Type of the parent.</param>
      /// <param name="parentId">id of the parent entity</param>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // This must stay in step with GetIdsQueryStatement, which only gives the facility query
         // that uses @p_FacilitiesID.
         if (parentType == typeof(Facility))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, parentId);
         }
      }

      #endregion Execute Statements

      #region Get Sql

      /// <summary>
      /// gets the name of the stored procedure for updating employees
      /// </summary>
      /// <returns>the name of the stored procedure used for updating</returns>
      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      /// <summary>
      /// gets the name of the stored procedure for inserting employee
      /// </summary>
      /// <returns>the name of the stored procedure used for inserting</returns>
      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// gets the sql statement used for retrieving employee
      /// </summary>
      /// <returns>the SQL statement</returns>
      protected override string GetEntityQueryStatement()
      {
         return _selectSql;
      }

      /// <summary>
      /// gets the sql statement for retrieving the ids of the employees
      /// </summary>
      /// <returns>the ids query sql statement used</returns>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         // Facility is the only parent type this DAC handles; for any other type the statement is
         // empty, and FillIdsQueryCommandParams adds no parameter.
         return parentType == typeof(Facility) ? _selectEmployeeIdsByFacilityIdSql : string.Empty;
      }

      /// <summary>
      /// gets the name of the id column in the table handled with this DAC
      /// </summary>
      /// <returns>the column name</returns>
      protected override string GetIdColumnName()
      {
         return _idColumn;
      }

      #endregion GetSql

      #region Create Entity

      /// <summary>
      /// creates an employee from the given data
      /// </summary>
      /// <param name="dataReader">the data record handler used for retrieving database field values</param>
      /// <returns>the employee</returns>
      protected override Employee CreateEntity(TypedDataReader dataReader)
      {
         Guid id = dataReader.GetGuid(_idColumn);
         string firstName = dataReader.GetString("FirstName");
         string middleName = dataReader.GetString("MiddleName");
         string lastName = dataReader.GetString("LastName");
         bool isActive = dataReader.GetBoolean("IsActive");
         string alias = dataReader.GetString("Alias");
         string jobTitle = dataReader.GetString("JobTitle");
         string suffix = dataReader.GetString("Suffix");
         string note = dataReader.GetString("Note");
         bool hasFollowUpEmail = dataReader.GetBoolean("HasFollowUpEmail");
         bool hasFollowUpMessage = dataReader.GetBoolean("HasFollowUpMessage");
         Guid facilityId = dataReader.GetGuid("FacilitiesID");
         Guid? signatureId = dataReader.GetNullableGuid("ImagesID");
         // The title id is read with GetGuid rather than GetNullableGuid, so a NULL
         // SelectionListsID is not carried through as a null here, unlike the signature id read
         // just above.
         Guid? titleId = new Guid?(dataReader.GetGuid("SelectionListsID"));
         Guid personnelId = dataReader.GetGuid("PersonnelId");
         string userIDNumber = dataReader.GetString("UserIDNumber");
         SqlBinary timestamp = dataReader.GetTimeStamp("RecordVersion");
         bool isDefault = dataReader.GetBoolean("IsDefault");

         Employee employee = new Employee(id, firstName, middleName, lastName, isActive, suffix, alias, jobTitle, note, hasFollowUpEmail,
                                        hasFollowUpMessage, titleId, facilityId, personnelId, signatureId, userIDNumber, timestamp, isDefault);
         return employee;
      }

      #endregion Create Entity

      #region Internal Methods

      /// <summary>
      /// returns if the employee alias is not yet used by another employee in the database
      /// </summary>
      /// <param name="alias">identifying name of the Employee</param>
      /// <param name="employeeId">identifies the Employee to check</param>
      /// <returns>returns true if there is no other employee with the same alias</returns>
      internal bool IsAliasUnique(string alias, Guid? employeeId)
      {
         try
         {
            Database db = CreateDatabase();

            // This is inline SQL rather than a procedure name, so the flag passed here differs
            // from the one used for the stored procedure calls.
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _aliasExistedCheckSql, false, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_Alias", DbType.String, alias);
               // When employeeId is null the query checks every employee, which fits a new record;
               // otherwise the employee's own row is excluded so that saving it unchanged does not
               // count as a clash.
               DACHelper.AddCommandParameter(dbCommand, "@p_EmployeesID", DbType.Guid, employeeId);

               // The query selects the constant 1 only when a matching row exists, so a null
               // scalar means no other employee holds the alias.
               bool result = ExecuteScalar(db, dbCommand) == null;
               return result;
            }
         }
         catch (Exception exception)
         {
            // The exception is handed to the shared handler and then rethrown with its stack
            // intact, so callers still see the failure.
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Determines whether an employee is in use in an order transaction before the employee is deleted.
      /// </summary>
      /// <param name="entity">The the employee used to check</param>
      /// <returns><c>true</c> if the employee is used in an order transaction;<c>false</c> otherwise.</returns>
      internal bool HasOrderTransactionUsing(Employee entity)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _orderTransactionCheckInUseSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_EmployeesID", DbType.Guid, entity.Id);

               // TOP 1 1 returns a single row at most, so any non-null result means at least one
               // transaction references the employee.
               object result = ExecuteScalar(db, dbCommand);

               // if the employee is used in any order transaction, return true
               if (result != null)
               {
                  return true;
               }
               return false;
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Gets the employee by personnel id.
      /// </summary>
      /// <param name="personnelId">The personnel id.</param>
      /// <returns>the employee id.</returns>
      internal Guid GetEmployeeIdBasedOnPersonnelId(Guid personnelId)
      {
         // Guid.Empty is the not-found result, because no row overwrites it.
         Guid employeeId = Guid.Empty;

         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getEmployeeByPersonnelId, true, (byte)1))
         {
            DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, personnelId);

            using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
            {
               // Every row is read and the last one wins; with no rows the method returns
               // Guid.Empty rather than failing, so callers must treat Guid.Empty as "not found".
               while (dataReader.Read())
               {
                  employeeId = dataReader.GetGuid("EmployeesId");
               }
            }
         }

         return employeeId;
      }

      #endregion Internal Methods

      #region Public Methods

      /// <summary>
      /// Gets the user audit history records by employees id.
      /// </summary>
      /// <param name="employeesId">The employees id.</param>
      /// <returns>Users audit history records.</returns>
      public IEnumerable<AuditNotification> GetUserAuditHistoryRecordsByEmployeesId(Guid employeesId)
      {
         List<AuditNotification> foundAuditNotifications = new List<AuditNotification>();

         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getUserAuditHistoryRecordsByEmployeesIdSql, true, (byte)1))
         {
            DACHelper.AddCommandParameter(dbCommand, "@EmployeesId", DbType.Guid, employeesId);

            using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
            {
               while (dataReader.Read())
               {
                  // Each row maps one user to one audit history record; an employee with no
                  // notifications yields an empty list, never null.
                  foundAuditNotifications.Add(new AuditNotification(dataReader.GetGuid("UsersId"),
                                                                    dataReader.GetGuid("AuditHistoryRecordsId")));
               }
            }
         }

         return foundAuditNotifications;
      }

      /// <summary>
      /// Inserts a single record to the UserAuditHistory view for every user in an iterable.
      /// </summary>
      /// <param name="auditHistoryRecordsId">The changed entity's audit history record id.</param>
      /// <param name="employeeIds"> Id for employee which has changed</param>
      public void InsertUserAuditHistoryRecords(Guid auditHistoryRecordsId, IEnumerable<Guid> employeeIds)
      {
         try
         {
            // The ids go to the procedure as one table-valued parameter of the Generic_GuidType
            // type, so any number of employees is inserted in a single round trip.
            var employeeIdsDataTable = DACHelper.CreateDataTableForIdList(employeeIds);
            // The SqlParameter is created before the command and only added once the command
            // exists; its name must match the procedure's table-valued parameter exactly.
            var employeeIdsParameter = new SqlParameter("@tvpEmployeeIds", employeeIdsDataTable)
            {
               TypeName = "[LormeNix].[Generic_GuidType]",
               SqlDbType = SqlDbType.Structured
            };

            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _insertUserAuditHistoryRecordsSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@AuditHistoryRecordsId", DbType.Guid, auditHistoryRecordsId);
               // This is added straight to the command because a structured parameter needs
               // SqlDbType and TypeName, which a plain DbType parameter cannot carry.
               dbCommand.Parameters.Add(employeeIdsParameter);
               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Deletes the single audit notification.
      /// </summary>
      /// <param name="auditHistoryRecordsId">The audit history records id.</param>
      /// <param name="usersId">The users id.</param>
      public void DeleteSingleAuditNotification(Guid auditHistoryRecordsId, Guid usersId)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteSingleAuditNotificationSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@AuditHistoryRecordsId", DbType.Guid, auditHistoryRecordsId);
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, usersId);
               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Deletes the many audit notifications.
      /// </summary>
      /// <param name="auditHistoryRecordIds">The audit history record ids.</param>
      /// <param name="usersId">The users id.</param>
      public void DeleteManyAuditNotifications(IEnumerable<Guid> auditHistoryRecordIds, Guid usersId)
      {
         try
         {
            // All record ids go in one table-valued parameter, so one call deletes many
            // notifications for the single user given.
            var auditHistoryRecordIdsDataTable = DACHelper.CreateDataTableForIdList(auditHistoryRecordIds);
            var auditHistoryRecordIdsParameter = new SqlParameter("@tvpAuditHistoryRecordsId", auditHistoryRecordIdsDataTable)
            {
               TypeName = "[LormeNix].[Generic_GuidType]",
               SqlDbType = SqlDbType.Structured
            };

            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteManyAuditNotificationsSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, usersId);
               dbCommand.Parameters.Add(auditHistoryRecordIdsParameter);
               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Gets the audit notification associated object id by database id.
      /// </summary>
      /// <param name="databaseId">The database id.</param>
      /// <param name="ownerType">Type of the owner.</param>
      /// <returns>ID of the associated target entity to an AuditNotification.</returns>
      public Guid? GetAuditNotificationAssociatedObjectIdByDatabaseId(long databaseId, BusinessObjectType ownerType)
      {
         Guid? guid = null;
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getAuditNotificationOwnerIdByOwnerDatabaseIdSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, databaseId);
               // The enum is sent as a byte, so the values of BusinessObjectType must fit in one
               // byte and match those the procedure expects.
               DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  // Only the first row is read; with no row the result stays null, so callers can
                  // tell "no owner" apart from a real id.
                  if (dataReader.Read())
                  {
                     guid = dataReader.GetGuid("OwnerId");
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return guid;
      }

      /// <summary>
      /// Gets the users id by employees id.
      /// </summary>
      /// <param name="employeesId">The employees id.</param>
      /// <returns>User identifier of the employee.</returns>
      public Guid GetUsersIdByEmployeesId(Guid employeesId)
      {
         Guid usersid = Guid.Empty;

         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getUsersIdByEmployeesIdSql, true, (byte)1))
         {
            DACHelper.AddCommandParameter(dbCommand, "@EmployeesId", DbType.Guid, employeesId);

            using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
            {
               // The last row read wins, and Guid.Empty is returned when the employee has no user.
               while (dataReader.Read())
               {
                  usersid = dataReader.GetGuid("UsersId");
               }
            }
         }

         return usersid;
      }

      /// <summary>
      /// Gets the user ids associated with employees.
      /// </summary>
      /// <returns>Dictionary of userIds/Employee ids for valid employees.</returns>
      public Dictionary<Guid, Guid> GetUserIdsFromEmployees()
      {
         Dictionary<Guid, Guid> dictionaryResult = new Dictionary<Guid, Guid>();

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getAllUserIdsFromEmployeesSql, true, (byte)1))
            {
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     // Keyed by employee id, with the user id as the value; a repeated employee id
                     // replaces the earlier entry rather than throwing, as Add would.
                     dictionaryResult[dataReader.GetGuid(_idColumn)] = dataReader.GetGuid("UsersId");
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return dictionaryResult;
      }

      /// <summary>
      /// Get employees' ids for a given job title.
      /// </summary>
      /// <param name="jobTitle">Job title to retrieve employee ids for.</param>
      /// <returns>Employees' ids for job title</returns>
      public IEnumerable<Guid> GetEmployeeIdsByJobTitle(string jobTitle)
      {
         List<Guid> foundEmployeeIds = new List<Guid>();

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getEmployeeIdsByJobTitleSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@JobTitle", DbType.String, jobTitle);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     foundEmployeeIds.Add(dataReader.GetGuid(_idColumn));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return foundEmployeeIds;
      }

      /// <summary>
      /// Gets employees' ids for a given employee skills' id.
      /// </summary>
      /// <param name="selectionListSkillsId">The selection list skills' identifier.</param>
      /// <returns>Employees' ids</returns>
      public IEnumerable<Guid> GetEmployeeIdsBySelectionListSkillsId(Guid selectionListSkillsId)
      {
         List<Guid> foundEmployeeIds = new List<Guid>();

         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getEmployeeIdsByEmployeeSkillSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@SelectionListSkillsId", DbType.Guid,
                                             selectionListSkillsId);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     foundEmployeeIds.Add(dataReader.GetGuid("EmployeesId"));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return foundEmployeeIds;
      }

      /// <summary>
      /// Populates audit notification with proper audit history record objects that they are associated with.
      /// </summary>
      /// <param name="auditNotifications">Inputted collection of AuditNotifications about to be realized.</param>
      public void RealizeAuditNotifications(IEnumerable<AuditNotification> auditNotifications)
      {
         List<HistoryRecord> foundHistoryRecords = new List<HistoryRecord>();

         try
         {
            // The notifications are enumerated here and again in the loop below, so the sequence
            // given must yield the same items both times.
            var auditHistoryRecordIdsDataTable = DACHelper.CreateDataTableForIdList(auditNotifications.Select(x => x.AuditHistoryRecordsId));
            var auditHistoryRecordIdsParameter = new SqlParameter("@tvpAuditHistoryRecordsIds", auditHistoryRecordIdsDataTable)
            {
               TypeName = "[LormeNix].[Generic_GuidType]",
               SqlDbType = SqlDbType.Structured
            };

            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getAuditHistoryRecordsByIdsSql, true, (byte)1))
            {
               dbCommand.Parameters.Add(auditHistoryRecordIdsParameter);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     foundHistoryRecords.Add(CreateHistoryRecord(dataReader));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         // Matching is done in memory after the reader is closed; a notification whose record was
         // not returned gets a null HistoryRecord.
         foreach (var auditNotification in auditNotifications)
         {
            // FirstOrDefault makes a linear scan per notification, so the cost grows with
            // notifications times records; for example 100 of each means up to 10,000 comparisons.
            auditNotification.HistoryRecord = foundHistoryRecords.FirstOrDefault(x => x.Id == auditNotification.AuditHistoryRecordsId);
         }
      }

      /// <summary>
      /// Creates the history record.
      /// </summary>
      /// <param name="dataReader">The data reader.</param>
      /// <returns>the history record read from the current row</returns>
      private HistoryRecord CreateHistoryRecord(TypedDataReader dataReader)
      {
         // The record carries both its Guid id and its long database id; the long one is what
         // GetAuditNotificationAssociatedObjectIdByDatabaseId takes.
         HistoryRecord historyRecord = new HistoryRecord(dataReader.GetGuid("AuditHistoryRecordsId"),
                                                         dataReader.GetInt64("AuditHistoryRecords_ID"))
         {
            AuditTrackingConfigurationId = dataReader.GetGuid("AuditTrackingConfigurationsId"),
            Description = dataReader.GetString("Description"),
            EventTime = dataReader.GetUtcDateTime("EventTime"),
            NewValue = dataReader.GetString("NewValue"),
            OldValue = dataReader.GetString("OldValue"),
            Reason = dataReader.GetString("Reason"),
            UserName = dataReader.GetString("UserName"),
            ChangedEntityDbId = dataReader.GetInt64("Owner_Id"),
            OwnerType = dataReader.GetNullableByte("OwnerType"),
            FacilityId = dataReader.GetGuid("FacilitiesId")
         };

         return historyRecord;
      }

      #region Lookups

      /// <summary>
      /// gets the employee id that is mapped to the user id..
      /// </summary>
      /// <param name="userId">the user id may have Employees record associated with</param>
      /// <returns>the employee id</returns>
      internal Guid? GetEmployeeIdByUserId(Guid userId)
      {
         Guid? employeeId = null;
         try
         {
            Database db = CreateDatabase();
            // This is inline SQL with a join through personnel, and TOP 1 keeps it to a single
            // employee even if more match.
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getEmployeeIdByUserIDSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UsersId", DbType.Guid, userId);

               // The cast works because ExecuteScalar returns either null or a boxed Guid, and
               // both unbox to Guid?; with no mapped employee the result is null.
               employeeId = (Guid?)ExecuteScalar(db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         return employeeId;
      }


      /// <summary>
      /// gets the employee name from the given data reader
      /// </summary>
      /// <param name="dataReader">Typed Data Reader</param>
      /// <returns>requested employee name</returns>
      public string GetEmployeeNameById(TypedDataReader dataReader)
      {
         string name = null;
         // The reader belongs to the caller and is not disposed here; every row is consumed, the
         // last name read wins, and with no rows the result is null.
         while (dataReader.Read())
         {
            name = Person.GetFullName(dataReader.GetString("FirstName"), dataReader.GetString("LastName"),
                                dataReader.GetString("Suffix"));
         }

         return name;
      }

      /// <summary>
      /// gets the employees at Facility level who hold the requested skill level
      /// </summary>
      /// <param name="facilityId">The facility identifier.</param>
      /// <param name="applicationSelectionListId">The application selection list identifier</param>
      /// <returns>
      /// collection of Employees that hold the requested skill set type
      /// </returns>
      public IEnumerable<IdValuePair> GetSkilledEmployeesByFacilityId(Guid facilityId, Guid applicationSelectionListId)
      {
         List<IdValuePair> foundEmployees = new List<IdValuePair>();

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getEmployeeBySkillIdSql, true, (byte)1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@ApplicationSelectionListId", DbType.Guid, applicationSelectionListId);
               DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, facilityId);

               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     Guid id = dataReader.GetGuid("EmployeesId");
                     string firstName = dataReader.GetString("FirstName");
                     string lastName = dataReader.GetString("LastName");
                     string suffix = dataReader.GetString("Suffix");
                     // The display value is the full name built from the first name, last name and
                     // suffix; the middle name is not part of it.
                     IdValuePair foundEmployee = new IdValuePair(id, Person.GetFullName(firstName, lastName, suffix));
                     foundEmployees.Add(foundEmployee);
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return foundEmployees;
      }

      #endregion Lookups

      /// <summary>
      /// Gets all employees.
      /// </summary>
      /// <returns>Returns list of all employees</returns>
      public IEnumerable<Employee> GetAllEmployees()
      {
         List<Employee> employees = new List<Employee>();
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getAllEmployeesSql, true, (byte)1))
            {
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     // Each row goes through CreateEntity, so the procedure must return every
                     // column that method reads, including RecordVersion.
                     employees.Add(CreateEntity(dataReader));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         return employees;
      }
      #endregion Public Methods

      #endregion Methods

      #region IAssociatesProviderDAC Members

      /// <summary>
      /// Gets the associate SQL statement.
      /// </summary>
      /// <param name="ownerType">Type of the owner.</param>
      /// <returns>
      /// the sql that is used to get associate (order transaction) name
      /// </returns>
      public string GetAssociateSqlStatement(Type ownerType)
      {
         // The same statement is returned for every owner type, because the parameter is ignored.
         return _getEmployeeNameSql;
      }

      /// <summary>
      /// Fills the parameters.
      /// </summary>
      /// <param name="db">The db.</param>
      /// <param name="command">The command.</param>
      /// <param name="associatesParameter">The associates parameter.</param>
      public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
      {
         // The associates parameter is expected to be an OrderTransactionAssociatesParameter; any
         // other type gives null from the as cast, and the next line then throws.
         OrderTransactionAssociatesParameter orderTransactionParameter = associatesParameter as OrderTransactionAssociatesParameter;

         DACHelper.AddCommandParameter(command, "@p_EmployeeId", DbType.Guid, orderTransactionParameter.EmployeeId);
      }

      #endregion IAssociatesProviderDAC Members
   }
}
