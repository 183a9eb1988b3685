namespace LormeNix.Reporting.RawDataAccess.Schema
{
    public class ExportItem
    {
        /// <summary>
        /// The id of the data being referenced. (Combined with type to be unique).
        /// </summary>
        private ExportKey _id;

        /// <summary>
        /// The common name displayable to the user.
        /// </summary>
        private string _displayName;

        /// <summary>
        /// Whether or not the DisplayName needs to be translated as a resource.
        /// </summary>
        private bool _isDisplayNameResource;

        /// <summary>
        /// Whether or not it makes sense to allow our users to export this item 
        /// or if it should only be exported through a dependency.
        /// </summary>
        private bool _canSelect;

        /// <summary>
        /// The key of the parent item, empty when there is none.
        /// </summary>
        private ExportKey _parentId;

        /// <summary>
        /// Gets the data type and id for uniquely identifying this object.
        /// </summary>
        public ExportKey Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the name to display to a user.
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Gets whether or not the DisplayName field needs to be translated as a resource.
        /// </summary>
        public bool IsDisplayNameResource
        {
            get { return _isDisplayNameResource; }
        }


        /// <summary>
        /// Gets whether or not an end user can select this object.  Objects are
        /// available to be selected because either they have individual 
        /// exportable representations or because they are used by another object
        /// that is exportable.
        /// </summary>
        public bool CanSelect
        {
            get { return _canSelect; }
        }

        /// <summary>
        /// Gets or sets the ExportKey of the parent of this item 
        /// </summary>
        public ExportKey ParentId
        {
            get { return _parentId; }
            internal set { _parentId = value; }
        }

        /// <summary>
        /// Internal constructor to initialize the object.
        /// </summary>
        /// <param name="id">The Type and Id of the data item that this object represents.</param>
        /// <param name="name">The common name for the object.</param>
        /// <param name="profile">The dac profile to use for this item.</param>
        internal ExportItem(ExportKey id, string name, DacProfile profile)
        {
            _id = id;
            _displayName = name;
            _isDisplayNameResource = profile.IsDisplayNameResource;
            _canSelect = profile.IsSelectableForExport;
            // Starts with no parent; ParentId is set later from within this assembly.
            _parentId = ExportKey.Empty;
        }

        public override bool Equals(object obj)
        {
            ExportItem other = obj as ExportItem;

            if (other == null)
            {
                return false;
            }

            // Equality uses only the key and the parent key, so the same record under two parents
            // counts as two items, and display name or flags never affect it.
            return   object.Equals(_id, other._id) 
                  && object.Equals(_parentId, other._parentId);
        }

        public override int GetHashCode()
        {
            // Agrees with Equals: two empty parent keys hash to 0, leaving just the item key's
            // hash.
            return  _id.GetHashCode() ^ _parentId.GetHashCode();
        }

        public override string ToString()
        {
            return $"{_id} ({_displayName})";
        }
    }
}
