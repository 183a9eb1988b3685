/*
 * Looks up user ids for employees and copies per-user setting categories from one user to others,
 * through stored procedures on a database built from the injected data context. Each method
 * creates its own database and command, passes them with the context to DACHelper, and hands any
 * exception to ExceptionHelper before rethrowing it. CopyCategorySettings picks one copy procedure
 * through GetSqlString and runs it once for each target user.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.UserManagement
{
   public class UserEmployeeDAC
   {
      /// <summary>
      /// Passed to both DatabaseFactoryWrapper and DACHelper, so every call in this class uses the
      /// same context.
      /// </summary>
      private readonly IDataContext _context;

      #region Constants

      private const byte DEFAULT_COMMAND_TIMEOUT = 1;

      #region SQL Statements

      private const string GetUserByEmployeesIdSql = "[LormeNix].[Get_UserByEmployeesId]";
      private const string GetUserDefaultSql = "[LormeNix].[Get_UserDefault]";
      private const string CopyUIControlAttributesByUserSql = "[LormeNix].[Copy_UIControlAttributesByUser]";
      private const string CopyUserShortcutsByUserSql = "[LormeNix].[Copy_UserShortcutsByUser]";
      private const string CopyNavigationGadgetUsersByUserSql = "[LormeNix].[Copy_NavigationGadgetUsersByUser]";

      #endregion

      #endregion

      #region Constructor

      public UserEmployeeDAC(IDataContext context)
      {
         _context = context;
      }

      #endregion

      #region Methods

      public Guid? GetUserIdByEmployeeId(Guid employeeId)
      {
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(_context);

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetUserByEmployeesIdSql, true, DEFAULT_COMMAND_TIMEOUT))
            {
               DACHelper.AddCommandParameter(dbCommand, "@EmployeesId", DbType.Guid, employeeId);

               // The scalar is cast straight to Guid?, so a null result gives null.
               return (Guid?)DACHelper.ExecuteScalar(_context, db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

      }

      /// <summary>
      /// Follows the same pattern as GetUserIdByEmployeeId, but the procedure takes no parameters.
      /// </summary>
      public Guid? GetDefaultUsersId()
      {
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(_context);

            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetUserDefaultSql, true, DEFAULT_COMMAND_TIMEOUT))
            {
               return (Guid?)DACHelper.ExecuteScalar(_context, db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// The grid settings option is matched exactly, while the other two are tested as flags in this
      /// order, so a value holding both flags picks the gadget copy.
      /// </summary>
      private string GetSqlString(UserSettingOptions selectionCategoriesEnum)
      {
         if (selectionCategoriesEnum == UserSettingOptions.DataGridSettings)
            return CopyUIControlAttributesByUserSql;

         if (selectionCategoriesEnum.HasFlag(UserSettingOptions.DashboardGadgets))
            return CopyNavigationGadgetUsersByUserSql;

         if (selectionCategoriesEnum.HasFlag(UserSettingOptions.UserShortcuts))
            return CopyUserShortcutsByUserSql;

         return string.Empty;
      }

      public void CopyCategorySettings(UserSettingOptions selectionCategoriesEnum, Guid fromUserId, System.Collections.Generic.IEnumerable<System.Guid> assignedUserIds)
      {
         // The procedure is chosen once, before the loop, so every target user gets the same
         // category copied from fromUserId.
         string sqlText = GetSqlString(selectionCategoriesEnum);

         DbCommand dbCommand = null;

         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
            
            // Each target user gets its own command and its own call, in enumeration order. An
            // empty sequence runs nothing, and an exception ends the loop and is processed and
            // rethrown.
            foreach (Guid toUserId in assignedUserIds)
            {
               // dbCommand is declared outside the try, and each using block disposes the command
               // created in that iteration.
               using (dbCommand = DACHelper.CreateCommand(db, sqlText, true, DEFAULT_COMMAND_TIMEOUT))
               {
                  DACHelper.AddCommandParameter(dbCommand, "@FromUsersId", DbType.Guid, fromUserId);
                  DACHelper.AddCommandParameter(dbCommand, "@ToUsersId", DbType.Guid, toUserId);
                  
                  DACHelper.ExecuteNonQuery(_context, db, dbCommand);
               }
            }               
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

      }

      #endregion
   }
}
