/*
 * Handles ReportGroupRelationship records, each tying a report group to an owner by Guid and owner
 * type, with an optional item setting. The class works straight against the ItemGroupEntities
 * procedures instead of going through a DAC base class. Every operation follows one pattern:
 * create a database from the injected IDataContext, create a command, bind parameters, run it
 * through DACHelper with the same context, and on failure pass the exception to ExceptionHelper
 * before rethrowing. Reads map rows through CreateEntity, and insert and update write the row
 * version returned by the procedure back onto the entity. Update and delete send that row version
 * with the key, and update extends the insert parameter set with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
   public class ReportGroupRelationshipDAC 
   {
      /// <summary>
      /// Passed to every database creation and execution call, so all operations of one instance
      /// run against the same context.
      /// </summary>
      private readonly IDataContext _context;
      #region Constants

      private const string InsertReportGroupRelationshipSQL = @"[LormeNix].[Insert_ItemGroupEntities]";
      private const string UpdateReportGroupRelationshipSQL = @"[LormeNix].[Update_ItemGroupEntities]";
      private const string SelectReportGroupRelationshipByIdSQL = @"[LormeNix].[Get_ItemGroupEntitiesById]";
      private const string SelectAllReportGroupRelationshipsSQL = @"[LormeNix].[Get_ItemGroupEntities]";

      private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_ItemGroupEntities]";
      private const string IdColumnName = "ItemGroupEntitiesId";
      #endregion

      public ReportGroupRelationshipDAC(IDataContext context)
      {
          _context = context;
      }

      /// <summary>
      /// Returns every relationship; an empty table gives an empty list.
      /// </summary>
      internal IEnumerable<ReportGroupRelationship> GetAll()
      {
         var reportGroupRelationships = new List<ReportGroupRelationship>();
         try
         {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var dbCommand = DACHelper.CreateCommand(database, SelectAllReportGroupRelationshipsSQL, false))
            {
                // The reader is disposed before the command, and both are released even when
                // reading throws.
                using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     reportGroupRelationships.Add(CreateEntity(dataReader));
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return reportGroupRelationships;
      }

      protected string DeleteStoredProcedureName
      {
         get { return DeleteStoredProcedureSql; }
      }

      private void FillDeleteStoredProcedureParameters(DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupEntitiesId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Returns null when no row matches the Guid; if several rows come back, only the first is
      /// mapped.
      /// </summary>
      internal ReportGroupRelationship GetById(Guid reportGroupRelationshipId)
      {
         ReportGroupRelationship reportGroupRelationship = null;

         try
         {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var dbCommand = DACHelper.CreateCommand(database, SelectReportGroupRelationshipByIdSQL, false))
            {
               // Switches the command to stored procedure mode before the key parameter is bound.
               dbCommand.CommandType = CommandType.StoredProcedure;
               DACHelper.AddCommandParameter(dbCommand, "@ItemGroupEntitiesID", DbType.Guid, reportGroupRelationshipId);

               using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, dbCommand), false))
               {
                  if (dataReader.Read())
                  {
                     reportGroupRelationship = CreateEntity(dataReader);
                  }
               }
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }

         return reportGroupRelationship;
      }

      internal void Insert(ReportGroupRelationship entity)
      {
         DbCommand dbCommand = null;
         try
         {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            dbCommand = DACHelper.CreateCommand(database, InsertReportGroupRelationshipSQL, true);
            FillInsertCommandParams(ref database, ref dbCommand, entity);

            // When the procedure's scalar result is a byte array it becomes the entity's new row
            // version; any other result leaves TimeStamp unchanged.
            var value = DACHelper.ExecuteScalar(_context, database, dbCommand) as byte[];
            if (value != null)
            {
               entity.TimeStamp = new SqlBinary(value);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         finally
         {
            // Disposed in finally rather than with using because the command is assigned inside
            // the try; the null check covers a failure while creating the database or the command.
            if (dbCommand != null)
               dbCommand.Dispose();
         }
      }

      internal bool Update(ReportGroupRelationship entity)
      {
         DbCommand dbCommand = null;
         try
         {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            dbCommand = DACHelper.CreateCommand(database, UpdateReportGroupRelationshipSQL, true);
            FillUpdateCommandParams(ref database, ref dbCommand, entity);

            // Success rests only on the returned row version. For example, a null or non-binary
            // scalar yields false and TimeStamp keeps its old value, so the next update or delete
            // sends that same old value.
            var value = DACHelper.ExecuteScalar(_context, database, dbCommand) as byte[];
            if (value != null)
            {
               entity.TimeStamp = new SqlBinary(value);
               return true;
            }
            return false;
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         finally
         {
            if (dbCommand != null)
               dbCommand.Dispose();
         }
      }

      /// <summary>
      /// The returned list is never filled here, and failures show up only as rethrown exceptions,
      /// so callers get an empty list on success.
      /// </summary>
      internal IList<BrokenRule> Delete(ReportGroupRelationship reportGroupRelationship)
      {
         var brokenRules = new List<BrokenRule>();
         try
         {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var dbCommand = DACHelper.CreateCommand(database, DeleteStoredProcedureSql, true))
            {
               // Sends the Guid with the entity's current TimeStamp, which should be the value
               // last read or last returned by Insert or Update.
               FillDeleteStoredProcedureParameters(dbCommand, reportGroupRelationship.Id, reportGroupRelationship.TimeStamp);
               DACHelper.ExecuteNonQuery(_context, database, dbCommand);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
         return brokenRules;
      }
 
      protected string GetEntitiesQueryStatement(Type parentType)
      {
         return SelectAllReportGroupRelationshipsSQL;
      }

      protected ReportGroupRelationship CreateEntity(TypedDataReader dataReader)
      {
         // Maps ItemGroupEntitiesId to the entity id; OwnerType is read as
         // ReportGroupRelationshipType, and ItemSettingsId may be null.
         var reportGroupOccurrenceId = dataReader.GetGuid(IdColumnName);
         var itemSettingId = dataReader.GetNullableGuid("ItemSettingsId");
         var ownerId = dataReader.GetGuid("OwnerId");
         var ownerType = dataReader.GetEnum<ReportGroupRelationshipType>("OwnerType");
         var reportGroupId = dataReader.GetGuid("ItemGroupsId");
         var timeStamp = dataReader.GetTimeStamp("RecordVersion");
         return new ReportGroupRelationship(reportGroupOccurrenceId, itemSettingId, ownerId, ownerType, reportGroupId, timeStamp);
      }

      protected void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, ReportGroupRelationship entity)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         // If the database, the command or the entity is null, the method returns without binding
         // any parameters.
         if (db == null || dbCommand == null || entity == null)
            return;
         
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupEntitiesId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@ItemGroupsId", DbType.Guid, entity.ReportGroupId);
         DACHelper.AddCommandParameter(dbCommand, "@OwnerId", DbType.Guid, entity.OwnerId);
         // The owner type enum is sent as a single byte.
         DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);
         DACHelper.AddCommandParameter(dbCommand, "@ItemSettingsId", DbType.Guid, entity.ItemSettingsId);
      }

      protected void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref DbCommand dbCommand, ReportGroupRelationship entity)
      {
         dbCommand.CommandType = CommandType.StoredProcedure;
         if (db == null || dbCommand == null || entity == null) 
            return;

         // Reuses all five insert parameters, so an update finds the row by @ItemGroupEntitiesId
         // and adds the timestamp after them.
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected string GetInsertStatement()
      {
         return InsertReportGroupRelationshipSQL;
      }

      protected string GetUpdateStatement()
      {
         return UpdateReportGroupRelationshipSQL;
      }
   }
}
