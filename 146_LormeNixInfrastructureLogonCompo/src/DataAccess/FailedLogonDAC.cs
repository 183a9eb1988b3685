using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.LogonComponent.DataAccess
{
	internal class FailedLogonDAC
	{
		private readonly IDataContext _context;

		private const byte TIMEOUT_DEFINITION_ID = 1;

		private const string RecordLogonFailSql = @"
         IF EXISTS 
         (
	         SELECT 1 FROM [Common].[FailedUserLogons] 
	         WHERE UsersId = @p_UserId
	         AND DATEDIFF(mi, LastLogonFail, GETDATE()) < @p_ThresholdFailDuration
         )
	         UPDATE [Common].[FailedUserLogons]
	         SET LastLogonFailCount = LastLogonFailCount + 1
		         ,LastLogonFail = GETDATE()
	         WHERE UsersId = @p_UserId
            AND LastLogonFailCount < @p_ThresholdFailCount
         ELSE IF EXISTS(
		         SELECT 1 FROM [Common].[FailedUserLogons] 
		         WHERE UsersId = @p_UserId
		         )
		         UPDATE [Common].[FailedUserLogons]
		         SET LastLogonFailCount = 1
			         ,LastLogonFail = GETDATE()
		         WHERE UsersId = @p_UserId
	         ELSE
		         INSERT [Common].[FailedUserLogons] VALUES(NEWID(), @p_UserId, '', GETDATE(), 1)";

		private const string SelectUserLockedDueToFailingToLoginMultipleTimesSql = @"
         SELECT 1
         FROM [Common].[FailedUserLogons]
         WHERE UsersId = @p_UserId
         AND DATEDIFF(mi, LastLogonFail, GETDATE()) < @p_ThresholdFailDuration
         AND [LastLogonFailCount] >= @p_ThresholdFailCount";

		private const string ClearLogonFailRecordsSql = @"
         DELETE [Common].[FailedUserLogons]
         WHERE UsersId = @p_UserId";

		public FailedLogonDAC(IDataContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			_context = context;
		}

		/// <summary>
		/// Records that the user failed to login
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="minutesBeforeUnlocking"></param>
		/// <param name="numberOfFailedLogInAttemptsBeforeLocking"></param>
		/// <returns>TRUE - if any records were edited, FALSE - otherwise.</returns>
		public bool RecordFailedLogon(Guid userId, int minutesBeforeUnlocking, int numberOfFailedLogInAttemptsBeforeLocking)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand cmd = DACHelper.CreateCommand(database, RecordLogonFailSql, false, TIMEOUT_DEFINITION_ID))
				{
					DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);
					DACHelper.AddCommandParameter(cmd, "@p_ThresholdFailDuration", System.Data.DbType.Int32, minutesBeforeUnlocking);
					DACHelper.AddCommandParameter(cmd, "@p_ThresholdFailCount", System.Data.DbType.Int32, numberOfFailedLogInAttemptsBeforeLocking);

					return DACHelper.ExecuteNonQuery(_context, database, cmd) > 0;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		/// <summary>
		/// Returns TRUE if the user is locked out because of failing to login multiple times and has not been unlocked yet.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="minutesBeforeUnlocking"></param>
		/// <param name="numberOfFailedLogInAttemptsBeforeLocking"></param>
		/// <returns></returns>
		public bool IsAccountLockedDueToFailingLoginMultipleTimes(Guid userId, int minutesBeforeUnlocking, int numberOfFailedLogInAttemptsBeforeLocking)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand cmd = DACHelper.CreateCommand(database, SelectUserLockedDueToFailingToLoginMultipleTimesSql, false, TIMEOUT_DEFINITION_ID))
				{
					DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);
					DACHelper.AddCommandParameter(cmd, "@p_ThresholdFailDuration", System.Data.DbType.Int32, minutesBeforeUnlocking);
					DACHelper.AddCommandParameter(cmd, "@p_ThresholdFailCount", System.Data.DbType.Int32, numberOfFailedLogInAttemptsBeforeLocking);

					return DACHelper.ExecuteScalar(_context, database, cmd) != null;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		internal void ClearLogonFail(Guid userId)
		{
			try
			{
				Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
				using (DbCommand cmd = DACHelper.CreateCommand(database, ClearLogonFailRecordsSql, false, TIMEOUT_DEFINITION_ID))
				{
					DACHelper.AddCommandParameter(cmd, "@p_UserId", System.Data.DbType.Guid, userId);
					DACHelper.ExecuteNonQuery(_context, database, cmd);
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}
	}
}
