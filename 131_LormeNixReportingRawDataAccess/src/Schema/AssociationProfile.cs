namespace LormeNix.Reporting.RawDataAccess.Schema
{
    using Sql;

    /// <summary>
    /// Represents the data structure of an association table to relate two two other tables together.
    /// </summary>
    internal class AssociationProfile
    {
        /// <summary>
        /// Table that the data is directly related to - need to know this to get to final destination.
        /// </summary>
        private SqlIdentifier _parentTableId;
        
        /// <summary>
        /// Name of the id field on the parent table.
        /// </summary>
        private string _parentIdField;

        /// <summary>
        /// Name of the table we are related to via this association.
        /// </summary>
        private SqlIdentifier _childTableId;

        /// <summary>
        /// Name of the id of the table we are related too through this association.
        /// </summary>
        private string _childIdField;

        /// <summary>
        /// Name of the association table.
        /// </summary>
        private SqlIdentifier _associationTableId;

        /// <summary>
        /// Name of the id field assoisated with the parent table
        /// </summary>
        private string _associationParentIdField;

        /// <summary>
        /// Name of the id field assosiated with the child table
        /// </summary>
        private string _associationChildIdField;

        /// <summary>
        /// Name of the field used to sort the data - if there is one.
        /// </summary>
        private string _sequenceField;

        #region Properties

        /// <summary>
        /// Gets the sql id for the parent table.
        /// </summary>
        public SqlIdentifier ParentTableId
        {
            get { return _parentTableId; }
        }

        /// <summary>
        /// Gets the field name of the parent id field.
        /// </summary>
        public string ParentIdField
        {
            get { return _parentIdField; }
        }

        /// <summary>
        /// Gets the sql id for the child table.
        /// </summary>
        public SqlIdentifier ChildTableId
        {
            get { return _childTableId; }
        }

        /// <summary>
        /// Gets the field name of the child id field.
        /// </summary>
        public string ChildIdField
        {
            get { return _childIdField; }
        }

        /// <summary>
        /// Gets the sql id for the association table.
        /// </summary>
        public SqlIdentifier AssociationTableId
        {
            get { return _associationTableId; }
        }

        /// <summary>
        /// Gets or sets the association field name of the parent id field.
        /// </summary>
        public string AssociationParentIdField
        {
            get { return _associationParentIdField; }
            set { _associationParentIdField = value; }
        }

        /// <summary>
        /// Gets or sets the association field name of the child id field.
        /// </summary>
        public string AssocationChildIdField
        {
            get { return _associationChildIdField; }
            set { _associationChildIdField = value; }
        }

        /// <summary>
        /// Gets whether or not we are sequenced.
        /// </summary>
        public bool IsSequenced
        {
            // Whitespace counts as no sequence field, so "  " behaves the same as null.
            get { return !string.IsNullOrWhiteSpace(_sequenceField); }
        }

        /// <summary>
        /// Gets the field name of the sequence field.
        /// </summary>
        public string SequenceField
        {
            get { return _sequenceField; }
        }

        #endregion Properties

        /// <summary>
        /// Constructor to initialize the association profile
        /// </summary>
        /// <param name="parentTable">The name of the table that the data is directly related to</param>
        /// <param name="parentIdField">The id field of the parent table</param>
        /// <param name="childTable">The table name that the data ultimatly relates too.</param>
        /// <param name="childIdField">The id field of the child table</param>
        /// <param name="associationTable">The name of the association table</param>
        /// <param name="sequenceField">The field used to sort the data</param>
        public AssociationProfile(string parentTable, string parentIdField, string childTable, string childIdField, string associationTable, string sequenceField)
        {
            // store the values given
            _parentTableId = new SqlIdentifier(parentTable);
            // Plain field names are stored as given, while the three table names are wrapped in
            // SqlIdentifier for comparison.
            _parentIdField = parentIdField;
            _childTableId = new SqlIdentifier(childTable);
            _childIdField = childIdField;
            _associationTableId = new SqlIdentifier(associationTable);
            
            // Sequence field may be null or blank; IsSequenced then reports false rather than
            // failing.
            _sequenceField = sequenceField;

            // aliases based on the id fields as defaults
            _associationParentIdField = _parentIdField;
            _associationChildIdField = _childIdField;
        }

        /// <summary>
        /// Overriden to display useful information for this association
        /// </summary>
        /// <returns>String representation of this object</returns>
        public override string ToString()
        {
            // For example "A -> B (A_B)" for parent A, child B through association table A_B.
            return string.Format("{0} -> {1} ({2})", _parentTableId.Identifer, _childTableId.Identifer, _associationTableId.Identifer);
        }

    }   // end class AssociationProfile
}
