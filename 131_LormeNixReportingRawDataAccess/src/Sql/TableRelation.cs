namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// Captures the relationship between 2 tables: Parent/child
    /// </summary>
    class TableRelation
    {
        /// <summary>
        /// Parent and child are kept as table id plus column name; the constraint id is set only by
        /// the five-argument constructor.
        /// </summary>
        private SqlIdentifier _parentTableId;
        private string _parentField;
        private SqlIdentifier _childTableId;
        private string _childField;
        /// <summary>
        /// Nullable because only the five-argument constructor supplies a value; the other leaves
        /// it null.
        /// </summary>
        private SqlIdentifier? _foreignKeyId;

        /// <summary>
        /// Gets the parent table id.
        /// </summary>
        /// <value>The parent table id.</value>
        public SqlIdentifier ParentTableId
        {
            get { return this._parentTableId; }
        }

        /// <summary>
        /// Gets the parent field.
        /// </summary>
        /// <value>The parent field.</value>
        public string ParentField
        {
            get { return this._parentField; }
        }

        /// <summary>
        /// Gets the child table id.
        /// </summary>
        /// <value>The child table id.</value>
        public SqlIdentifier ChildTableId
        {
            get { return this._childTableId; }
        }

        /// <summary>
        /// Gets the child field.
        /// </summary>
        /// <value>The child field.</value>
        public string ChildField
        {
            get { return this._childField; }
        }

        /// <summary>
        /// Gets the foreign key id.
        /// </summary>
        /// <value>The foreign key id.</value>
        public SqlIdentifier? ForeignKeyId
        {
            get { return this._foreignKeyId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRelation"/> class.
        /// </summary>
        /// <param name="parentTable">The parent table.</param>
        /// <param name="parentField">The parent field.</param>
        /// <param name="childTable">The child table.</param>
        /// <param name="childField">The child field.</param>
        public TableRelation(SqlIdentifier parentTable, string parentField, SqlIdentifier childTable, string childField)
        {
            this._parentTableId = parentTable;
            this._parentField = parentField;
            this._childTableId = childTable;
            this._childField = childField;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableRelation"/> class.
        /// </summary>
        /// <param name="parentTable">The parent table.</param>
        /// <param name="parentField">The parent field.</param>
        /// <param name="childTable">The child table.</param>
        /// <param name="childField">The child field.</param>
        /// <param name="foreignKeyId">The foreign key id.</param>
        public TableRelation(SqlIdentifier parentTable, string parentField, SqlIdentifier childTable, string childField, SqlIdentifier foreignKeyId)
        {
            this._parentTableId = parentTable;
            this._parentField = parentField;
            this._childTableId = childTable;
            this._childField = childField;
            this._foreignKeyId = foreignKeyId;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Formats as "[ns].[parent].[field] -> [ns].[child].[field]", with the field names
            // bracketed without escaping.
            return string.Format("{0}.[{1}] -> {2}.[{3}]", _parentTableId.Identifer, _parentField, _childTableId.Identifer, _childField);
        }
    }
}
