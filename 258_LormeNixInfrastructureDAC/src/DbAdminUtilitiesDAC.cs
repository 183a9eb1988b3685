using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace LormeNix.Infrastructure.DAC
{
	/// <summary>
	/// This class handles the data access requirements related to admin utilities
	/// for the database.
	/// </summary>
	sealed class DbAdminUtilitiesDAC
	{
		/// <summary>
		/// Fields provide value of error messages returned by the stored procedure
		/// when shrinking database log file fails.
		/// </summary>
		private static readonly String _cannotShrinkLog_WaitingForActivityMsg = "CannotShrinkLog_WaitingForActivity";
		private static readonly String _cannotShrinkLog_WrongRecoveryModelMsg = "CannotShrinkLog_WrongRecoveryModel";

		//The database context to connect to.
		private readonly IDataContext _context;

		#region Constants

		// This is the name of the stored procedure that will check for a specified SQL role.
		private const String CheckRoleMembershipSproc = "[LormeNix].[Admin_CheckRoleMembership]";

		// This is the name of the stored procedure that will shrink database log file.
		private const String ShrinkDatabaseLogFileSproc = "[LormeNix].[Admin_ShrinkDatabaseLogFile]";

		/// This is the name of the stored procedure that verify and correct indexes
		/// for the metadata table.
		private const String RebuildIndexesSproc = "[LormeNix].[Admin_CorrectIndexes]";

		#endregion Constants

		#region Constructors

		/// <summary>
		/// Constructs a new database admin utilities data access object with
		/// the specified settings.
		/// </summary>
		/// <param name="context">
		/// The database context to connect to.
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="context"/> is null.
		/// </exception>
		public DbAdminUtilitiesDAC(IDataContext context)
		{
			// Failing here keeps every later method from hitting a null context when the database
			// is created.
			this._context = context ?? throw new ArgumentNullException(nameof(context));
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Calls stored procedures for checking if the specified database user
		/// is a member of the specified database role.
		/// </summary>
		/// <param name="roleCheckSettings">
		/// The role check settings.
		/// </param>
		/// <returns>
		/// The <see cref="DbRoleCheckSettings"/> containing the state of the database user
		/// relative to the specified database role.
		/// </returns>
		public DbRoleCheckSettings CheckDatabaseRoleMembership(DbRoleCheckSettings roleCheckSettings)
		{
			// The caller's settings are copied rather than modified, so the input object is never
			// changed by the check.
			try
			{
				// Construct the result settings.
				DbRoleCheckSettings result = new DbRoleCheckSettings
				{
					UserName = roleCheckSettings.UserName,
					RoleCheckLocation = roleCheckSettings.RoleCheckLocation,
					RoleName = roleCheckSettings.RoleName
				};

				// Translate settings into database values.
				String roleCheckLocation = String.Empty;
				switch (roleCheckSettings.RoleCheckLocation)
				{
					case DBRoleCheckLocation.Server:
						roleCheckLocation = "SERVER";
						break;

					case DBRoleCheckLocation.Database:
						roleCheckLocation = "DATABASE";
						break;
				}

				// Any enum value other than Server or Database leaves the string empty, so an
				// unsupported location is reported without calling the database.
				if (String.IsNullOrWhiteSpace(roleCheckLocation))
				{
					result.ErrorMessage =
						String.Format(
							CultureInfo.CurrentCulture,
							Resource.Database_RoleCheck_UnsupportedRoleCheckLocation,
							roleCheckSettings.RoleCheckLocation.ToString());
					result.HasRoleMembership = false;
					return result;
				}

				if (String.IsNullOrWhiteSpace(roleCheckSettings.RoleName))
				{
					result.ErrorMessage = Resource.Database_RoleCheck_UnspecifiedRoleName;
					result.HasRoleMembership = false;
					return result;
				}

				// Create and populate database command to execute.
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, CheckRoleMembershipSproc))
				{
					DACHelper.AddCommandParameter(command, "@RoleCheckLocation", DbType.String, roleCheckLocation);
					DACHelper.AddCommandParameter(command, "@Role", DbType.String, roleCheckSettings.RoleName);
					// Blank user names are sent as null so the procedure can fall back to its own
					// choice of user, which is then read back from @CheckedUserName.
					DACHelper.AddCommandParameter(command, "@UserName", DbType.String, String.IsNullOrWhiteSpace(roleCheckSettings.UserName) ? null : roleCheckSettings.UserName);
					DACHelper.AddCommandParameter(command, "@Result", DbType.Int16).Direction = ParameterDirection.Output;
					DbParameter usernameParameter = DACHelper.AddCommandParameter(command, "@CheckedUserName", DbType.String);
					usernameParameter.Direction = ParameterDirection.Output;
					// Output string parameters need an explicit size or the provider cannot
					// allocate the returned value; 128 matches the length of a SQL Server sysname.
					usernameParameter.Size = 128;

					database.ExecuteNonQuery(command);

					// Parse the result.
					Int16 returnResult = (Int16)database.GetParameterValue(command, "@Result");
					// A result outside -1, 0 and 1 leaves HasRoleMembership at its default and
					// sets no error message.
					if (returnResult == -1)
					{
						result.ErrorMessage = Resource.Database_RoleCheck_InvalidRoleCheck;
						result.HasRoleMembership = false;
					}
					else if (returnResult == 0)
					{
						result.HasRoleMembership = false;
					}
					else if (returnResult == 1)
					{
						result.HasRoleMembership = true;
					}

					// Only a user name the caller left blank is replaced, so an explicit name is
					// echoed back unchanged.
					if (String.IsNullOrWhiteSpace(result.UserName))
					{
						result.UserName = (String)database.GetParameterValue(command, "@CheckedUserName");
					}
				}

				// Return the results.
				return result;
			}
			catch (Exception ex)
			{
				// Exceptions are logged through the helper and then rethrown with their original
				// stack trace.
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		/// <summary>
		/// Invokes stored procedure for shrinking database log file. If invoked stored
		/// procedure returns an exception regarding failed shrink attempt,
		/// this method traps exception and returns BrokenRule object containing error
		/// information.
		/// </summary>
		/// <returns>
		/// Null when the shrink succeeds; otherwise the <see cref="BrokenRule"/> describing
		/// why the shrink database attempt failed.
		/// </returns>
		public BrokenRule ShrinkDatabaseLogFile()
		{
			// Stays null on success, so a null return means the log was shrunk.
			BrokenRule rule = null;
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, ShrinkDatabaseLogFileSproc))
				{
					database.ExecuteNonQuery(command);
				}
			}
			catch (SqlException ex)
			{
				// This condition handles raising an exception specifically to show a
				// warning message from the stored procedure.
				if (ex.Number == 50000)
				{
					// Error number 50000 is what SQL Server assigns to RAISERROR calls with a
					// message string, so only failures the procedure raised itself become a
					// BrokenRule; every other SQL error is still logged and rethrown.
					rule = new BrokenRule(this.GetFormattedMessageFromException(ex));
				}
				else
				{
					ExceptionHelper.Instance.ProcessException(ex);
					throw;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}

			return rule;
		}

		/// <summary>
		/// Invokes stored procedure <see cref="RebuildIndexesSproc"/> which rebuilds
		/// and corrects indexes. This is stand in for when it is not possible to access
		/// such features as DBGhost or SQL Server Management Studio where this
		/// can be accomplished.
		/// </summary>
		public void RebuildIndexes()
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand command = DACHelper.CreateCommand(database, RebuildIndexesSproc))
				{
					database.ExecuteNonQuery(command);
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		/// <summary>
		/// Returns a formatted message created from the message of an exception raised
		/// by the stored procedure.
		/// </summary>
		/// <param name="exception">
		/// The exception thrown from stored procedure <see cref="ShrinkDatabaseLogFileSproc"/>.
		/// The exception message is split into parts to identify the relevant information for the
		/// error message.
		/// </param>
		/// <returns>
		/// Returns a formatted error message based on relevant information.
		/// </returns>
		private String GetFormattedMessageFromException(Exception exception)
		{
			String errorString = String.Empty;
			List<String> parameter = new List<String>();

			// Split the exception message by delimiter '|' to obtain relevant part to be
			// used in error message.
			// The '|' delimiter is received from the shrink database log file stored procedure.
			String[] messageDetails = exception.Message.Split('|');
			// Split always returns at least one element, even for an empty message, so this check
			// never skips the lookup; an empty message yields an empty error string.
			if (messageDetails.Length > 0)
			{
				// First splitted part of the exception message is the error string
				// constant to be used as key for look-up in resource file, that is;
				// CannotShrinkLog_WaitingForActivity or CannotShrinkLog_WrongRecoveryModel.
				// Only these two error string are expected to be handled.
				if (messageDetails[0] == _cannotShrinkLog_WaitingForActivityMsg)
				{
					errorString = Resource.ShrinkDBLogFile_CannotShrinkLog_WaitingForActivity;
				}
				else if (messageDetails[0] == _cannotShrinkLog_WrongRecoveryModelMsg)
				{
					errorString = Resource.ShrinkDBLogFile_CannotShrinkLog_WrongRecoveryModel;
				}
				else
				{
					// An unknown key is shown as raw text so a new message from the procedure
					// still reaches the user instead of being dropped.
					errorString = messageDetails[0];
				}

				// Continue splitting the exception message to obtain string parameters
				// warning-type errors to complete construction of error message.
				if (messageDetails.Length > 1)
				{
					// Everything after the first '|' becomes a format argument in order, so
					// "Key|a|b" fills {0} with "a" and {1} with "b".
					for (int index = 1; index < messageDetails.Length; index++)
					{
						parameter.Add(messageDetails[index]);
					}
				}
			}

			// Format error string by applying the optional parameters of exception message.
			string formattedError = errorString;
			try
			{
				// The resource text may contain braces that do not match the supplied arguments,
				// or fewer placeholders than arguments; a FormatException leaves the unformatted
				// string so the shrink failure is still reported rather than thrown.
				formattedError = string.Format(errorString, parameter.ToArray());
			}
			catch (FormatException)
			{
				// The unformatted error string is returned when formatting fails.
			}

			return formattedError;
		}

		#endregion Methods
	}
}
