using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.LogonComponent.DataAccess
{
   public class PasswordDAC
   {
      private readonly IDataContext _context;

      private const byte TIMEOUT_DEFINITION_ID = 1;

      private const string GetCurrentPasswordByUserIdSql = @"
         SELECT     TOP (1) Password
         FROM         [Common].[Passwords]
         WHERE     (UsersID = @p_UsersId)
         ORDER BY CreatedDate DESC";

      private const string GetNumberOfPasswordsUsedInLastFewDaysSql = @"
         SELECT COUNT(CreatedDate) FROM [Common].[Passwords]
         WHERE 
            UsersID = @p_UsersId AND
            (getdate() - CreatedDate < @p_LastFewDays) AND 
            Password = @p_Password";

      private const string GetPasswordsUsedBeforeSql = @"
         SELECT TOP {0} Password FROM [Common].[Passwords]
         WHERE 
            UsersID = @p_UsersId
         ORDER BY CreatedDate DESC";

      private const string CreateNewPasswordRecordSql = @"
         INSERT INTO [Common].[Passwords](PasswordsID, UsersID, Password)
         VALUES(@p_PasswordsID, @p_UsersId, @p_Password)";

      private const string CreateInitialPasswordRecordSql = @"
         INSERT INTO [Common].[Passwords](PasswordsID, UsersID, Password, CreatedDate)
         VALUES(@p_PasswordsID, @p_UsersId, @p_Password, '2000-1-1')";

      private const string GetLatestPasswordCreationDateByUserIdSql = @"SELECT TOP 1 CreatedDate FROM [Common].[Passwords]
         WHERE UsersID = @p_UsersId
         ORDER BY CreatedDate DESC";

      public PasswordDAC(IDataContext context)
      {
         if (context == null)
         {
            throw new ArgumentNullException(nameof(context));
         }

         _context = context;
      }

      /// <summary>
      /// Gets the current password for a given user.
      /// </summary>
      /// <param name="userId">User id that has the password we are interested in</param>
      /// <returns>String representing a password</returns>
      public string GetCurrentPassword(Guid userId)
      {
         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand cmd = DACHelper.CreateCommand(database, GetCurrentPasswordByUserIdSql, false, TIMEOUT_DEFINITION_ID))
            {
               DACHelper.AddCommandParameter(cmd, "@p_UsersId", System.Data.DbType.Guid, userId);
               return DACHelper.ExecuteScalar(_context, database, cmd) as string;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Determines whether the new password was used(ignoring the character case) in last given number of days
      /// </summary>
      /// <param name="newPassword">The new password</param>
      /// <param name="lastFewDays">The number of days to include</param>
      /// <returns>True if the password has been used</returns>
      public bool HasNewPasswordBeenUsedRecently(Guid userId, string newPassword, int lastFewDays)
      {
         if (newPassword == null)
         {
            throw new ArgumentException("Password passed can't be null");
         }

         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand cmd = DACHelper.CreateCommand(database, GetNumberOfPasswordsUsedInLastFewDaysSql, false, TIMEOUT_DEFINITION_ID))
            {
               DACHelper.AddCommandParameter(cmd, "@p_Password", System.Data.DbType.String, newPassword);
               DACHelper.AddCommandParameter(cmd, "@p_LastFewDays", System.Data.DbType.Int32, lastFewDays);
               DACHelper.AddCommandParameter(cmd, "@p_UsersId", System.Data.DbType.Guid, userId);

               return (int)DACHelper.ExecuteScalar(_context, database, cmd) > 0;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Detemines whether the new password is part of last given number of passwords
      /// </summary>
      /// <param name="newPassword">The new password</param>
      /// <param name="lastFewTimes">The number of passwords to include</param>
      /// <returns>True if the password has been used</returns>
      public bool HasNewPasswordBeenUsedBefore(Guid userId, string newPassword, int lastFewTimes)
      {
         if (newPassword == null)
         {
            throw new ArgumentException("Password passed can't be null");
         }

         try
         {
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand cmd = DACHelper.CreateCommand(database, string.Format(GetPasswordsUsedBeforeSql, lastFewTimes), false, TIMEOUT_DEFINITION_ID))
            {
               DACHelper.AddCommandParameter(cmd, "@p_UsersId", System.Data.DbType.Guid, userId);

               using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, cmd), false))
               {
                  while (reader.Read())
                  {
                     if (newPassword.Equals(reader.GetString("Password"), StringComparison.OrdinalIgnoreCase))
                        return true;
                  }
               }
            }

            return false;
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Creates a new password record in the database based on the new password passed in
      /// </summary>
      /// <param name="newPasswordHash">New password</param>
      /// <param name="isInitialPassword">Determines if this is the initial password that's being created now.</param>
      internal void CreateNewPassword(Guid userId, string newPasswordHash, bool isInitialPassword)
      {
         if (newPasswordHash == null)
         {
            throw new ArgumentException("Password passed can't be null");
         }

         try
         {
            string sqlCommand = isInitialPassword ? CreateInitialPasswordRecordSql : CreateNewPasswordRecordSql;

            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand cmd = DACHelper.CreateCommand(database, sqlCommand, false, TIMEOUT_DEFINITION_ID))
            {
               DACHelper.AddCommandParameter(cmd, "@p_PasswordsID", System.Data.DbType.Guid, Guid.NewGuid());
               DACHelper.AddCommandParameter(cmd, "@p_UsersId", System.Data.DbType.Guid, userId);
               DACHelper.AddCommandParameter(cmd, "@p_Password", System.Data.DbType.String, newPasswordHash);

               DACHelper.ExecuteNonQuery(_context, database, cmd);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Gets the latest password creation date for the user with the given id
      /// </summary>
      internal DateTime? GetLatestPasswordCreatedDate(Guid userId)
      {
         return (DateTime?)DACHelper.ExecuteScalar(_context, GetLatestPasswordCreationDateByUserIdSql
            , (db, cmd) => DACHelper.AddCommandParameter(cmd, "@p_UsersId", System.Data.DbType.Guid, userId)
            , false);
      }
   }
}
