/*
 * Runs three parameterised SQL queries for LogonBC against the data context given at construction:
 * the inactivity lock, the home facility and the employee id. The last two join users to employees
 * through PersonnelId. Every method creates its database and command on each call, disposes them
 * with using blocks and reads at most one row. Any exception goes to ExceptionHelper; if that call
 * returns, the method falls back to false or null.
 */
using System;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.DAC.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Infrastructure.LogonComponent
{
    class LogonDAC
    {
        private readonly IDataContext _context;

        /// <summary>
        /// Returns a row only when more than the given number of day boundaries have passed since
        /// LastLoginDate. With 30 days, a last login 30 days ago does not match and 31 days ago
        /// does. A null LastLoginDate makes DATEDIFF null, so there is no row and no lock.
        /// </summary>
        private const string IsInactivityLockedSql =
            @"
         SELECT 1
         FROM [Common].[Users]
         WHERE UsersID = @p_UserId
         AND DATEDIFF(dd, LastLoginDate, GETDATE()) > @p_InactivityDays";

        /// <summary>
        /// A user with no PersonnelId or no matching employee yields no row. With several employees
        /// for one personnel record, the row read first is not fixed, because the query has no
        /// ORDER BY.
        /// </summary>
        private const string GetHomeFacilityIdSql =
            @"
         Select E.[FacilitiesId]
         FROM [Common].[Users] as U
         INNER JOIN  [BusinessMgmt].[Employees] E ON U.PersonnelId=E.PersonnelId
         WHERE  U.[UsersId] = @p_UserId";

        public LogonDAC(IDataContext context)
        {
            // All queries run against this context, so it is required up front.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;

        }

        internal bool IsInactivityLocked(Guid userId, int daysOfInactivityTobeLocked)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var cmd = DACHelper.CreateCommand(database, IsInactivityLockedSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);
                    DACHelper.AddCommandParameter(cmd, "@p_InactivityDays", System.Data.DbType.Int32, daysOfInactivityTobeLocked);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, cmd), false))
                    {
                        // Any row at all means locked; the selected value itself is never read.
                        return reader.Read();
                    }
                }
            }
            catch (Exception t)
            {
                // After handling, the fallback is false, which means not locked.
                ExceptionHelper.Instance.ProcessException(t);
            }
            return false;
        }

        internal Guid? FindHomeFacilityId(Guid userId)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var cmd = DACHelper.CreateCommand(database, GetHomeFacilityIdSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, cmd), false))
                    {
                        if (reader.Read())
                        {
                            // Only the first column of the first row is used.
                            return reader.GetGuid(0);
                        }
                    }
                }
            }
            catch (Exception t)
            {
                ExceptionHelper.Instance.ProcessException(t);
            }
            return null;
        }

        /// <summary>
        /// Same join as the home facility query, but it selects the employee's own id.
        /// </summary>
        private const string GetEmployeeIdByUserIdSql =
            @"
         SELECT E.[EmployeesId]
         FROM [Common].[Users] as U
         INNER JOIN  [BusinessMgmt].[Employees] E ON U.PersonnelId=E.PersonnelId
         WHERE  U.[UsersId] = @p_UserId";

        /// <summary>
        /// Follows the same steps as FindHomeFacilityId and returns null when no row exists or
        /// after a handled exception.
        /// </summary>
        internal Guid? GetEmployeeIdByUserId(Guid userId)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var cmd = DACHelper.CreateCommand(database, GetEmployeeIdByUserIdSql, false, 1))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);

                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, cmd), false))
                    {
                        if (reader.Read())
                        {
                            return reader.GetGuid(0);
                        }
                    }
                }
            }
            catch (Exception t)
            {
                ExceptionHelper.Instance.ProcessException(t);
            }
            return null;
        }
    }
  }
