using System;
using System.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
   /// <summary>
   /// This class is used to retrieve login/user information for use in Authentication Switcher Test Script 
   /// </summary>
   public class AuthenticationSwitcherDAC
   {
      /// <summary>
      /// Data context reference
      /// </summary>
      private readonly IDataContext _context;

      /// <summary>
      /// The sql text to select the user name for a user id
      /// </summary>
      private const string SelectUserNameGivenUserIdSql =
         @"
         SELECT UserName from [Common].[Users]
         WHERE UsersID = @p_UserId ";

      /// <summary>
      /// The sql text to insert a new password record for an existing user
      /// </summary>
      private const string CreatePasswordGivenValueSql =
         @"
         IF EXISTS (SELECT UsersID FROM [Common].[Users] WHERE UsersID = @p_UserId)
	         INSERT INTO [Common].[Passwords]
	            ([PasswordsID]
	            ,[UsersID]
	            ,[Password]
	            ,[CreatedDate])
	         Select TOP 1
	            NEWID()
	            ,UsersID
	            ,@p_Password
	            ,GETDATE()
	         FROM [Common].[Users] WHERE UsersID = @p_UserId";

      /// <summary>
      /// Initializes a new instance of the AuthenticationSwitcherDAC class
      /// </summary>
      /// <param name="context">The data context</param>
      public AuthenticationSwitcherDAC(IDataContext context)
      {
         // The context is required by every query, so a null is rejected at construction rather
         // than at first use.
         if (null == context)
         {
            throw new ArgumentNullException("context");
         }

         _context = context;
      }

      /// <summary>
      /// Gets the username
      /// </summary>
      /// <param name="userId">User unique id</param>
      /// <returns>User name</returns>
      public string SelectUserName(Guid userId)
      {
         try
         {
            // A new Database is made per call from the context, so no connection state is held
            // between calls.
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);

            using (var dbCommand = DACHelper.CreateCommand(db, AuthenticationSwitcherDAC.SelectUserNameGivenUserIdSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UserId", DbType.Guid, userId);

               // A missing user yields a null scalar, which is returned as an empty string;
               // callers cannot tell a missing user from an empty name.
               return (string)DACHelper.ExecuteScalar(_context, db, dbCommand) ?? string.Empty;
            }
         }
         catch (Exception exception)
         {
            // The exception is passed to the shared handler and then rethrown with its original
            // stack, so callers still see the failure.
            ExceptionHelper.Instance.ProcessException(exception);

            throw;
         }
      }

      /// <summary>
      /// Creates a new password for a given user id
      /// </summary>
      /// <param name="userId">User unique id</param>
      /// <param name="password">Updated password</param>
      public void CreatePasswordForUserId(Guid userId, string password)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);

            // The SQL inserts only when the user exists; for an unknown id nothing is written and
            // no error is raised.
            using (var dbCommand = DACHelper.CreateCommand(db, AuthenticationSwitcherDAC.CreatePasswordGivenValueSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UserId", DbType.Guid, userId);
               // The password value is stored as given, and each call adds a new password row with
               // the current date rather than replacing an old one.
               DACHelper.AddCommandParameter(dbCommand, "@p_Password", DbType.String, password);

               DACHelper.ExecuteNonQuery(_context, db, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);

            throw;
         }
      }
   }
}
