/*
 * Stores file records in the BusinessMgmt Files table, with id, owner and row version as plain
 * columns and the content as a binary column that is read and written by byte range. The overrides
 * supply SQL and parameters to the FileStorageDAC base. Insert and update write the metadata row
 * and reset the content to one zero byte. UploadEntityData then writes the stream into that column
 * with .WRITE, so the row has to exist before any content is written. Reads return metadata from
 * CreateEntity, and UpdateEntityData fetches the content separately. GetFileIdByOwnerId finds a
 * file by its owner rather than its own id.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess
{
  public sealed class FileDAC : FileStorageDAC<FileEntity>
  {
    #region Constants
    /// <summary>
    /// Parameter names used by the SQL texts below; each must match the placeholder spelled in the
    /// statement it is added to.
    /// </summary>
    private const string _filesIdParam = "@p_FilesID";
    private const string _ownersIdParam = "@p_OwnersID";
    private const string _timestampParam = "@p_TimeStamp";
    private const string _bytesParam = "@p_Bytes";
    private const string _offsetParam = "@p_Offset";
    private const string _lengthParam = "@p_Length";

    private const string _selectFileInfoSql = @"
         SELECT
            [FilesID],
            [OwnersID],
            [RecordVersion]
         FROM [BusinessMgmt].[Files]
         WHERE [FilesID] = @p_FilesID";

    private const string _selectFileDataSql = @"
         SELECT SUBSTRING([FileContent], @p_Offset + 1, @p_Length)
         FROM [BusinessMgmt].[Files] WITH(NOLOCK)
         WHERE [FilesID] = @p_FilesID";

    /// <summary>
    /// Content starts as the single byte 0x0 rather than NULL, because the .WRITE clause in the
    /// append statement cannot modify a NULL value. OUTPUT returns the new RecordVersion.
    /// </summary>
    private const string _insertInfoSql = @"
         INSERT INTO [BusinessMgmt].[Files]
         (
            [FilesId],
            [OwnersId],
            [FileContent]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (@p_FilesID,@p_OwnersID,
            0x0
         )";

    /// <summary>
    /// The update matches only while RecordVersion still equals the version the caller read, so a
    /// row changed in between is not touched and no version is output. Content is reset to 0x0 so
    /// that it is written again from the start.
    /// </summary>
    private const string _updateInfoSql = @"
         UPDATE [BusinessMgmt].[Files]
         SET
            [OwnersID] = @p_OwnersID,
            [FileContent] = 0x0,
            [LastUpdated] = GETDATE()
            OUTPUT INSERTED.RecordVersion
         WHERE
            [FilesID] = @p_FilesID
            AND [RecordVersion] = @p_TimeStamp";

    private const string _appendFileDataSql = @"
         UPDATE [BusinessMgmt].[Files] WITH (ROWLOCK)
         SET [FileContent].WRITE(@p_Bytes, @p_Offset, @p_Length)
         WHERE [FilesID] = @p_FilesID";

    /// <summary>
    /// An owner with several files matches several rows; ExecuteScalar keeps only the first value.
    /// </summary>
    private const string _getFileIdByOwnerIdSql = @"
         SELECT FilesID
         FROM [BusinessMgmt].[Files]
         WHERE [OwnersID] = @p_OwnersID";
    #endregion

    #region Overridden Methods
    protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, System.Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, _filesIdParam, DbType.Guid, id);
    }

    protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, System.Type parentType, System.Guid parentId)
    {
      throw new NotImplementedException();
    }

    protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, FileEntity entity)
    {
      // Insert sends only id and owner; the content comes from the 0x0 literal in the SQL.
      DACHelper.AddCommandParameter(dbCommand, _filesIdParam, DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, _ownersIdParam, DbType.Guid, entity.OwnerId);
    }

    protected override string GetEntityQueryStatement()
    {
      return _selectFileInfoSql;
    }

    protected override string GetIdColumnName()
    {
      return "FilesID";
    }

    protected override string GetIdsQueryStatement(System.Type parentType)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Builds the metadata-only entity; StreamContent is not set here and is filled by
    /// UpdateEntityData.
    /// </summary>
    protected override FileEntity CreateEntity(LormeNix.Infrastructure.DAC.TypedDataReader dataReader)
    {
      FileEntity entity = new FileEntity();
      entity.Id = dataReader.GetGuid("FilesID");
      entity.OwnerId = dataReader.GetGuid("OwnersID");
      entity.TimeStamp = dataReader.GetTimeStamp("RecordVersion");

      return entity;
    }

    protected override void UpdateEntityData(LormeNix.Common.BusinessEntities.FileEntity entity)
    {
      try
      {
        Database db = CreateDatabase();

        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectFileDataSql))
        {
          DACHelper.AddCommandParameter(dbCommand, _filesIdParam, DbType.Guid, entity.Id);

          // GetMemoryBlob is given the names of the offset and length parameters, which the
          // SUBSTRING query uses to pick the byte range.
          entity.StreamContent = GetMemoryBlob(db, dbCommand, _offsetParam, _lengthParam);
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        // The exception goes to the shared handler and is then rethrown with its original stack,
        // so callers still see the original failure.
        throw;
      }
    }

    protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, LormeNix.Common.BusinessEntities.FileEntity entity)
    {
      DACHelper.AddCommandParameter(dbCommand, _filesIdParam, DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, _ownersIdParam, DbType.Guid, entity.OwnerId);
      // The version read earlier makes the update conditional on nobody having changed the row
      // since.
      DACHelper.AddCommandParameter(dbCommand, _timestampParam, DbType.Binary, entity.TimeStamp);
    }

    protected override string GetInsertStatement()
    {
      return _insertInfoSql;
    }

    protected override string GetUpdateStatement()
    {
      return _updateInfoSql;
    }
    #endregion

    #region DAC Methods

    public Guid GetFileIdByOwnerId(Guid ownerId)
    {
      try
      {
        Database db = CreateDatabase();

        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getFileIdByOwnerIdSql))
        {
          DACHelper.AddCommandParameter(dbCommand, _ownersIdParam, DbType.Guid, ownerId);

          Guid objToReturn = (Guid)ExecuteScalar(db, dbCommand);
          return objToReturn;
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
    }

    protected override void UploadEntityData(LormeNix.Common.BusinessEntities.FileEntity entity)
    {

      try
      {
        Database db = CreateDatabase();
        // A null stream skips the write and leaves the 0x0 placeholder from the insert or update.
        if (entity.StreamContent != null)
        {
          using (DbCommand dbCommand = DACHelper.CreateCommand(db, _appendFileDataSql))
          {
            DACHelper.AddCommandParameter(dbCommand, _filesIdParam, DbType.Guid, entity.Id);

            // SetMemoryBlob receives the names for bytes, offset and length so it can fill the
            // .WRITE placeholders.
            SetMemoryBlob(db, dbCommand, entity.StreamContent, _bytesParam, _offsetParam, _lengthParam);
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
