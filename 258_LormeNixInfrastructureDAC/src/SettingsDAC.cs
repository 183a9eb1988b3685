/*
 * Reads, writes, copies and deletes settings records in a SQL database, where each record is keyed
 * by a settings id and an owner id and holds either XML text or binary data. Every entry point
 * builds a Database from the shared context, creates a command for a stored procedure or inline
 * SQL, fills its parameters through the FillParameters helpers and runs it through DACHelper,
 * passing any exception to the exception helper before rethrowing. Reads go through ReadSettings,
 * which first drains the info rows and then pulls binary data for each binary row in fixed-size
 * chunks via GetSettingsData. Writes go through SetSettingsData, which stores the info row before
 * the chunked blob. A null owner id is mapped to one of two built-in owner ids by ValidateOwnerId,
 * and ReadSettings maps those ids back to null on the way out.
 */
namespace LormeNix.Infrastructure.DAC
{
   using System;
   using System.Collections.Generic;
   using System.Data.Common;
   using System.Data.SqlClient;
   using System.Data.SqlTypes;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Text;
   using Microsoft.Practices.EnterpriseLibrary.Data;
   using LormeNix.Foundation.Core.Exceptions;
   using LormeNix.Foundation.Utilities;
   using LormeNix.Infrastructure.Entity;
   using System.Data;

   internal class SettingsDAC
   {
      #region -- Constants --

      /// <summary>
      /// Size of chunks used to transfer blob data back and forth to SQL.
      /// Determines sequential data size and required buffer size.
      /// </summary>
      private const long _sqlTransferSize = 512000L;

      /// <summary>
      /// Parameter names shared by the stored procedures and the inline SQL text below; each must
      /// match the name the procedure or query declares.
      /// </summary>
      private const string _settingsIdParm = "@SettingsId";
      private const string _ownerTypeParam = "@OwnerType";
      private const string _ownerTypeListParam = "@OwnerTypeList";
      private const string _ownerIdParm = "@OwnerId";
      private const string _settingTypeParm = "@SettingType";
      private const string _offsetParam = "@Offset";
      private const string _lengthParam = "@Length";
      private const string _bytesParam = "@Bytes";
      private const string _xmlParam = "@SettingXMLData";
      private const string _storageModeParam = "@SettingDataType";
      private const string _dataVersionParam = "@DataVersion";

      #endregion

      #region -- Constructors --

      /// <summary>
      /// The context is kept for the lifetime of the instance and passed to every database factory
      /// and execute call, so a null context is rejected here rather than failing later on first
      /// use.
      /// </summary>
      public SettingsDAC(IDataContext context)
      {
         if (null == context)
         {
            throw new ArgumentNullException("context");
         }
         _context = context;
      }

      #endregion

      #region -- Public methods --


      /// <summary>
      /// Returns the blob of the first row the info procedure yields for this settings id, or null
      /// when there is no row. With useHierarchy set, the owner id list holds the two fixed ids
      /// from FillParametersForGet followed by ownerId; with it cleared and ownerId null, the list
      /// is empty. ReadSettings sets Blob only for rows in binary storage mode, so this class does
      /// not set a blob for an XML row.
      /// </summary>
      public MemoryBlob Get(Guid settingsId, Guid? ownerId, bool useHierarchy)
      {
         try
         {

            Database db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetInfoStoredProc, isStoredProc: true))
            {
               FillParametersForGet(db, cmd, settingsId, ownerId, useHierarchy);
               return ReadSettingsBlob(db, cmd);
            }
         }
         catch (Exception exception)
         {
            // The exception is handed to the shared exception helper and then rethrown with a bare
            // throw, which keeps the original stack trace; the same pattern closes every public
            // and internal entry point in this class.
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      public IEnumerable<SettingsData> Get(IEnumerable<Guid> settingsIds, IEnumerable<Guid?> ownerIds)
      {
         var ret = new List<SettingsData>();
         if (settingsIds != null)
         {
            try
            {

               var db = DatabaseFactoryWrapper.CreateDatabase(_context);
               foreach (var ownerId in ownerIds)
               {
                  using (var cmd = DACHelper.CreateCommand(db, GetInfoStoredProc, isStoredProc: true))
                  {
                     // settingsId is passed as null so the parameter is created once with DBNull
                     // and then overwritten inside the loop; useHierarchy takes its default of
                     // true here, so each owner id is sent together with the two fixed ids.
                     FillParametersForGet(db, cmd, null, ownerId);
                     foreach (var settingsId in settingsIds)
                     {
                        db.SetParameterValue(cmd, _settingsIdParm, settingsId);
                        var settingsInfo = ReadSettings(db, cmd);
                        ret.AddRange(settingsInfo);
                     }
                  }
               }
            }
            catch (Exception exception)
            {
               ExceptionHelper.Instance.ProcessException(exception);
               throw;
            }
         }
         return ret;
      }

      /// <summary>
      /// Uses a single command whose owner type list stays the same for every execution,
      /// re-executing it once per settings id and appending every returned row; a null settingsIds
      /// returns an empty list.
      /// </summary>
      public IEnumerable<SettingsData> GetSettingsByIDAndOwnerType(IEnumerable<Guid> settingsIds, SettingsOwnerType ownerType)
      {
         var ret = new List<SettingsData>();
         if (settingsIds != null)
         {
            try
            {

               var db = DatabaseFactoryWrapper.CreateDatabase(_context);
               using (var cmd = DACHelper.CreateCommand(db, GetInfoByOwnerTypeStoredProc, isStoredProc: true))
               {
                  // The built-in owner types are added to the list only when the requested type is
                  // not already LormeNix.
                  FillParameters(db, cmd, null, ownerType, ownerType != SettingsOwnerType.LormeNix);
                  foreach (var settingsId in settingsIds)
                  {
                     db.SetParameterValue(cmd, _settingsIdParm, settingsId);
                     var settingsInfo = ReadSettings(db, cmd);
                     ret.AddRange(settingsInfo);
                  }
               }
            }
            catch (Exception exception)
            {
               ExceptionHelper.Instance.ProcessException(exception);
               throw;
            }
         }
         return ret;
      }

      /// <summary>
      /// Returns an empty list without querying when settingsIds is null or the owner type is
      /// LormeNix or System. Otherwise the inline query runs once per settings id, and DISTINCT
      /// holds only within one execution, so an owner holding two of the requested settings ids
      /// appears twice in the result.
      /// </summary>
      internal IEnumerable<Guid> GetOwnerIdsForSettingsId(IEnumerable<Guid> settingsIds, SettingsOwnerType ownerType)
      {
         var ret = new List<Guid>();
         if (settingsIds != null && ownerType != SettingsOwnerType.LormeNix && ownerType != SettingsOwnerType.System)
         {
            try
            {
               var db = DatabaseFactoryWrapper.CreateDatabase(_context);
               using (var cmd = DACHelper.CreateCommand(db, GetOwnerIdsForSettingsIdSql, isStoredProc: false))
               {
                  FillParameters(db, cmd, null, ownerType, true);
                  // The inline query filters on @OwnerType, so it is added after FillParameters,
                  // which supplies only @SettingsId and @OwnerTypeList.
                  DACHelper.AddCommandParameter(cmd, _ownerTypeParam, DbType.Int32, ownerType);
                  foreach (var settingsId in settingsIds)
                  {
                     db.SetParameterValue(cmd, _settingsIdParm, settingsId);
                     using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, cmd)))
                     {
                        while (reader.Read())
                        {
                           ret.Add(reader.GetGuid("OwnerId"));
                        }
                     }
                  }
               }
            }
            catch (Exception exception)
            {
               ExceptionHelper.Instance.ProcessException(exception);
               throw;
            }
         }
         return ret;
      }

      /// <summary>
      /// Returns the blob of the first row for the settings id under the LormeNix owner type, or
      /// null when none exists.
      /// </summary>
      public MemoryBlob GetLormeNix(Guid settingsId)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, GetInfoByOwnerTypeStoredProc, isStoredProc: true))
            {
               // Only the LormeNix owner type is queried, with no fallback to other types.
               FillParameters(db, cmd, settingsId, SettingsOwnerType.LormeNix, false);
               return ReadSettingsBlob(db, cmd);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// The info row and, when blob is non-null, the binary data are written as separate steps
      /// inside SetSettingsData.
      /// </summary>
      public void Update(Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId, string dataType, SettingStorageMode mode, string xml, MemoryBlob blob, string dataVersion)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            // ValidateOwnerId can change ownerType to System when ownerId is null and the type is
            // not LormeNix. SetSettingsData resolves it again with the same result.
            var finalOwnerId = ValidateOwnerId(ref ownerType, ownerId);
            SetSettingsData(db, settingsId, ownerType, finalOwnerId, dataType, mode, xml, blob, dataVersion);
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      public void Delete(Guid? settingsId, SettingsOwnerType ownerType, Guid? ownerId)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, DeleteStoredProc, isStoredProc: true))
            {
               var finalOwnerId = ValidateOwnerId(ref ownerType, ownerId);
               FillParameters(db, cmd, settingsId, finalOwnerId);
               DACHelper.ExecuteNonQuery(_context, db, cmd);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Passes the source and target block ids to the copy procedure; these two parameter names
      /// are literals rather than taken from the constants above.
      /// </summary>
      public void CopySettingsBlock(Guid sourceBlockId, Guid targetBlockId)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, CopyConfigBlockStoredProc, isStoredProc: true))
            {
               DACHelper.AddCommandParameter(cmd, "@BlocksId", DbType.Guid, sourceBlockId);
               DACHelper.AddCommandParameter(cmd, "@NewBlocksId", DbType.Guid, targetBlockId);
               DACHelper.ExecuteNonQuery(_context, db, cmd);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Reads the RecordVersion column for one settings and owner pair. The owner id goes through
      /// ValidateOwnerId, so a null ownerId looks up the built-in LormeNix or System row. When no
      /// row matches, or the scalar is not a byte array, SqlBinary.Null is returned rather than a
      /// null reference.
      /// </summary>
      public SqlBinary GetTimestamp(Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId)
      {
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, GetTimestampSql))
            {
               var finalOwnerId = ValidateOwnerId(ref ownerType, ownerId);
               FillParameters(db, cmd, settingsId, finalOwnerId);
               var bytes = DACHelper.ExecuteScalar(_context, db, cmd) as byte[];
               var ret = (bytes != null) ? new SqlBinary(bytes) : SqlBinary.Null;
               return ret;
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      #endregion

      #region -- Public read methods --

      /// <summary>
      /// Returns each settings id present in the table once, across all owners, in the order the
      /// query yields them.
      /// </summary>
      internal IEnumerable<Guid> GetSettingsIds()
      {
         try
         {
            List<Guid> ret = new List<Guid>();
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, GetSettingsIdsSql))
            {
               using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, cmd)))
               {
                  while (reader.Read())
                  {
                     ret.Add(reader.GetGuid("SettingsId"));
                  }
               }
            }
            return ret;
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Returns every owner's row for one settings id; although the query selects the binary
      /// column, ReadNextSettingsInfoRow does not read it, and ReadSettings fetches binary data
      /// through the chunked data procedure instead.
      /// </summary>
      internal IEnumerable<SettingsData> GetSettingsById(Guid settingsId)
      {
         try
         {
            List<SettingsData> ret = new List<SettingsData>();
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, GetSettingsByIdSql))
            {
               DACHelper.AddCommandParameter(cmd, _settingsIdParm, DbType.Guid, settingsId);
               ret.AddRange(ReadSettings(db, cmd));
            }
            return ret;
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      /// <summary>
      /// Get settings by a combination of Settings and Owner Ids
      /// </summary>
      internal IEnumerable<SettingsData> GetSettingsByOwnerIds(IEnumerable<Guid> settingsIds, IEnumerable<Guid> ownerIds)
      {
         // Sends both id lists as table-valued parameters to the id list procedure and returns its
         // rows. ReadSettings builds a complete list, so nothing reads from the command after the
         // using block disposes it.
         try
         {
            var db = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var cmd = DACHelper.CreateCommand(db, GetSettingsByIdList, isStoredProc: true))
            {
               FillParametersForGetByOwnerIds(db, cmd, settingsIds, ownerIds);
               return ReadSettings(db, cmd);
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);
            throw;
         }
      }

      #endregion

      #region -- Private read methods --

      /// <summary>
      /// Only the first row's blob is returned; any further rows are still read, and their blobs
      /// fetched, by ReadSettings before being discarded here.
      /// </summary>
      private MemoryBlob ReadSettingsBlob(Database db, DbCommand cmd)
      {
         var settings = this.ReadSettings(db, cmd).FirstOrDefault();
         if (settings != null)
         {
            return settings.Blob;
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// We really read two sets of information here. The SettingsInfo table has all pertinent information
      /// but the binary data is in a separate table called SettingsData. To extract a ChunkedMemoryStream
      /// of binary data, we need iterate over the SettingsData table in chunks. To avoid the overhead of
      /// iterating over the data table for each read on the Info table, we can read all the information from
      /// the SettingsInfo table first and store it in a list. This also ensures that the info set is completely read
      /// on the account of the binary data reading. Then, separately iterate over the SettingsInfo objects and
      /// populate the blob data for each one.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="cmd"></param>
      /// <returns></returns>
      private IEnumerable<SettingsData> ReadSettings(Database db, DbCommand cmd)
      {
         // Used to return the entire collection of requested info
         List<SettingsData> info = new List<SettingsData>();

         // Only to make the code more readable. Internally just holds the subset of the 'info'
         // object collection that need to have data data read from the SettingsData table.
         List<SettingsData> withData = new List<SettingsData>();

         // The reader is disposed at the end of this block, before any blob query runs, so the
         // chunked data commands below never execute while this result set is still open.
         using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(_context, db, cmd)))
         {
            SettingsData settings;
            SettingStorageMode storageMode;
            while (ReadNextSettingsInfoRow(reader, out settings, out storageMode))
            {
               // if this setting holds data, save it.
               if (storageMode == SettingStorageMode.Binary)
               {
                  withData.Add(settings);
               }

               info.Add(settings);
            }
         }

         // After scrolling through the reader above, simply read the data blob for each item that needs it.
         foreach (var setting in withData)
         {
            // The blob is fetched with the owner id exactly as read from the row; this must happen
            // before the loop below nulls built-in owner ids, or those rows would be queried with
            // a null owner id.
            setting.Blob = GetSettingsData(db, setting.SettingsId, setting.OwnerId);
         }

         foreach (SettingsData setting in info)
         {
            // Nullify 'built-in' Ids for the benefit of client code which doesn't
            // need to know about them.
            if (setting.OwnerId == SettingsData.LormeNixSettingsId ||
                setting.OwnerId == SettingsData.SystemSettingsId)
            {
               setting.OwnerId = null;
            }
         }

         return info;
      }

      /// <summary>
      /// Reads one row into a new SettingsData and reports whether a row was read; at the end of
      /// the reader it returns false with settings null and the default storage mode. The storage
      /// mode is returned separately because ReadSettings uses it to choose which rows need a blob,
      /// and the XML column is read only for rows in XML mode.
      /// </summary>
      private bool ReadNextSettingsInfoRow(TypedDataReader reader, out SettingsData settings, out SettingStorageMode storageMode)
      {
         settings = null;
         storageMode = default(SettingStorageMode);

         if (reader.Read())
         {
            settings = new SettingsData();
            settings.SettingsId = reader.GetGuid("SettingsId");
            settings.OwnerId = reader.GetGuid("OwnerId");
            settings.OwnerType = reader.GetEnum<SettingsOwnerType>("OwnerType");
            settings.DataType = reader.GetString("SettingType");
            storageMode = reader.GetEnum<SettingStorageMode>("SettingDataType");
            if (storageMode == SettingStorageMode.Xml)
            {
               settings.Xml = reader.GetString("SettingXMLData");
            }
            settings.DataVersionString = reader.GetString("DataVersion");
         }

         return settings != null;
      }

      private MemoryBlob GetSettingsData(Database db, Guid settingsId, Guid? ownerId)
      {
         using (var cmd = DACHelper.CreateCommand(db, GetDataStoredProc, isStoredProc: true))
         {
            FillParameters(db, cmd, settingsId, ownerId);
            DACHelper.AddCommandParameter(cmd, _lengthParam, DbType.Int32, _sqlTransferSize);
            DACHelper.AddCommandParameter(cmd, _offsetParam, DbType.Int32);

            using (ChunkedMemoryStream ms = new ChunkedMemoryStream())
            {
               byte[] chunk;
               int totalByteCount = 0;

               do
               {
                  db.SetParameterValue(cmd, _offsetParam, totalByteCount);
                  chunk = DACHelper.ExecuteScalar(_context, db, cmd) as byte[];
                  if (chunk != null)
                  {
                     ms.Write(chunk, 0, chunk.Length);
                     totalByteCount += chunk.Length;
                  }
               }
               while (chunk != null && chunk.Length != 0);

               if (totalByteCount > 0)
               {
                  ms.Position = 0; // data can only be retrieved from the beginning
                  // ToBlob is called inside the using block, so the blob is produced before the
                  // stream is disposed.
                  return ms.ToBlob();
               }
            }
         }
         return null;
      }

      #endregion

      #region -- Private update methods --

      /// <summary>
      /// The info row is written first with the storage mode, XML and data version; binary data
      /// follows only when data is non-null, so with a null blob only the info row is written.
      /// </summary>
      private void SetSettingsData(Database db, Guid settingsId, SettingsOwnerType ownerType, Guid? ownerId,
                                   string dataType, SettingStorageMode mode,
                                   string xml, MemoryBlob data, string dataVersion)
      {
         // First insert or update the properties row
         using (var cmd = DACHelper.CreateCommand(db, UpdateInfoStoredProc, isStoredProc: true))
         {
            this.FillParameters(db, cmd, settingsId, ownerType, ownerId);
            DACHelper.AddCommandParameter(cmd, _settingTypeParm, DbType.String, dataType);
            DACHelper.AddCommandParameter(cmd, _storageModeParam, DbType.Int16, mode);
            DACHelper.AddCommandParameter(cmd, _xmlParam, DbType.Xml, xml);
            DACHelper.AddCommandParameter(cmd, _dataVersionParam, DbType.String, dataVersion);
            DACHelper.ExecuteNonQuery(_context, db, cmd);
         }

         // Second, store the data itself
         if (data != null)
         {
            // The buffer is sized to the blob length, capped at the transfer size, and reused for
            // every chunk.
            byte[] buffer = CreateSqlTransferBuffer(data.Length());
            using (var cmd = DACHelper.CreateCommand(db, UpdateDataStoredProc, isStoredProc: true))
            {
               this.FillParameters(db, cmd, settingsId, ownerId);
               DACHelper.AddCommandParameter(cmd, _bytesParam, DbType.Binary);
               DACHelper.AddCommandParameter(cmd, _offsetParam, DbType.Int32);
               DACHelper.AddCommandParameter(cmd, _lengthParam, DbType.Int32);
               using (Stream source = data.ToStream()) // the source stream
               {
                  long bytesWritten = 0L;
                  // Each pass reads up to one buffer from the source and sends the whole buffer
                  // with @Offset at the bytes already written and @Length at the bytes actually
                  // read. Example: a 1,200,000 byte blob with a 512,000 byte buffer is sent with
                  // lengths 512,000, 512,000 and 176,000 at offsets 0, 512,000 and 1,024,000, when
                  // each read fills the buffer while enough data remains.
                  while (bytesWritten < source.Length)
                  {
                     var bytesRead = source.Read(buffer, 0, buffer.Length);
                     db.SetParameterValue(cmd, _bytesParam, buffer);
                     db.SetParameterValue(cmd, _offsetParam, bytesWritten);
                     db.SetParameterValue(cmd, _lengthParam, bytesRead);
                     DACHelper.ExecuteNonQuery(_context, db, cmd);
                     bytesWritten += bytesRead;
                  }
               }
            }
         }
      }

      #endregion

      #region -- Helper methods --

      /// <summary>
      /// Returns a buffer proper size to use in sql streaming data transfer.
      /// Will create buffer as small as possible, but not greater than defined SQL_TRANSFER_SIZE.
      /// </summary>
      private byte[] CreateSqlTransferBuffer(long size)
      {
         // Clamps the length between 1 and the transfer size: a 0 byte blob gets a 1 byte buffer,
         // 1,000 bytes gets 1,000, and 2,000,000 gets 512,000.
         return new byte[Math.Max(1, Math.Min(size, _sqlTransferSize))];
      }

      /// <summary>
      /// Fills in the @OwnerTypeList and @SettingsId Stored Procedure parameters.
      /// </summary>
      private void FillParameters(Database db, DbCommand cmd, Guid? settingsId, SettingsOwnerType ownerType, bool includeLormeNixAndSystem)
      {
         // The owner type list is built from invariant-culture integers: the requested type's
         // number alone, or, with the flag set, that number followed by the LormeNix and System
         // numbers, each separated by a comma and a space.
         StringBuilder builder = new StringBuilder(((int)ownerType).ToString(CultureInfo.InvariantCulture));
         if (includeLormeNixAndSystem)
         {
            builder.AppendFormat(CultureInfo.InvariantCulture, ", {0}, {1}",
                  (int)SettingsOwnerType.LormeNix,
                  (int)SettingsOwnerType.System);

         }

         string otList = builder.ToString();

         // A null settingsId is sent as DBNull so the procedure receives SQL NULL rather than an
         // empty GUID.
         DACHelper.AddCommandParameter(cmd, _settingsIdParm, DbType.Guid, settingsId.HasValue ? settingsId.Value : DBNull.Value);
         DACHelper.AddCommandParameter(cmd, _ownerTypeListParam, DbType.String, otList);
      }

      /// <summary>
      /// Fills in the @SettingsId and @OwnerIdList
      /// </summary>
      private void FillParametersForGet(Database db, DbCommand cmd, Guid? settingsId, Guid? ownerId, Boolean useHierarchy = true)
      {
         DACHelper.AddCommandParameter(cmd, _settingsIdParm, DbType.Guid, settingsId.HasValue ? settingsId.Value : DBNull.Value);
         // Build OwnerId hierarchy list
         List<Guid> ownerIdList = new List<Guid>();
         // With useHierarchy set, the list starts with two fixed owner ids, and the caller's owner
         // id, when present, is appended after them, so it is always last in the list.
         if (useHierarchy)
         {
            ownerIdList = new List<Guid>()
            {
                  new Guid("9E4206EF-7867-4689-8103-C84B7C3D3901"), 
                  new Guid("BB900354-DC8B-42F7-9D2B-858D1D2503F3")
            };
         }

         if (ownerId.HasValue)
         {
            ownerIdList.Add(ownerId.Value);
         }

         // Create Buffer DataTable
         DataTable dataIdList = DACHelper.CreateDataTableForIdList(ownerIdList);
         // The owner id list goes to the procedure as a structured table-valued parameter of the
         // named table type, so the DataTable built by DACHelper must have columns compatible with
         // that type.
         SqlParameter ownerIdListParam = new SqlParameter("@OwnerIdList", dataIdList);
         ownerIdListParam.TypeName = "[LormeNix].[Generic_GuidType]";
         ownerIdListParam.SqlDbType = SqlDbType.Structured;

         cmd.Parameters.Add(ownerIdListParam);
         
      }

      /// <summary>
      /// Fills in the @OwnerId and @SettingsId
      /// </summary>
      private void FillParameters(Database db, DbCommand cmd, Guid? settingsId, Guid? ownerId)
      {
         // Both ids are sent as DBNull when absent; callers that pass the owner id through
         // ValidateOwnerId always supply a concrete value.
         DACHelper.AddCommandParameter(cmd, _settingsIdParm, DbType.Guid, settingsId.HasValue ? settingsId.Value : DBNull.Value);
         DACHelper.AddCommandParameter(cmd, _ownerIdParm, DbType.Guid, ownerId.HasValue ? ownerId.Value : DBNull.Value);
      }

      /// <summary>
      /// Fills in the @OwnerType, @ownerId and @SettingsId
      /// </summary>
      private void FillParameters(Database db, DbCommand cmd, Guid? settingsId, SettingsOwnerType ownerType, Guid? ownerId)
      {
         // The owner id and type are resolved first, so @OwnerType carries System rather than the
         // requested type whenever ownerId is null and the type is not LormeNix.
         var validOwnerId = ValidateOwnerId(ref ownerType, ownerId);
         this.FillParameters(db, cmd, settingsId, validOwnerId);
         DACHelper.AddCommandParameter(cmd, _ownerTypeParam, DbType.Int32, ownerType);

      }

      /// <summary>
      /// Fills in the two data tables with comobinations of Settings Id and Owner Id
      /// </summary>
      private void FillParametersForGetByOwnerIds(Database db, DbCommand cmd, IEnumerable<Guid> settingsIds, IEnumerable<Guid> ownerIds)
      {
         // Both id lists become structured table-valued parameters, with the owner id list added
         // to the command before the settings id list.
         DataTable dataIdList = DACHelper.CreateDataTableForIdList(ownerIds);
         SqlParameter parameterTableType = new SqlParameter("@OwnerIdList", dataIdList);
         parameterTableType.SqlDbType = SqlDbType.Structured;
         DataTable settingsIdList = DACHelper.CreateDataTableForIdList(settingsIds);
         SqlParameter settingsParameterTableType = new SqlParameter("@SettingsIdsList", settingsIdList);
         settingsParameterTableType.SqlDbType = SqlDbType.Structured;
         
         cmd.Parameters.Add(parameterTableType);
         cmd.Parameters.Add(settingsParameterTableType);
      }

      /// <summary>
      /// Validate the owner id, return it if not null. If it is null, we will use a default LormeNix or a System
      /// Id based on the caller's ownerType.
      /// </summary>
      /// <returns></returns>
      private Guid ValidateOwnerId(ref SettingsOwnerType ownerType, Guid? ownerId)
      {
         // Example: a null ownerId with LormeNix yields the LormeNix built-in id and leaves the
         // type alone; a null ownerId with any other type yields the System built-in id and
         // changes ownerType to System through the ref parameter; a non-null ownerId is returned
         // unchanged with the type untouched.
         Guid validOwnerId;

         if (ownerId != null)
         {
            // Valid OwnerId was passed in
            validOwnerId = ownerId.Value;
         }
         else
         {
            if (ownerType == SettingsOwnerType.LormeNix)
            {
               // If caller only passed in an owner type, set the type and ownerId appropriately
               validOwnerId = SettingsData.LormeNixSettingsId;
            }
            else
            {
               validOwnerId = SettingsData.SystemSettingsId;
               ownerType = SettingsOwnerType.System;
            }
         }

         return validOwnerId;
      }

      #endregion

      #region -- Private fields --

      /// <summary>
      /// Set once in the constructor and never null after it; every method uses it to create the
      /// database and to execute commands.
      /// </summary>
      private readonly IDataContext _context;


      #endregion

      #region -- SQL & stored procedure text --

      private const string GetTimestampSql = @"
         SELECT RecordVersion
         FROM [Common].[Settings]
         WHERE SettingsId = @SettingsId AND OwnerId = @OwnerId";

      private const string GetInfoStoredProc = @"[LormeNix].[Get_SettingsInfo]";

      private const string GetInfoIgnoreHierarchyStoredProc = @"[LormeNix].[Get_SettingsInfoIgnoreHierarchy]";

      private const string GetInfoByOwnerTypeStoredProc = @"[LormeNix].[Get_SettingsInfoByOwnerType]";

      private const string GetDataStoredProc = @"[LormeNix].[Get_SettingsData]";

      private const string GetSettingsByIdList = @"[LormeNix].[Get_SettingsByIdList]";

      private const string UpdateInfoStoredProc = @"[LormeNix].[Upd_SettingsInfo]";

      private const string UpdateDataStoredProc = @"[LormeNix].[Upd_SettingsData]";

      private const string DeleteStoredProc = @"[LormeNix].[Del_Settings]";

      private const string CopyConfigBlockStoredProc = @"[LormeNix].[ConfigBlock_CopySettings]";

      private const string GetSettingsByIdSql = @"
         SELECT SettingsId, OwnerType, OwnerId, SettingBinaryData, SettingType, SettingXMLData, SettingDataType, DataVersion
         FROM [Common].[Settings]
         WHERE SettingsId = @SettingsId";

      private const string GetSettingsIdsSql = @"
         SELECT DISTINCT SettingsId
         FROM [Common].[Settings]";

      /// <summary>
      /// Inline query used by GetOwnerIdsForSettingsId; DISTINCT removes duplicate owner ids only
      /// within one settings id and owner type.
      /// </summary>
      private const string GetOwnerIdsForSettingsIdSql = @"
         SELECT DISTINCT OwnerId
         FROM [Common].[Settings]
         WHERE SettingsId = @SettingsId
         AND OwnerType = @OwnerType";

      #endregion
   }
}
