using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The key of the business object a result row shows: its unique id, its database id and its
    /// kind (the business object's name).
    /// </summary>
    public sealed partial class EntityKey
    {
        /// <summary>
        /// The key of a row whose object has no stored key values.
        /// </summary>
        public static readonly EntityKey NullValue = new EntityKey(Guid.Empty, 0, string.Empty);

        public EntityKey(Guid uniqueId, long id, string typeName)
        {
            UniqueId = uniqueId;
            Id = id;
            TypeName = typeName;
        }

        public Guid UniqueId { get; }

        /// <summary>The row's database id; 0 where the row has none.</summary>
        public long Id { get; }

        public string TypeName { get; }

        public override bool Equals(object obj)
        {
            return obj is EntityKey other && other.UniqueId == UniqueId && other.Id == Id && other.TypeName == TypeName;
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode() ^ Id.GetHashCode();
        }
    }

    /// <summary>
    /// The business property a result column shows, kept in the column's extended properties.
    /// </summary>
    public sealed class DataColumnPropertyInfo
    {
        public const string ExtendedPropertyKey = "LormeNix.DataColumnPropertyInfo";

        public DataColumnPropertyInfo(string columnName, BusinessPropertyMetadata property)
        {
            ColumnName = columnName;
            Property = property ?? throw new ArgumentNullException(nameof(property));
        }

        public string ColumnName { get; }

        public BusinessPropertyMetadata Property { get; }

        /// <summary>
        /// Attaches this information to a column.
        /// </summary>
        public void ApplyTo(DataColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            column.ExtendedProperties[ExtendedPropertyKey] = this;
        }

        /// <summary>
        /// The values a cell of the column may take in a row (the property's lookup values).
        /// </summary>
        public object GetLookupValues(DataRow row, DataColumn column)
        {
            return BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(Property);
        }

        /// <summary>
        /// Makes the key columns of a result table's root business object (its first key columns,
        /// the unique id where the table has it, else the database id) the table's primary key, so
        /// that its rows can be edited and saved one by one (the grid gadgets, part 144). False where
        /// the table has no such column or its values don't tell the rows apart.
        /// </summary>
        public static bool TryAddPrimaryKey(DataTable table)
        {
            if (table == null)
            {
                return false;
            }

            if (table.PrimaryKey.Length > 0)
            {
                return true;
            }

            var keyColumns = table.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith(MetadataParser.KeyColumnPrefix, StringComparison.Ordinal)).ToList();
            var firstKey = keyColumns.FirstOrDefault(c => c.ColumnName.EndsWith("_UniqueId", StringComparison.Ordinal) || c.ColumnName.EndsWith("_Id", StringComparison.Ordinal));
            if (firstKey == null)
            {
                return false;
            }

            string objectPrefix = firstKey.ColumnName.Substring(0, firstKey.ColumnName.LastIndexOf('_'));
            DataColumn keyColumn = table.Columns[objectPrefix + "_UniqueId"] ?? table.Columns[objectPrefix + "_Id"];
            try
            {
                table.PrimaryKey = new[] { keyColumn };
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is DataException)
            {
                // Null or repeated key values (a query joined to many rows of a child object).
                return false;
            }
        }

        /// <summary>
        /// The business property information of each column of a result table that has one, in
        /// column order (the management metadata API, part 153, describes the columns by it).
        /// </summary>
        public static IList<DataColumnPropertyInfo> GetPropertyInfos(DataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            return table.Columns.Cast<DataColumn>()
                .Select(DataTableUtilities.GetDataColumnPropertyInfo)
                .Where(info => info != null)
                .ToList();
        }
    }

    /// <summary>
    /// Reads the business properties and keys of the result tables of the query builder.
    /// </summary>
    public static partial class DataTableUtilities
    {
        /// <summary>
        /// Adds the functions to the master list of the functions that filter criteria may call.
        /// </summary>
        public static void RegisterCustomFunctions(IEnumerable<ICustomFunctionOperator> customFunctions)
        {
            CriteriaOperator.RegisterCustomFunctions(customFunctions);
        }

        public static DataColumnPropertyInfo GetDataColumnPropertyInfo(DataColumn column)
        {
            return column?.ExtendedProperties[DataColumnPropertyInfo.ExtendedPropertyKey] as DataColumnPropertyInfo;
        }

        public static BusinessPropertyMetadata GetPropertyMetadata(this DataColumn column)
        {
            return GetDataColumnPropertyInfo(column)?.Property;
        }

        /// <summary>
        /// The key of the row's root business object (the object of its first key columns).
        /// </summary>
        public static EntityKey GetEntityKey(this DataRow row)
        {
            return GetEntityKey(row, null);
        }

        /// <summary>
        /// The key of the business object whose property a column shows (the root object where no
        /// column is given): null where the row holds no key of that object, else
        /// <see cref="EntityKey.NullValue"/> where its key values are empty.
        /// </summary>
        public static EntityKey GetEntityKey(DataRow row, DataColumn column)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            var keyColumns = row.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith(MetadataParser.KeyColumnPrefix, StringComparison.Ordinal)).ToList();
            var property = GetPropertyMetadata(column);
            string objectName = property != null
                ? BusinessEntities.Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId)?.Name
                : keyColumns.Select(c => BusinessEntities.Metadata.GetBusinessObjectMetadata(GetPropertyMetadata(c)?.BusinessObjectMetadataId ?? Guid.Empty)?.Name).FirstOrDefault(n => n != null);
            if (objectName == null)
            {
                return null;
            }

            var uniqueIdColumn = row.Table.Columns[MetadataParser.KeyColumnPrefix + objectName + "_UniqueId"];
            var idColumn = row.Table.Columns[MetadataParser.KeyColumnPrefix + objectName + "_Id"];
            if (uniqueIdColumn == null && idColumn == null)
            {
                return null;
            }

            object uniqueId = uniqueIdColumn == null ? DBNull.Value : row[uniqueIdColumn];
            object id = idColumn == null ? DBNull.Value : row[idColumn];
            if (uniqueId == DBNull.Value && id == DBNull.Value)
            {
                return EntityKey.NullValue;
            }

            return new EntityKey(uniqueId == DBNull.Value ? Guid.Empty : (Guid)uniqueId, id == DBNull.Value ? 0 : Convert.ToInt64(id), objectName);
        }
    }

    /// <summary>
    /// The results a user selected in a search: the business object searched and the contexts
    /// picked, given or read from the keys of a result table.
    /// </summary>
    public interface ISelectedQueryResultsProvider
    {
        BusinessObjectMetadata DataSource { get; }

        IEnumerable<ContextEntity> SelectedQueryResultEntityIdInfo { get; }
    }

    public sealed class SelectedQueryResultsProvider : ISelectedQueryResultsProvider
    {
        private readonly List<ContextEntity> _entities;

        public SelectedQueryResultsProvider(BusinessObjectMetadata dataSource, IEnumerable<ContextEntity> entities)
        {
            DataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            _entities = (entities ?? Enumerable.Empty<ContextEntity>()).ToList();
        }

        public SelectedQueryResultsProvider(BusinessObjectMetadata dataSource, DataTable results)
            : this(dataSource, (results ?? throw new ArgumentNullException(nameof(results))).Rows.Cast<DataRow>()
                  .Select(DataTableUtilities.GetEntityKey)
                  .Where(key => key != null && key != EntityKey.NullValue && Enum.TryParse(key.TypeName, out CommonBusinessObjectType _))
                  .Select(key => new ContextEntity(key.UniqueId, key.Id, (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), key.TypeName))))
        {
        }

        public BusinessObjectMetadata DataSource { get; }

        public IEnumerable<ContextEntity> SelectedQueryResultEntityIdInfo => _entities;
    }

    /// <summary>
    /// The values a business property may take, where the metadata names a lookup for it: the
    /// active items of its selection list, or the stored values of the property it reads them
    /// from. A table with Id and Value columns, or null without a lookup.
    /// </summary>
    public sealed partial class BusinessPropertyLookupValuesProvider
    {
        public static BusinessPropertyLookupValuesProvider Instance { get; } = new BusinessPropertyLookupValuesProvider();

        public object GetBusinessPropertyValues(BusinessPropertyMetadata property)
        {
            if (property != null && TryGetCustomProvider(property, out var customProvider))
            {
                return customProvider.GetLookupValues(property);
            }

            if (property == null || !BusinessEntities.Metadata.Instance.TryGetLookup(property, out var lookup) || lookup == null)
            {
                return null;
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            if (lookup.ApplicationSelectionListCategoryType.HasValue)
            {
                foreach (var item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(lookup.ApplicationSelectionListCategoryType.Value, true))
                {
                    table.Rows.Add(item.Id, item.Value);
                }
            }
            else if (lookup.BusinessObjectId.HasValue && lookup.BusinessPropertyId.HasValue)
            {
                var businessObject = BusinessEntities.Metadata.GetBusinessObjectMetadata(lookup.BusinessObjectId.Value);
                var source = businessObject?.Properties.FirstOrDefault(p => p.Id == lookup.BusinessPropertyId.Value);
                if (source == null || businessObject.UniqueIdentifierProperty == null)
                {
                    return null;
                }

                string sql = "SELECT DISTINCT [" + businessObject.UniqueIdentifierProperty.FieldName + "] AS [Id], [" + source.FieldName + "] AS [Value] FROM "
                    + string.Join(".", businessObject.TableName.Split('.').Select(part => "[" + part.Trim('[', ']') + "]"));
                table = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearch(sql);
            }

            return table;
        }
    }

    /// <summary>
    /// The settings of the tracking point a dynamic tracking point property reads.
    /// </summary>
    public interface ITrackingPointDynamicDataProvider
    {
        TrackingPointDynamicData GetTrackingPointDynamicData(BusinessPropertyMetadata property);
    }

    public sealed class TrackingPointDynamicDataProvider : ITrackingPointDynamicDataProvider
    {
        public TrackingPointDynamicData GetTrackingPointDynamicData(BusinessPropertyMetadata property)
        {
            if (property == null || string.IsNullOrEmpty(property.DynamicId))
            {
                return null;
            }

            var businessObject = BusinessEntities.Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId);
            return businessObject == null
                ? null
                : MetadataHelper.GetDynamicData(businessObject).OfType<TrackingPointDynamicData>().FirstOrDefault(d => d.DynamicId == property.DynamicId);
        }
    }
}
