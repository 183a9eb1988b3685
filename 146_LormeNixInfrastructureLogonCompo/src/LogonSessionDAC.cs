/*
 * Runs the stored procedures behind logon sessions: creating a session, refreshing it, reading its
 * status, marking a user's sessions as kicked, ending it and listing sessions. Every method
 * follows the same pattern: create a Database from the stored context, build a stored-procedure
 * command, add parameters, then run it through DACHelper. Only IsUserLoggedOn runs the command on
 * the Database object itself. Time windows are passed as multiples of
 * LogonSession.Instance.DatabaseWatchInterval, and the row-reading methods share GetSessionData,
 * which maps each row to a LogonSessionData.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// Data access for the logged-in-users records. It holds no state besides the data context, so
	/// each call opens its own Database and command.
	/// </summary>
	internal sealed class LogonSessionDAC
	{
		/// <summary>
		/// Names of the stored procedures that these methods call, one per operation.
		/// </summary>
		private const string Get_LoggedInUsersStatusSproc = "[LormeNix].[Get_LoggedInUsersStatus]";
		private const string Insert_LoggedInUserSproc = "[LormeNix].[Insert_LoggedInUsers]";
		private const string UpdateTick_LoggedInUsersSproc = "[LormeNix].[UpdateTick_LoggedInUsers]";
		private const string EndSessionSproc = "[LormeNix].[Del_LoggedInUsers]";
		private const string CheckIfUserLoggedInSproc = "[LormeNix].[Check_UserLoggedIn]";
		private const string GetLoggedInUsersSproc = "[LormeNix].[Get_LoggedInUsersByDatabaseInterval]";
		private const string Update_LoggedInUsersStatusSproc = "[LormeNix].[Update_LoggedInUsersStatus]";
		private const string GetNonMaintenanceLoggedInUsersSproc = "[LormeNix].[Get_LoggedInUsersMaintenanceMode]";
		private const string GetExpiredSessionDataForMachineSproc = "[LormeNix].[Get_LoggedInUsersExpiredSessions]";
		private const string GetSessionDataForUserSproc = "[LormeNix].[Get_SessionDataForUser]";
		/// <summary>
		/// Context handed to DatabaseFactoryWrapper and DACHelper on every call; set once and never
		/// null.
		/// </summary>
		private readonly IDataContext _context;

		public LogonSessionDAC(IDataContext context)
		{
			// Rejects a null context up front, so later calls never fail on it.
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			_context = context;
		}

		/// <summary>
		/// Returns the first column of the first row that the status procedure gives for this
		/// session. When the procedure returns no rows, the reader's Read is false and the method
		/// falls through to return 0.
		/// </summary>
		public byte CheckStatus(Guid sessionId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, Get_LoggedInUsersStatusSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@SessionId", DbType.Guid, sessionId);

					using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, command), false))
					{
						if (reader.Read())
						{
							return reader.GetByte(0);
						}
					}
				}
			}
			catch (SqlException e)
			{
				// A SqlException is passed to the exception helper and then rethrown with its
				// stack trace intact. Other exception types propagate without this processing.
				// Every method here repeats this handling.
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}

			// Reached only when the procedure returned no row for the session.
			return 0;
		}

		/// <summary>
		/// Inserts a new session row for the user, always starting with status Active. A null
		/// ipAddress throws a NullReferenceException before the command runs.
		/// </summary>
		public void CreateSession(Guid sessionId, Guid userId, string machineName, IPAddress ipAddress, byte processId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, Insert_LoggedInUserSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@LoggedInUsersId", DbType.Guid, sessionId);
					DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, userId);
					DACHelper.AddCommandParameter(command, "@MachineName", DbType.String, machineName);
					// The Active status value is sent as a byte parameter.
					DACHelper.AddCommandParameter(command, "@UserStatus", DbType.Byte,
						SessionStatus.Active);
					DACHelper.AddCommandParameter(command, "@IPAddress", DbType.String, ipAddress.ToString());
					DACHelper.AddCommandParameter(command, "@ProcessId", DbType.Byte, processId);
					DACHelper.ExecuteNonQuery(_context, database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Refreshes the session's row with the current address. The stored procedure itself does
		/// the refresh, so this method only passes the session id and the address.
		/// </summary>
		public void Tick(Guid sessionId, IPAddress ipAddress)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, UpdateTick_LoggedInUsersSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@SessionId", DbType.Guid, sessionId);
					DACHelper.AddCommandParameter(command, "@IPAddress", DbType.String, ipAddress.ToString());
					DACHelper.ExecuteNonQuery(_context, database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Deletes the session row through the delete procedure, passing a keep-alive window along
		/// with the id.
		/// </summary>
		public void EndSession(Guid sessionId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, EndSessionSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@LoggedInUsersId", DbType.Guid, sessionId);
					// The keep-alive window is four times the watch interval. For example, an
					// interval of 30 gives 120.
					DACHelper.AddCommandParameter(command, "@KeepAliveSeconds", DbType.Int32,
						LogonSession.Instance.DatabaseWatchInterval * 4);
					DACHelper.ExecuteNonQuery(_context, database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Asks the procedure whether the user has a live session and reads the answer from an
		/// output parameter rather than from a result set.
		/// </summary>
		internal bool IsUserLoggedOn(Guid userId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, CheckIfUserLoggedInSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@UserId", DbType.Guid, userId);
					// The window is twice the watch interval. For example, 30 gives 60, the same
					// window GetLoggingUsers uses.
					DACHelper.AddCommandParameter(command, "@DatabaseWatchIntervalSecond", DbType.Int32,
						LogonSession.Instance.DatabaseWatchInterval * 2);
					DACHelper.AddCommandParameter(command, "@UserLoggedIn", DbType.Boolean).Direction = ParameterDirection.Output;

					database.ExecuteNonQuery(command);

					// The output value is unboxed straight to bool. If the procedure leaves it as
					// DBNull, the cast throws InvalidCastException.
					return (bool)database.GetParameterValue(command, "@UserLoggedIn");
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Lists the user ids that the procedure reports within a window of twice the watch
		/// interval. It returns an empty list when no rows come back.
		/// </summary>
		internal System.Collections.Generic.List<Guid> GetLoggingUsers()
		{
			try
			{
				System.Collections.Generic.List<Guid> users = new System.Collections.Generic.List<Guid>();
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, GetLoggedInUsersSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@DatabaseWatchIntervalSecond", DbType.Int32,
						LogonSession.Instance.DatabaseWatchInterval * 2);

					using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, command), false))
					{
						while (reader.Read())
						{
							// Reads the id from the first column by position.
							users.Add(reader.GetGuid(0));
						}
					}
				}

				return users;
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Sets the status of this user's session rows to Kicked through the update procedure; the
		/// method takes only the user id.
		/// </summary>
		internal void KickOtherSession(Guid userId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, Update_LoggedInUsersStatusSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, userId);
					DACHelper.AddCommandParameter(command, "@UserStatus", DbType.Byte, SessionStatus.Kicked);
					DACHelper.ExecuteNonQuery(_context, database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		internal System.Collections.Generic.IEnumerable<LogonSessionData> GetNonMaintenanceLoggedInUsers()
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, GetNonMaintenanceLoggedInUsersSproc, true, CommandTimeout.Default))
				{
					// GetSessionData has already read every row into a list, so disposing the
					// command when this returns does not affect the result.
					return GetSessionData(database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Passes the domain and machine to the expired-sessions procedure and returns the rows it
		/// gives as session data.
		/// </summary>
		internal System.Collections.Generic.IEnumerable<LogonSessionData> GetSessionDataForMachine(string domain, string machineName)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, GetExpiredSessionDataForMachineSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@DomainName", DbType.String, domain);
					DACHelper.AddCommandParameter(command, "@MachineName", DbType.String, machineName);
					return GetSessionData(database, command);
				}
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		internal System.Collections.Generic.IEnumerable<LogonSessionData> GetSessionDataForUser(Guid userId)
		{
			try
			{
				System.Collections.Generic.List<LogonSessionData> results = new System.Collections.Generic.List<LogonSessionData>();
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, GetSessionDataForUserSproc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, userId);
					// The rows are copied into this method's own list, which is returned empty
					// when the user has no rows.
					results.AddRange(GetSessionData(database, command));
				}

				return results;
			}
			catch (SqlException e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Reads every row into a list before the reader is disposed, so callers get a complete
		/// collection rather than a live reader. Columns are read by name, so the procedures must
		/// return these exact column names.
		/// </summary>
		private System.Collections.Generic.IEnumerable<LogonSessionData> GetSessionData(Database db, DbCommand cmd)
		{
			System.Collections.Generic.List<LogonSessionData> results = new System.Collections.Generic.List<LogonSessionData>();
			using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, cmd), false))
			{
				while (reader.Read())
				{
					// UserStatus is read as a UserAccountStatus enum and LastRefreshDate as a
					// DateTime. The constructor takes the values in this order.
					LogonSessionData item = new LogonSessionData(reader.GetGuid("LoggedInUsersId"),
						reader.GetGuid("UsersId"),
						reader.GetByte("ProcessId"),
						reader.GetString("MachineName"),
						reader.GetString("DomainName"),
						reader.GetString("IPAddress"),
						reader.GetEnum<UserAccountStatus>("UserStatus"),
						reader.GetDateTime("LastRefreshDate"));

					results.Add(item);
				}
			}

			return results;
		}
	}
}
