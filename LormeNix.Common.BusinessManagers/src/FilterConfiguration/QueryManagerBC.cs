using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The query manager as the Unity container hands it to the query builder.
    /// </summary>
    public interface IQueryManagerBC
    {
        // What the management integration's production searches (part 153) call.
        Query Get(Guid id = default(Guid), long? databaseId = null);

        void RefreshQuery(Query query, IAdminSyncManager syncManager);

        DataTable ExecuteSearchAndProcessResults(string sqlStatement, ParseXmlOutParameters parameters);
    }

    /// <summary>
    /// The manager controller of saved queries (quick searches): their names, uniqueness, the
    /// execution of a parsed search and the default columns of a search.
    /// </summary>
    public partial class QueryManagerBC : RootEntityManagerBC<Query, QueryManagerBC>, IQueryManagerBC
    {
        protected override bool Realize(Query entity)
        {
            return true;
        }

        private QueryDAC QueryDAC => (QueryDAC)DAC;

        /// <summary>
        /// The ids and names of the searches the user may run (his own and the public ones).
        /// </summary>
        public IList<QueryHelper> GetAllSearchQueryIdsAndNames(Guid userId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<QueryHelper>, Query>(QueryBC.CustomFunction.GetAllSearchQueryIdsAndNames, userId);
        }

        /// <summary>
        /// The ids and names of the user's searches on one business object.
        /// </summary>
        public IList<QueryHelper> GetSearchQueryIdsAndNamesByBusinessObjectMetadataId(Guid businessObjectMetadataId, Guid userId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<QueryHelper>, Query>(QueryBC.CustomFunction.GetSearchQueryIdsAndNamesByBusinessObjectMetadataId, businessObjectMetadataId, userId);
        }

        public bool IsQueryNameUnique(Query query)
        {
            if (query == null)
            {
                throw new ArgumentNullException(nameof(query));
            }

            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, Query>(QueryBC.CustomFunction.IsQueryNameUnique, query);
        }

        /// <summary>
        /// A business object property's value as read from the database, in the property's data
        /// type where its metadata gives one (an enumeration by its value); a database null is none.
        /// </summary>
        public object ConvertMetadataValue(Guid businessObjectMetadataId, Guid propertyMetadataId, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            var property = MetadataHelper.GetBusinessPropertyMetadata(propertyMetadataId);
            var dataType = property == null ? null : Nullable.GetUnderlyingType(property.DataType ?? typeof(object)) ?? property.DataType;
            if (dataType == null || dataType.IsInstanceOfType(value))
            {
                return value;
            }

            return dataType.IsEnum ? Enum.ToObject(dataType, value) : value is IConvertible ? Convert.ChangeType(value, dataType) : value;
        }

        /// <summary>
        /// Runs an SQL statement of the query builder and returns its first result set.
        /// </summary>
        public DataTable ExecuteSearch(string sqlStatement)
        {
            if (string.IsNullOrWhiteSpace(sqlStatement))
            {
                throw new ArgumentNullException(nameof(sqlStatement));
            }

            return (DataTable)TransactionManager.DefaultInstance.ExecuteCustomFunction(QueryBC.CustomFunction.ExecuteSearch, typeof(Query), sqlStatement);
        }

        /// <summary>
        /// Runs an SQL statement of the query builder with the values of its parameters and
        /// returns its first result set.
        /// </summary>
        public DataTable ExecuteSearch(string sqlStatement, IEnumerable<DbParameter> sqlParameters)
        {
            if (string.IsNullOrWhiteSpace(sqlStatement))
            {
                throw new ArgumentNullException(nameof(sqlStatement));
            }

            return (DataTable)TransactionManager.DefaultInstance.ExecuteCustomFunction(QueryBC.CustomFunction.ExecuteSearchWithParameters, typeof(Query),
                sqlStatement, (sqlParameters ?? Enumerable.Empty<DbParameter>()).ToList());
        }

        /// <summary>
        /// Runs a statement that <see cref="MetadataParser.ParseXML"/> made, with the values of
        /// its filters as the parameters it names, and gives each result column the business
        /// property it shows.
        /// </summary>
        public DataTable ExecuteSearchAndProcessResults(string sqlStatement, ParseXmlOutParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            return MetadataParser.ProcessResults(ExecuteSearch(sqlStatement, parameters.SqlParameters), parameters);
        }

        /// <summary>
        /// The employees that hold a skill (rows with an EmployeesId column).
        /// </summary>
        public DataTable GetEmployeesBySkillType(Guid skillTypeId)
        {
            return QueryDAC.GetEmployeesBySkillType(skillTypeId);
        }

        /// <summary>
        /// How many users use a query at each refresh rate: its gadget users for a public query,
        /// its navigational filter users for a personal one.
        /// </summary>
        public IList<(RefreshRate refreshRate, int usageCount)> GetRefreshRatesAndUserCountsByQueryId(Guid queryId, bool isPersonalFilter)
        {
            return QueryDAC.GetRefreshRatesAndUserCountsByQueryId(queryId, !isPersonalFilter);
        }

        /// <summary>
        /// Reloads a cached query from the database through the sync manager; a null query is
        /// left alone.
        /// </summary>
        public void RefreshQuery(Query query, IAdminSyncManager syncManager)
        {
            if (query == null)
            {
                return;
            }

            if (syncManager == null)
            {
                throw new ArgumentNullException(nameof(syncManager));
            }

            syncManager.AdminRefreshEntityEx(query, null);
        }

        /// <summary>
        /// Puts the default columns of a search on a business object into the packet: its
        /// displayed properties.
        /// </summary>
        public static void CreateDefaultQueryProperties(QueryPacket queryPacket, BusinessObjectMetadata businessObject)
        {
            AddDefaultProperties(queryPacket, businessObject, MetadataHelper.DisplayedProperties(businessObject, null).Where(p => !p.Hide));
        }

        /// <summary>
        /// The columns of the available results of a multi-context search: the context's key and
        /// its displayed properties.
        /// </summary>
        public static void CreateDefaultMultiContextSearchQueryProperties(QueryPacket queryPacket, BusinessObjectMetadata businessObject)
        {
            AddDefaultProperties(queryPacket, businessObject, KeyProperties(businessObject).Concat(MetadataHelper.DisplayedProperties(businessObject, null).Where(p => !p.Hide)));
        }

        /// <summary>
        /// The columns of the selected results of a multi-context search: the context's key and
        /// the first displayed property, its name.
        /// </summary>
        public static void CreateDefaultMultiContextSearchSelectedItemQueryProperties(QueryPacket queryPacket, BusinessObjectMetadata businessObject)
        {
            AddDefaultProperties(queryPacket, businessObject, KeyProperties(businessObject).Concat(MetadataHelper.DisplayedProperties(businessObject, null).Where(p => !p.Hide).Take(1)));
        }

        private static IEnumerable<BusinessPropertyMetadata> KeyProperties(BusinessObjectMetadata businessObject)
        {
            return new[] { businessObject.UniqueIdentifierProperty, businessObject.PrimaryKeyProperty }.Where(p => p != null).Distinct();
        }

        private static void AddDefaultProperties(QueryPacket queryPacket, BusinessObjectMetadata businessObject, IEnumerable<BusinessPropertyMetadata> properties)
        {
            if (queryPacket == null)
            {
                throw new ArgumentNullException(nameof(queryPacket));
            }

            if (businessObject == null)
            {
                throw new ArgumentNullException(nameof(businessObject));
            }

            foreach (var property in properties.Distinct())
            {
                if (queryPacket.QueryProperties.Any(qp => property.IsSame(qp.BusinessProperty)))
                {
                    continue;
                }

                queryPacket.QueryProperties.Add(new QueryProperty(property, true));
            }
        }

        /// <summary>
        /// <see cref="ExecuteSearchAndProcessResults(string, ParseXmlOutParameters)"/> in the data
        /// context given (the management metadata API, part 153, runs its searches in its own).
        /// </summary>
        public static DataTable ExecuteSearchAndProcessResults(string sqlStatement, ParseXmlOutParameters parameters, LormeNix.Infrastructure.Entity.IDataContext dataContext)
        {
            if (string.IsNullOrWhiteSpace(sqlStatement))
            {
                throw new ArgumentNullException(nameof(sqlStatement));
            }
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            var transactionManager = dataContext == null ? TransactionManager.DefaultInstance : new TransactionManager(dataContext);
            var table = (DataTable)transactionManager.ExecuteCustomFunction(QueryBC.CustomFunction.ExecuteSearchWithParameters, typeof(Query),
                sqlStatement, (parameters.SqlParameters ?? Enumerable.Empty<DbParameter>()).ToList());
            return MetadataParser.ProcessResults(table, parameters);
        }
    }
}
