/*
 * Maps shortcut records to ShortcutEntity objects and back through LormeNix stored procedures,
 * plugging into the RootEntityDAC base by supplying statement text, parameter fillers and a
 * row-to-entity mapper. Two public queries list shortcuts for a given user: each opens a database,
 * binds the user id to @p_UsersID, streams rows through a TypedDataReader and builds one entity
 * per row with CreateEntity. The remaining overrides hand the base class the single-shortcut,
 * insert, update and delete statements, along with the parameters each one expects. A statement
 * constant and its filler must therefore name the same parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;

namespace LormeNix.ProjectManagement.DataAccess.Shortcuts
{
   public sealed class ShortcutEntityDAC : RootEntityDAC<ShortcutEntity>
   {
      #region stored procedure names

      private const string DeleteShortcutStoredProc = @"[LormeNix].[Del_Shortcuts]";

      private const string GetAllShortcutsStoredProc = @"EXEC [LormeNix].[Get_Shortcuts]
                                                       @UsersID = @p_UsersID";

      private const string GetSelectedShortcutsStoredProc = @"EXEC [LormeNix].[Get_ShortcutsByUserSelection]
                                                            @UsersID = @p_UsersID";

      private const string GetShortcutByIdStoredProc = @"EXEC [LormeNix].[Get_ShortcutsById]
                                                       @ShortcutsId = @p_ShortcutsId";

      private const string InsertShortcutStoredProc = @"EXEC [LormeNix].[Insert_Shortcuts]
                                                      @ShortcutName = @p_ShortcutName,
                                                      @Description = @p_Description,
                                                      @CommandLine = @p_CommandLine,
                                                      @Program = @p_Program,
                                                      @ShortcutImage = @p_ShortcutImage,
                                                      @ShortcutsId = @p_ShortcutsId,
                                                      @UsersID = @p_UsersID,
                                                      @IsPrivate = @p_IsPrivate,
                                                      @OutputLogicalProgramsId = @p_OutputLogicalProgramsId,
                                                      @BusinessObjectMetadataId = @p_BusinessObjectMetadataId";

      private const string UpdateShortcutStoredProc = @"EXEC [LormeNix].[Update_Shortcuts]
                                                      @ShortcutsId = @p_ShortcutsId,
                                                      @ShortcutName = @p_ShortcutName,
                                                      @Description = @p_Description,
                                                      @CommandLine = @p_CommandLine,
                                                      @Program = @p_Program,
                                                      @ShortcutImage = @p_ShortcutImage,
                                                      @PrimaryKeyTimeStamp = @p_PrimaryKeyTimeStamp,
                                                      @UsersID = @p_UsersID,
                                                      @IsPrivate = @p_IsPrivate,
                                                      @OutputLogicalProgramsId = @p_OutputLogicalProgramsId,
                                                      @BusinessObjectMetadataId = @p_BusinessObjectMetadataId";

      #endregion //stored procedure names

      #region public methods

      /// <summary>
      /// Returns one entity per row that Get_Shortcuts yields for the given user id. Any exception
      /// is passed to ExceptionHelper.Instance.ProcessException; if that call returns instead of
      /// throwing, the method returns the entities read so far, which may be an empty list.
      /// </summary>
      public IList<ShortcutEntity> GetAllShortcuts(Guid curentUserId)
      {
         var entities = new List<ShortcutEntity>();
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = GetDbCommand(db, GetAllShortcutsStoredProc))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UsersID", DbType.Guid, curentUserId);
               // The reader lives inside the command's using block and is disposed first, so all
               // rows are consumed here, with CreateEntity called once per successful Read.
               using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand), true))
               {
                  while (dataReader.Read())
                  {
                     entities.Add(this.CreateEntity(dataReader));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
         }
         return entities;
      }

      /// <summary>
      /// Same flow as GetAllShortcuts but runs Get_ShortcutsByUserSelection, so the two methods
      /// differ only in which rows the procedure returns for the user id.
      /// </summary>
      public IList<ShortcutEntity> GetSelectedShortcuts(Guid curentUserId)
      {
         var entities = new List<ShortcutEntity>();
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = GetDbCommand(db, GetSelectedShortcutsStoredProc))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_UsersID", DbType.Guid, curentUserId);
               using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand), true))
               {
                  while (dataReader.Read())
                  {
                     entities.Add(this.CreateEntity(dataReader));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
         }
         return entities;
      }

      #endregion //public methods

      #region private methods

      /// <summary>
      /// Maps one reader row by column name. OutputLogicalProgramsId and BusinessObjectMetadataId
      /// are read as nullable Guids, the other columns as plain values, and RecordVersion is passed
      /// to the constructor as the timestamp later sent with updates.
      /// </summary>
      protected override ShortcutEntity CreateEntity(TypedDataReader dataReader)
      {
         return new ShortcutEntity(dataReader.GetString("ShortcutName"),
                                   dataReader.GetString("Program"),
                                   dataReader.GetString("CommandLine"),
                                   dataReader.GetString("Description"),
                                   (byte[])dataReader.GetValue("ShortcutImage"),
                                   dataReader.GetGuid("UsersID"),
                                   dataReader.GetGuid("ShortcutsId"),
                                   dataReader.GetTimeStamp("RecordVersion"),
                                   dataReader.GetBoolean("IsPrivate"),
                                   dataReader.GetNullableGuid("OutputLogicalProgramsId"),
                                   dataReader.GetNullableGuid("BusinessObjectMetadataId"));
      }

      /// <summary>
      /// The id and timestamp come from the caller and are bound under the delete procedure's own
      /// parameter names, the timestamp as binary.
      /// </summary>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ShortcutsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Binds the single id placeholder that GetShortcutByIdStoredProc expects.
      /// </summary>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutsId", DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         throw new NotImplementedException();
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ShortcutEntity entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_CommandLine", DbType.String, entity.CommandLine);
         DACHelper.AddCommandParameter(dbCommand, "@p_Program", DbType.String, entity.Program);
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutImage", DbType.Binary, entity.Image);
         DACHelper.AddCommandParameter(dbCommand, "@p_ShortcutsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_UsersID", DbType.Guid, entity.OwnerUserId);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsPrivate", DbType.Boolean, entity.IsPrivate);
         DACHelper.AddCommandParameter(dbCommand, "@p_OutputLogicalProgramsId", DbType.Guid, entity.OutputLogicalProgramId);
         DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectMetadataId", DbType.Guid, entity.BusinessObjectMetadataId);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ShortcutEntity entity)
      {
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@p_PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// The entity argument is ignored; every shortcut is deleted through the same procedure.
      /// </summary>
      protected override string GetDeleteStoredProcedureName(BaseEntity entity)
      {
         return DeleteShortcutStoredProc;
      }

      protected override string GetEntityQueryStatement()
      {
         return GetShortcutByIdStoredProc;
      }

      protected override string GetIdColumnName()
      {
         throw new NotImplementedException();
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         throw new NotImplementedException();
      }

      protected override string GetInsertStatement()
      {
         return InsertShortcutStoredProc;
      }

      protected override string GetUpdateStatement()
      {
         return UpdateShortcutStoredProc;
      }

      #endregion //private methods
   }
}
