/*
 * Stores component files in [Common].[ComponentFiles], keeping the name, location and type columns
 * apart from the binary Component column. The overrides give FileStorageDAC<TrussData> the SQL
 * text and command parameters for single-row query, insert, update and delete. The insert and
 * update statements reset Component to 0x0, and UploadEntityData then writes StreamContent into it
 * with the partial-write statement. The public array overloads send a one-element array to the
 * single-entity methods and larger arrays to the bulk paths. The bulk paths cut the array into
 * chunks of at most about 100 MB of content and pass each chunk to a stored procedure as a
 * table-valued parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess
{
   public sealed class TrussDataDAC :
                                    FileStorageDAC<TrussData>,
                                    ISaveBulkChangesDAC<TrussData>
   {
      /// <summary>
      /// Byte limit for one bulk chunk: 100 * 1024 * 1024 = 104857600. GetSubArrayUnderThreshold
      /// compares the summed StreamContent lengths against it.
      /// </summary>
      private const int _bulkTransferSize = 104857600; // 100 MB

      // params
      private const string _componentFilesIDParam = "@ComponentFilesID";
      private const string _locationParam = "@Location";
      private const string _componentNameParam = "@ComponentName";
      private const string _componentTypeParam = "@ComponentType";
      private const string _primaryKeyTSParam = "@PrimaryKeyTimeStamp";
      private const string _bytesParam = "@Bytes";
      private const string _offsetParam = "@Offset";
      private const string _lengthParam = "@Length";

      // column names
      private const string _idColumnName = "ComponentFilesID";

      // queries/statements
      private const string _getTimestampSql = @"
         SELECT [RecordVersion]
         FROM [Common].[ComponentFiles]
         WHERE [ComponentFilesID] = @ComponentFilesID";
      private const string _selectIdsSql = @"SELECT [ComponentFilesID] FROM [Common].[ComponentFiles]";

      private const string _getTrussInfoSql = @"
         SELECT
            f.[ComponentFilesID],
            f.[Location],
            f.[ComponentName],
            f.[ComponentType],
            f.[CreatedDate],
            f.[LastUpdated],
            f.[RecordVersion]
         FROM [Common].[ComponentFiles] AS f
         WHERE f.[ComponentFilesID] = @ComponentFilesID";

      private const string _getTrussDataSql = @"
         SELECT SUBSTRING([Component], @Offset + 1, @Length)
         FROM [Common].[ComponentFiles] WITH(NOLOCK)
         WHERE [ComponentFilesID] = @ComponentFilesID";

      /// <summary>
      /// Component starts as 0x0 rather than NULL because the .WRITE clause used for appending
      /// cannot run on a NULL column. OUTPUT returns the new RecordVersion to the caller.
      /// </summary>
      private const string _insertTrussInfoSql = @"
         INSERT INTO [Common].[ComponentFiles]
         (
            [ComponentFilesID],
            [Component],
            [Location],
            [ComponentName],
            [ComponentType],
            [CreatedDate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (@ComponentFilesID, 0x0, @Location, @ComponentName, @ComponentType, 
            GetDate()
         )";

      /// <summary>
      /// Resetting Component to 0x0 clears the old content, so the following upload rewrites it
      /// from offset 0 and no stale tail bytes are left behind. The row is matched on the id only;
      /// RecordVersion is not compared in this statement.
      /// </summary>
      private const string _updateTrussInfoSql = @"
         UPDATE [Common].[ComponentFiles] WITH (ROWLOCK)
         SET
            [Location] = @Location,
            [ComponentName] = @ComponentName,
            [Component] = 0x0,
            [ComponentType] = @ComponentType
         OUTPUT INSERTED.RecordVersion
         WHERE [ComponentFilesID] = @ComponentFilesID";

      private const string _appendTrussDataSql = @"
         UPDATE [Common].[ComponentFiles] WITH (ROWLOCK)
         SET [Component].WRITE(@Bytes, @Offset, @Length)
         WHERE [ComponentFilesID] = @ComponentFilesID";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_ComponentFiles]";

      /// <summary>
      /// Casting to BIT makes the scalar come back as a bool, which CheckIfEntityExists reads with
      /// `as bool?`.
      /// </summary>
      private const string _entityExistsSql = @"
         IF EXISTS
         (
            SELECT 1 FROM [Common].[ComponentFiles]
            WHERE [ComponentFilesId] = @ComponentFilesID
         )
            SELECT CAST(1 AS BIT)
         ELSE
            SELECT CAST(0 AS BIT)";

      private const string _getFileLocationSql = @"
         SELECT [Location]
         FROM [Common].[ComponentFiles]
         WHERE [ComponentFilesId] = @ComponentFilesID";

      private const string _getComponentNameSql = @"
         SELECT [ComponentName]
         FROM [Common].[ComponentFiles]
         WHERE [ComponentFilesId] = @ComponentFilesID";

      // bulk sprocs
      private const string _bulkInsertSproc = "BulkInsert_TrussData";
      private const string _bulkUpdateSproc = "BulkUpdate_TrussData";
      private const string _bulkDeleteSproc = "BulkDelete_TrussData";

      /// <summary>
      /// Name of the stored procedure for a single-row delete. Its two parameters are bound in
      /// FillDeleteStoredProcedureParameters(Database, DbCommand, Guid, SqlBinary).
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Binds the only parameter that _getTrussInfoSql needs.
      /// </summary>
      protected override void FillEntityQueryCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         Guid id)
      {
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentFilesIDParam,
            DbType.Guid,
            id            
            );
      }

      /// <summary>
      /// _selectIdsSql has no filter, so parentType and parentId are ignored and every id in the
      /// table is returned.
      /// </summary>
      protected override void FillIdsQueryCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         Type parentType,
         Guid parentId)
      {
         // nothing to do here
      }

      /// <summary>
      /// The parameter names must match the placeholders in _insertTrussInfoSql. ContentType is
      /// cast to byte so that it fits DbType.Byte.
      /// </summary>
      protected override void FillInsertCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         TrussData entity)
      {
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentFilesIDParam,
            DbType.Guid,
            entity.Id            
            );
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentTypeParam,
            DbType.Byte,
            (byte)entity.ContentType
            );
         DACHelper.AddCommandParameter(
            dbCommand,
            _locationParam,
            DbType.String,
            entity.Location
         );
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentNameParam,
            DbType.String,
            entity.ComponentName
            );
      }

      /// <summary>
      /// Content goes to the database in a separate step from the metadata statement. When
      /// StreamContent is null, nothing is written and the column keeps the 0x0 placeholder.
      /// </summary>
      protected override void UploadEntityData(
         TrussData entity)
      {
         try
         {
            Database database = CreateDatabase();

            if (entity.StreamContent != null)
            {
               using (DbCommand dbCommand = DACHelper.CreateCommand(
                  database,
                  _appendTrussDataSql,
                  false,
                  1))
               {
                  DACHelper.AddCommandParameter(
                     dbCommand,
                     _componentFilesIDParam,
                     DbType.Guid,
                     entity.Id
                  );

                  // SetMemoryBlob receives the names of the bytes, offset and length parameters,
                  // so it can set them for each write of the append statement.
                  SetMemoryBlob(database, dbCommand, entity.StreamContent, _bytesParam, _offsetParam, _lengthParam);
               }
            }
         }
         catch (Exception ex)
         {
            // The exception is handed to ExceptionHelper, and the bare throw then rethrows it with
            // its original stack trace.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      protected override string GetEntityQueryStatement()
      {
         return _getTrussInfoSql;
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      protected override string GetIdsQueryStatement(
         Type parentType
         )
      {
         return _selectIdsSql;
      }

      /// <summary>
      /// The column names must match the select list of _getTrussInfoSql. CreatedDate and
      /// LastUpdated are selected there but are not read here.
      /// </summary>
      protected override TrussData CreateEntity(
         TypedDataReader dataReader)
      {
         return new TrussData(
               dataReader.GetGuid(_idColumnName),
               null, // streamContent will be retrieved on demand by the UI
               dataReader.GetString("Location"),
               dataReader.GetString("ComponentName"),
               dataReader.GetEnum<ContentType>("ComponentType"),
               dataReader.GetTimeStamp("RecordVersion")
            );
      }

      /// <summary>
      /// This method fills entity.StreamContent by reading the stored content back through
      /// _getTrussDataSql. It does not write anything.
      /// </summary>
      protected override void UpdateEntityData(
         TrussData entity)
      {
         try
         {
            Database database = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(
               database,
               _getTrussDataSql,
               false,
               1))
            {
               DACHelper.AddCommandParameter(
                  dbCommand,
                  _componentFilesIDParam,
                  DbType.Guid,
                  entity.Id
               );

               // GetMemoryBlob receives the names of the offset and length parameters so it can
               // set them for each SUBSTRING read.
               entity.StreamContent = GetMemoryBlob(database, dbCommand, _offsetParam, _lengthParam);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Binds the same four values as the insert, matching the placeholders in
      /// _updateTrussInfoSql.
      /// </summary>
      protected override void FillUpdateCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         TrussData entity)
      {
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentFilesIDParam,
            DbType.Guid,
            entity.Id
            );
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentTypeParam,
            DbType.Byte,
            (byte)entity.ContentType
            );
         DACHelper.AddCommandParameter(
            dbCommand,
            _locationParam,
            DbType.String,
            entity.Location
         );
         DACHelper.AddCommandParameter(
            dbCommand,
            _componentNameParam,
            DbType.String,
            entity.ComponentName
            );
      }

      protected override void FillDeleteStoredProcedureParameters(
         Database db,
         DbCommand dbCommand,
         Guid id,
         SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, _componentFilesIDParam, DbType.Guid, id);
         // The record version goes to the stored procedure as binary together with the id.
         DACHelper.AddCommandParameter(dbCommand, _primaryKeyTSParam, DbType.Binary, timeStamp);
      }

      protected override string GetInsertStatement()
      {
         return _insertTrussInfoSql;
      }

      protected override string GetUpdateStatement()
      {
         return _updateTrussInfoSql;
      }

      protected override string GetInsertStatement(TrussData[] entities)
      {
         return _bulkInsertSproc;
      }

      /// <summary>
      /// Insert and update share the same table shape, including content and RecordVersion. The
      /// parent info collection does not go into the table.
      /// </summary>
      protected override void FillInsertCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         TrussData[] entities,
         EntityParentInfo[] entityParentInfoCollection)
      {
         var dataTable = CreateUpdateDataTable(entities);
         FillBulkCommandParms(dbCommand, dataTable);
      }

      protected override string GetUpdateStatement(TrussData[] entities)
      {
         return _bulkUpdateSproc;
      }

      protected override void FillUpdateCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         TrussData[] entities)
      {
         var dataTable = CreateUpdateDataTable(entities);
         FillBulkCommandParms(dbCommand, dataTable);
      }

      protected override string GetDeleteStoredProcedureName(BaseEntity[] entities)
      {
         return _bulkDeleteSproc;
      }

      /// <summary>
      /// Delete sends only the id and record version of each entity.
      /// </summary>
      protected override void FillDeleteStoredProcedureParameters(
         Database db,
         DbCommand dbCommand,
         TrussData[] entities)
      {
         var dataTable = CreateDeleteDataTable(entities);
         FillBulkCommandParms(dbCommand, dataTable);
      }

      /// <summary>
      /// Sends the entities in size-limited chunks. Each call returns the index just past its
      /// chunk, so the chunk starts at idx - subArray.Length, and that start is used to slice the
      /// matching parent infos. entityParentInfoCollection must be at least as long as entities, or
      /// Array.Copy throws.
      /// </summary>
      protected override void InsertBulkChanges(TrussData[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         var idx = 0;
         while (idx < entities.Length)
         {
            TrussData[] subArray;
            // Example with five 40 MB files: the chunks are [0,1], [2,3] and [4]. Each call to the
            // base insert gets at most 80 MB.
            idx = GetSubArrayUnderThreshold(_bulkTransferSize, entities, idx, out subArray);

            var subParent = new EntityParentInfo[subArray.Length];
            Array.Copy(entityParentInfoCollection, idx - subArray.Length, subParent, 0, subArray.Length);

            base.InsertBulkChanges(subArray, subParent);
         }
      }

      /// <summary>
      /// Conflicts from every chunk that was sent are collected. The loop stops after the first
      /// chunk that reports false, but the chunks before it have already been sent. An empty array
      /// runs no chunk and returns false with an empty conflict list.
      /// </summary>
      protected override bool UpdateBulkChanges(TrussData[] entities, out IList<TrussData> conflictingEntities)
      {
         var allConflicts = new List<TrussData>();
         var idx = 0;
         bool result = false;

         while (idx < entities.Length)
         {
            TrussData[] subArray;
            idx = GetSubArrayUnderThreshold(_bulkTransferSize, entities, idx, out subArray);

            IList<TrussData> subConflicts;
            result = base.UpdateBulkChanges(subArray, out subConflicts);

            allConflicts.AddRange(subConflicts);

            if (!result)
            {
               break;
            }
         }

         conflictingEntities = allConflicts;
         return result;
      }

      /// <summary>
      /// Both arguments must be non-null. An empty entities array goes to InsertBulkChanges, which
      /// runs no chunk.
      /// </summary>
      public void Insert(TrussData[] entities, EntityParentInfo[] entityParentInfoCollection)
      {
         if (entities == null)
         {
            throw new ArgumentNullException("entities");
         }

         if (entityParentInfoCollection == null)
         {
            throw new ArgumentNullException("entityParentInfoCollection");
         }

         if (entities.Length == 1)
         {
            // FirstOrDefault gives null for an empty collection, so a single entity is then
            // inserted without parent information.
            var e = entityParentInfoCollection.FirstOrDefault();
            if (e != null)
            {
               Insert(entities[0], e.ParentType, e.ParentId);
            }
            else
            {
               Insert(entities[0]);
            }
         }
         else
         {
            InsertBulkChanges(entities, entityParentInfoCollection);
         }
      }

      public bool Update(TrussData[] entities, out IList<TrussData> conflictingEntities)
      {
         if (entities == null)
         {
            throw new ArgumentNullException("entities");
         }

         if (entities.Length == 1)
         {
            // The single-entity path gives back an empty conflict list whatever Update returns.
            conflictingEntities = new List<TrussData>();
            return Update(entities[0]);
         }
         else
         {
            return UpdateBulkChanges(entities, out conflictingEntities);
         }
      }

      public bool Delete(TrussData[] entities)
      {
         if (entities == null)
         {
            throw new ArgumentNullException("entities");
         }

         if (entities.Length == 1)
         {
            // Delete(entities[0]) returns a set of broken rules, not a bool, so the result is
            // turned into a bool below.
            var brokenRules = Delete(entities[0]);

            // Returns true only when the single delete returns no broken rules. A null set gives
            // true.
            return brokenRules == null || !brokenRules.Any();
         }
         else
         {
            return DeleteBulkChanges(entities);
         }
      }

      /// <summary>
      /// Returns true or false from the BIT query. `as bool?` turns any value that is not a bool
      /// into null instead of throwing.
      /// </summary>
      internal bool? CheckIfEntityExists(
         Guid guid)
      {
         try
         {
            Database db = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(
               db,
               _entityExistsSql,
               false,
               1))
            {
               DACHelper.AddCommandParameter(dbCommand, _componentFilesIDParam, DbType.Guid, guid);

               var value = DACHelper.ExecuteScalar(DataContext, db, dbCommand);
               return value as bool?;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// DBNull from a NULL column becomes null. A null from GetProperty also passes the check, and
      /// casting it gives null.
      /// </summary>
      internal string GetFileLocation(Guid id)
      {
         object val = GetProperty(id, _getFileLocationSql);
         if (DBNull.Value != val)
         {
            return (string)val;
         }

         return null;
      }

      internal string GetComponentName(Guid id)
      {
         object val = GetProperty(id, _getComponentNameSql);
         if (DBNull.Value != val)
         {
            return (string)val;
         }

         return null;
      }

      /// <summary>
      /// Any value that is not a byte array, including DBNull or null, gives SqlBinary.Null.
      /// </summary>
      internal SqlBinary GetTimestamp(Guid id)
      {
         var val = GetProperty(id, _getTimestampSql) as byte[];
         if (val != null)
         {
            return new SqlBinary(val);
         }

         return SqlBinary.Null;
      }

      private object GetProperty(Guid id, string query)
      {
         try
         {
            if (string.IsNullOrEmpty(query))
            {
               return null;
            }

            Database database = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(
               database,
               query,
               false,
               1))
            {
               DACHelper.AddCommandParameter(dbCommand, _componentFilesIDParam, DbType.Guid, id);

               return ExecuteScalar(database, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      private void FillBulkCommandParms(DbCommand dbCommand, DataTable table)
      {
         const string ParamName = "@tvpTrussData";
         var p = new SqlParameter(ParamName, table);
         p.SqlDbType = SqlDbType.Structured;

         dbCommand.Parameters.Add(p);
      }

      /// <summary>
      /// SQL Server maps the columns of a DataTable to the table type by position, so this column
      /// order must match the table type the stored procedures use. Every entity needs a non-null
      /// StreamContent for the ToArray call.
      /// </summary>
      private DataTable CreateUpdateDataTable(System.Collections.IEnumerable entities)
      {
         var dataTable = new DataTable();

         dataTable.Columns.Add("Id", typeof(Guid));
         dataTable.Columns.Add("ComponentName", typeof(string));
         dataTable.Columns.Add("ContentType", typeof(byte));
         dataTable.Columns.Add("Location", typeof(string));
         dataTable.Columns.Add("StreamContent", typeof(byte[]));
         dataTable.Columns.Add("RecordVersion", typeof(SqlBinary));

         foreach (TrussData entity in entities)
         {
            dataTable.Rows.Add(entity.Id,
                               entity.ComponentName,
                               (byte)entity.ContentType,
                               entity.Location,
                               entity.StreamContent.ToArray(),
                               entity.TimeStamp);
         }

         return dataTable;
      }

      /// <summary>
      /// Id and RecordVersion, in this order, are the only columns that bulk delete sends.
      /// </summary>
      private DataTable CreateDeleteDataTable(System.Collections.IEnumerable entities)
      {
         var dataTable = new DataTable();

         dataTable.Columns.Add("Id", typeof(Guid));
         dataTable.Columns.Add("RecordVersion", typeof(SqlBinary));

         foreach (TrussData entity in entities)
         {
            dataTable.Rows.Add(entity.Id,
                               entity.TimeStamp);
         }

         return dataTable;
      }

      /// <summary>
      /// Returns the index just past the chunk that starts at offset. The entity that pushes the
      /// total over the threshold is left for the next chunk, unless it is the first one. Example
      /// with 100 MB: sizes 30, 50, 40 give totals 30, 80, 120, so the loop breaks at index 2 and
      /// the chunk is [0,1]. A total exactly equal to the threshold stays, because the test is
      /// strictly greater than.
      /// </summary>
      private int GetSubArrayUnderThreshold(
         long threshold,
         TrussData[] entities,
         int offset,
         out TrussData[] subArray)
      {
         // If offset is at or past the end, the method returns an empty chunk and the array
         // length, which ends the callers' loops.
         if (offset >= entities.Length)
         {
            subArray = new TrussData[0];
            return entities.Length;
         }

         long total = 0;
         int idx = offset;
         for (; idx < entities.Length; idx++)
         {
            total += entities[idx].StreamContent.Length();
            // A first entity of 150 MB goes past the threshold alone, so idx is moved past it and
            // it forms a one-entity chunk. This also makes every call move forward by at least one
            // entity.
            if (total > threshold)
            {
               if (idx == offset)
               {
                  // this one data file will require more than 100 MB
                  // so we won't be able to combine it with another file
                  idx++;
               }
               break;
            }
         }
         
         // idx is exclusive, so the chunk holds idx - offset entities.
         subArray = new TrussData[idx - offset];
         Array.Copy(entities, offset, subArray, 0, subArray.Length);
         return idx;
      }
   }
}
