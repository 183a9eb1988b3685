namespace LormeNix.Common.DataAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// SyncHierarchyDAC holds the methods that accessed data from the db.
    /// </summary>
    public class SyncHierarchyDAC
    {
        /// <summary>
        /// Links the context to the DAC class.
        /// </summary>
        private readonly IDataContext _context;

        /// <summary>
        /// Name of the stored procedure to get the sync hierarchy.
        /// </summary>
        private const string GetSyncHierarchyStoredProc = "[LormeNix].[Get_SyncManagerByBucketId]";

        /// <summary>
        /// Name of the stored procedure to create a new sync hierarchy.
        /// </summary>
        private const string CreateSyncHierarchyStoredProc = "[LormeNix].[Save_SyncManager]";

        /// <summary>
        /// Name of the stored procedure to delete a sync hierarchy.
        /// </summary>
        private const string DeleteSyncHierarchyStoredProc = "[LormeNix].[Del_SyncManager]";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncHierarchyDAC"/> class.
        /// </summary>
        /// <param name="context">The data context.</param>
        /// <exception cref="ArgumentNullException"> The data context is not set.</exception>
        public SyncHierarchyDAC(IDataContext context)
        {
            if (context == null)
            {
                // Every database call goes through this context, so a null context is rejected at
                // construction instead of failing on first use.
                throw new ArgumentNullException("context");
            }

            this._context = context;
        }

        #endregion

        #region Gets

        /// <summary>
        /// Create a IEnumerable of sync hierarchy entities from a typed data reader.
        /// </summary>
        /// <param name="dataReader">The data from the db.</param>
        /// <param name="syncHierarchyEnumType">Type of the sync hierarchy enumeration.</param>
        /// <returns>
        /// An IEnumerable list of sync hierarchy entities.
        /// </returns>
        internal IEnumerable<SyncHierarchyLevel> CreateSyncHierarchyLevelsFromDataReader(TypedDataReader dataReader, Type syncHierarchyEnumType)
        {
            // A list will contain the returned entities.
            List<SyncHierarchyLevel> entities = new List<SyncHierarchyLevel>();

            // Get the TypedDataReader type to get method name of GetEnum using reflection
            Type readerType = typeof(TypedDataReader);

            // Get the method generic method GetEnum.
            System.Reflection.MethodInfo getEnumGenericMethod = readerType.GetMethod("GetEnum", new Type[] { typeof(string) }).MakeGenericMethod(new Type[] { syncHierarchyEnumType });

            // Go through rows and create the returned entities
            while (dataReader.Read())
            {
                // Get the enum value from the db.
                Enum enumValue = (Enum)getEnumGenericMethod.Invoke(dataReader, new object[] { "SyncManagerType" });

                // Get the Bucket_Id from the db.
                long hierachyRootDbId = dataReader.GetInt64("Bucket_Id");

                // Get the TimeStamp from the db.
                SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

                // Add a sync hierarchy entity to the list.
                entities.Add(new SyncHierarchyLevel(hierachyRootDbId, enumValue, timeStamp));
            }

            // The list is fully built before it is returned, so the reader can be disposed by the
            // caller's using block without losing any rows. An empty result gives an empty list,
            // never null.
            return entities;
        }

        /// <summary>
        /// Gets the sync hierarchy.
        /// </summary>
        /// <param name="hierarchyRootDbId">The hierarchy root database id.</param>
        /// <param name="syncHierarchyEnumType">Type of the sync hierarchy enumeration.</param>
        /// <returns>
        /// IEnumerable list of sync hierarchy entities from the db.
        /// </returns>
        /// <exception cref="TransactionalPersistanceException"> If an exception occurs on the database.</exception>
        internal IEnumerable<SyncHierarchyLevel> GetSyncHierarchy(long hierarchyRootDbId, Type syncHierarchyEnumType)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(this._context);
                using (DbCommand command = DACHelper.CreateCommand(db, GetSyncHierarchyStoredProc, true))
                {
                    // Add db paramter for the stored procedure
                    DACHelper.AddCommandParameter(command, "@Bucket_Id", DbType.Int64, hierarchyRootDbId);
                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(this._context, db, command), false))
                    {
                        // This is safe to return inside the using block only because
                        // CreateSyncHierarchyLevelsFromDataReader builds the whole list eagerly. A
                        // lazy iterator here would read from a disposed reader.
                        return this.CreateSyncHierarchyLevelsFromDataReader(reader, syncHierarchyEnumType);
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

        #region Create

        /// <summary>
        /// Create a new sync hierarchy.
        /// </summary>
        /// <param name="hierarchyRootdbId">The hierarchy root database id.</param>
        /// <param name="syncHierarchyEumValues">The sync hierarchy eum values.</param>
        /// <param name="syncHierarchyEnumType">Type of the sync hierarchy enumeration.</param>
        /// <param name="loggedInUsersId">The logged in users id</param>
        /// <returns>
        /// IEnumerable list of sync hierarchy entities.
        /// </returns>
        /// <exception cref="TransactionalPersistanceException"> If an exception occurs on the database.</exception>
        internal IEnumerable<SyncHierarchyLevel> CreateSyncHierarchy(long hierarchyRootdbId, IEnumerable syncHierarchyEumValues, Type syncHierarchyEnumType, Guid loggedInUsersId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(this._context);
                using (DbCommand command = DACHelper.CreateCommand(db, CreateSyncHierarchyStoredProc, true))
                {
                    // Add db paramter for the stored procedure
                    DACHelper.AddCommandParameter(command, "@Bucket_Id", DbType.Int64, hierarchyRootdbId);
                    DACHelper.AddCommandParameter(command, "@LoggedInUsersId", DbType.Guid, loggedInUsersId);

                    // Create a table of the sync hierarchy types to be saved
                    DataTable tableType = new DataTable();
                    tableType.Columns.Add("Type", typeof(int));
                    tableType.Columns.Add("RecordVersion", typeof(SqlBinary));

                    // Each value is cast to int. The sequence must hold boxed enum or int values,
                    // or the cast throws InvalidCastException.
                    foreach (int row in syncHierarchyEumValues)
                    {
                        // RecordVersion is sent as null, since new levels have no version until
                        // the database assigns one.
                        tableType.Rows.Add(row, null);
                    }

                    // The DataTable's column order and types must match the table type the stored
                    // procedure expects for @tvpSyncManagerType.
                    SqlParameter parameter = new SqlParameter("@tvpSyncManagerType", tableType);
                    parameter.SqlDbType = System.Data.SqlDbType.Structured;
                    command.Parameters.Add(parameter);
                    using (TypedDataReader reader = new TypedDataReader(DACHelper.ExecuteReader(this._context, db, command), false))
                    {
                        // The procedure can return an empty first result set before the saved
                        // levels, so the reader moves on to the next result set when the first has
                        // no rows.
                        if (!reader.HasRows)
                        {
                            reader.NextResult();
                        }

                        return this.CreateSyncHierarchyLevelsFromDataReader(reader, syncHierarchyEnumType);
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

        #region Delete

        /// <summary>
        /// Creates a sync hierarchy detail from a typed data reader.
        /// </summary>
        /// <param name="dataReader">The data from the db.</param>
        /// <param name="syncHierarchyEnumType">Type of the sync hierarchy enumeration.</param>
        /// <returns>An IEnumerable list of sync hierarchy detail entities.</returns>
        internal IEnumerable<SyncHierarchyDetail> CreateSyncHierarchyDetails(TypedDataReader dataReader, Type syncHierarchyEnumType)
        {
            // A list will contain the returned entities.
            List<SyncHierarchyDetail> entities = new List<SyncHierarchyDetail>();
            while (dataReader.Read())
            {
                entities.Add(new SyncHierarchyDetail(
                    dataReader.GetInt64("Entity_Id"), 
                    dataReader.GetEnum<SyncStatus>("ChangeType"),
                    (Enum)Enum.ToObject(syncHierarchyEnumType, dataReader.GetInt16("SyncManagerType")),
                    dataReader.GetGuid("EntityId")));
            }

            return entities;
        }

        /// <summary>
        /// Deletes the sync hierarchy.
        /// </summary>
        /// <param name="hierarchyRootIds">The hierarchy root ids.</param>
        /// <param name="loggedInUsersId">The logged in user's id</param>
        /// <exception cref="TransactionalPersistanceException"> If an exception occurs on the database.</exception>
        internal void DeleteSyncHierarchy(long[] hierarchyRootIds, Guid loggedInUsersId)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(this._context);

                using (DbCommand command = DACHelper.CreateCommand(db, DeleteSyncHierarchyStoredProc, true))
                {
                    // All bucket ids go to the procedure in one table-valued parameter, so every
                    // hierarchy is deleted in a single call. An empty array sends an empty table.
                    var table = DACHelper.CreateDataTableForIdList(hierarchyRootIds, "ID");
                    SqlParameter parameter = new SqlParameter("@tvpBucketId", table);
                    parameter.SqlDbType = System.Data.SqlDbType.Structured;
                    command.Parameters.Add(parameter);
                    DACHelper.AddCommandParameter(command, "@LoggedInUsersId", DbType.Guid, loggedInUsersId);

                    DACHelper.ExecuteNonQuery(this._context, db, command);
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
