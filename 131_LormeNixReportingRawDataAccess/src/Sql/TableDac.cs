/*
 * Builds and runs SQL text against one table described by a schema, serving the base data-access
 * contract of reading key lists, parent links, display names, full rows and unique-name fields,
 * and of inserting, updating and deleting rows. Each query starts from the profile's export
 * constraints, which FormatFilter turns into a WHERE body and then narrows to a set of key values
 * found through a relationship to another table. Inserts and updates work out one shared column
 * set from all items, prepare a single parameterised command and run it once per item. Each write
 * runs at once, so the bulk commit step has nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// Data access class for working with tables
    /// </summary>
    class TableDac : ItemDac
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableDac"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="schema">The schema.</param>
        /// <param name="profile">The profile.</param>
        public TableDac(DatabaseAccessor database, TableSchema schema, DacProfile profile)
            : base(database, schema, profile)
        { }

        /// <summary>
        /// Creates the filter clause for the query.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="sourceTableId">The foreign key table id.</param>
        /// <param name="sourceIds">The foreign key ids.</param>
        /// <returns>The text of the filter clause</returns>
        private string FormatFilter(ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            // The result is a bare WHERE body with no "WHERE" keyword, and it is empty when there
            // are no export constraints and no ids; callers test for empty before appending it.
            var filter = new StringBuilder();
            foreach (var clause in this.Profile.ExportQueryConstraints)
            {
                // Each export constraint is wrapped in parentheses and joined with AND, so an OR
                // inside one clause cannot widen the others.
                if (filter.Length > 0)
                {
                    filter.Append(" AND ");
                }

                filter.AppendFormat("({0})", clause);
            }

            // A null or empty id list adds no key condition, so the filter then limits rows only
            // by the export constraints.
            if (sourceIds != null && sourceIds.Count > 0)
            {
                int filterField;
                // The ids are keys of another table, or of this one, so the local column holding
                // them is found from the relationship kind and the source table; a missing
                // relationship is an error, not an unfiltered query.
                if (!this.TryGetKeyField(sourceType, sourceTableId, out filterField))
                {
                    throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, sourceTableId.Identifer));
                }

                var column = this.Schema.Columns[filterField];
                var formatter = column.Formatter;
                // Duplicate ids are removed so the IN list repeats no value; the set uses the ids'
                // own equality.
                var distinctIds = new HashSet<object>(sourceIds);
                if (filter.Length > 0)
                {
                    filter.Append(" AND ");
                }

                // A single distinct value gives an equality test. Example with a formatter that
                // writes integers as they are: ids [5, 5] give "([ParentId] = 5)", while [5, 5, 7]
                // give "([ParentId] IN (5, 7))", the values in set order.
                if (distinctIds.Count == 1)
                {
                    // Taking sourceIds[0] matches the one distinct value, since every entry equals
                    // it.
                    filter.AppendFormat("([{0}] = {1})", column.Name, formatter.FormatForQuery(sourceIds[0]));
                }
                else
                {
                    filter.AppendFormat("([{0}] IN (", column.Name);
                    bool first = true;
                    foreach (var id in distinctIds)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            filter.Append(", ");
                        }

                        filter.Append(formatter.FormatForQuery(id));
                    }

                    filter.Append("))");
                }
            }


            return filter.ToString();
        }

        /// <summary>
        /// Calculates the update fields of the columns to update.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="isInsert">if set to <c>true</c> [is insert].</param>
        /// <returns>The list of column indices to update</returns>
        private int[] CalculateUpdateFields(IList<PackageItem> items, bool isInsert)
        {
            var result = new List<int>(this.Schema.Columns.Length);
            for (int i = 0; i < this.Schema.Columns.Length; i++)
            {
                // For updates the primary key is left out of the SET list because it identifies
                // the row in the WHERE clause; inserts keep it so a supplied key is written.
                if (isInsert || i != this.Schema.PrimaryKeyIndex)
                {
                    var column = this.Schema.Columns[i];
                    if (SchemaHelper.AllowUpdateColumn(column))
                    {
                        // A column is kept when at least one item has a non-null value for it;
                        // those items that hold null for a kept column still send null.
                        bool hasValue = false;
                        foreach (var item in items)
                        {
                            if (item.FieldValues[i] != null)
                            {
                                hasValue = true;
                                break;
                            }
                        }

                        // A column no item fills, that is neither nullable nor defaulted, would
                        // make the statement fail, so the error is raised before any SQL runs.
                        // Example: with the key at index 0, an update where column 1 has a value
                        // and nullable column 2 is null in all items yields [1].
                        if (!hasValue && !column.IsNullable && !column.HasDefaultValue)
                        {
                            throw new Exception(string.Format(Resources.TableDac_NullValueExport, column.Name, this.Schema.Id));
                        }

                        if (hasValue)
                        {
                            result.Add(i);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Adds the update paramters.
        /// </summary>
        /// <param name="updateCommand">The update command.</param>
        /// <param name="updateColumns">The update columns.</param>
        /// <returns>The column collection index for each update parameter</returns>
        private int[] AddUpdateParamters(DbCommand updateCommand, int[] updateColumns)
        {
            // The returned array runs parallel to updateColumns: entry i is the parameter handle
            // for column updateColumns[i], which ApplyParameterValues later relies on.
            var paramIds = new int[updateColumns.Length];
            for (int i = 0; i < updateColumns.Length; i++)
            {
                var fieldId = updateColumns[i];
                var column = this.Schema.Columns[fieldId];
                // The name "@p_" plus the column name must match the placeholders that InsertItems
                // and UpdateItems write into the SQL text.
                var paramName = "@p_" + column.Name;
                paramIds[i] = this.Database.AddInParameter(updateCommand, paramName, column);
            }
            return paramIds;
        }

        /// <summary>
        /// Applies the parameter values for a list of inserts/updates.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="fieldIds">The field ids.</param>
        /// <param name="paramIds">The param ids.</param>
        /// <param name="item">The item.</param>
        private void ApplyParameterValues(DbCommand command, int[] fieldIds, int[] paramIds, PackageItem item)
        {
            // fieldIds and paramIds must be the aligned arrays from CalculateUpdateFields and
            // AddUpdateParamters; values are set by handle, and the same command is reused for
            // every item.
            for (int i = 0; i < fieldIds.Length; i++)
            {
                var fieldId = fieldIds[i];
                var paramId = paramIds[i];

                var column = this.Schema.Columns[fieldId];
                var value = item.FieldValues[fieldId];
                var paramName = "@p_" + column.Name;
                this.Database.SetParameterValue(command, paramId, value);
            }
        }


        /// <summary>
        /// Gets the ids of the rows identified by various relationships
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="sourceTableId">The foreign key table id.</param>
        /// <param name="sourceIds">Source id values</param>
        /// <returns>List of Id values</returns>
        public override IList<object> GetIds(ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            // Build the SQL for query
            var result = new List<object>();
            // Selects only the primary key, so the reader below reads column 0.
            var sql = string.Format("SELECT [{0}] FROM {1}", this.Schema.PrimaryKeyName, this.Schema.Id.Identifer);
            var filter = this.FormatFilter(sourceType, sourceTableId, sourceIds);

            // Finish building SQL query and start query
            DbCommand query;
            // Without a filter the query returns every key in the table.
            if (string.IsNullOrWhiteSpace(filter))
            {
                query = this.Database.CreateCommandFromSql(sql);
            }
            else
            {
                query = this.Database.CreateCommandFromSql(sql + " WHERE " + filter);
            }

            // Walk results
            var idFormatter = this.Schema.PrimaryKeyColumn.Formatter;
            using (var reader = this.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var id = idFormatter.ReadFromQuery(reader, 0);
                    result.Add(id);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the foreign key ids for a collection of ids.
        /// </summary>
        /// <param name="targetId">The foreign key table id.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="sourceTableId">The source table id.</param>
        /// <param name="sourceIds">The source ids.</param>
        /// <returns>List of (id, foreign key id) pairs</returns>
        public override IList<Tuple<object, object>> GetForeignIds(SqlIdentifier targetId, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            var result = new List<Tuple<object, object>>();
            // Reading a table's own keys as foreign keys is refused unless the table refers to
            // itself.
            if (targetId == this.Schema.Id && !this.Schema.IsSelfReferential)
            {
                throw new ArgumentException("targetId");
            }

            // find index of target key
            int foreignKeyField;
            // The relationship to targetId is looked up as a foreign key whatever sourceType is,
            // because this column supplies the second value of each pair.
            if (!this.TryGetKeyField(ParameterSource.ForeignKeyId, targetId, out foreignKeyField))
            {
                throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, targetId));
            }

            var column = this.Schema.Columns[foreignKeyField];
            var foreignKeyFormatter = column.Formatter;

            // Build the SQL for query
            var sqlFormat = string.Format("SELECT [{0}], [{1}] FROM {2}", this.Schema.PrimaryKeyName, column.Name, this.Schema.Id.Identifer);
            var filter = this.FormatFilter(sourceType, sourceTableId, sourceIds);
            string sql = sqlFormat; 
            // Rows with a null foreign key carry no link, so a nullable key column gets an IS NOT
            // NULL test, added alone or ANDed before the filter; a non-nullable one needs none.
            if (string.IsNullOrEmpty(filter))
            {
                if (column.IsNullable)
                {
                    sql = string.Format("{0} WHERE [{1}] IS NOT NULL", sqlFormat, column.Name);
                }
            }
            else if (column.IsNullable)
            {
                sql = string.Format("{0} WHERE ([{1}] IS NOT NULL) AND {2}", sqlFormat, column.Name, filter);
            }
            else
            {
                sql = string.Format("{0} WHERE {1}", sqlFormat, filter);
            }

            // Finish building SQL query and start query
            var query = this.Database.CreateCommandFromSql(sql);

            // Walk results
            var idFormatter = this.Schema.PrimaryKeyColumn.Formatter;
            // Column 0 is this table's key and column 1 the foreign key, in the order of the
            // SELECT list.
            using (var reader = this.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var id = idFormatter.ReadFromQuery(reader, 0);
                    var foreignKeyId = foreignKeyFormatter.ReadFromQuery(reader, 1);
                    result.Add(new Tuple<object, object>(id, foreignKeyId));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the export items.
        /// </summary>
        /// <param name="itemRuntimeType">Type of the item runtime.</param>
        /// <param name="parentRuntimeType">Type of the parent runtime.</param>
        /// <param name="sourceType">Filter type</param>
        /// <param name="sourceTableId">The source table id.</param>
        /// <param name="sourceIds">The source ids.</param>
        /// <returns>The export items for each row</returns>
        public override IList<ExportItem> GetExportItems(Type itemRuntimeType, Type parentRuntimeType, ParameterSource sourceType, SqlIdentifier sourceTableId, IList<object> sourceIds)
        {
            // The display name comes from an SQL expression in the profile, which is placed into
            // the SELECT list as written, so a table without one cannot supply export items.
            if (string.IsNullOrWhiteSpace(this.Profile.DisplayNameExpression))
            {
                throw new NotSupportedException(string.Format(Resources.TableDac_DisplayNotSupported, this.Schema.Id));
            }

            var result = new List<ExportItem>();
            // The filter reads sourceIds as keys of the kind given by sourceType.
            var filter = this.FormatFilter(sourceType, sourceTableId, sourceIds);
            // parentIdField, parentColumn and parentFormatter are set together on each branch; a
            // null formatter later means no parent key is read.
            int parentIdField;
            TableColumn parentColumn;
            IValueFormatter parentFormatter;
            // With no source, or with the table's own keys as the source and no self-reference,
            // rows have no parent to report, so no third column is selected.
            if (sourceType == ParameterSource.None || (sourceTableId == this.Schema.Id && !this.Schema.IsSelfReferential))
            {
                // No parent relationship to read.
                parentIdField = -1;
                parentColumn = null;
                parentFormatter = null;
            }
            else if (this.TryGetKeyField(sourceType, sourceTableId, out parentIdField))
            {
                parentColumn = this.Schema.Columns[parentIdField];
                parentFormatter = parentColumn.Formatter;
            }
            else
            {
                throw new Exception(string.Format(Resources.TableDac_RelationshipNotFound, this.Schema.Id, sourceTableId));
            }

            var sqlBuilder = new StringBuilder();
            // The display expression is aliased and read as column 1, so it must give a string
            // value for GetString below.
            sqlBuilder.AppendFormat("SELECT [{0}], {1} AS ExportDisplayName", this.Schema.PrimaryKeyName, this.Profile.DisplayNameExpression);
            if (parentColumn != null)
            {
                // The parent key column, when present, is always the third column, matching the
                // ordinal 2 read below.
                sqlBuilder.AppendFormat(", [{0}]", parentColumn.Name);
            }

            sqlBuilder.AppendFormat(" FROM {0}", this.Schema.Id);
            if (!string.IsNullOrEmpty(filter))
            {
                sqlBuilder.Append(" WHERE ");
                sqlBuilder.Append(filter);
            }

            var query= this.Database.CreateCommandFromSql(sqlBuilder.ToString());
            var primaryKeyFormatter = this.Schema.PrimaryKeyColumn.Formatter;
            using (var reader = this.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var id = primaryKeyFormatter.ReadFromQuery(reader, 0);
                    var name = reader.GetString(1);

                    // Each item is keyed by the given runtime type plus its id, and its parent by
                    // the parent runtime type plus the parent key.
                    var itemKey = new ExportKey(itemRuntimeType, id);
                    var item = new ExportItem(itemKey, name, this.Profile);

                    if (parentFormatter != null)
                    {
                        var parentId = parentFormatter.ReadFromQuery(reader, 2);
                        item.ParentId = new ExportKey(parentRuntimeType, parentId);
                    }

                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the unique name string of a collection of items.
        /// </summary>
        /// <param name="nameFields">The name fields.</param>
        /// <returns>The item names identified by object Id.</returns>
        public override IDictionary<object, IList<string>> GetUniqueNamesById(IList<string> nameFields)
        {
            var result = new Dictionary<object, IList<string>>();
            // A null or empty field list returns an empty dictionary without querying.
            if (nameFields != null && nameFields.Count > 0)
            {
                var sqlBuilder = new StringBuilder();
                sqlBuilder.AppendFormat("SELECT [{0}]", this.Schema.PrimaryKeyName);
                foreach (var field in nameFields)
                {
                    int fieldId;
                    // Names are resolved through the schema so the SQL uses the schema's column
                    // name; a name not found is an error.
                    if (!this.Schema.TryGetColumnIndexFromName(field, out fieldId))
                    {
                        throw new Exception(string.Format(Resources.TableDac_MissingUniqueNameField, field, this.Schema.Id));
                    }

                    sqlBuilder.AppendFormat(", [{0}]", this.Schema.Columns[fieldId].Name);
                }

                // No filter is applied here, so every row of the table is read.
                sqlBuilder.AppendFormat(" FROM {0}", this.Schema.Id);
                var query = this.Database.CreateCommandFromSql(sqlBuilder.ToString());

                var idFormatter = this.Schema.PrimaryKeyColumn.Formatter;
                using (var reader = this.Database.ExecuteReader(query))
                {
                    while (reader.Read())
                    {
                        var id = idFormatter.ReadFromQuery(reader, 0);
                        var fields = new string[nameFields.Count];
                        // Reader column i holds name field i - 1, since column 0 is the key; the
                        // array keeps the order of nameFields.
                        for (var i = 1; i <= fields.Length; i++)
                        {
                            fields[i - 1] = reader.GetString(i);
                        }

                        // Assigning by index means a repeated id keeps the last row read rather
                        // than throwing.
                        result[id] = fields;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts each item with one prepared INSERT whose column list is the union computed
        /// across all items; an empty list does nothing.
        /// </summary>
        public override void InsertItems(IList<PackageItem> items)
        {
            if (items.Count > 0)
            {
                var updateFields = this.CalculateUpdateFields(items, true);
                var columnNames = new string[updateFields.Length];
                var paramNames = new string[updateFields.Length];
                for (int i = 0; i < updateFields.Length; i++)
                {
                    var column = this.Schema.Columns[updateFields[i]];
                    columnNames[i] = string.Format("[{0}]", column.Name);
                    paramNames[i] = string.Format("@p_{0}", column.Name);
                }

                // Column and parameter names come from the same column in the same order, so the
                // VALUES list lines up with the column list.
                var query = string.Format("INSERT {0} ({1}) VALUES({2})",
                    this.Schema.Id.Identifer,
                    SchemaHelper.JoinCommaSeparatedList(columnNames),
                    SchemaHelper.JoinCommaSeparatedList(paramNames));

                var insert = this.Database.CreateCommandFromSql(query);
                var paramIds = this.AddUpdateParamters(insert, updateFields);

                // Parameter values are replaced and the command run once per item, so there is one
                // round trip for each row.
                foreach (var item in items)
                {
                    this.ApplyParameterValues(insert, updateFields, paramIds, item);
                    this.Database.ExecuteNonQuery(insert);
                }
            }
        }

        /// <summary>
        /// Updates each item by primary key with one prepared UPDATE over the shared column set; an
        /// empty list does nothing.
        /// </summary>
        public override void UpdateItems(IList<PackageItem> items)
        {
            if (items.Count > 0)
            {
                var updateFields = this.CalculateUpdateFields(items, false);
                var columnNames = new string[updateFields.Length];
                var idFormatter = this.Schema.PrimaryKeyColumn.Formatter;
                for (int i = 0; i < updateFields.Length; i++)
                {
                    var fieldId = updateFields[i];
                    var column = this.Schema.Columns[fieldId];
                    // Each SET entry names the column and its parameter with the same "@p_" prefix
                    // that AddUpdateParamters uses.
                    columnNames[i] = string.Format("[{0}] = @p_{0}", column.Name);
                }

                var paramIdName = "@p_" + this.Schema.PrimaryKeyName;
                var query = string.Format("UPDATE {0} SET {1} WHERE [{2}] = {3}", this.Schema.Id, SchemaHelper.JoinCommaSeparatedList(columnNames), this.Schema.PrimaryKeyName, paramIdName);
                var update = this.Database.CreateCommandFromSql(query);
                var paramIds = this.AddUpdateParamters(update, updateFields);
                // The key parameter is added after the field parameters and is set from item.Key,
                // not from the key field value, because CalculateUpdateFields left the key out.
                var idParamId = this.Database.AddInParameter(update, paramIdName, this.Schema.PrimaryKeyColumn);

                foreach (var item in items)
                {
                    this.ApplyParameterValues(update, updateFields, paramIds, item);
                    this.Database.SetParameterValue(update, idParamId, item.Key);
                    this.Database.ExecuteNonQuery(update);
                }
            }
        }

        /// <summary>
        /// Reads whole rows for the given primary keys into schema-shaped entities; an empty id
        /// list leaves only the export constraints in the filter, so every row passing them is
        /// read.
        /// </summary>
        public override IList<PackageItem> GetItemsById(IList<object> ids)
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.Append("SELECT ");
            // Every schema column is selected in schema order, so reader ordinal i maps to
            // FieldValues[i] below.
            for (int i = 0; i < this.Schema.Columns.Length; i++)
            {
                if (i > 0)
                {
                    sqlBuilder.Append(", ");
                }

                sqlBuilder.AppendFormat("[{0}]", this.Schema.Columns[i].Name);
            }

            sqlBuilder.AppendFormat(" FROM {0}", this.Schema.Id);
            // The table's own keys are the source, so the filter column is the primary key.
            var filter = this.FormatFilter( ParameterSource.PrimaryKeyId, this.Schema.Id, ids);
            if (!string.IsNullOrEmpty(filter))
            {
                sqlBuilder.AppendFormat(" WHERE {0}", filter);
            }

            var sql = sqlBuilder.ToString();
            var query = this.Database.CreateCommandFromSql(sql);
            var items = new List<PackageItem>(ids.Count);
            using (var reader = this.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    var item = new PackageEntity(this.Schema);
                    for (int i = 0; i < this.Schema.Columns.Length; i++)
                    {
                        var formatter = this.Schema.Columns[i].Formatter;
                        // Each value is read through its column's formatter so the stored form
                        // matches what the write methods send back.
                        item.FieldValues[i] = formatter.ReadFromQuery(reader, i);
                    }

                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Deletes rows by primary key within both the export and the deletion constraints.
        /// </summary>
        public override void DeleteById(IList<object> ids)
        {
            // Returning early keeps a DELETE from running without a key condition.
            if (ids.Count < 1)
            {
                return;
            }

            var filter = this.FormatFilter(ParameterSource.PrimaryKeyId, this.Schema.Id, ids);

            var sqlBuilder = new StringBuilder();
            sqlBuilder.AppendFormat("DELETE FROM {0} WHERE {1}", this.Schema.Id, filter);
            // Deletion constraints are ANDed in parentheses after the key filter, so rows outside
            // them are kept even when their key is listed.
            if (this.Profile.HasDeletionConstraints)
            {
                sqlBuilder.AppendFormat(" AND ({0})", SchemaHelper.GenerateConstraintFilterClause(this.Profile.DeletionConstraints));
            }

            var sql = sqlBuilder.ToString();
            var delete = this.Database.CreateCommandFromSql(sql);
            this.Database.ExecuteNonQuery(delete);
        }

        /// <summary>
        /// Deletes every row of the table, or only rows matching the deletion constraints when the
        /// profile has any; export constraints are not applied here.
        /// </summary>
        public override void Clear()
        {
            var sqlBuilder = new StringBuilder();
            sqlBuilder.AppendFormat("DELETE FROM {0}", this.Schema.Id);
            if (this.Profile.HasDeletionConstraints)
            {
                sqlBuilder.AppendFormat(" WHERE {0}", SchemaHelper.GenerateConstraintFilterClause(this.Profile.DeletionConstraints));
            }

            var sql = sqlBuilder.ToString();
            var delete = this.Database.CreateCommandFromSql(sql);
            this.Database.ExecuteNonQuery(delete);
        }

        /// <summary>
        /// Each insert, update and delete above runs as soon as it is called, so nothing is held
        /// back to commit.
        /// </summary>
        public override void CommitBulkChanges()
        {
        }
    }
}
