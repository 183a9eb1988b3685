using System;
using System.Data.SqlTypes;
using System.Globalization;


namespace LormeNix.Reporting.BusinessEntities
{
    /// <summary>
    /// A record for use by DataMoverRepository when querying the version of a collection of child entities in the database.
    /// </summary>
    public class ChildEntityVersion
    {
        private Guid _parentId;
        /// <summary>
        /// The id of the parent entity that owns this collection of child entities.
        /// </summary>
        public Guid ParentId { get { return _parentId; } }

        private int _childCount;
        /// <summary>
        /// The number of child entities owned by the parent entity.
        /// </summary>
        public int ChildCount { get { return _childCount; } }

        private SqlBinary _maxChildTimeStamp;
        /// <summary>
        /// The most recent timestamp that any of the child entities has.
        /// Recall that the 'most recent timestamp' changes when any field value is updated, so our version strategy will only
        /// detect changes made by other users that are saved in the database.
        /// </summary>
        public SqlBinary MaxChildTimeStamp { get { return _maxChildTimeStamp; } }

        /// <summary>
        /// All values are fixed at construction, so the record cannot change after the repository
        /// builds it.
        /// </summary>
        public ChildEntityVersion(Guid parentId, int childCount, SqlBinary maxChildTimeStamp)
        {
            _parentId = parentId;
            _childCount = childCount;
            _maxChildTimeStamp = maxChildTimeStamp;
        }

        public override string ToString()
        {
            // The invariant culture keeps the text the same on every machine, for example "<guid>:
            // 3 children, newest: <timestamp>".
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} children, newest: {2}", _parentId, _childCount, _maxChildTimeStamp);
        }
    }
}
