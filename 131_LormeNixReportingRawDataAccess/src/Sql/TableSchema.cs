using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data.Common;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
	/// <summary>
	/// TableSchema is an in-memory representation of a database table's schema.
	/// This is obtained by querying the underlying table
	/// </summary>
	internal class TableSchema
	{
		#region Private constants

		/// <summary>
		/// Column metadata comes from sys.columns; OBJECT_ID resolves the parameter as a possibly
		/// schema-qualified name and yields NULL for an unknown table, so the query returns no rows
		/// and the table ends up with zero columns rather than an error.
		/// </summary>
		private const string _getSchemaSql =
@"SELECT name AS Name,
                  TYPE_NAME(system_type_id) AS Type,
                  is_nullable AS IsNullable,
                  CAST((CASE default_object_id WHEN 0 THEN 0 ELSE 1 END) AS BIT) AS HasDefault,
                  max_length as MaxLength
         FROM [sys].[columns]
         WHERE object_id = OBJECT_ID(@p_TableId)";

		/// <summary>
		/// This select statement returns all the records for a column which is a primary key in another column, i.e.
		/// the values for the column (second parameter) can appear multiple times.  It is used, for example
		/// to find the children (LineItem) of each of a series of Header records.
		/// </summary>
		private const string _multiRecordExportSql = @"SELECT {0} FROM {1} WHERE [{2}] IN ({3})";

		/// <summary>
		/// This select statement returns a single record for a column which is a primary key in another column, i.e.
		/// the values for the column (second parameter) cannot appear multiple times.  It is used, for example
		/// to find the children (Layout) of a Header records.
		/// </summary>
		private const string _singleRecordExportSql = @"SELECT {0} FROM {1} WHERE [{2}] = {3}";

		/// <summary>
		/// This constant defines the name of the 'get primary key' meta-command against SQL.
		/// </summary>
		private const string _getPrimaryKeys = "sp_pkeys";

		/// <summary>
		/// This constant defines the name of the 'get foreign key' meta-command against SQL.
		/// </summary>
		private const string _getForeignKeys = "sp_fkeys";

		#endregion

		#region Private variables

		/// <summary>
		/// This member stores the identifier of this table.
		/// </summary>
		private SqlIdentifier _id;

		/// <summary>
		/// This array represents the set of columns which comprise this table
		/// </summary>
		private TableColumn[] _columns;

		/// <summary>
		/// This dictionary allows lookup of columns by name.  The values in the dictionary refer to the indices
		/// of columns in the _columns collection.
		/// </summary>
		private Dictionary<string, int> _columnsByName;

		/// <summary>
		/// This field represents all of the tables that could be deleted (cascadingly) if this table is deleted,
		/// i.e. all tables which have a foreign key which refers to this table.
		/// </summary>
		private HashSet<SqlIdentifier> _dependantTables;

		/// <summary>
		/// This field represents all of the keys relations which exist in this table.
		/// </summary>
		private List<TableRelation> _relations;

		/// <summary>
		/// This field represents a set of additional column associations defined by entries in the
		/// 'Association' table.
		/// </summary>
		private AssociationProfile[] _associations;

		/// <summary>
		/// This value stores the index of the column which makes up the primary key in this table, or the first
		/// such column if the key is a composite key.
		/// </summary>
		private int _primaryKeyIndex;

		/// <summary>
		/// This value is true if the table has a relationship to itself, i.e. contains a foreign key.
		/// </summary>
		private bool _isSelfReferential;

		/// <summary>
		/// This value is true if the table represents a 'top-level' object, i.e. one which cannot be
		/// a child of another table.
		/// </summary>
		private bool _isTopLevel;

		#endregion

		#region Public property implementations

		/// <summary>
		/// This property returns the unique identifier of this table, i.e. namespace and table name.
		/// </summary>
		public SqlIdentifier Id
		{
			get { return _id; }
		}

		/// <summary>
		/// This property returns an array representing the columns which comprise this
		/// table.
		/// </summary>
		public TableColumn[] Columns
		{
			get { return _columns; }
		}

		/// <summary>
		/// This property retunrs all of the dependant tables which make reference to this table
		/// </summary>
		public ISet<SqlIdentifier> DependantTables
		{
			get { return _dependantTables; }
		}

		/// <summary>
		/// This property returns all of the relations between this table and other tables in the schema.
		/// </summary>
		public IList<TableRelation> Relations
		{
			get { return _relations; }
		}

		/// <summary>
		/// This property returns the ordinal of the primary key column in this
		/// table, if it exists.
		/// </summary>
		public int PrimaryKeyIndex
		{
			get { return _primaryKeyIndex; }
		}

		/// <summary>
		/// This property returns the name of the primary key column in this table, 
		/// if one exists.
		/// </summary>
		public string PrimaryKeyName
		{
			get { return PrimaryKeyColumn.Name; }
		}

		/// <summary>
		/// This property returns a value indicating whether the table has one or more
		/// associations.
		/// </summary>
		public bool HasAssociations
		{
			get { return _associations != null && _associations.Length > 0; }
		}

		/// <summary>
		/// This property returns the columns defining the key of this table, if
		/// there is one
		/// </summary>
		public TableColumn PrimaryKeyColumn
		{
			get
			{
				// -1 is the sentinel set in the constructor and kept when no column was flagged as
				// a key, so any caller of PrimaryKeyName on a keyless table gets this exception.
				if (_primaryKeyIndex != -1)
				{
					return _columns[_primaryKeyIndex];
				}

				string errmsg = string.Format("Unable to find a required primary key in table '{0}'.", _id.Identifer);
				throw new Exception(errmsg);
			}
		}

		/// <summary>
		/// This property returns the collection of column associations which are relevant for this
		/// table.
		/// </summary>
		public IEnumerable<AssociationProfile> Associations
		{
			get { return _associations; }
		}

		/// <summary>
		/// This property returns a value representing whether the contents of the table mandate a
		/// self-referential dependency.
		/// </summary>
		public bool IsSelfReferential
		{
			get { return _isSelfReferential; }
			set { _isSelfReferential = value; }
		}

		/// <summary>
		/// This property retrieves a value representing whether the table is a 'top-level' object, 
		/// i.e. one which can serve as the start of any export chain.  Note that tables can become 
		/// 'top-level' after file translation.
		/// </summary>
		public bool IsTopLevel
		{
			get { return _isTopLevel; }
			set { _isTopLevel = value; }
		}

		#endregion

		#region Private helper methods

		/// <summary>
		/// Every public constructor chains here, so the lookup collections are never null and the
		/// key index starts at -1 before any columns are known.
		/// </summary>
		private TableSchema(SqlIdentifier id)
		{
			_id = id;
			_primaryKeyIndex = -1;
			_columnsByName = new Dictionary<string, int>();
			_dependantTables = new HashSet<SqlIdentifier>();
			_relations = new List<TableRelation>();

			// Determine whether the table is a top-level table, i.e. one which cannot have
			// parents.  Object schema tables are always top-level; otherwise the schema
			// helper decides.

			if (!SchemaHelper.IsObjectSchema(_id))
			{
				_isTopLevel = SchemaHelper.IsTopLevelTable(_id);
			}
			else
			{
				_isTopLevel = true;
			}

			// Check to see whether the table has any associated additional columns.

			if (AssociationHelper.HasAssociations(_id))
			{
				_associations = AssociationHelper.GetProfilesFromParent(_id).ToArray();
			}
		}

		#endregion

		#region Public constructors

		/// <summary>
		/// This constructor allows the schema for a named table to be queried from the underlying
		/// database.
		/// </summary>
		/// <param name="id">the table identifier</param>
		/// <param name="database">a reference to the database access layer</param>
		public TableSchema(SqlIdentifier id, DatabaseAccessor database)
			: this(id)
		{
			// Columns must be loaded and indexed by name before the primary key query, because
			// that query marks columns through the name lookup and silently ignores names it
			// cannot find.
			QueryTableSchema(database);
			InitialiseFromColumns();

			// Querying primary keys must occur before querying foreign keys, because the
			// latter will examine the underlying keys to determine relations.

			QueryPrimaryKey(database);
			// Only the first flagged column is recorded, so for a composite key PrimaryKeyIndex
			// names just one of its columns.
			InitialisePrimaryKey();

			QueryForeignKeys(database);
			QueryRelations(database);
		}

		/// <summary>
		/// This constructor allows anonymous table schema to be defined from a collection
		/// of column definitions.
		/// </summary>
		/// <param name="name">the main table name</param>
		/// <param name="columns">a collection of table column definitions</param>
		public TableSchema(string name, IList<TableColumn> columns)
			: this(SchemaHelper.MakeObjectSchema(name))
		{
			// The columns are copied into a new array, but the TableColumn objects are shared with
			// the caller, so InitialisePrimaryKey reads whatever IsPrimaryKey the caller already
			// set.
			_columns = new TableColumn[columns.Count];
			for (int i = 0; i < columns.Count; i++)
			{
				_columns[i] = columns[i];
			}

			// Two columns with the same Key make Dictionary.Add throw here.
			InitialiseFromColumns();
			InitialisePrimaryKey();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// This method checks whether a column exists in this table with the specified name, and returns the index of that
		/// column if it exists.  The method operates irrespective of case.
		/// </summary>
		/// <param name="name">the column to lookup</param>
		/// <param name="index">the column location in the collection</param>
		/// <returns>whether the column exists</returns>
		public bool TryGetColumnIndexFromName(string name, out int index)
		{
			// Lookup keys are upper-cased with the invariant culture, so this relies on
			// TableColumn.Key being stored in the same upper-case form; a null name throws.
			return _columnsByName.TryGetValue(name.ToUpperInvariant(), out index);
		}

		/// <summary>
		/// This method examines an XML element which has previously 
		/// been exported and extracts its value, first checking
		/// to see whether there is a translation to be applied to the
		/// exported data before converting it into a table column
		/// value.  If a translation has been applied, then the value
		/// is passed through the translator first.
		/// </summary>
		/// <param name="name">the column name</param>
		/// <param name="reader">the XML node data source</param>
		/// <param name="value">the resulting value</param>
		/// <param name="index">the corresponding column index</param>
		/// <returns>whether the column value was read and the element ordinal is valid</returns>
		public bool TryGetColumnValueAndIndexFromName(string name, XmlReader reader, out object value, out int index)
		{
			value = null;
			index = -1;
			bool exists = false;

			ColumnAlias alias;
			// The column is only found through an alias registered for this table, so a name with
			// no alias returns false even when a column of that name exists.
			if (SchemaHelper.TryGetAlias(_id, name, out alias) && TryGetColumnIndexFromName(alias.AliasColumnName, out index))
			{
				// A converter may reject the value and return false, while the plain formatter
				// path always reports success unless it throws.
				if (alias.ValueConverter != null)
				{
					exists = alias.ValueConverter.TryConvertXmlDataValue(reader, out value);
				}
				else
				{
					TableColumn tc = Columns[index];
					value = tc.Formatter.ReadFromXml(reader);
					exists = true;
				}
			}
			return exists;
		}

		/// <summary>
		/// This method looks for a column matching the specified name in the table, and 
		/// returns its column ID when found.  If the field does not exist, an exception is
		/// thrown.
		/// </summary>
		/// <param name="fieldName">the field name to lookup</param>
		/// <returns>the field ordinal</returns>
		public int LookupFieldByName(string fieldName)
		{
			int columnId;
			if (!TryGetColumnIndexFromName(fieldName, out columnId))
			{
				string exceptionMessage = string.Format("Unable to resolve find field '{0}' in table '{1}'.", fieldName, _id);
				throw new Exception(exceptionMessage);
			}

			return columnId;
		}

		/// <summary>
		/// Given a collection of field values, reads the values from the database reader according
		/// to the schema types of each respective field.
		/// </summary>
		/// <param name="reader">the database reader</param>
		/// <param name="fieldValues">the values to be read</param>
		public void ReadFields(IDataReader reader, object[] fieldValues)
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				TableColumn column = _columns[i];
				// Columns are matched by name rather than position, so the query may return them
				// in any order, but every schema column must be present or GetOrdinal throws.
				int fieldId = reader.GetOrdinal(column.Name);
				// fieldValues must have at least as many slots as there are columns; index i
				// follows the schema order, not the reader's.
				fieldValues[i] = column.Formatter.ReadFromQuery(reader, fieldId);
			}
		}

		#endregion

		#region Public helper methods

		/// <summary>
		/// sp_fkeys filtered on the primary-key side returns every foreign key that points at this
		/// table, one row per key column, so a composite key produces several relations sharing one
		/// constraint id.
		/// </summary>
		public static List<TableRelation> GetTableRelations(DatabaseAccessor database, SqlIdentifier id)
		{
			DbCommand cmd = database.CreateCommandFromSql(_getForeignKeys);
			cmd.CommandType = CommandType.StoredProcedure;
			database.AddInParameter(cmd, "@pktable_name", DbType.String, false, id.ObjectName);
			database.AddInParameter(cmd, "@pktable_owner", DbType.String, false, id.Namespace);

			List<TableRelation> relations = new List<TableRelation>();
			using (IDataReader reader = database.ExecuteReader(cmd))
			{
				int parentTableOrd = reader.GetOrdinal("PKTABLE_NAME");
				int parentOwnerOrd = reader.GetOrdinal("PKTABLE_OWNER");
				int keyNameOrd = reader.GetOrdinal("PKCOLUMN_NAME");
				int keyOwnerOrd = reader.GetOrdinal("FKTABLE_OWNER");
				int keyTableOrd = reader.GetOrdinal("FKTABLE_NAME");
				int foreignKeyOrd = reader.GetOrdinal("FKCOLUMN_NAME");
				int foreignKeyConstraintOrd = reader.GetOrdinal("FK_NAME");

				while (reader.Read())
				{
					string keyName = reader.GetString(keyNameOrd);
					string parentTable = reader.GetString(parentTableOrd);
					string parentOwner = reader.GetString(parentOwnerOrd);
					string foreignKey = reader.GetString(foreignKeyOrd);
					string keyTable = reader.GetString(keyTableOrd);
					string keyOwner = reader.GetString(keyOwnerOrd);
					string constraintName = reader.GetString(foreignKeyConstraintOrd);

					SqlIdentifier parentId = new SqlIdentifier(parentOwner, parentTable);
					SqlIdentifier keyId = new SqlIdentifier(keyOwner, keyTable);
					// The constraint id takes the owner of the referencing table, because the
					// foreign key constraint belongs to that table.
					SqlIdentifier constraintId = new SqlIdentifier(keyOwner, constraintName);

					relations.Add(new TableRelation(parentId, keyName, keyId, foreignKey, constraintId));
				}
				// The list is returned from inside the using block; the reader is still disposed
				// on the way out.
				return relations;
			}
		}

		/// <summary>
		/// Here sp_fkeys is filtered on the foreign-key side, so each row describes a table that
		/// this table refers to; the names are read from the PKTABLE columns accordingly.
		/// </summary>
		public static HashSet<SqlIdentifier> GetDependantTables(DatabaseAccessor database, SqlIdentifier id)
		{
			DbCommand cmd = database.CreateCommandFromSql(_getForeignKeys);
			cmd.CommandType = CommandType.StoredProcedure;
			database.AddInParameter(cmd, "@fktable_name", DbType.String, false, id.ObjectName);
			database.AddInParameter(cmd, "@fktable_owner", DbType.String, false, id.Namespace);

			HashSet<SqlIdentifier> dependentTables = new HashSet<SqlIdentifier>();
			using (IDataReader reader = database.ExecuteReader(cmd))
			{
				int fkTableOrd = reader.GetOrdinal("PKTABLE_NAME");
				int fkOwnerOrd = reader.GetOrdinal("PKTABLE_OWNER");

				while (reader.Read())
				{
					string fkTable = reader.GetString(fkTableOrd);
					string fkOwner = reader.GetString(fkOwnerOrd);

					// The HashSet collapses the several rows a multi-column key or repeated
					// reference would produce into one table identifier.
					dependentTables.Add(new SqlIdentifier(fkOwner, fkTable));
				}
			}
			return dependentTables;
		}

		#endregion

		#region Private helper methods

		/// <summary>
		/// This method initialises the dictionary of column names, used for case-insensitive
		/// lookup of fields.
		/// </summary>
		private void InitialiseFromColumns()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				TableColumn column = _columns[i];
				_columnsByName.Add(column.Key, i);
			}
		}

		/// <summary>
		/// This method initialises the primary key
		/// </summary>
		private void InitialisePrimaryKey()
		{
			for (int i = 0; i < _columns.Length; i++)
			{
				TableColumn column = _columns[i];
				if (column.IsPrimaryKey)
				{
					_primaryKeyIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// This method initialises the relations collection, by querying
		/// the database.
		/// </summary>
		/// <param name="database">the database instance</param>
		private void QueryRelations(DatabaseAccessor database)
		{
			foreach (TableRelation r in GetTableRelations(database, _id))
			{
				_relations.Add(r);

				// A relation whose parent and child are the same table marks a self-reference;
				// once set, the flag is never cleared here.
				if (r.ParentTableId.Equals(r.ChildTableId))
				{
					_isSelfReferential = true;
				}
			}
		}

		/// <summary>
		/// This method queries the database to determine all its dependency relations with
		/// other tables
		/// </summary>
		/// <param name="database">the database handle</param>
		private void QueryForeignKeys(DatabaseAccessor database)
		{
			HashSet<SqlIdentifier> dependents = GetDependantTables(database, _id);
			_dependantTables.UnionWith(dependents);
		}

		/// <summary>
		/// This method queries the database to determine all the primary keys
		/// available for this table.
		/// </summary>
		/// <param name="database">the database handle</param>
		private void QueryPrimaryKey(DatabaseAccessor database)
		{
			DbCommand cmd = database.CreateCommandFromSql(_getPrimaryKeys);
			cmd.CommandType = CommandType.StoredProcedure;
			database.AddInParameter(cmd, "@table_name", DbType.String, false, _id.ObjectName);
			database.AddInParameter(cmd, "@table_owner", DbType.String, false, _id.Namespace);

			using (IDataReader reader = database.ExecuteReader(cmd))
			{
				int columnNameOrd = reader.GetOrdinal("COLUMN_NAME");

				while (reader.Read())
				{
					string columnName = reader.GetString(columnNameOrd);

					int columnId;
					// Key column names are upper-cased to match the keys in _columnsByName; a name
					// that is not in the column list is skipped without error.
					if (_columnsByName.TryGetValue(columnName.ToUpperInvariant(), out columnId))
					{
						_columns[columnId].IsPrimaryKey = true;
					}
				}
			}
		}

		/// <summary>
		/// This method queries the data source and loads all the columns and column types
		/// into an appropriate structure.
		/// </summary>
		/// <param name="database">the database to query</param>
		private void QueryTableSchema(DatabaseAccessor database)
		{
			List<TableColumn> columns = new List<TableColumn>();

			DbCommand cmd = database.CreateCommandFromSql(_getSchemaSql);
			database.AddInParameter(cmd, "@p_TableId", DbType.String, false, _id.Identifer);
			using (IDataReader reader = database.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					string name = reader.GetString(0);
					string sqlType = reader.GetString(1);
					bool isNullable = reader.GetBoolean(2);
					bool hasDefault = reader.GetBoolean(3);
					// The INT16 read matches the smallint type of max_length; it widens to int
					// without loss.
					int maxLength = reader.GetInt16(4);
					TableColumn column = new TableColumn(name, sqlType, isNullable, hasDefault, maxLength);
					columns.Add(column);
				}
				// Assigned even when the query returned no rows, so _columns is an empty array
				// rather than null and later loops simply do nothing.
				_columns = columns.ToArray();
			}
		}

		#endregion

		/// <summary>
		/// This method returns a string representation of the table.
		/// </summary>
		/// <returns>the string representation of the table</returns>
		override public string ToString()
		{
			return _id.ToString();
		}
	}
}
