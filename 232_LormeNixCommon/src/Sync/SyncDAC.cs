/*
 * Collects change-tracking queries from data access objects and runs them to report which entities
 * changed or were deleted since a given row version. The registrations live in static dictionaries
 * shared by every instance. Each instance listens for newly created data access objects and files
 * them through Parse, under plain refresh SQL or under per-parent-type SQL. GetServerTimestamp
 * gives the row version a caller keeps, and GetChanges later runs the registered statements as one
 * batch, handing each result set to the callback registered at the same position and then adding
 * rows from the deleted-entities table. Dispose detaches the instance from the factory event it
 * joined in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.Sync
{
    internal sealed class SyncDAC : IDisposable
    {
        #region Data Members
        /// <summary>
        /// Returns the database's last-used rowversion value; it is used when the parent type has
        /// no per-parent record version queries.
        /// </summary>
        private const string GET_TIMESTAMP = "SELECT @@DBTS";

        private const int NumberOfHoursDeletedEntitiesShouldBeKept = 24;
        private const string RemoveOldDeletedEntitiesStoredProcedureName = "[LormeNix].[Del_DeletedEntitiesByHour]";

        /// <summary>
        /// Used by GetLatestDeletedEntityInfo; it returns only the id and version of each deleted
        /// row, with no type or parent.
        /// </summary>
        private const string SelectDeletedEntityIds = "Select DeletedEntitiesId, RecordVersion From Common.DeletedEntities Where RecordVersion > @latestTimestamp";

        private const string SelectDeletedEntitiesAfterTime = @"
         SELECT
            [DeletedEntitiesId],
            [ParentId],
            [RecordVersion],
            [EntityType]
         FROM
            [Common].[DeletedEntities]
         WHERE
            [RecordVersion] > @lastUpdated
         ORDER BY
            [RecordVersion] DESC";

        /// <summary>
        /// The are all the entities which can directly implement the <b>IRefreshAware</b> interface.
        /// </summary>
        private static readonly Dictionary<System.Text.StringBuilder, List<Func<TypedDataReader, IList<ChangedEntity>>>> _refreshMapper =
            new Dictionary<System.Text.StringBuilder, List<Func<TypedDataReader, IList<ChangedEntity>>>>();

        /// <summary>
        /// These are all the entities which can implement the <b>IRefreshByParentAware</b> interface.
        /// </summary>
        private static readonly Dictionary<Type, List<IRefreshByParentAware>> _parentRefreshMapper =
            new Dictionary<Type, List<IRefreshByParentAware>>();

        /// <summary>
        /// These are all the sql statements which multiple entities may decide to use.
        /// </summary>
        private static readonly StringBuilder _refreshAwareSqls = new StringBuilder();

        /// <summary>
        /// The shared StringBuilder is added as the only key, so Parse can append SQL to it and add
        /// the matching callback under that same key.
        /// </summary>
        static SyncDAC()
        {
            _refreshMapper.Add(_refreshAwareSqls, new List<Func<TypedDataReader, IList<ChangedEntity>>>());
        }
        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SyncDAC()
        {
            // Subscribe to new Sync DAC types.
            DACFactory.Instance.DACCreated += OnDACCreated;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns the latest server timestamp.
        /// </summary>
        public SqlBinary GetServerTimestamp(Type parentType)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                SqlBinary result = SqlBinary.Null;
                // A parent type counts only if Parse registered at least one by-parent registrant
                // for it; otherwise the database-wide value is read.
                if (parentType != null && _parentRefreshMapper.ContainsKey(parentType))
                {
                    //Runs the RecordVersionSql (select max(RecordVersion)) for every interested refresh aware object and 
                    //compares to see which one has the highest, which is returned
                    foreach (IRefreshByParentAware refreshByParentAware in _parentRefreshMapper[parentType])
                    {
                        using (var command = DACHelper.CreateCommand(db, refreshByParentAware.GetRecordVersionSql()))
                        {
                            byte[] tstamp = DACHelper.ExecuteScalar(DataContext, db, command) as byte[];
                            var sqlBinary = new SqlBinary(tstamp);
                            // The IsNull test makes the first value win. Later values replace it
                            // only when they compare greater. Example: registrants returning 0x10,
                            // 0x30 and 0x20 leave 0x30.
                            if (result.IsNull || sqlBinary > result)
                            {
                                result = sqlBinary;
                            }
                        }
                    }
                }
                else
                {
                    using (var command = DACHelper.CreateCommand(db, GET_TIMESTAMP))
                    {
                        byte[] tstamp = DACHelper.ExecuteScalar(DataContext, db, command) as byte[];
                        result = new SqlBinary(tstamp);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                // The exception is passed to the shared helper and then rethrown unchanged, so
                // callers still see the failure.
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Gets the changes which occurred after the <see cref="lastUpdated"/> parameter.
        /// </summary>
        /// <param name="lastUpdated"></param>
        public IList<ChangedEntity> GetChanges(SqlBinary lastUpdated, string parentIds, Type parentType)
        {
            var result = new List<ChangedEntity>();
            // When the parent type is registered, only its registrants' statements run, joined
            // into one batch, and the general refresh SQL is skipped.
            if (parentType != null && _parentRefreshMapper.ContainsKey(parentType))
            {
                var sbSql = new StringBuilder();
                List<Func<TypedDataReader, IList<ChangedEntity>>> funcs = new List<Func<TypedDataReader, IList<ChangedEntity>>>();
                foreach (IRefreshByParentAware refreshByParentAware in _parentRefreshMapper[parentType])
                {
                    // The statement and its callback are appended in the same loop, so the n-th
                    // result set of the batch reaches the n-th callback.
                    sbSql.Append(refreshByParentAware.GetParentTypeSqlStatements()[parentType]);
                    funcs.Add(refreshByParentAware.CreateChangedEntities);
                }
                result.AddRange(GetChanges(lastUpdated, parentIds, sbSql.ToString(), funcs));
            }
            else
            {
                // Only one key ever exists, the shared builder, so this runs every registered
                // refresh statement as a single batch.
                foreach (StringBuilder sqls in _refreshMapper.Keys)
                {
                    result.AddRange(GetChanges(lastUpdated, parentIds, sqls.ToString(), _refreshMapper[sqls]));
                }
            }

            // Deleted entities are always added, whatever the parent type, and are queried with an
            // empty parent id string.
            result.AddRange(GetChanges(lastUpdated, string.Empty, SelectDeletedEntitiesAfterTime, new Func<TypedDataReader, IList<ChangedEntity>>[] { CreateDeletedChangedEntities }));

            return result;
        }


        /// <summary>
        /// Registers the passed Dac types.
        /// </summary>
        /// <param name="dacTypeAssemblyQualifiedNames"></param>
        public void RegisterDacTypes(string[] dacTypeAssemblyQualifiedNames)
        {
            foreach (string typeName in dacTypeAssemblyQualifiedNames)
            {
                // Type.GetType with true throws when the name cannot be resolved, and Activator
                // needs a public parameterless constructor. The created object is only inspected
                // by Parse.
                Object dac = Activator.CreateInstance(Type.GetType(typeName, true));
                Parse(dac);
            }
        }

        /// <summary>
        /// Fills the two lists the caller passes in instead of returning values, and leaves both
        /// untouched when the parent type has no by-parent registrants.
        /// </summary>
        public void GetLatestDeletedEntityInfo(SqlBinary latestTimestamp, Type parentType, IList<KeyValuePair<Guid, SqlBinary>> deletedEntityInfos, IList<Type> typesToCheck)
        {
            try
            {
                if (parentType != null && _parentRefreshMapper.ContainsKey(parentType))
                {
                    Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                    using (var dbCommand = DACHelper.CreateCommand(db, SelectDeletedEntityIds))
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@latestTimestamp", DbType.Binary, latestTimestamp);
                        using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                        {
                            while (dataReader.Read())
                            {
                                Guid id = dataReader.GetGuid("DeletedEntitiesId");
                                SqlBinary recordVersion = dataReader.GetTimeStamp("RecordVersion");
                                // Every deleted row newer than latestTimestamp is added, whatever
                                // its entity type or parent.
                                deletedEntityInfos.Add(new KeyValuePair<Guid, SqlBinary>(id, recordVersion));
                            }
                        }
                    }

                    foreach (IRefreshByParentAware refreshByParentAware in _parentRefreshMapper[parentType])
                    {
                        Type entityType = refreshByParentAware.GetEntityType();
                        // Registrants that report no entity type add nothing to typesToCheck.
                        if (entityType != null)
                        {
                            typesToCheck.Add(entityType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }

        /// <summary>
        /// Releases all resources used.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribing stops the factory event from calling this instance; the static
            // registries keep what was already registered.
            DACFactory.Instance.DACCreated -= OnDACCreated;
        }

        internal void RemoveOldDeletedEntities()
        {
            DACHelper.ExecuteStoredProcedure(
                   DataContext,
                   RemoveOldDeletedEntitiesStoredProcedureName,
                   (db, dbCommand) =>
                   {
                       DACHelper.AddCommandParameter(dbCommand, "@AgeInHoursThreshold", DbType.Int32, NumberOfHoursDeletedEntitiesShouldBeKept);
                   });
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reads every row of the current result set. A null ParentId becomes Guid.Empty, and each
        /// row becomes one Removed change that holds one id and an empty string.
        /// </summary>
        private static IList<ChangedEntity> CreateDeletedChangedEntities(TypedDataReader dataReader)
        {
            List<ChangedEntity> changedEntities = new List<ChangedEntity>();
            while (dataReader.Read())
            {
                var changedEntity = new SyncChangedEntity(dataReader.GetNullableGuid("ParentId") ?? Guid.Empty, new[] { dataReader.GetGuid("DeletedEntitiesId") }, String.Empty, ChangedStatus.Removed)
                {
                    DeletedEntityType = dataReader.GetEnum<DeletedEntityType>("EntityType")
                };

                changedEntities.Add(changedEntity);
            }

            return changedEntities;
        }

        /// <summary>
        /// Event handler for new DACs created.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void OnDACCreated(Object sender, DACCreatedEventArgs args)
        {
            // Each DAC that the factory builds while this instance is subscribed gets registered.
            Parse(args.NewDACInstance);
        }

        private void Parse(object dac)
        {
            IRefreshAware refreshAware = dac as IRefreshAware;
            // Registration is skipped when the SQL is empty or already appears anywhere in the
            // accumulated text, which also skips a statement found inside an earlier one. This
            // keeps a statement from running twice in the batch.
            if (refreshAware != null && !string.IsNullOrEmpty(refreshAware.GetRefreshSql()) &&
                !_refreshAwareSqls.ToString().Contains(refreshAware.GetRefreshSql()))
            {
                // AppendLine separates the statements, and the callback is added right after, so
                // its index matches the position of the statement's result set.
                _refreshAwareSqls.AppendLine(refreshAware.GetRefreshSql());
                _refreshMapper[_refreshAwareSqls].Add(refreshAware.CreateChangedEntities);
                 }

                     IRefreshByParentAware refreshByParentAware = dac as IRefreshByParentAware;
                     if (refreshByParentAware != null)
                     {
                         foreach (Type parentType in refreshByParentAware.GetParentTypeSqlStatements().Keys)
                         {
                             // Parent types are matched by simple Name, so types with the same
                             // name in different namespaces share one entry, keyed by the first
                             // one seen.
                             Type type = _parentRefreshMapper.Keys.FirstOrDefault(t => t.Name == parentType.Name);
                             if (type == null)
                             {
                                 var parentList = new List<IRefreshByParentAware>();
                                 parentList.Add(refreshByParentAware);
                                 _parentRefreshMapper.Add(parentType, parentList);
                             }
                             else if (_parentRefreshMapper[type].FirstOrDefault(rbpa => rbpa.GetType().Name == refreshByParentAware.GetType().Name) == null)
                             {
                                 _parentRefreshMapper[type].Add(refreshByParentAware);
                             }
                         }
                     }
                 }

        /// <summary>
        /// Gets the changes after the <see cref="lastUpdated"/>.
        /// </summary>
        /// <param name="lastUpdated"></param>
        /// <param name="sqls"></param>
        /// <param name="funcs"></param>
        /// <returns></returns>
        private List<ChangedEntity> GetChanges(SqlBinary lastUpdated, string parentIds, string sqls, IList<Func<TypedDataReader, IList<ChangedEntity>>> funcs)
        {
            List<ChangedEntity> result = new List<ChangedEntity>();
            // An empty batch returns an empty list without creating a command, for example when no
            // refresh-aware DAC has registered yet.
            if (String.IsNullOrEmpty(sqls))
            {
                return result;
            }

            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (var dbCommand = DACHelper.CreateCommand(db, sqls))
                {
                    // Both parameters are bound to every batch, whether or not its statements use
                    // them.
                    DACHelper.AddCommandParameter(dbCommand, "@lastUpdated", DbType.Binary, lastUpdated);
                    DACHelper.AddCommandParameter(dbCommand, "@parentIds", DbType.String, parentIds);

                    using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        int count = 0;
                        // The do/while hands the first result set to funcs[0] before calling
                        // NextResult. Example: two registrants produce two sets, handled by
                        // funcs[0] and then funcs[1].
                        do
                        {
                            result.AddRange(funcs[count](dataReader));
                            count++;
                        }
                        while (dataReader.NextResult());
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }

            return result;
        }
        #endregion Private Methods

        #region Properties
        /// <summary>
        /// Returns the Data Context.
        /// </summary>
        private IDataContext DataContext
        {
            get
            {
                // Every query uses the default context, so all instances reach the same database.
                return DataContextBuilder.DefaultContext;
            }
        }
        #endregion Properties
    }
}
