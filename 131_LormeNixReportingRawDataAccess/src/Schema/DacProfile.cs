using System;
using System.Collections.Generic;
using System.Text;
using SR = LormeNix.Reporting.RawDataAccess.Properties.Resources;
using System.Linq;
using LormeNix.Reporting.RawDataAccess.NameUpdateHelpers;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Schema
{

    /// <summary>
    /// Specifies information about the data access component for a given table.
    /// </summary>
    public class DacProfile : ICloneable
    {
        /// <summary>
        /// Cached, empty array of children dependencies.
        /// </summary>
        private static readonly DependencyProfile[] _noDependancies = new DependencyProfile[0];

        /// <summary>
        /// Cached, empty array of strings.
        /// </summary>
        private static readonly string[] _emptyStrings = new string[0];

        /// <summary>
        /// Cached, empty array of tuples.
        /// </summary>
        private static readonly Tuple<string, object>[] _emptyLormeNixOwnershipValues = new Tuple<string, object>[0];

        /// <summary>
        /// Cached, empty array of complex unique name resolvers.
        /// </summary>
        private static readonly IComplexNameUpdateHelper[] _emptyComplexUniqueNameResolvers = new IComplexNameUpdateHelper[0];

        /// <summary>
        /// Cached, empty array of sql identifiers.
        /// </summary>
        private static readonly SqlIdentifier[] _emptyIdentifiers = new SqlIdentifier[0];

        /// <summary>
        /// Information about the target table.
        /// </summary>
        private SqlIdentifier _tableId;

        /// <summary>
        /// List of the 1:Many relationships for this table.
        /// </summary>
        private List<DependencyProfile> _children;

        /// <summary>
        /// List of 1:Many relationships to archor tables through an association table.
        /// </summary>
        private List<DependencyProfile> _associations;

        /// <summary>
        /// List of 1:1 relationships that must be exported before this table.
        /// </summary>
        private List<DependencyProfile> _prerequisites;

        /// <summary>
        /// Cached list of field name that are used to enforce name uniqueness.
        /// </summary>
        private HashSet<string> _uniqueNameFields;

        /// <summary>
        /// A list of objects that handle more complex unique name resolution via their field values record by record not the intial/filtered table(s)
        /// </summary>
        private List<IComplexNameUpdateHelper> _complexUniqueNameResolvers;

        /// <summary>
        /// List of 1:1 relationships that must be export so that we can update this table with new unique names records.
        /// </summary>
        private List<DependencyProfile> _nameDependencies;

        /// <summary>
        /// List of 1:1 relationships that need to establish unqiue names prior to exporting this table.
        /// </summary>
        private List<SqlIdentifier> _namePrerequisites;

        /// <summary>
        /// Cached list of constraints to apply to the select statement on export.
        /// </summary>
        private List<string> _exportQueryConstraints;

        /// <summary>
        /// Cached list of constraints to apply to the delete statment on delete.
        /// </summary>
        private List<string> _deletionConstraints;

        /// <summary>
        /// Cached list of LormeNix field name to field value mappings used to identify LormeNix rows 
        /// that don't need to be exported.
        /// </summary>
        private List<Tuple<string, object>> _lormeNixOwnershipValues;

        /// <summary>
        /// Cached indicator stating if the data is easily selectable/copyable.
        /// </summary>
        private bool _isSelectableForExport;

        /// <summary>
        /// Cached expression used to generate a common name for display purposes.
        /// </summary>
        private string _displayNameSqlExpr;

        /// <summary>
        /// Cached indicator that represents if the name generates is a val ue that needs to be resolved into T-SQL.
        /// </summary>
        private bool _isDisplayNameResource;

        /// <summary>
        /// Name of the id field.
        /// </summary>
        private string _infrastructureIdFieldName;

        /// <summary>
        /// Name of the record version field
        /// </summary>
        private string _recordVersionFieldName;

        /// <summary>
        /// Public table name.
        /// </summary>
        public string TableName
        {
            get { return _tableId.Identifer; }
        }

        /// <summary>
        /// Internal table id.
        /// </summary>
        internal SqlIdentifier TableId
        {
            get { return _tableId; }
        }

        /// <summary>
        /// Gets the list of Children.
        /// </summary>
        public IList<DependencyProfile> ChildDependencies
        {
            // Lists are created lazily on first add; until then the getters return a shared empty
            // array so callers never see null. That array is fixed size, so callers must add
            // through the Add methods, not through the returned list.
            get { return (_children != null) ? _children: _noDependancies; }
        }

        /// <summary>
        /// Gets the list of associations.
        /// </summary>
        public IList<DependencyProfile> AssociationDependencies
        {
            get { return (_associations != null) ? _associations : _noDependancies; }
        }

        /// <summary>
        /// Gets the list of prerequisites.
        /// </summary>
        public IList<DependencyProfile> PrerequisiteDependencies
        {
            get { return (_prerequisites != null) ? _prerequisites : _noDependancies; }
        }

        /// <summary>
        /// Gets whether or not we enforce unique names for this table.
        /// </summary>
        public bool EnforceUniqueNames
        {
            // True only once at least one unique name field has been added.
            get { return ((object)_uniqueNameFields != null) && (_uniqueNameFields.Count > 0); }
        }

        /// <summary>
        /// Gets a list of unique name fields.
        /// </summary>
        public IEnumerable<string> UniqueNameFields
        {
            get { return (_uniqueNameFields != null) ? _uniqueNameFields : _emptyStrings; }
        }

        /// <summary>
        /// Gets whether or not we enforce complex unique names for this table.
        /// </summary>
        public bool EnforceComplexUniqueNames
        {
            // A null list counts as zero resolvers, so this is false until one is added.
            get { return (_complexUniqueNameResolvers?.Count??0) > 0; }
        }

        /// <summary>
        /// Gets a list of complex unique name resolvers.
        /// </summary>
        public IList<IComplexNameUpdateHelper> ComplexUniqueNameResolvers
        {
            get { return (_complexUniqueNameResolvers != null) ? _complexUniqueNameResolvers : _emptyComplexUniqueNameResolvers; }
        }

        /// <summary>
        /// Gets the list of name dependencies.
        /// </summary>
        internal IList<DependencyProfile> NameDependencies
        {
            get { return (_nameDependencies != null) ? _nameDependencies : _noDependancies; }
        }

        /// <summary>
        /// Gets the list of name prerequisites.
        /// </summary>
        internal IList<SqlIdentifier> NamePrerequisites
        {
            get { return (_namePrerequisites != null) ? _namePrerequisites : _emptyIdentifiers; }
        }

        /// <summary>
        /// Gets whether or not this table gets exported as it's own entity and will be displayed.
        /// </summary>
        public bool IsDisplayable
        {
            // False until SetDisplayOptions succeeds.
            get { return string.IsNullOrWhiteSpace(_displayNameSqlExpr) == false; }
        }

        /// <summary>
        /// Gets whether or not this table is something that an end user can select or
        /// gets included because it is a component of a package type.
        /// </summary>
        public bool IsSelectableForExport
        {
            get { return _isSelectableForExport; }
        }

        /// <summary>
        /// Gets the sql expression used to generate the displayable name.
        /// </summary>
        public string DisplayNameExpression
        {
            get { return _displayNameSqlExpr; }
        }

        /// <summary>
        /// Gets whether or not the name should be Looked up within EDM's resource tables.
        /// </summary>
        public bool IsDisplayNameResource
        {
            get { return _isDisplayNameResource; }
        }

        /// <summary>
        /// Gets whether or not there are query constraints.
        /// </summary>
        public bool HasExportQueryConstraints
        {
            get { return (_exportQueryConstraints != null) && (_exportQueryConstraints.Count > 0); }
        }

        /// <summary>
        /// Gets a collection of export query constraints.
        /// </summary>
        public IList<string> ExportQueryConstraints
        {
            get { return (_exportQueryConstraints != null) ? _exportQueryConstraints : _emptyStrings; }
        }

        /// <summary>
        /// Gets whether or not there are deletion constraints.
        /// </summary>
        public bool HasDeletionConstraints
        {
            get { return (_deletionConstraints != null) && (_deletionConstraints.Count > 0); }
        }

        /// <summary>
        /// Gets a collection of deletion constraints.
        /// </summary>
        public IList<string> DeletionConstraints
        {
            get { return (_deletionConstraints != null) ? _deletionConstraints : _emptyStrings; }
        }

        /// <summary>
        /// Gets whether or not there are ownership values.
        /// </summary>
        internal bool HasLormeNixOwnershipValues
        {
            get { return (_lormeNixOwnershipValues != null) && (_lormeNixOwnershipValues.Count > 0); }
        }

        /// <summary>
        /// Gets a collection of ownership field name and value pairs.
        /// </summary>
        internal IList<Tuple<string, object>> LormeNixOwnershipValues
        {
            // An empty but allocated list still returns the shared empty array.
            get { return HasLormeNixOwnershipValues ? _lormeNixOwnershipValues : _emptyLormeNixOwnershipValues; }
        }

        /// <summary>
        /// Gets the name of the column used for the id of the row.
        /// </summary>
        public string InfrastructureIdFieldName
        {
            get { return _infrastructureIdFieldName; }
        }

        /// <summary>
        /// Gets the name of the column used for the record version of the row.
        /// </summary>
        public string RecordVersionFieldName
        {
            get { return _recordVersionFieldName; }
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="tableName">Name of the target table.</param>
        internal DacProfile(string tableName)
            : this(new SqlIdentifier(tableName))
        {
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="tableId">SQL identifier of the target table.</param>
        internal DacProfile(SqlIdentifier tableId)
        {
            _tableId = tableId;
        }

        /// <summary>
        /// Static factory method to create DacProfile instances.
        /// </summary>
        /// <param name="tableName">Name of the target table.</param>
        /// <returns>New DacProfile instance.</returns>
        public static DacProfile Create(string tableName)
        {
            // sanity check on the name string
            if (string.IsNullOrWhiteSpace(tableName))
            {
                // Null, empty and whitespace-only names are all rejected before any lookup.
                throw new ArgumentException(SR.DacProfile_TableNameInvalid, nameof(tableName));
            }

            // get a sql identifier to speed up comparrison
            SqlIdentifier tableId = new SqlIdentifier(tableName);

            // try to get the static instance
            DacProfile staticInstance;
            // Statically configured profiles are shared, so a clone is handed out to keep callers'
            // additions from changing the shared instance.
            if (SchemaHelper.TryGetStaticTableProfile(tableId, out staticInstance))
            {
                // return a clone of the static instance
                return (DacProfile)staticInstance.Clone();
            }

            // must not be statically configured - create an empty one
            return new DacProfile(tableName);
        }

        /// <summary>
        /// Removes all child dependency points that reference the given table.
        /// </summary>
        /// <param name="childTableId">The name of the table to remove from the list of children</param>
        public void RemoveChildDependency(string childTableId)
        {
            // A null or blank name, or no children yet, leaves the list untouched without error.
            if ((_children != null) && string.IsNullOrWhiteSpace(childTableId) == false)
            {
                SqlIdentifier childTable = new SqlIdentifier(childTableId);

                // The index only advances when nothing is removed, because RemoveAt shifts the
                // next item into the current slot; every matching entry is removed, not just the
                // first.
                for (int index = 0; index < _children.Count; /*no mod*/)
                {
                    if (_children[index].ChildTableId.Equals(childTable))
                    {
                        _children.RemoveAt(index);
                    }
                    else
                    {
                        ++index;
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds a direct relationship to another table.
        /// </summary>
        /// <param name="childTableId">The name of the child table.</param>
        public void AddChildDependency(string childTableId)
        {
            // wrap the string in a DependencyProfile and add it to the children
            AddChildDependency(new DependencyProfile(childTableId, null));
        }

        /// <summary>
        /// Adds a direct relationship to another table.
        /// </summary>
        /// <param name="childDependency">Information about the relationship to the child.</param>
        public void AddChildDependency(DependencyProfile childDependency)
        {
            if (_children == null)
            {
                _children = new List<DependencyProfile>();
            }

            _children.Add(childDependency);
        }

        /// <summary>
        /// Adds a dependency to another table that is related through an association.
        /// </summary>
        /// <param name="childTableId">The target table name.</param>
        /// <param name="displayChildren">Whether or not to display this as a child. (If false children will be visited, but not displayed.)</param>
        public void AddAssociationDependency(string childTableId, bool displayChildren)
        {
            // wrap the string in a DependencyProfile and add it to the children
            DependencyProfile childProfile = new DependencyProfile(childTableId, null);
            childProfile.DisplayAsChild = displayChildren;
            AddAssociationDependency(childProfile);
        }

        /// <summary>
        /// Adds a dependency to another table that is related through an association.
        /// </summary>
        /// <param name="associationDependency">Information about the relationship.</param>
        public void AddAssociationDependency(DependencyProfile associationDependency)
        {
            if (_associations == null)
            {
                _associations = new List<DependencyProfile>();
            }

            _associations.Add(associationDependency);
        }

        /// <summary>
        /// Adds a new prerequisite for exporting a given table.
        /// </summary>
        /// <param name="preresquisiteDependency">Informatio about the relationship.</param>
        public void AddPrerequisiteDependency(DependencyProfile preresquisiteDependency)
        {
            if (_prerequisites == null)
            {
                _prerequisites = new List<DependencyProfile>();
            }

            _prerequisites.Add(preresquisiteDependency);
        }

        /// <summary>
        /// Adds a table that must already be exported in order to export this table.
        /// </summary>
        /// <param name="tableName">The target table that must be exported prior to exporting this table.</param>
        public void AddPrerequisiteDependency(string tableName)
        {
            AddPrerequisiteDependency(new DependencyProfile(tableName, null));
        }

        /// <summary>
        /// Adds a table that must already be exported in order to export this table.
        /// </summary>
        /// <param name="tableName">The target table that must be exported prior to exporting this table.</param>
        /// <param name="fieldName">The primary firld name that must be used to link the two tables together.</param>
        public void AddPrerequisiteDependency(string tableName, string fieldName)
        {
            AddPrerequisiteDependency(new DependencyProfile(tableName, fieldName));
        }

        /// <summary>
        /// Adds a field name that needs to be kept unique when exporting one or more records from this table.
        /// </summary>
        /// <param name="fieldName">The name of the field to keep unique.</param>
        public void AddUniqueNameField(string fieldName)
        {
            if (_uniqueNameFields == null)
            {
                _uniqueNameFields = new HashSet<string>();
            }

            // Field names are stored upper-cased, so "Name" and "NAME" collapse into one entry and
            // UniqueNameFields yields upper-case names.
            _uniqueNameFields.Add(fieldName.ToUpperInvariant());
        }

        /// <summary>
        /// Adds to the list of objects that will resolve the unique name columns into new values that are unique 
        /// according to the destination names of all items already exported at that time
        /// </summary>
        /// <param name="nameUpdateHelper">A new complex name update helper to be managed internally by this DAC profile</param>
        public void AddComplexUniqueNameResolver(IComplexNameUpdateHelper nameUpdateHelper)
        {
            if (_complexUniqueNameResolvers == null)
            {
                _complexUniqueNameResolvers = new List<IComplexNameUpdateHelper>();
            }

            _complexUniqueNameResolvers.Add(nameUpdateHelper);
        }

        /// <summary>
        /// Adds a new prerequisite for exporting a given table.
        /// </summary>
        /// <param name="nameDependency">Informatio about the relationship.</param>
        internal void AddNameDependency(DependencyProfile nameDependency)
        {
            if (_nameDependencies == null)
            {
                _nameDependencies = new List<DependencyProfile>();
            }

            _nameDependencies.Add(nameDependency);
        }

        /// <summary>
        /// Adds a table that must be exported prior to this table for keeping names unique.
        /// </summary>
        /// <param name="tableId">The name of the prerequisite table.</param>
        internal void AddNamePrerequisite(string tableId)
        {
            if (_namePrerequisites == null)
            {
                _namePrerequisites = new List<SqlIdentifier>();
            }

            _namePrerequisites.Add(new SqlIdentifier(tableId));
        }

        /// <summary>
        /// Adds a constraint to the table.
        /// </summary>
        /// <param name="constraint">Constraint used to determine if a row can be exported.</param>
        public void AddExportQueryConstraint(string constraint)
        {
            if (_exportQueryConstraints == null)
            {
                _exportQueryConstraints = new List<string>();
            }

            _exportQueryConstraints.Add(constraint);
        }

        /// <summary>
        /// Adds a constraint to wrap a table deletion.
        /// </summary>
        /// <param name="constraint">Constraint used to determine rows to delete.</param>
        public void AddDeletionConstraint(string constraint)
        {
            if (_deletionConstraints == null)
            {
                _deletionConstraints = new List<string>();
            }

            _deletionConstraints.Add(constraint);
        }

        /// <summary>
        /// Adds a field name and value paiar to use for classifying LormeNix records
        /// </summary>
        /// <param name="fieldName">The field name to test</param>
        /// <param name="value">The expected value in the field name</param>
        public void AddLormeNixOwnershipValue(string fieldName, object value)
        {
            // validate the paramteters
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                // A blank field name is rejected, but a null value is accepted and stored as the
                // expected value.
                throw new ArgumentException(SR.DacProfile_LormeNixFieldNameBlank, nameof(fieldName));
            }

            // see if we need to create the list
            if (_lormeNixOwnershipValues == null)
            {
                _lormeNixOwnershipValues = new List<Tuple<string, object>>();
            }

            // add a new tuple with the values provided
            _lormeNixOwnershipValues.Add(new Tuple<string, object>(fieldName, value));
        }

        /// <summary>
        /// Sets up the contol information for the displaying a name and allowing object selection.
        /// </summary>
        /// <param name="canSelect">Whether or not to allow selection (set to false for system objects).</param>
        /// <param name="nameSqlExpr">Expression used to calculate displayable names.</param>
        /// <param name="isResource">Whether or not the name is a resource that needs a culture and converted to T-SQL.</param>
        public void SetDisplayOptions(bool canSelect, string nameSqlExpr, bool isResource)
        {
            // validate
            if (string.IsNullOrWhiteSpace(nameSqlExpr))
            {
                // A display expression is required, since IsDisplayable depends on it being
                // non-blank; calling this therefore always makes the table displayable.
                throw new ArgumentException(SR.DacProfile_DisplayNameExprBlank, nameof(nameSqlExpr));
            }

            _isSelectableForExport = canSelect;
            _displayNameSqlExpr = nameSqlExpr;
            _isDisplayNameResource = isResource;
        }

        /// <summary>
        /// Sets up the infrastructure columns for the given dac.
        /// </summary>
        /// <param name="idField">Name of the id column.</param>
        /// <param name="versionField">Name of the record version column.</param>
        public void SetInfrastructureMetadata(string idField, string versionField)
        {
            _infrastructureIdFieldName = idField;
            _recordVersionFieldName = versionField;
        }

        /// <summary>
        /// Returns a string representation of the target profile
        /// </summary>
        /// <returns>Friendly string about this profile.</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(_tableId.Identifer);

            // Counts the sections written so far so that separators go only between entries, e.g.
            // "T (2 children, 1 pre-requisites)".
            int profileCounter = 0;

            // add more information about our dependencies if we have any
            if (_children != null || _associations != null || _prerequisites != null)
            {
                builder.Append(" (");

                // Add another dependency profile counter to the string
                if (_children != null)
                {
                    builder.AppendFormat("{0} children", _children.Count);
                    profileCounter++;

                }
                if (_associations != null)
                {
                    if (profileCounter > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.AppendFormat("{0} associations", _associations.Count);
                    profileCounter++;
                }
                if (_prerequisites != null)
                {
                    if (profileCounter > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.AppendFormat("{0} pre-requisites", _prerequisites.Count);
                    profileCounter++;
                }

                // finalize the prerequisites count information
                if (profileCounter == 0)
                {
                    // This branch is never taken: the outer test ensures at least one list exists
                    // and each existing list bumps the counter.
                    builder.Append("No Dependencies)");
                }
                else
                {
                    builder.Append(')');
                }
            }
            

            // return the resulting string
            return builder.ToString();
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of the object with its own dependency lists.
        /// </summary>
        /// <returns>Clone of this oject.</returns>
        public object Clone()
        {
            // MemberwiseClone shares every reference field with the source; only the lists copied
            // below get their own storage.
            DacProfile clone = MemberwiseClone() as DacProfile;

            if (_children != null)
            {
                clone._children = new List<DependencyProfile>(_children);
            }
            if (_associations != null)
            {
                clone._associations = new List<DependencyProfile>(_associations);
            }
            if (_prerequisites != null)
            {
                clone._prerequisites = new List<DependencyProfile>(_prerequisites);
            }
            if (_complexUniqueNameResolvers != null)
            {
                clone._complexUniqueNameResolvers = new List<IComplexNameUpdateHelper>(_complexUniqueNameResolvers);
            }
            if (_exportQueryConstraints != null)
            {
                clone._exportQueryConstraints = new List<string>(_exportQueryConstraints);
            }
            if (_deletionConstraints != null)
            {
                clone._deletionConstraints = new List<string>(_deletionConstraints);
            }
            if (_lormeNixOwnershipValues != null)
            {
                clone._lormeNixOwnershipValues = new List<Tuple<string, object>>(_lormeNixOwnershipValues);
            }
            // Name dependencies and name prerequisites stay shared with the source, so adding to
            // them on a clone also changes the original. The copied lists still hold the same
            // DependencyProfile objects.
            if (_uniqueNameFields != null)
            {
                clone._uniqueNameFields = new HashSet<string>(_uniqueNameFields);
            }

            // non-deep copy of the dds
            return clone;
        }

        #endregion ICloneable Members

    }   // end class DacProfile
}
