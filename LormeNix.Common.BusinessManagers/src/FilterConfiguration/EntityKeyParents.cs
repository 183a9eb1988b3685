using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    public sealed partial class EntityKey
    {
        private readonly Guid? _businessObjectMetadataId;

        /// <summary>
        /// The key of a business object given with the id of its business object metadata (the
        /// tract screens build the keys of the transactions and structures they look up).
        /// </summary>
        public EntityKey(Guid businessObjectMetadataId, long id, Guid uniqueId, string typeName)
            : this(uniqueId, id, typeName)
        {
            _businessObjectMetadataId = businessObjectMetadataId;
        }

        /// <summary>
        /// The id of the key's business object metadata: the one given, else that of the business
        /// object its type name names; Guid.Empty where no business object has that name.
        /// </summary>
        public Guid BusinessObjectMetadataId
        {
            get { return _businessObjectMetadataId ?? DataTableUtilities.GetBusinessObjectMetadataId(TypeName); }
        }

        /// <summary>
        /// The key of the object of that kind that holds this one (its project, its order
        /// transaction...); <see cref="NullValue"/> where it can't be resolved.
        /// </summary>
        public EntityKey GetParentEntityKey(CommonBusinessObjectType parentType)
        {
            return DataTableUtilities.GetParentEntityKey(this, parentType);
        }
    }

    public static partial class DataTableUtilities
    {
        /// <summary>
        /// The id of the business object metadata of that name; Guid.Empty where none has it.
        /// </summary>
        public static Guid GetBusinessObjectMetadataId(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return Guid.Empty;
            }

            var businessObject = BusinessEntities.Metadata.Instance.Entities.OfType<BusinessObjectMetadata>()
                .FirstOrDefault(b => string.Equals(b.Name, typeName, StringComparison.Ordinal) || string.Equals(b.TypeName, typeName, StringComparison.Ordinal));
            return businessObject?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// The key of the object of the parent kind that holds the keyed object: the relations of
        /// the business object metadata are followed from the key's object up to the parent's, one
        /// query a step (the row of the child joined to the row of its parent by the relation's
        /// foreign property). The key itself where it is of the parent's kind;
        /// <see cref="EntityKey.NullValue"/> where no relation leads there or no row is found.
        /// </summary>
        public static EntityKey GetParentEntityKey(EntityKey key, CommonBusinessObjectType parentType)
        {
            if (key == null || key == EntityKey.NullValue)
            {
                return EntityKey.NullValue;
            }

            var parent = BusinessEntities.Metadata.GetBusinessObjectMetadata(parentType);
            var child = BusinessEntities.Metadata.GetBusinessObjectMetadata(key.BusinessObjectMetadataId);
            if (child == null)
            {
                return EntityKey.NullValue;
            }

            if (child.Id == parent.Id)
            {
                return key;
            }

            var path = FindRelationPath(child, parent);
            if (path == null)
            {
                return EntityKey.NullValue;
            }

            var current = key;
            var currentObject = child;
            foreach (var step in path)
            {
                current = ReadParentKey(currentObject, step.Item1, step.Item2, current.Id);
                if (current == null)
                {
                    return EntityKey.NullValue;
                }

                currentObject = step.Item2;
            }

            return current;
        }

        /// <summary>
        /// The shortest chain of relations from one business object up to another (breadth
        /// first): each step is the relation and the object it leads to.
        /// </summary>
        private static List<Tuple<BusinessRelationMetadata, BusinessObjectMetadata>> FindRelationPath(BusinessObjectMetadata from, BusinessObjectMetadata to)
        {
            var previous = new Dictionary<Guid, Tuple<BusinessObjectMetadata, BusinessRelationMetadata, BusinessObjectMetadata>>();
            var queue = new Queue<BusinessObjectMetadata>();
            queue.Enqueue(from);
            var seen = new HashSet<Guid> { from.Id };
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current.Id == to.Id)
                {
                    var path = new List<Tuple<BusinessRelationMetadata, BusinessObjectMetadata>>();
                    for (var id = current.Id; previous.ContainsKey(id); id = previous[id].Item1.Id)
                    {
                        path.Insert(0, Tuple.Create(previous[id].Item2, previous[id].Item3));
                    }

                    return path;
                }

                foreach (var relation in current.Relations ?? Enumerable.Empty<BusinessRelationMetadata>())
                {
                    var next = relation.BusinessObject;
                    if (next != null && relation.ForeignProperty != null && seen.Add(next.Id))
                    {
                        previous[next.Id] = Tuple.Create(current, relation, next);
                        queue.Enqueue(next);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the key of the parent row of a child row. The relation's foreign property is a
        /// column of the child that holds the parent's primary key, or a column of the parent that
        /// holds the child's.
        /// </summary>
        private static EntityKey ReadParentKey(BusinessObjectMetadata child, BusinessRelationMetadata relation, BusinessObjectMetadata parent, long childId)
        {
            if (child.PrimaryKeyProperty == null || parent.PrimaryKeyProperty == null)
            {
                return null;
            }

            var foreign = relation.ForeignProperty;
            string join = foreign.BusinessObjectMetadataId == parent.Id
                ? "p." + Bracket(foreign.FieldName) + " = c." + Bracket(child.PrimaryKeyProperty.FieldName)
                : "c." + Bracket(foreign.FieldName) + " = p." + Bracket(parent.PrimaryKeyProperty.FieldName);
            string uniqueId = parent.UniqueIdentifierProperty == null ? "NULL" : "p." + Bracket(parent.UniqueIdentifierProperty.FieldName);
            string sql = "SELECT TOP 1 p." + Bracket(parent.PrimaryKeyProperty.FieldName) + " AS [Id], " + uniqueId + " AS [UniqueId] FROM "
                + Table(child.TableName) + " c INNER JOIN " + Table(parent.TableName) + " p ON " + join
                + " WHERE c." + Bracket(child.PrimaryKeyProperty.FieldName) + " = @ChildId";
            var parameters = new List<DbParameter> { new SqlParameter("@ChildId", SqlDbType.BigInt) { Value = childId } };

            var table = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearch(sql, parameters);
            if (table == null || table.Rows.Count == 0)
            {
                return null;
            }

            var row = table.Rows[0];
            return new EntityKey(parent.Id, Convert.ToInt64(row["Id"]), row["UniqueId"] == DBNull.Value ? Guid.Empty : (Guid)row["UniqueId"], parent.Name);
        }

        private static string Bracket(string name)
        {
            return "[" + name.Trim('[', ']') + "]";
        }

        private static string Table(string tableName)
        {
            return string.Join(".", tableName.Split('.').Select(Bracket));
        }
    }
}
