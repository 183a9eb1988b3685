/*
 * Loads, inserts, updates and deletes Service records in the services table, using inline SQL for
 * reads and writes and a stored procedure for delete. The overrides supply each statement and fill
 * its parameters under the @p_ names that statement uses, while CreateEntity turns each result row
 * into a Service. Insert and update return the row's new RecordVersion through OUTPUT. Update
 * matches a row only while its version equals the one the entity was loaded with. Two public
 * checks run their own commands with a boolean output parameter: whether any transaction line
 * references a service, and whether another service already has its name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.ProductServices
{
   /// <summary>
   /// Represents the DAC for Service.
   /// </summary>
   public sealed class ServiceDAC : RootEntityDAC<Service>
   {
      private const string _idColumnName = "ServicesID";
      /// <summary>
      /// GetAllItemsStatement derives the all-services query from this text by cutting at WHERE.
      /// The filter must therefore stay the last clause, and the selected columns must stay the
      /// ones CreateEntity reads.
      /// </summary>
      private const string _selectServiceSqlById = @"
         SELECT
            s.[ServicesID],
            s.[ServiceName],
            s.[RecordVersion],
            s.[UnitOfMeasure],
            s.[RoundingFactor],
            s.[IsActive],
            s.[PartCode]
         FROM [BusinessMgmt].[Services] s
         WHERE s.[ServicesID] = @p_ServicesID";
      private const string _insertSql = @"
         INSERT INTO [BusinessMgmt].[Services]
         (
            [ServicesID],
            [ServiceName],
            [UnitOfMeasure],
            [RoundingFactor],
            [IsActive],
            [PartCode]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ServicesID,
            @p_ServiceName,
            @p_UnitOfMeasure,
            @p_RoundingFactor,
            @p_IsActive,
            @p_PartCode
         )";
      /// <summary>
      /// Matching on both ServicesID and RecordVersion makes the update optimistic: if the row
      /// changed since it was read, no row matches and OUTPUT returns nothing.
      /// </summary>
      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[Services]
         SET
            [ServiceName] = @p_ServiceName,
            [UnitOfMeasure] = @p_UnitOfMeasure,
            [RoundingFactor] = @p_RoundingFactor,
            [IsActive] = @p_IsActive,
            [PartCode] = @p_PartCode
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ServicesID] = @p_ServicesID
            AND [RecordVersion] = @p_TimeStamp";
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_Services]";
      /// <summary>
      /// Excludes the service's own id, so a service saved again under its unchanged name is not
      /// counted against itself.
      /// </summary>
      private const string _checkServiceNameIsUniqueSystemWideSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[Services] AS s
            WHERE
               s.[ServiceName] = @p_ServiceName
               AND s.[ServicesId] <> @p_ServicesId
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";
      /// <summary>
      /// A service counts as used when at least one TransactionServices row references it.
      /// </summary>
      private const string _checkServiceIsUsedSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[TransactionServices] AS ts
            WHERE ts.[ServicesId] = @p_ServicesId
         )
            SET @p_IsUsed = 1
         ELSE
            SET @p_IsUsed = 0";

      #region OVERRIDED
      protected override string DeleteStoredProcedureName
      {
          get { return _deleteStoredProcedureSql; }
      }

      public override string GetAllItemsStatement(Type parentType)
      {
          // Keeps the text up to one character before WHERE, dropping that preceding whitespace
          // along with the id filter, so the result selects every service.
          return _selectServiceSqlById.Substring(0, _selectServiceSqlById.IndexOf("WHERE") - 1);
      }

      protected override string GetEntityQueryStatement()
      {
         return _selectServiceSqlById;
      }
      protected override string GetIdsQueryStatement(Type parentType)
      {
         throw new NotSupportedException();
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      protected override void FillEntityQueryCommandParams(
         ref Database db, 
         ref DbCommand dbCommand, 
         Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ServicesID", DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(
         ref Database db, 
         ref DbCommand dbCommand, 
         Type parentType,
         Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", DbType.Guid, parentId);
      }

      protected override void FillInsertCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         Service entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ServicesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ServiceName", DbType.String, entity.Name);
         // Both enums are sent as single bytes, so their values must fit 0 to 255. CreateEntity
         // maps the stored bytes back with GetEnum.
         DACHelper.AddCommandParameter(dbCommand, "@p_RoundingFactor", DbType.Byte, entity.RoundingFactor);
         DACHelper.AddCommandParameter(dbCommand, "@p_UnitOfMeasure", DbType.Byte, entity.UnitOfMeasure);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_PartCode", DbType.String, entity.PartCode);
      }

      protected override Service CreateEntity(TypedDataReader dataReader)
      {

          Guid serviceId = dataReader.GetGuid(_idColumnName);
          string name = dataReader.GetString("ServiceName");
          bool isActive = dataReader.GetBoolean("IsActive");
          RoundingFactor roundingFactor = dataReader.GetEnum<RoundingFactor>("RoundingFactor");
          UnitOfMeasure unitOfMeasure = dataReader.GetEnum<UnitOfMeasure>("UnitOfMeasure");
          // This version is what the entity later sends as @p_TimeStamp on update and as the
          // delete procedure's timestamp.
          SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
          string partCode = dataReader.GetString("PartCode");
          Service service = new Service(serviceId, timeStamp, name, unitOfMeasure, roundingFactor, isActive, partCode);
          return service;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      protected override void FillUpdateCommandParams(
         ref Database db, 
         ref DbCommand dbCommand,
         Service entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ServicesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ServiceName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_RoundingFactor", DbType.Byte, entity.RoundingFactor);
         DACHelper.AddCommandParameter(dbCommand, "@p_UnitOfMeasure", DbType.Byte, entity.UnitOfMeasure);
         // Needed by the RecordVersion condition in _updateSql, since a stale value makes the
         // update match no row.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_PartCode", DbType.String, entity.PartCode);
      }

      protected override void FillDeleteStoredProcedureParameters(
         Database db,
         DbCommand dbCommand,
         Guid id,
         SqlBinary timeStamp)
      {
         // The delete procedure takes the id and version under its own names, without the @p_
         // prefix used by the inline SQL.
         DACHelper.AddCommandParameter(dbCommand, "@ServicesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }
      #endregion OVERRIDED

      #region Public Methods

      // This checks whether the service is associated with a line item
      public bool IsServiceUsed(Service service)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand cmd = DACHelper.CreateCommand(db, _checkServiceIsUsedSql, false))
            {
               DACHelper.AddCommandParameter(cmd, "@p_ServicesId", DbType.Guid, service.Id);
               DbParameter parameter = DACHelper.AddCommandParameter(cmd, "@p_IsUsed", DbType.Boolean);
               parameter.Direction = ParameterDirection.Output;
               ExecuteNonQuery(db, cmd);
               // Returns @p_IsUsed as set by the IF EXISTS batch, so true means at least one
               // transaction line refers to the service.
               return (bool)db.GetParameterValue(cmd, "@p_IsUsed");
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      // This checks the uniqueness of the service name across the system
      public bool IsServiceNameUnique(Service service)
      {
          try
          {
              Database db = CreateDatabase();
              using (DbCommand cmd = DACHelper.CreateCommand(db, _checkServiceNameIsUniqueSystemWideSql, false))
              {
                  DACHelper.AddCommandParameter(cmd, "@p_ServiceName", DbType.String, service.Name);
                  // The service's own Id is passed so the check ignores its current row. A new
                  // service's id matches no row, so every existing service with that name counts.
                  DACHelper.AddCommandParameter(cmd, "@p_ServicesId", DbType.Guid, service.Id);
                  DbParameter parameter = DACHelper.AddCommandParameter(cmd, "@p_Unique", DbType.Boolean);
                  parameter.Direction = ParameterDirection.Output;
                  ExecuteNonQuery(db, cmd);
                  return !(bool)db.GetParameterValue(cmd, "@p_Unique");
              }
          }
          catch (Exception ex)
          {
              // As in IsServiceUsed, the exception goes to the shared handler and is rethrown
              // unchanged.
              ExceptionHelper.Instance.ProcessException(ex);
              throw;
          }
      }

      #endregion
   }
}
