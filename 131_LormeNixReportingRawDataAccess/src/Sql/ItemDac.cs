/*
 * Base for data access over one table of items. It keeps the accessor, the table schema and a
 * profile, building a default profile from the table id when none is given.
 * RegisterExternalRelations scans table relations and records, per related table, which column of
 * this table holds the link to it. TryGetKeyField later reads that map, so subclasses know which
 * column to filter on when ids come from another table. The abstract members define reading ids,
 * export items and unique names, and inserting, updating, deleting and bulk-committing package
 * items.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal abstract class ItemDac
    {
        #region Members

        private DatabaseAccessor _database;
        private TableSchema _schema;
        private DacProfile _profile;
        /// <summary>
        /// Maps the id of a related table to the index of this table's column that holds the link
        /// to it; it holds at most one column per related table.
        /// </summary>
        private Dictionary<SqlIdentifier, int> _foreignKeyFieldsByTable;

        #endregion

        #region Properties and Accessors

        protected DatabaseAccessor Database
        {
            get
            {
                return _database;
            }
        }

        public SqlIdentifier Id
        {
            get
            {
                return _schema.Id;
            }
        }

        public TableSchema Schema
        {
            get
            {
                return _schema;
            }
        }

        public DacProfile Profile
        {
            get
            {
                return _profile;
            }
        }

        #endregion

        #region Constructor/Factory Method

        public ItemDac(DatabaseAccessor database, TableSchema schema, DacProfile profile)
        {
            _foreignKeyFieldsByTable = new Dictionary<SqlIdentifier, int>();

            _database = database;
            _schema = schema;
            if (profile == null)
            {
                _profile = new DacProfile(_schema.Id);
            }
            else
            {
                _profile = profile;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Relations in which neither side is this table leave keyFieldName null and are skipped.
        /// For each related table only the first qualifying relation is kept, and a field missing
        /// from the schema or equal to the primary key is ignored.
        /// </summary>
        public virtual void RegisterExternalRelations(IList<TableRelation> relations)
        {
            foreach (TableRelation relation in relations)
            {
                int fieldIndex;
                string keyFieldName = null;
                SqlIdentifier tableId = this.Schema.Id;
                bool parentTableMatches = (relation.ParentTableId == this.Schema.Id);
                bool childTableMatches = (relation.ChildTableId == this.Schema.Id);
                if (parentTableMatches && childTableMatches)
                {
                    // Self-referential relation: use the field that is not the primary key.
                    if (string.Compare(relation.ParentField, this.Schema.PrimaryKeyName, false) == 0)
                    {
                        // Since tableId keeps this table's own id, a self relation from Id to
                        // ParentId stores ParentId's index under this table's id.
                        keyFieldName = relation.ChildField;
                    }
                    else
                    {
                        keyFieldName = relation.ParentField;
                    }
                }
                else if (parentTableMatches)
                {
                    // There is an external relation with our table ID as
                    // ParentTableID, so we need to capture its value.
                    keyFieldName = relation.ParentField;
                    // Here this table is the parent, so the entry is keyed by the child table's
                    // id.
                    tableId = relation.ChildTableId;
                }
                else if (childTableMatches)
                {
                    // When this table is the child, its child field is the link and the entry is
                    // keyed by the parent table's id. For example, relation Order.Id to
                    // Line.OrderId registered on Line stores OrderId's index under Order.
                    keyFieldName = relation.ChildField;
                    tableId = relation.ParentTableId;
                }

                if (!string.IsNullOrWhiteSpace(keyFieldName) && !_foreignKeyFieldsByTable.ContainsKey(tableId) &&
                    this.Schema.TryGetColumnIndexFromName(keyFieldName, out fieldIndex) &&
                    fieldIndex != this.Schema.PrimaryKeyIndex)
                {
                    _foreignKeyFieldsByTable.Add(tableId, fieldIndex);
                }
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Decides which column of this table source ids are matched against. A ForeignKeyId source
        /// uses a registered link column when it comes from another table, or from this table if
        /// the schema is self-referential; it returns false when none was registered. Every other
        /// case uses the primary key and returns true.
        /// </summary>
        protected bool TryGetKeyField(ParameterSource foreignType, SqlIdentifier foreignTableId, out int keyFieldId)
        {
            if (foreignType == ParameterSource.ForeignKeyId)
            {
                if (foreignTableId != this.Schema.Id || this.Schema.IsSelfReferential)
                {
                    return _foreignKeyFieldsByTable.TryGetValue(foreignTableId, out keyFieldId);
                }
            }

            keyFieldId = this.Schema.PrimaryKeyIndex;
            return true;
        }

        public override string ToString()
        {
            return _schema.Id.Identifer;
        }
        #endregion

        /// <summary>
        /// The ids for a single source id.
        /// </summary>
        public IList<object> GetIds(ParameterSource sourceType, SqlIdentifier sourceTableId, object sourceId)
        {
            // Wraps the single id in a one-element array and delegates to the list overload, so
            // both share one query path.
            return GetIds(sourceType, sourceTableId, new[] { sourceId });
        }

        #region Abstract Methods

        public abstract IList<object> GetIds(ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds);
        public abstract IList<Tuple<object, object>> GetForeignIds(SqlIdentifier targetId, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds);
        public abstract IList<ExportItem> GetExportItems(Type itemRuntimeType, Type parentRuntimeType, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds);
        public abstract IDictionary<object, IList<string>> GetUniqueNamesById(IList<string> nameFields);
        public abstract void InsertItems(IList<PackageItem> items);
        public abstract void UpdateItems(IList<PackageItem> items);
        public abstract IList<PackageItem> GetItemsById(IList<object> ids);
        public abstract void DeleteById(IList<object> ids);
        public abstract void Clear();
        public abstract void CommitBulkChanges();

        #endregion
    }
}
