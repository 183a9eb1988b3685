using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Common.ConfigurationSource;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace LormeNix.Common.DataAccess
{
    /// <summary>
    /// Manages reading and writing Model objects to and from the database.
    /// This class MUST NOT contain any knowledge of other entities in the data
    /// model, as these are handled by their own respective DAC classes.
    /// </summary>
    public sealed class ModelDAC : FileStorageDAC<Model>
    {
        /// <summary>
        /// The DB Parameter for communication.
        /// </summary>
        private const string _modelFilesIDParam = "@ModelFilesID";

        /// <summary>
        /// The DB Parameter for communication.
        /// </summary>
        private const string _rootParam = "@RootPath";

        /// <summary>
        /// The DB Parameter for communication.
        /// </summary>
        private const string _locationParam = "@Location";

        /// <summary>
        /// The DB Parameter for communication.
        /// </summary>
        private const string _modelTypeParam = "@ModelType";

        /// <summary>
        /// The database paramter for time stamp.
        /// </summary>
        private const string _primaryKeyTSParam = "@PrimaryKeyTimeStamp";

        /// <summary>
        /// The file bytes parameter.
        /// </summary>
        private const string _bytesParam = "@Bytes";

        /// <summary>
        /// The offset parameter.
        /// </summary>
        private const string _offsetParam = "@Offset";

        /// <summary>
        /// The length parameter.
        /// </summary>
        private const string _lengthParam = "@Length";

        /// <summary>
        /// SQL statement to insert new instance of ModelFiles into the database.
        /// </summary>
        private const string InsertModelInfoSql =
                                        @"
                                         INSERT INTO [Common].[ModelFiles]
                                         ([ModelFilesID]
                                         ,[ModelFile]
                                         ,[ModelType]
                                         ,[RootPath]
                                         ,[Location]
                                         ,[CreatedDate])
                                        OUTPUT INSERTED.RecordVersion
                                        VALUES (@ModelFilesID,
	                                        0x0,@ModelType,@RootPath,@Location,
                                           GetDate())";

        /// <summary>
        /// Sql command to append data to the model.
        /// </summary>
        private const string InsertModelDataSql =
                                        @"UPDATE [Common].[ModelFiles] WITH (ROWLOCK)
         SET [ModelFile].WRITE(@Bytes, @Offset, @Length)
         WHERE [ModelFilesID] = @ModelFilesID";

        /// <summary>
        /// SQL statement to update a ModelFiles instance in the database.
        /// </summary>
        private const string UpdateModelInfoSql =
                                        @"UPDATE [Common].[ModelFiles]
                                                   SET [Location] = @Location, 
                                                       [ModelType] = @ModelType 
                                                   OUTPUT INSERTED.RecordVersion
                                                   WHERE [ModelFilesID] = @ModelFilesID";

        /// <summary>
        /// SQL statement to get an model by primary key.
        /// </summary>
        private const string GetModelInfoSql =
                                        @"SELECT [ModelFilesID]
                                          ,[RootPath]
                                          ,[Location]
                                          ,[ModelType]
                                          ,[RecordVersion]
                                      FROM [Common].[ModelFiles]
                                      WHERE [ModelFilesID] = @ModelFilesID";

        /// <summary>
        /// Sql statement to get the blob data.
        /// </summary>
        private const string GetModelDataSql =
                                    @"SELECT SUBSTRING([ModelFile], @Offset + 1, @Length)
         FROM [Common].[ModelFiles] WITH(NOLOCK)
         WHERE [ModelFilesID] = @ModelFilesID";

        /// <summary>
        /// The stored procedure to get the model file path by model id
        /// </summary>
        private const string GetFileLocationStoredProcedureSql = @"[LormeNix].[Get_ModelFilePath]";

        /// <summary>
        /// The stored procedure to get the structure job path by structure id
        /// </summary>
        private const string GetFileLocationByOwnerIdStoredProcedureSql = @"[LormeNix].[Get_ModelFilePathByStructuresId]";

        /// <summary>
        /// The stored procedure to delete the model
        /// </summary>
        private const string DeleteModelStoredProcedureSql = @"[LormeNix].[Del_ModelFiles]";

        /// <summary>
        /// The stored procedure to update file path
        /// </summary>
        private const string UpdateModelFilePathStoredProcedureSql = @"[LormeNix].[Update_ModelFilePath]";

        #region Base Class Overrides

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        /// <value>The name of the delete stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteModelStoredProcedureSql; }
        }

        /// <summary>
        /// Adds instance-specific parameters for queries that use Load(Guid) (as opposed to Load(type))
        /// </summary>
        /// <param name="db">Database that will be used to execute the command</param>
        /// <param name="dbCommand">Command whose parameters collection which may be added to</param>
        /// <param name="id">Entity ID</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, _modelFilesIDParam, DbType.Guid, id);
        }

        /// <summary>
        /// Adds instance-specific parameters for Insert commands on Model
        /// </summary>
        /// <param name="db">Database that will be used to execute the command</param>
        /// <param name="dbCommand">Command whose parameters collection which may be added to</param>
        /// <param name="entity">Object whose values will be used for update (Current PK values will also be added here)</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Model entity)
        {
            DACHelper.AddCommandParameter(dbCommand, _modelFilesIDParam, DbType.Guid, entity.Id);
            // ModelType is sent as a single byte, so its enum values must fit in the range 0 to
            // 255.
            DACHelper.AddCommandParameter(dbCommand, _modelTypeParam, DbType.Byte, entity.ModelType);
            DACHelper.AddCommandParameter(dbCommand, _rootParam, DbType.String, entity.ModelPath.RootPath);
            // Only the relative path is stored in Location. The root goes to its own column so
            // that an empty root can later fall back to the configured job path.
            DACHelper.AddCommandParameter(dbCommand, _locationParam, DbType.String, entity.ModelPath.RelativeFilePath);
        }

        /// <summary>
        /// Writes the chunks of data into the db.
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected override void UploadEntityData(Model entity)
        {
            try
            {
                var dbase = CreateDatabase();
                // A null stream skips the upload entirely, which leaves the placeholder 0x0 in the
                // ModelFile column.
                if (entity.StreamContent != null)
                {
                    using (var cmd = DACHelper.CreateCommand(dbase, InsertModelDataSql))
                    {
                        DACHelper.AddCommandParameter(cmd, _modelFilesIDParam, DbType.Guid, entity.Id);
                        // The row must already exist with ModelFile set to 0x0 by the insert
                        // statement. The .WRITE clause cannot append to a NULL value, so each
                        // chunk is written at its offset into that non-null column.
                        SetMemoryBlob(dbase, cmd, entity.StreamContent, _bytesParam, _offsetParam, _lengthParam);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is processed for logging and then rethrown unchanged, so callers
                // still see the original failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the SQL SELECT statement that gets an entity instance by key.
        /// </summary>
        /// <returns>
        /// SQL SELECT statement used to load an entity instance
        /// </returns>
        protected override string GetEntityQueryStatement()
        {
            return GetModelInfoSql;
        }

        /// <summary>
        /// Gets the name of the ID column.
        /// </summary>
        /// <returns>Name of ID column</returns>
        protected override string GetIdColumnName()
        {
            return "ModelFilesID";
        }

        /// <summary>
        /// Create Model entity from current position of IDataReader
        /// </summary>
        /// <param name="dataReader">DataReader whose position will be used to create an entity instance.</param>
        /// <returns>
        /// Entity instance created from the current position of IDataReader
        /// </returns>
        protected override Model CreateEntity(TypedDataReader dataReader)
        {
            // An empty or whitespace root path falls back to the configured job path, so rows
            // stored without a root still resolve to a usable directory. GetModelPath applies the
            // same rule, and the two must stay in step or the same row would load with two
            // different roots.
            string path = dataReader.GetString("RootPath");
            path = string.IsNullOrWhiteSpace(path) ? ConfigLibraryConfigurationSource.JobPath : path;
            // The stream content is left null here. The file bytes are read separately by
            // UpdateEntityData, so loading a Model never pulls the whole blob.
            return new Model(dataReader.GetGuid("ModelFilesID"), path, dataReader.GetString("Location"), null, dataReader.GetTimeStamp("RecordVersion"))
            {
                ModelType = dataReader.GetEnum<ModelType>("ModelType")
            };
        }

        /// <summary>
        /// Updates Model entity with data from another source, in this case, from the DB
        /// </summary>
        /// <param name="entity">Model instance whose properties will be updated with data not already loaded</param>
        protected override void UpdateEntityData(Model entity)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetModelDataSql))
                {
                    DACHelper.AddCommandParameter(dbCommand, _modelFilesIDParam, DbType.Guid, entity.Id);
                    // Reads the blob in offset and length windows. SUBSTRING in GetModelDataSql is
                    // 1-based, hence @Offset + 1. For example, offset 0 and length 4096 read bytes
                    // 1 to 4096.
                    entity.StreamContent = GetMemoryBlob(db, dbCommand, _offsetParam, _lengthParam);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Updates an existing Model's values in the database with the passed instance's values
        /// </summary>
        /// <param name="db">Database that will be used to execute the command</param>
        /// <param name="dbCommand">Command whose parameters collection which may be added to</param>
        /// <param name="entity">Object whose PropertyBase values will be used for update</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Model entity)
        {
            DACHelper.AddCommandParameter(dbCommand, _modelFilesIDParam, DbType.Guid, entity.Id);
            // The root path is not updated here. Once a row is inserted, only Location and
            // ModelType change on update.
            DACHelper.AddCommandParameter(dbCommand, _locationParam, DbType.String, entity.ModelPath.RelativeFilePath);
            DACHelper.AddCommandParameter(dbCommand, _modelTypeParam, DbType.Byte, entity.ModelType);
        }

        /// <summary>
        /// Gets the SQL INSERT statement that creates an Model instance.
        /// </summary>
        /// <returns>
        /// SQL INSERT statement used to create a Model instance
        /// </returns>
        protected override string GetInsertStatement()
        {
            return InsertModelInfoSql;
        }

        /// <summary>
        /// Gets the SQL command that updates an Model instance.
        /// </summary>
        /// <returns>
        /// SQL command used to update an Model instance
        /// </returns>
        protected override string GetUpdateStatement()
        {
            return UpdateModelInfoSql;
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">Database that will be used to execute the command.</param>
        /// <param name="dbCommand">The db command.</param>
        /// <param name="id">ID to be deleted.</param>
        /// <param name="timeStamp">Record version to be deleted if Concurrency Resolution is set to FailOnChange.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, _modelFilesIDParam, DbType.Guid, id);
            // The record version is passed so that the delete procedure can refuse to delete a row
            // that changed since it was read, when concurrency resolution requires that.
            DACHelper.AddCommandParameter(dbCommand, _primaryKeyTSParam, DbType.Binary, timeStamp);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Gets the model path by working with the given id.
        /// </summary>
        /// <param name="guid">The id.</param>
        /// <returns>The job path.</returns>
        internal DirectoryPath GetModelPathByModelId(Guid guid)
        {
            // Model id is left as Guid.Empty for this lookup, because GetModelPath only reads it
            // when a database id is given. Only the path is meaningful here.
            Tuple<DirectoryPath, Guid> result = GetModelPath(GetFileLocationStoredProcedureSql, "@ModelFilesId", guid);

            return result.Item1;
        }

        /// <summary>
        /// Updates the Model File.
        /// </summary>
        /// <param name="model">The model.</param>
        internal void UpdateModelPath(Model model)
        {
            UpdateModelPath(UpdateModelFilePathStoredProcedureSql, model);
        }

        /// <summary>
        /// Gets the model path by the associated owner id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The job path and model id.</returns>
        internal Tuple<DirectoryPath, Guid> GetModelPathByOwnerId(long id)
        {
            // Looks up by a long owner id, so id is passed as null and the database-id branch of
            // GetModelPath is used. The returned Guid carries the model id found for that owner.
            return GetModelPath(GetFileLocationByOwnerIdStoredProcedureSql, "@Structures_Id", null, id);
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Updates the FilePath.
        /// </summary>
        /// <param name="sProcName">Name of stored procedure.</param>
        /// <param name="model">The model.</param>
        /// <exception cref="LormeNix.Foundation.Core.Exceptions.TransactionalPersistanceException">If an exception occurs on the database.</exception>
        private void UpdateModelPath(string sProcName, Model model)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(db, sProcName, true))
                {
                    // The parameter name differs in case from _modelFilesIDParam and is written
                    // out literally, so it must match the stored procedure's declared name.
                    DACHelper.AddCommandParameter(command, "@ModelFilesId", DbType.Guid, model.Id);
                    DACHelper.AddCommandParameter(command, _locationParam, DbType.String, model.ModelPath.RelativeFilePath);
                    ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the model path with the help of stored procedure parameter.
        /// </summary>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <param name="storedProcedureParameter">The stored procedure parameter.</param>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <returns>Tuple of job path and database id</returns>
        /// <exception cref="LormeNix.Foundation.Core.Exceptions.TransactionalPersistanceException">If an exception occurs on the database.</exception>
        private Tuple<DirectoryPath, Guid> GetModelPath(string storedProcedureName, string storedProcedureParameter, Guid? id, long? databaseId = null)
        {
            // When no row is found, an empty DirectoryPath and Guid.Empty are returned instead of
            // null, so callers must check for these empty values.
            DirectoryPath path = new DirectoryPath();
            Guid modelId = Guid.Empty;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(db, storedProcedureName, true))
                {
                    // At most one parameter is added. The Guid takes precedence, and if both are
                    // null the procedure runs with no parameter.
                    if (id.HasValue)
                    {
                        DACHelper.AddCommandParameter(command, storedProcedureParameter, DbType.Guid, id.Value);
                    }
                    else if (databaseId.HasValue)
                    {
                        DACHelper.AddCommandParameter(command, storedProcedureParameter, DbType.Int64, databaseId.Value);
                    }

                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(db, command), false))
                    {
                        // Only the first row is read. Any further rows returned by the procedure
                        // are ignored.
                        if (reader.Read())
                        {
                            string rootPath = reader.GetString("RootPath");
                            rootPath = string.IsNullOrWhiteSpace(rootPath) ? ConfigLibraryConfigurationSource.JobPath : rootPath;
                            path = new DirectoryPath(rootPath, reader.GetString("Location"));
                            // ModelFilesID is read only for owner-id lookups. For a model-id
                            // lookup the caller already has the id.
                            if (databaseId.HasValue)
                            {
                                modelId = reader.GetGuid("ModelFilesID");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return Tuple.Create(path, modelId);
        }
        #endregion
    }
}
