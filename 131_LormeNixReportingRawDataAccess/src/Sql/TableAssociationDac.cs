/*
 * Implements join-table access with SQL text and three named parameters reused across rows. Each
 * operation builds one command, adds its parameters once, then sets values and executes it once
 * per parent id or per parent and child pair. Reads fill a map from parent id to child ids. When
 * the profile is sequenced, inserts first look up the highest sequence per parent with
 * GetMaxSequences, so new links are numbered after existing ones. Column and table names from the
 * schema are placed into the SQL text, while ids travel as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal class TableAssociationDac : AssociationDac
    {
        #region Constants

        public const string ParentIdParameterName = "@p_ParentId";
        public const string ChildIdParameterName = "@p_ChildId";
        public const string SequenceParameterName = "@p_Sequence";

        #endregion

        #region Constructor/Factory Method

        public TableAssociationDac(DatabaseAccessor database, TableSchema schema, AssociationProfile profile)
            : base(database, schema, profile)
        {
        }

        #endregion

        #region Methods

        private Dictionary<object, int> GetMaxSequences(ICollection<object> parentIds)
        {
            Dictionary<object, int> sequences = new Dictionary<object, int>();
            if (parentIds.Count > 0)
            {
                TableColumn sequenceFieldColumn = this.AssociationSchema.Columns[this.SequenceFieldIndex];
                TableColumn parentIdFieldColumn = this.AssociationSchema.Columns[this.ParentIdFieldIndex];
                IValueFormatter parentIdFormatter = parentIdFieldColumn.Formatter;

                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("SELECT [{0}], MAX([{1}]) FROM {2} WHERE ", parentIdFieldColumn.Name, sequenceFieldColumn.Name, this.AssociationSchema.Id);
                builder.AppendFormat("([{0}] = {1})", parentIdFieldColumn.Name, ParentIdParameterName);
                builder.AppendFormat(" GROUP BY [{0}]", parentIdFieldColumn.Name);

                DbCommand command = this.Database.CreateCommandFromSql(builder.ToString());
                int parentIdParameterIndex = this.Database.AddInParameter(command, ParentIdParameterName, parentIdFieldColumn);

                foreach (object queriedParentId in parentIds)
                {
                    this.Database.SetParameterValue(command, parentIdParameterIndex, queriedParentId);
                    using (IDataReader reader = this.Database.ExecuteReader(command))
                    {
                        while (reader.Read())
                        {
                            // The key is the parent id as the formatter reads it back, so later
                            // lookups depend on it matching the ids the caller supplied.
                            object parentId = parentIdFormatter.ReadFromQuery(reader, 0);
                            int sequence = reader.GetInt32(1);

                            sequences[parentId] = sequence;
                        }
                    }
                }
            }

            return sequences;
        }

        /// <summary>
        /// Builds an INSERT using the parent, child and sequence parameters. Every other column
        /// that is writable, not nullable and without a default gets a server-generated value:
        /// NEWID() for id types and GETDATE() for date types. Any other such column cannot be
        /// filled, so it throws. When the profile is not sequenced, SequenceFieldIndex is -1 and
        /// matches no column.
        /// </summary>
        private string CreateInsertQuery()
        {
            List<string> fieldNames = new List<string>(this.AssociationSchema.Columns.Length);
            List<string> fieldValues = new List<string>(this.AssociationSchema.Columns.Length);

            for (int index = 0; index < this.AssociationSchema.Columns.Length; index++)
            {
                TableColumn column = this.AssociationSchema.Columns[index];
                if (index == this.ParentIdFieldIndex)
                {
                    fieldNames.Add(column.Name);
                    fieldValues.Add(ParentIdParameterName);
                }
                else if (index == this.ChildIdFieldIndex)
                {
                    fieldNames.Add(column.Name);
                    fieldValues.Add(ChildIdParameterName);
                }
                else if (index == this.SequenceFieldIndex)
                {
                    fieldNames.Add(column.Name);
                    fieldValues.Add(SequenceParameterName);
                }
                else if (SchemaHelper.AllowUpdateColumn(column) && !column.IsNullable && !column.HasDefaultValue)
                {
                    if (ValueFormatHelper.IsIdType(column.SqlDataType))
                    {                        
                        fieldNames.Add(column.Name);
                        fieldValues.Add("NEWID()");
                    }
                    else if (ValueFormatHelper.IsDateTimeType(column.SqlDataType))
                    {
                        fieldNames.Add(column.Name);
                        fieldValues.Add("GETDATE()");
                    }
                    else
                    {
                        throw new System.Exception(string.Format(Resources.TableAssociationDac_UnsupportedField, column.Name, column.SqlDataType, this.AssociationSchema.Id));
                    }
                }
            }            

            // For a table with ParentId, ChildId and a required id column Key, this gives an
            // INSERT listing ParentId, ChildId and Key against @p_ParentId, @p_ChildId and
            // NEWID().
            return string.Format("INSERT {0} ({1}) VALUES({2})", this.AssociationSchema.Id, SchemaHelper.JoinCommaSeparatedList(fieldNames), SchemaHelper.JoinCommaSeparatedList(fieldValues));            
        }

        /// <summary>
        /// A null or empty list reads every row of the table; otherwise the filtered query runs
        /// once per distinct, non-null parent id. With a sequence column, rows are ordered by it,
        /// so each parent's children come back in sequence order.
        /// </summary>
        public override MultiMap<object, object> GetByParentId(IList<object> parentIds)
        {
            TableColumn parentIdColumn = this.AssociationSchema.Columns[this.ParentIdFieldIndex];
            TableColumn childIdColumn = this.AssociationSchema.Columns[this.ChildIdFieldIndex];
            TableColumn sequenceColumn = null;

            StringBuilder builder = new StringBuilder();
            if (this.Profile.IsSequenced)
            {
                sequenceColumn = this.AssociationSchema.Columns[this.SequenceFieldIndex];
            }
            builder.AppendFormat("SELECT [{0}], [{1}] FROM {2}", parentIdColumn.Name, childIdColumn.Name, this.AssociationSchema.Id);

            bool filterByParent = parentIds != null && parentIds.Count > 0;
            if (filterByParent)
            {                
                builder.AppendFormat(" WHERE [{0}] = {1}", parentIdColumn.Name, ParentIdParameterName);
            }

            if (sequenceColumn != null)
            {
                builder.AppendFormat(" ORDER BY [{0}]", sequenceColumn.Name);
            }

            DbCommand command = this.Database.CreateCommandFromSql(builder.ToString());
            MultiMap<object, object> childIdsByParentId = new MultiMap<object, object>(true);

            if (filterByParent)
            {
                int parentIdParameterIndex = this.Database.AddInParameter(command, ParentIdParameterName, parentIdColumn);
                HashSet<object> queriedParentIds = new HashSet<object>();
                foreach (object queriedParentId in parentIds)
                {
                    // Skips null ids and repeats, so [7, null, 7, 9] runs the query twice, for 7
                    // and 9, and no parent's children are added twice.
                    if (queriedParentId == null || !queriedParentIds.Add(queriedParentId))
                    {
                        continue;
                    }

                    this.Database.SetParameterValue(command, parentIdParameterIndex, queriedParentId);
                    ReadAssociations(command, parentIdColumn, childIdColumn, childIdsByParentId);
                }
            }
            else
            {
                ReadAssociations(command, parentIdColumn, childIdColumn, childIdsByParentId);
            }

            return childIdsByParentId;
        }

        /// <summary>
        /// Reads the parent id from ordinal 0 and the child id from ordinal 1, matching the SELECT
        /// list, converts each through its column's formatter and appends the pair to the map. The
        /// reader is disposed before the command is reused.
        /// </summary>
        private void ReadAssociations(DbCommand command, TableColumn parentIdColumn, TableColumn childIdColumn, MultiMap<object, object> childIdsByParentId)
        {
            using (IDataReader reader = this.Database.ExecuteReader(command))
            {
                IValueFormatter parentIdFormatter = parentIdColumn.Formatter;
                IValueFormatter childIdFormatter = childIdColumn.Formatter;

                while (reader.Read())
                {
                    object parentId = parentIdFormatter.ReadFromQuery(reader, 0);
                    object childId = childIdFormatter.ReadFromQuery(reader, 1);

                    childIdsByParentId.Add(parentId, childId);                    
                }
            }
        }

        /// <summary>
        /// An empty map inserts nothing; otherwise one row is executed per child. With sequencing,
        /// children are numbered after the parent's current maximum in list order. If parent 7
        /// already has sequences up to 3, children A and B get 4 and 5, and a parent with no rows
        /// starts at 1.
        /// </summary>
        public override void Insert(MultiMap<object, object> childIdsByParentId)
        {
            if (childIdsByParentId.KeyCount < 1)
            {
                return;
            }

            bool isSequenced = this.Profile.IsSequenced;
            Dictionary<object, int> maxSequences = null;

            DbCommand command = this.Database.CreateCommandFromSql(this.CreateInsertQuery());
            TableColumn parentIdColumn = this.AssociationSchema.Columns[this.ParentIdFieldIndex];
            TableColumn childIdColumn = this.AssociationSchema.Columns[this.ChildIdFieldIndex];
            TableColumn sequenceColumn = null;

            int parentIdParameterIndex = this.Database.AddInParameter(command, TableAssociationDac.ParentIdParameterName, parentIdColumn);
            int childIdParameterIndex = this.Database.AddInParameter(command, TableAssociationDac.ChildIdParameterName, childIdColumn);

            int sequenceParameterIndex = -1;
            if (isSequenced)
            {
                maxSequences = this.GetMaxSequences(childIdsByParentId.Keys);
                sequenceColumn = this.AssociationSchema.Columns[this.SequenceFieldIndex];
                sequenceParameterIndex = this.Database.AddInParameter(command, TableAssociationDac.SequenceParameterName, sequenceColumn);
            }

            foreach (object parentId in childIdsByParentId.Keys)
            {
                IList<object> childIds = childIdsByParentId[parentId];
                if (childIds.Count > 0)
                {
                    int currentMaxSequence = 0;
                    // When not sequenced, maxSequences is null; the check on isSequenced comes
                    // first, so it is never read.
                    if (!isSequenced || !maxSequences.TryGetValue(parentId, out currentMaxSequence))
                    {
                        currentMaxSequence = 0;
                    }

                    for (int childIndex = 0; childIndex < childIds.Count; childIndex++)
                    {                        
                        this.Database.SetParameterValue(command, parentIdParameterIndex, parentId);
                        this.Database.SetParameterValue(command, childIdParameterIndex, childIds[childIndex]);
                        if (isSequenced)
                        {
                            this.Database.SetParameterValue(command, sequenceParameterIndex, currentMaxSequence + childIndex + 1);
                        }

                        this.Database.ExecuteNonQuery(command);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each listed parent and child pair with one parameterized DELETE per pair, and a
        /// parent with an empty child list deletes nothing. An empty map instead takes the path at
        /// the bottom and runs DELETE FROM the table with no WHERE clause, removing every row.
        /// </summary>
        public override void Delete(MultiMap<object, object> childIdsByParentId)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("DELETE FROM {0}", this.AssociationSchema.Id);

            if (childIdsByParentId.KeyCount > 0)
            {
                builder.Append(" WHERE ");

                TableColumn parentIdColumn = this.AssociationSchema.Columns[this.ParentIdFieldIndex];
                TableColumn childIdColumn = this.AssociationSchema.Columns[this.ChildIdFieldIndex];

                builder.AppendFormat("([{0}] = {1} AND [{2}] = {3})", parentIdColumn.Name, ParentIdParameterName, childIdColumn.Name, ChildIdParameterName);

                DbCommand deleteCommand = this.Database.CreateCommandFromSql(builder.ToString());
                int parentIdParameterIndex = this.Database.AddInParameter(deleteCommand, ParentIdParameterName, parentIdColumn);
                int childIdParameterIndex = this.Database.AddInParameter(deleteCommand, ChildIdParameterName, childIdColumn);

                foreach (object parentId in childIdsByParentId.Keys)
                {
                    IList<object> childIds = childIdsByParentId[parentId];

                    for (int index = 0; index < childIds.Count; index++)
                    {
                        this.Database.SetParameterValue(deleteCommand, parentIdParameterIndex, parentId);
                        this.Database.SetParameterValue(deleteCommand, childIdParameterIndex, childIds[index]);
                        this.Database.ExecuteNonQuery(deleteCommand);
                    }
                }

                // Returning here means the unfiltered delete below runs only for an empty map.
                return;
            }

            DbCommand command = this.Database.CreateCommandFromSql(builder.ToString());
            this.Database.ExecuteNonQuery(command);
        }

        #endregion
    }
}
