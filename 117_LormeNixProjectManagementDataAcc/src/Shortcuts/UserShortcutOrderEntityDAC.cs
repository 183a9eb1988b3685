/*
 * Stores each user's position for a shortcut as a UserShortcutOrderEntity, plugging into
 * ChildEntityDAC by supplying statement text, parameter fillers and a row mapper. Reads are keyed
 * by the parent shortcut id together with the user currently logged in through LogonAPI, so the
 * same call can return different rows in different sessions. Insert and update take the shortcut
 * and user ids from the entity itself rather than from the parent arguments the base class passes
 * in.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;

namespace LormeNix.ProjectManagement.DataAccess.Shortcuts
{
   public sealed class UserShortcutOrderEntityDAC : ChildEntityDAC<UserShortcutOrderEntity>
   {
      #region stored procedure names

      /// <summary>
      /// Bare procedure name, so its delete parameters are named without the p_ prefix.
      /// </summary>
      private const string DeleteUserShortcutOrderStoredProc = @"[LormeNix].[Del_UserShortCuts]";

      /// <summary>
      /// Needs both a shortcut id and a user id; FillQueryCommandParams supplies them from parentId
      /// and the logon session.
      /// </summary>
      private const string GetUserShortcutOrderStoredProc = @"EXEC [LormeNix].[Get_UserShortcutsById]
                                                            @ShortcutsId = @p_ShortcutsId,
                                                            @UsersId = @p_UsersId";

      private const string InsertUserShortcutOrderStoredProc = @"EXEC [LormeNix].[Insert_UserShortCuts]
                                                               @UserShortcutsId = @p_UserShortcutsId,
	                                                            @UsersID = @p_UsersID,
	                                                            @ShortcutsId = @p_ShortcutsId,
	                                                            @ShortcutOrder = @p_ShortcutOrder";

      private const string UpdateUserShortcutOrderStoredProc = @"EXEC [LormeNix].[Update_UserShortCuts]
                                                               @UserShortcutsId = @p_UserShortcutsId,
	                                                            @UsersID = @p_UsersID,
	                                                            @ShortcutsId = @p_ShortcutsId,
	                                                            @ShortcutOrder = @p_ShortcutOrder,
                                                               @PrimaryKeyTimeStamp = @p_PrimaryKeyTimeStamp";

      #endregion //stored procedure names

      #region private methods

      /// <summary>
      /// ShortcutOrder is read with GetByte, so orders come back as values from 0 to 255;
      /// RecordVersion is passed to the constructor as the entity's timestamp.
      /// </summary>
      protected override UserShortcutOrderEntity CreateEntity(TypedDataReader dataReader)
      {
         return new UserShortcutOrderEntity(dataReader.GetGuid("ShortcutsId"),
                                            dataReader.GetGuid("UsersID"),
                                            dataReader.GetByte("ShortcutOrder"),
                                            dataReader.GetGuid("UserShortcutsId"),
                                            dataReader.GetTimeStamp("RecordVersion"));
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@UserShortcutsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// parentType and parentId are not used because the ids come from the entity, which lets
      /// FillUpdateCommandParams call this with null and Guid.Empty. The order is bound as Int16
      /// although it is read back as a byte.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, UserShortcutOrderEntity entity, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_UserShortcutsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_UsersID", DbType.Guid, entity.UserId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutsId", DbType.Guid, entity.ShortcutId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutOrder", DbType.Int16, entity.Order);
      }

      /// <summary>
      /// parentType is ignored and parentId is bound as the shortcut id; the user id is the
      /// session's logged-in user, not a caller argument.
      /// </summary>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutsId", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@p_UsersId", DbType.Guid, LogonAPI.Instance.CurrentlyLoggedInUserId);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, UserShortcutOrderEntity entity)
      {
         FillInsertCommandParams(ref db, ref dbCommand, entity, null, Guid.Empty);
         DACHelper.AddCommandParameter(dbCommand, "@p_PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override string GetDeleteStoredProcedureName(BaseEntity entity)
      {
         return DeleteUserShortcutOrderStoredProc;
      }

      /// <summary>
      /// Returns the same statement whatever parent type is passed.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return GetUserShortcutOrderStoredProc;
      }

      protected override string GetInsertStatement()
      {
         return InsertUserShortcutOrderStoredProc;
      }

      protected override string GetUpdateStatement()
      {
         return UpdateUserShortcutOrderStoredProc;
      }

      #endregion //private methods
   }
}
