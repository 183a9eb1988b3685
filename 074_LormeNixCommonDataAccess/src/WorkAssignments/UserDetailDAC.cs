/*
 * Reads user and employee summaries (user id, first and last name, facility name, job title,
 * active flag) into UserDetail objects. Two stored procedures return lists, for all facilities or
 * for one facility. An inline join returns the first row for a given user id. Each method builds a
 * Database from the context held by the instance, maps rows by column name, and hands any
 * exception to ExceptionHelper before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.WorkAssignments
{
   /// <summary>
   /// Defines the DataAccessComponent for the 'UserDetail' object.
   /// </summary>
   public class UserDetailDAC
   {
      /// <summary>
      /// Set once by the constructor and used by every query, both to create the Database and to
      /// run the reader.
      /// </summary>
      private IDataContext _context;

      private const string GetAllUserEmployeesFromAllFacilitiesStoredProcedure = "[LormeNix].[Get_AllUserEmployeesFromAllFacilities]";

      private const string GetUserEmployeesFromFacilityStoredProcedure = "[LormeNix].[Get_UserEmployeesFromFacility]";

      /// <summary>
      /// The joins are inner joins, so a user with no personnel, employee or facility row gives no
      /// row. A user with employee rows in several facilities gives several rows.
      /// </summary>
      private const string GetUserEmployeeFromUserSql = @"
         SELECT
            UsersTable.UsersID,
            PersonnelTable.FirstName,
            PersonnelTable.LastName,
            FacilitiesTable.FacilityName,
            PersonnelTable.JobTitle,
            EmployeesTable.IsActive
         FROM [Common].[Personnel] PersonnelTable INNER JOIN
              [BusinessMgmt].[Employees] EmployeesTable ON PersonnelTable.PersonnelID = EmployeesTable.PersonnelID INNER JOIN
              [BusinessMgmt].[Facilities] FacilitiesTable ON EmployeesTable.FacilitiesID = FacilitiesTable.FacilitiesID INNER JOIN
              [Common].[Users] UsersTable ON UsersTable.PersonnelID = EmployeesTable.PersonnelID
         WHERE UsersTable.UsersID = @p_UserId
      ";

      /// <summary>
      /// Initializes a new instance of the <see cref="UserDetailDAC"/> class.
      /// </summary>
      public UserDetailDAC(IDataContext context)
      {
         _context = context;
      }

      /// <summary>
      /// Get all Employees from all Facilities.
      /// </summary>
      public List<UserDetail> GetAllUserEmployeesFromAllFacilities()
      {
         // Exceptions are rethrown, so a normal return always gives a list, which may be empty.
         List<UserDetail> result = null;
         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetAllUserEmployeesFromAllFacilitiesStoredProcedure, true, 1))
            {
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand), false))
               {
                  result = new List<UserDetail>();
                  // The column names must match the result set of the stored procedure. A missing
                  // column fails here, inside the try block.
                  while (dataReader.Read())
                  {
                     result.Add(new UserDetail(
                                                dataReader.GetGuid("UsersID"),
                                                dataReader.GetString("FirstName"),
                                                dataReader.GetString("LastName"),
                                                dataReader.GetString("FacilityName"),
                                                dataReader.GetString("JobTitle"),
                                                dataReader.GetBoolean("IsActive")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return result;
      }

      /// <summary>
      /// Get UserEmployees from specified Facility.
      /// </summary>
      /// <param name="facilityId">The facility id.</param>
      public List<UserDetail> GetUserEmployeesFromFacility(Guid facilityId)
      {
         List<UserDetail> result = null;
         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetUserEmployeesFromFacilityStoredProcedure, true, 1))
            {
               // Filters the stored procedure's result to one facility by its id.
               DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, facilityId);
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand), false))
               {
                  result = new List<UserDetail>();
                  while (dataReader.Read())
                  {
                     result.Add(new UserDetail(
                                                dataReader.GetGuid("UsersID"),
                                                dataReader.GetString("FirstName"),
                                                dataReader.GetString("LastName"),
                                                dataReader.GetString("FacilityName"),
                                                dataReader.GetString("JobTitle"),
                                                dataReader.GetBoolean("IsActive")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return result;
      }

      /// <summary>
      /// Get UserEmployee from specified UserId.
      /// </summary>
      /// <param name="userId">The user Id.</param>
      public UserDetail GetUserEmployeeFromUser(Guid userId)
      {
         UserDetail result = null;
         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetUserEmployeeFromUserSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UserID", DbType.Guid, userId);
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand), false))
               {
                  // Only the first row is read. When the join yields no row, the method returns
                  // null.
                  if (dataReader.Read())
                  {
                     result = new UserDetail(
                                                dataReader.GetGuid("UsersID"),
                                                dataReader.GetString("FirstName"),
                                                dataReader.GetString("LastName"),
                                                dataReader.GetString("FacilityName"),
                                                dataReader.GetString("JobTitle"),
                                                dataReader.GetBoolean("IsActive"));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return result;
      }
   }
}
