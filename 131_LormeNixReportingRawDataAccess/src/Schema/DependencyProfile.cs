namespace LormeNix.Reporting.RawDataAccess.Schema
{
    using System.Collections.Generic;

    using Sql;

    /// <summary>
    /// Object to specify how a table is depended on another.
    /// </summary>
    public class DependencyProfile
    {
        /// <summary>
        /// Target table for the relationship.
        /// </summary>
        private SqlIdentifier _childTableId;

        /// <summary>
        /// Field in the parent table used to relate the tables.
        /// </summary>
        private string _parentIdField;

        /// <summary>
        /// Whether or not to display this size as a child when displaying a tree of export data.
        /// </summary>
        private bool _displayAsChild;

        /// <summary>
        /// Whether or not we can merge children dependencies into one query.
        /// </summary>
        private bool _canMergeChildren;

        /// <summary>
        /// Whether or not we surpress children on children when in exclusion mode
        /// </summary>
        private bool _surpressNonPrerequisiteChildren;

        /// <summary>
        /// Gets whether or not this profile supports the combination of the filters on the parent id field
        /// to select all child rows in a bulk query.
        /// </summary>
        public virtual bool CanCombineQueries
        {
            // Defaults to false because CreateCombinedFilter returns null here; derived types
            // override both together.
            get { return false; }
        }

        /// <summary>
        /// Gets the column name of the parent id field against which to join / filter 
        /// when selecting the child table.
        /// </summary>
        public string ParentIdField
        {
            get { return _parentIdField; }
            // Only code inside this assembly may change the join field after construction.
            internal set { _parentIdField = value; }
        }

        /// <summary>
        /// Gets the name of the target table.
        /// </summary>
        public string ChildTableName
        {
            get { return _childTableId.Identifer; }
        }

        /// <summary>
        /// Gets the SqlIdentifier instance for the target table.
        /// </summary>
        internal SqlIdentifier ChildTableId
        {
            get { return _childTableId; }
        }

        /// <summary>
        /// Gets or sets whethe rthis dependency should be displayed as a child.
        /// </summary>
        public bool DisplayAsChild
        {
            get { return _displayAsChild; }
            set { _displayAsChild = value; }
        }

        /// <summary>
        /// Gets or sets whether or not we surpress children on children when in exclusion mode
        /// </summary>
        public bool SurpressNonPrerequisiteChildren
        {
            get { return _surpressNonPrerequisiteChildren; }
            set { _surpressNonPrerequisiteChildren = value; }
        }

        /// <summary>
        /// Gets or sets whether or not this dependency can combine multiple queries to fetch 
        /// its dependencies.  Disabled by default because it requires a different filter clause for
        /// some of the Association Dependancies.
        /// </summary>
        public bool CanMergeChildren
        {
            get { return _canMergeChildren; }
            set { _canMergeChildren = value; }
        }

        /// <summary>
        /// Constructor to specifiy the target table for the dependency and the field to relate with.
        /// </summary> 
        /// <param name="childTable">The name of the table that the dependency points too.</param>
        /// <param name="parentIdField">The field name on the parent table that relates the two tables.</param>
        public DependencyProfile(string childTable, string parentIdField)
        {
            // The child table name is kept as a SqlIdentifier so RemoveChildDependency can compare
            // entries by identifier.
            _childTableId = new SqlIdentifier(childTable);
            _parentIdField = parentIdField;
        }

        /// <summary>
        /// Creates an inclusion or exclussion filter to query the target table with based on a bulk selection
        /// of parent ids.
        /// </summary>
        /// <param name="sqlParentIds">Collection of SQL representations of the paraent ids to match.</param>
        /// <returns>Sql filter in the form 'where IN' or 'where NOT IN' with where the ids values
        /// are state sql representations of data to use for the comparrison.  For example "IN (1,2,3,4)"
        /// where (1,2,3,4) are the ids of rows in the parent table.</returns>
        public virtual string CreateCombinedFilter(IEnumerable<string> sqlParentIds)
        {
            // no support by default
            return null;
        }

        /// <summary>
        /// Creates an inclusion or exclusion filter to query the target table witrh based on the selection
        /// of a single parent row.
        /// </summary>
        /// <param name="sqlParentId">SQL representation of the parent id to match.</param>
        /// <returns>Sql filter in the form 'where = ' or 'where &lt;&gt; ' with where the id value
        /// is state sql representation of the id of a row in the parent table.  For example
        /// "= 1" where 1 is the id of a row in the parent table.</returns>
        public virtual string CreateSingleFilter(string sqlParentId)
        {
            // The base profile builds no filter; derived profiles supply the SQL text.
            return null;
        }

        /// <summary>
        /// Returns a string representation of the target profile
        /// </summary>
        /// <returns>Friendly string about this dependency profile.</returns>
        public override string ToString()
        {
            // Shows only the target, e.g. " -> Orders", so it reads naturally after a parent's
            // name.
            return $" -> {_childTableId.Identifer}";
        }
    }   // end class DependencyProfile 
}
